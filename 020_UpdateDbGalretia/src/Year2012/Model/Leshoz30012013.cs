/*
 * Builds a current-year record from a Leshoz30102012. It copies act, Rn and the other shared
 * fields, and resolves cod_avia and ter to AloId and TerId with lookups filtered on the database
 * server's current year. Results pass through Convert.ToString, so a null or DBNull lookup gives
 * an empty string rather than null.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class Leshoz30012013
    {
        public Leshoz30012013()
        { }
        /// <summary>
        /// DateModify isn't assigned here, so it keeps default(DateTime), which is
        /// DateTime.MinValue.
        /// </summary>
        public Leshoz30012013(Leshoz30102012 l, ITransformationProvider db)
        {
            act = l.act;
            cod_leshoz = l.cod_leshoz;
            cod_lesvo = l.cod_lesvo;
            IsBaikal = l.IsBaikal;
            LeshozId = l.LeshozId;
            LookRoundArea = l.LookRoundArea;
            name_lesh = l.name_lesh;
            Prinad = l.Prinad;
            Rn = l.Rn;
            // Year follows the local clock, while both lookups below use the server's getdate(),
            // so the two can differ when the clocks fall in different years.
            Year = (short)DateTime.Now.Year;
            zon_kod = l.zon_kod;
            // An empty or null cod_avia leaves AloId null without a query.
            if (!string.IsNullOrEmpty(l.cod_avia))
                AloId = Convert.ToString(db.ExecuteScalar(string.Format("select AloId from ALO where alo_bzo='{0}' and Year=Year(getdate())", l.cod_avia.Replace("'", "''"))));
            else AloId = null;
            // This lookup always runs. A null ter is searched as an empty string, and a missing
            // match leaves TerId empty.
            TerId = Convert.ToString(db.ExecuteScalar(string.Format("select TerId from Ter where ter='{0}' and Year=Year(getdate())", (l.ter ?? string.Empty).Replace("'", "''"))));
        }
        [System.Runtime.Serialization.DataMember]
        public string cod_leshoz { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string cod_lesvo { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Prinad { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Rn { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string name_lesh { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string LeshozId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string AloId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string TerId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public decimal? act { get; set; }
        [System.Runtime.Serialization.DataMember]
        public decimal? zon_kod { get; set; }
        [System.Runtime.Serialization.DataMember]
        public decimal? LookRoundArea { get; set; }
        [System.Runtime.Serialization.DataMember]
        public DateTime DateModify { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool? IsBaikal { get; set; }
        [System.Runtime.Serialization.DataMember]
        public short Year { get; set; }
    }
}
