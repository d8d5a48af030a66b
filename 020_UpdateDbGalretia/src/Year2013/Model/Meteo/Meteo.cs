/*
 * Holds one meteorological record for a station and date as plain settable properties:
 * identifiers, the date, six nullable int indices, nullable decimal readings, a nullable wind
 * value and a forecast flag.
 */
using System;
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2013.Model.Meteo
{
    public class Meteo
    {
        [DataMember]
        public Guid MeteoId
        {
            get;
            set;
        }

        [DataMember]
        public Guid MeteostationId
        {
            get;
            set;
        }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public int? KPPONesterov { get; set; }

        [DataMember]
        public int? KPONesterov { get; set; }

        [DataMember]
        public int? KPPOPV1 { get; set; }

        [DataMember]
        public int? KPOPV1 { get; set; }

        [DataMember]
        public int? KPPOPV2 { get; set; }

        [DataMember]
        public int? KPOPV2 { get; set; }
        
        /// <summary>
        /// Null here means no reading was supplied, which stays distinct from a reading of 0.
        /// </summary>
        [DataMember]
        public Decimal? Precipitation { get; set; }
        
        [DataMember]
        public Decimal? Temperature { get; set; }
        
        [DataMember]
        public Decimal? DewPoint { get; set; }
        
        [DataMember]
        public int? WindAvg { get; set; }
        
        /// <summary>
        /// A plain bool, so a record counts as not a forecast until this is set to true.
        /// </summary>
        [DataMember]
        public bool IsForecast { get; set; }
    }
}
