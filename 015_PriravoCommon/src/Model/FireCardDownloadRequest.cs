/*
 * Holds the settings of one request as a data contract: a start and end time, subject codes in one
 * string, and an address and port kept as text.
 */
using System;
using System.Runtime.Serialization;

namespace Priravo.Common.Model
{
    [DataContract]
    public class FireCardDownloadRequest
    {
        [DataMember]
        public DateTime DateFrom { get; set; }

        [DataMember]
        public DateTime DateTo { get; set; }

        [DataMember]
        public string SubjectsCodes { get; set; }

        [DataMember]
        public string IpAdress { get; set; }

        [DataMember]
        public string Port { get; set; }
    }
}
