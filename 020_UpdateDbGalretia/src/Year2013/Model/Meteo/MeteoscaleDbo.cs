/*
 * Holds a scale row in flat form: a string id, start and end as separate day and month numbers,
 * four optional integers, an edit time and an AloId.
 */
using System;
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2013.Model.Meteo
{
    public class MeteoscaleDbo
    {
        [DataMember]
        public String id { get; set; }

        /// <summary>
        /// Day and month are separate nullable ints with no year and no range check, so a day of 31
        /// with month 2 is accepted here.
        /// </summary>
        [DataMember]
        public int? nDenBegin { get; set; }

        [DataMember]
        public int? nMesBegin { get; set; }

        [DataMember]
        public int? nDenEnd { get; set; }
        
        [DataMember]
        public int? nMesEnd { get; set; }
        
        [DataMember]
        public int? nKPO1 { get; set; }
        
        [DataMember]
        public int? nKPO2 { get; set; }
        
        [DataMember]
        public int? nKPO3 { get; set; }
        
        [DataMember]
        public int? nKPO4 { get; set; }

        [DataMember]
        public DateTime dEdit { get; set; }
        
        /// <summary>
        /// Unlike id this is a Guid, and it reads as Guid.Empty when never set.
        /// </summary>
        [DataMember]
        public Guid AloId { get; set; }
    }
}
