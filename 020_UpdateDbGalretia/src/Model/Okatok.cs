/*
 * Serializable Okatok entry with string Code, Prefix and Name, decimal Lon, Lat and Act, a
 * modification time, TerCode, its own OkatokId and an RnkId guid, and an Oktmo string.
 */
using System;
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Model
{
    public class Okatok
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Prefix { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public decimal Lon { get; set; }

        [DataMember]
        public decimal Lat { get; set; }

        [DataMember]
        public decimal Act { get; set; }

        [DataMember]
        public DateTime DateModify { get; set; }

        [DataMember]
        public string TerCode { get; set; }

        [DataMember]
        public Guid OkatokId { get; set; }

        [DataMember]
        public Guid RnkId { get; set; }

        [DataMember]
        public string Oktmo { get; set; }
    }
}
