/*
 * Login body fields. IvaClient sends them as a dictionary keyed by these property names, not by
 * serializing this type.
 */
using System;
using System.Runtime.Serialization;

namespace Priravo.Iva.Integration.Model
{
    [DataContract]
    public class Credentials
    {
        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public Guid? ProductionId { get; set; }

    }
}
