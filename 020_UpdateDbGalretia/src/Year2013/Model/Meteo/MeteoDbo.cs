/*
 * Carries a meteo row in flat form, with identifiers as strings, nullable numeric readings, a
 * forecast flag and an edit time, and no logic of its own.
 */
using System;
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2013.Model.Meteo
{
    public class MeteoDbo
    {
        /// <summary>
        /// Identifiers are plain strings rather than Guid, so no format check happens when they are
        /// set.
        /// </summary>
        [DataMember]
        public String id { get; set; }

        [DataMember]
        public String id_meteostation { get; set; }

        [DataMember]
        public String id_meteoKPO { get; set; }

        [DataMember]
        public int? nKPO { get; set; }

        [DataMember]
        public int? nKPP { get; set; }

        [DataMember]
        public Decimal? nOsadki { get; set; }

        [DataMember]
        public Decimal? nTemperatura { get; set; }

        [DataMember]
        public Decimal? nRosa { get; set; }

        [DataMember]
        public int? nVeter { get; set; }

        [DataMember]
        public bool Forecast { get; set; }

        /// <summary>
        /// Not nullable: an instance never given a value holds DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime dEdit { get; set; }
    }
}
