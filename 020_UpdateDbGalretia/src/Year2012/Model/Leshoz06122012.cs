/*
 * Builds a year-stamped record from a Leshoz30102012. The constructor copies the shared fields,
 * stamps Year from the local clock and turns cod_avia into an AloId by querying ALO for the
 * database server's current year. It also adds LeshozId, AloId and Year, and does not keep
 * cod_avia. The parameterless constructor leaves every member at its default.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012.Model
{
    public class Leshoz06122012
    {
        public Leshoz06122012()
        { }
        public Leshoz06122012(Leshoz30102012 l, ITransformationProvider db)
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
                    // Year follows the local clock, while the ALO lookup below filters on the
                    // server's getdate(). The two can disagree if the clocks fall in different
                    // years.
                    Year = (short) DateTime.Now.Year;
                    zon_kod = l.zon_kod;
            ter = l.ter;
                    DateModify = l.DateModify;
                    // An empty or null cod_avia skips the query and leaves AloId null. Otherwise
                    // Convert.ToString turns a null or DBNull result into an empty string, so a
                    // code with no ALO row gives an empty AloId, not null.
                    if (!string.IsNullOrEmpty(l.cod_avia))
                        AloId = Convert.ToString(db.ExecuteScalar(string.Format("select AloId from ALO where alo_bzo='{0}' and Year=Year(getdate())",l.cod_avia.Replace("'", "''"))));
                    else AloId = null;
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
        public string ter { get; set; }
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
