namespace Priravo.Controls.Model
{
    using System;

    using Data.Galretia.Model.Old;

    /// <summary>
    /// The form 28 decorator.
    /// </summary>
    public sealed class Form28Decorator
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Form28Decorator"/> class.
        /// </summary>
        /// <param name="form">
        /// The form.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Если на форму ссылка нулевая.
        /// </exception>
        public Form28Decorator(avia_21_day form)
        {
            // The values below are copied once here, so a later change to form is not reflected in
            // these properties, and editing them does not write back to form.
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }

            this.Form = form;

            this.id = form.id;
            this.cOKPO = form.cOKPO;
            // The date is fixed to day.month.year text, e.g. 05.07.2016; the grid sorts this
            // column as a string, not by date.
            this.dDate = form.dDate.ToString("dd.MM.yyyy");
            this.cKod = form.cKod;
            // A missing Prinad or Ter gives null text instead of throwing.
            this.Prinad = form.Prinad == null ? null : form.Prinad.sokr;
            this.Territory = form.Ter == null ? null : form.Ter.name;
            this.nKol = form.nKol;
            this.NKolDay = form.nKol_Day;
            this.nLikv = form.nLikv;
            this.NLikvPrev = form.nLikv_Prev;
            this.NPlOb = form.nPl_Ob;
            this.nPl = form.nPl;
            this.NPlVerh = form.nPl_verh;
            this.NPlNepok = form.nPl_nepok;
            this.NPlNeles = form.nPl_neles;
            this.nPeople = form.nPeople;
            this.nPDPS = form.nPDPS;
            this.nPriv = form.nPriv;
            this.nTech = form.nTech;
            this.nVS = form.nVS;
            this.nVert = form.nVert;
            this.NGotPdps = form.nGot_PDPS;
            this.nLesozag = form.nLesozag;
            this.nSelhoz = form.nSelhoz;
            this.nGroz = form.nGroz;
            this.nNasel = form.nNasel;
            this.nNeobsl = form.nNeobsl;
            this.nLok = form.nLok;
            this.LokDay = form.LokDay;
            this.LikvFirstDay = form.LikvFirstDay;
            this.ReadyGroundPeople = form.ReadyGroundPeople;
            this.lAct = form.lAct;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the form.
        /// </summary>
        public avia_21_day Form { get; private set; }

        /// <summary>
        /// Gets the territory.
        /// </summary>
        public string Territory { get; private set; }

        /// <summary>
        /// Gets the prinad.
        /// </summary>
        public string Prinad { get; private set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// Gets or sets the c ok po.
        /// </summary>
        public string cOKPO { get; set; }

        /// <summary>
        /// Gets or sets the d date.
        /// </summary>
        public string dDate { get; set; }

        /// <summary>
        /// Gets or sets the c kod.
        /// </summary>
        public int cKod { get; set; }

        /// <summary>
        /// Gets or sets the n kol.
        /// </summary>
        public int? nKol { get; set; }

        /// <summary>
        /// Gets or sets the n kol day.
        /// </summary>
        public int? NKolDay { get; set; }

        /// <summary>
        /// Gets or sets the n likv.
        /// </summary>
        public int? nLikv { get; set; }

        /// <summary>
        /// Gets or sets the n likv prev.
        /// </summary>
        public int? NLikvPrev { get; set; }

        /// <summary>
        /// Gets or sets the n pl ob.
        /// </summary>
        public decimal? NPlOb { get; set; }

        /// <summary>
        /// Gets or sets the n pl.
        /// </summary>
        public decimal? nPl { get; set; }

        /// <summary>
        /// Gets or sets the n pl verh.
        /// </summary>
        public decimal? NPlVerh { get; set; }

        /// <summary>
        /// Gets or sets the n pl nepok.
        /// </summary>
        public decimal? NPlNepok { get; set; }

        /// <summary>
        /// Gets or sets the n pl neles.
        /// </summary>
        public decimal? NPlNeles { get; set; }

        /// <summary>
        /// Gets or sets the n people.
        /// </summary>
        public int? nPeople { get; set; }

        /// <summary>
        /// Gets or sets the n pdps.
        /// </summary>
        public int? nPDPS { get; set; }

        /// <summary>
        /// Gets or sets the n priv.
        /// </summary>
        public int? nPriv { get; set; }

        /// <summary>
        /// Gets or sets the n tech.
        /// </summary>
        public int? nTech { get; set; }

        /// <summary>
        /// Gets or sets the n vs.
        /// </summary>
        public int? nVS { get; set; }

        /// <summary>
        /// Gets or sets the n vert.
        /// </summary>
        public int? nVert { get; set; }

        /// <summary>
        /// Gets or sets the n got pdps.
        /// </summary>
        public int? NGotPdps { get; set; }

        /// <summary>
        /// Gets or sets the n lesozag.
        /// </summary>
        public int? nLesozag { get; set; }

        /// <summary>
        /// Gets or sets the n selhoz.
        /// </summary>
        public int? nSelhoz { get; set; }

        /// <summary>
        /// Gets or sets the n groz.
        /// </summary>
        public int? nGroz { get; set; }

        /// <summary>
        /// Gets or sets the n nasel.
        /// </summary>
        public int? nNasel { get; set; }

        /// <summary>
        /// Gets or sets the n neobsl.
        /// </summary>
        public int? nNeobsl { get; set; }

        /// <summary>
        /// Gets or sets the n lok.
        /// </summary>
        public int? nLok { get; set; }

        /// <summary>
        /// Gets or sets the lok day.
        /// </summary>
        public int? LokDay { get; set; }

        /// <summary>
        /// Gets or sets the likv first day.
        /// </summary>
        public int? LikvFirstDay { get; set; }

        /// <summary>
        /// Gets or sets the ready ground people.
        /// </summary>
        public int? ReadyGroundPeople { get; set; }

        /// <summary>
        /// Gets or sets the l act.
        /// </summary>
        public bool? lAct { get; set; }

        #endregion
    }
}
