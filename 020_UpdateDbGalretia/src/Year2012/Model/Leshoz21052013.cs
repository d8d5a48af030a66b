/*
 * Builds a record for a given year from a Leshoz30102012. It copies the shared fields and resolves
 * cod_avia to AloId and ter to TerId with lookups in ALO and Ter, both filtered on that year. act
 * and Rn aren't kept, and ter is used only for the lookup. ToNullableString turns lookup results
 * into strings but keeps an absent result as null; Leshoz26052015 reuses it.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class Leshoz21052013
    {
        public Leshoz21052013()
        { }
        public Leshoz21052013(Leshoz30102012 l, ITransformationProvider db, short year)
        {
            cod_leshoz = l.cod_leshoz;
            cod_lesvo = l.cod_lesvo;
            IsBaikal = l.IsBaikal;
            LeshozId = l.LeshozId;
            LookRoundArea = l.LookRoundArea;
            name_lesh = l.name_lesh;
            Prinad = l.Prinad;
            Rn = l.Rn;
            Year = year;
            zon_kod = l.zon_kod;
            DateModify = l.DateModify;
            // The year argument goes straight into the filter, e.g. year 2013 gives Year=2013, so
            // a record built for an earlier year matches that year's ALO rows.
            if (!string.IsNullOrEmpty(l.cod_avia))
                AloId = ToNullableString(db.ExecuteScalar(string.Format("select AloId from ALO where alo_bzo='{0}' and Year={1}", l.cod_avia.Replace("'", "''"), year)));
            else AloId = null;
            // A null ter is replaced by an empty string before quotes are doubled, so Replace
            // never runs on null.
            if (TerId == null)
                TerId = ToNullableString(db.ExecuteScalar(string.Format("select TerId from Ter where ter='{0}' and Year={1}", (l.ter ?? string.Empty).Replace("'", "''"), year)));
        }
        /// <summary>
        /// Both null and DBNull give null; any other value gives its Convert.ToString text, e.g.
        /// the int 7 gives "7".
        /// </summary>
        internal static string ToNullableString(object value)
        {
            return value == null || value is DBNull ? null : Convert.ToString(value);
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
