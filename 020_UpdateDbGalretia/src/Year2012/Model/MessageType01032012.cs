/*
 * Data record for a message type keyed by a short id. It has a display name in cName, which
 * satisfies IHaveCname, the cTable it names, and settings such as lShowInQueue, cOrderByClause and
 * lUseTempTable.
 */
using System.Runtime.Serialization;
using UpdateDb.Galretia.Model;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class MessageType01032012 : IHaveCname
    {
        [
        DataMemberAttribute()]
        public short id { get; set; }

        [
        DataMemberAttribute()]
        public string cName { get; set; }

        [
        DataMemberAttribute()]
        public string cTable { get; set; }


        [
        DataMemberAttribute()]
        public bool lShowInQueue { get; set; }

        [
        DataMemberAttribute()]
        public string sDataField { get; set; }

        [
        DataMemberAttribute()]
        public short? nVipType { get; set; }

        [
        DataMemberAttribute()]
        public string cOrderByClause { get; set; }

        [
        DataMemberAttribute()]
        public bool lUseTempTable { get; set; }

        public override string ToString()
        {
            // A null or empty cName falls back to cTable, so the label is never the empty name
            // while cTable is set.
            return string.IsNullOrEmpty(cName) ? cTable : cName;
        }
    }
}
