/*
 * Serializable meteostation row: string id, integer nCod, cName, nullable fShirota, fDolgota, lAct
 * and WeightCoef, a required TerId guid, edit time dEdit and an optional AloId.
 */
namespace UpdateDb.Galretia.Year2013.Model.Meteo
{
    using System;
    using System.Runtime.Serialization;

    public class MeteostationDbo
    {
        [DataMember]
        public string id { get; set; }

        [DataMember]
        public int nCod { get; set; }

        [DataMember]
        public string cName { get; set; }

        [DataMember]
        public decimal? fShirota { get; set; }

        [DataMember]
        public decimal? fDolgota { get; set; }

        [DataMember]
        public bool? lAct { get; set; }

        [DataMember]
        public decimal? WeightCoef { get; set; }

        [DataMember]
        public Guid TerId { get; set; }

        [DataMember]
        public DateTime dEdit { get; set; }

        [DataMember]
        public Guid? AloId { get; set; }
    }
}
