/*
 * Describes a date range with four optional integer values attached, as settable properties only.
 */
using System;
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2013.Model.Meteo
{
    /// <summary>
    /// Шкала метеоданных
    /// </summary>
    public class Meteoscale
    {
        [DataMember]
        public Guid MeteoscaleId { get; set; }

        /// <summary>
        /// Nothing here requires DateBegin to fall on or before DateEnd.
        /// </summary>
        [DataMember]
        public DateTime DateBegin { get; set; }

        [DataMember]
        public DateTime DateEnd { get; set; }

        [DataMember]
        public int? KPO1 { get; set; }

        [DataMember]
        public int? KPO2 { get; set; }

        [DataMember]
        public int? KPO3 { get; set; }

        [DataMember]
        public int? KPO4 { get; set; }
    }
}
