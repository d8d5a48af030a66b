/*
 * Builds a record for a given year from a Leshoz30102012, like Leshoz21052013 but storing RnkId
 * instead of Rn. Rn is looked up in RNK, and cod_avia and ter are resolved to AloId and TerId for
 * the given year. All three lookups go through Leshoz21052013.ToNullableString, so a lookup that
 * yields null or DBNull leaves the id null rather than empty.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class Leshoz26052015
    {
        public Leshoz26052015()
        { }
        public Leshoz26052015(Leshoz30102012 l, ITransformationProvider db, short year)
        {
            cod_leshoz = l.cod_leshoz;
            cod_lesvo = l.cod_lesvo;
            IsBaikal = l.IsBaikal;
            LeshozId = l.LeshozId;
            LookRoundArea = l.LookRoundArea;
            name_lesh = l.name_lesh;
            Prinad = l.Prinad;
            // The RNK lookup matches rn_kod on the Rn text alone, with no year filter. A null Rn
            // is searched as an empty string.
            if (RnkId == null)
                RnkId = Leshoz21052013.ToNullableString(db.ExecuteScalar(string.Format("select RnkId from RNK where rn_kod='{0}'", (l.Rn ?? string.Empty).Replace("'", "''"))));
            Year = year;
            zon_kod = l.zon_kod;
            DateModify = l.DateModify;
            // An empty or null cod_avia skips the query and leaves AloId null; otherwise the ALO
            // row must match both the code and the given year.
            if (!string.IsNullOrEmpty(l.cod_avia))
                AloId = Leshoz21052013.ToNullableString(db.ExecuteScalar(string.Format("select AloId from ALO where alo_bzo='{0}' and Year={1}", l.cod_avia.Replace("'", "''"), year)));
            else AloId = null;
            // TerId comes from the Ter row of the same year whose ter equals the source value,
            // with a null ter searched as an empty string.
            if (TerId == null)
                TerId = Leshoz21052013.ToNullableString(db.ExecuteScalar(string.Format("select TerId from Ter where ter='{0}' and Year={1}", (l.ter ?? string.Empty).Replace("'", "''"), year)));
        }
        [System.Runtime.Serialization.DataMember]
        public string cod_leshoz { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string cod_lesvo { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Prinad { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string RnkId { get; set; }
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
