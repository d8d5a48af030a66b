/*
 * Serializable authentication result carrying abonent numbers and identifiers, a linking UID, a
 * session Guid and a list of LinkingChannel entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Priravo.Common.Linking.Model
{
    [DataContract]
    public class WcfLinkingAuthResult
    {
        [DataMember]
        public int ParentAbonent { get; set; }
        [DataMember]
        public int SendCenterAbonent { get; set; }
        [DataMember]
        public string LinkingUID { get; set; }

        [DataMember]
        public int AbonentNumber { get; set; }
        [DataMember]
        public string AbonentGroupId { get; set; }
        [DataMember]
        public string AbonentId { get; set; }
        [DataMember]
        public Guid SessionGUID { get; set; }
        /// <summary>
        /// Not marked IsRequired, so it stays null after deserialization when the sender omits it.
        /// </summary>
        [DataMember]
        public List<LinkingChannel> Channels { get; set; }
    }
}
