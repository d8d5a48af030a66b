/*
 * Row shape for an abonent record, one value per property. V1770AddAbonentsForKamchatka builds
 * lists of it and passes them to InsertOrUpdate for the _Abonent table with cVip as the key
 * column. ToString gives a display label that falls back from the name to cVip.
 */
using System.Runtime.Serialization;
using UpdateDb.Galretia.Model;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class Abonent01032012 : IHaveCname
    {
        [
        DataMemberAttribute()]
        public string id { get; set; }
        
        [
        DataMemberAttribute()]
        public string cVip { get; set; }
        
        [
        DataMemberAttribute()]
        public string cNick { get; set; }
        
        [
        DataMemberAttribute()]
        public byte? nGroupID { get; set; }
        
        [
        DataMemberAttribute()]
        public string cName { get; set; }

        [
        DataMemberAttribute()]
        public string idParent { get; set; }

        [
        DataMemberAttribute()]
        public byte? nMainChannel { get; set; }

        [
        DataMemberAttribute()]
        public byte? nSecondChannel { get; set; }

        [
        DataMemberAttribute()]
        public short nRepeatCount { get; set; }
        
        [
        DataMemberAttribute()]
        public byte nAboType { get; set; }
        
        [
        DataMemberAttribute()]
        public string cAbonInfo { get; set; }
        
        [
        DataMemberAttribute()]
        public string cInsideCode { get; set; }
        
        public override string ToString()
        {
            // A null or empty cName falls back to cVip, so a record with cName "" and cVip "30000"
            // prints as 30000.
            return string.IsNullOrEmpty(cName) ? cVip : cName;
        }
    }
}
