/*
 * Holds a fire-fighting formation record as serializable data members: its guid id, decimal code,
 * full and short name, and decimal year.
 */
using System;
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Model
{
    public class FireFightingFormation
    {
        [DataMember]
        public Guid FireFightingFormationId { get; set; }

        [DataMember]
        public decimal Code { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ShortName { get; set; }

        [DataMember]
        public decimal Year { get; set; }
    }
}
