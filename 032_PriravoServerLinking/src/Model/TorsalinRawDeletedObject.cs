/*
 * A data contract naming a deleted row by table name, up to two key strings and extra XML. The
 * namespace must match the peer's contract for the two sides to exchange it.
 */
using System.Runtime.Serialization;

namespace Priravo.Server.Linking.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Yasen.Server.Linking.MessagesModel")]
    public class TorsalinRawDeletedObject
    {
        [DataMember]
        public string TableName { get; set; }
        [DataMember]
        public string KeyId { get; set; }
        [DataMember]
        public string KeyId2 { get; set; }
        [DataMember]
        public string ExtraXml { get; set; }
    }
}
