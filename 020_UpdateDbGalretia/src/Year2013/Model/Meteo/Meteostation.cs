/*
 * Describes a station with an identifier, a numeric code, a name, optional coordinates and an
 * active flag.
 */
using System;
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2013.Model.Meteo
{
    /// <summary>
    /// Метеостанция
    /// </summary>
    public class Meteostation
    {
        [DataMember]
        public Guid MeteostationId { get; set; }

        /// <summary>
        /// A non-nullable int, so an unset code reads as 0.
        /// </summary>
        [DataMember]
        public int Code { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public Decimal? Latitude { get; set; }

        [DataMember]
        public Decimal? Longitude { get; set; }

        [DataMember]
        public bool IsActive { get; set; }
    }
}
