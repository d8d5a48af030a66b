/*
 * Links a station to an AloId through its own identifier and carries an optional weight.
 */
using System;
using System.Runtime.Serialization;

namespace UpdateDb.Galretia.Year2013.Model.Meteo
{
    /// <summary>
    /// Метеостанция АЛО
    /// </summary>
    public class MeteostationAlo
    {
        [DataMember]
        public Guid MeteostationAloId { get; set; }

        [DataMember]
        public Guid AloId { get; set; }

        [DataMember]
        public Guid MeteostationId { get; set; }

        /// <summary>
        /// Null means no weight was supplied.
        /// </summary>
        [DataMember]
        public Decimal? WeightCoefAlo { get; set; }
    }
}
