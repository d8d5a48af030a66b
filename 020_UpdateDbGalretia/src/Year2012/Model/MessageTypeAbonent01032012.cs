/*
 * Record that pairs a message type number with an abonent group, a cSendParent value and a string
 * id.
 */
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class MessageTypeAbonent01032012
    {
        [
        DataMemberAttribute()]
        public short nMsgType { get; set; }

        [
        DataMemberAttribute()]
        public byte nAbonentGroup { get; set; }

        [
        DataMemberAttribute()]
        public string nAbonentGroupName { get; set; }


        [
        DataMemberAttribute()]
        public string cSendParent { get; set; }

        [
        DataMemberAttribute()]
        public string id { get; set; }

        public override string ToString()
        {
            // Joins group, message type and cSendParent with underscores, in that order. Group 3,
            // type 12 and cSendParent "1" give 3_12_1; a null cSendParent formats as empty and
            // leaves a trailing underscore.
            return string.Format("{0}_{1}_{2}", nAbonentGroup, nMsgType, cSendParent);
        }
    }
}
