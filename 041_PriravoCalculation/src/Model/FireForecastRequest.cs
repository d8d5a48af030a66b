/*
 * Holds the input of a fire forecast as a serializable data contract: a start date with an hour
 * count, stand and weather defaults, the fire's WKT geometry, its area and identifiers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Priravo.Calculation.Services;

namespace Priravo.Calculation.Model
{
    [DataContract]
    public class FireForecastRequest
    {
        [DataMember]
        public int ForecastHourCount { get; set; }

        [DataMember]
        public DateTime ForecastStartDate { get; set; }

        [DataMember]
        public DefaultTaxationDescription DefaultTaxation { get; set; }

        /// <summary>
        /// Private setter with an empty starting list: callers add layer entries rather than assign
        /// a new list.
        /// </summary>
        [DataMember]
        public IList<string> SrcTaxationLayer { get; private set; } = new List<string>();

        [DataMember]
        public DefaultWhetherDataProvider DefaultWhether { get; set; }

        [DataMember]
        public string WktFireGeometry { get; set; }

        /// <summary>
        /// Площадь в квадратных метрах
        /// </summary>
        [DataMember]
        public double FireArea { get; set; }

        [DataMember]
        public string FireId { get; set; }

        [DataMember]
        public string FireNumber { get; set; }
    }
}
