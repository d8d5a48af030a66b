/*
 * Turns one fire record into read-only values for display. It picks the fire's first aviation
 * record and looks up the fire's territory by nTER in the supplied list. Coordinates, Id and
 * number come from TklFireViewModel's static helpers. Areas come from the first dynamics entry
 * that has a forest number. A second constructor sets only the aviation record.
 */
namespace Priravo.Bkpo.UI.Controls.Tkl.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using Priravo.Bkpo.Client.Dto;

    using Data.Galretia.Model.Old;

    using Torsalin.Common.Extensions;
    using Torsalin.Enums;

    public class TklRegionalFireViewModel
    {
        public Fires Fire { get; private set; }

        public Avia_23 Avia23 { get; private set; }

        public string Alo { get; private set; }

        public string Lesvo { get; private set; }

        public string Zona { get; private set; }

        public string Locality { get; private set; }

        public string Id { get; private set; }

        public string Prinad { get; private set; }

        public decimal? nNumberLes { get; private set; }

        public decimal? nNumberKrup { get; private set; }
        
        public decimal? nNumber { get; private set; }

        public string nShirota { get; private set; }

        public string nDolgota { get; private set; }

        public string TerName { get; private set; }

        public DateTime? DateObn { get; private set; }

        public DateTime? DateLok { get; private set; }

        public DateTime? DateLik { get; private set; }

        public decimal? nPles { get; private set; }

        public decimal? nPneles { get; private set; }

        public decimal? nPneles2008 { get; private set; }

        public string FireSourceName { get; private set; }
        
        public TklRegionalFireViewModel(Fires fire, IEnumerable<Ter> terList, CoordinatesFormatEnum coordinateFormat)
        {
            this.Fire = fire;

            // Only the first dynamics entry with nNumberForest set supplies the areas. If there is
            // none, nPles and nPneles stay null while nPneles2008 becomes 0.
            Dinamika f = fire.Dinamika.FirstOrDefault(x => x.nNumberForest != null);

            this.Avia23 = this.Fire.Avia_23.Count > 0 ? this.Fire.Avia_23.First() : null;
            // The territory is matched on nTER. With no match, Alo, Lesvo, Zona, Locality and
            // TerName are all null.
            Ter fTer = terList.FirstOrDefault(x => x.nTER == fire.nTER);

            this.Alo = fTer == null ? default(string) : fTer.ALO;
            this.Lesvo = fTer == null ? default(string) : fTer.LESVO;
            this.Zona = fTer == null ? default(string) : fTer.Zona_name;
            this.Locality = fTer == null ? default(string) : fTer.Locality;

            // The coordinate strings and Id are produced according to coordinateFormat, so the
            // same fire can give different text for each format.
            this.nDolgota = TklFireViewModel.GetNDolgota(fire, coordinateFormat);
            this.nShirota = TklFireViewModel.GetNShirota(fire, coordinateFormat);
            this.Id = TklFireViewModel.GetId(fire, coordinateFormat);

            this.nNumber = TklFireViewModel.GetNNumber(fire);

            Avia_23 avia = this.Fire.Avia_23.FirstOrDefault();
            // The mattress counts fall back to 0, not null, when the fire has no aviation record
            // or the field itself is null.
            this.nNumberLes = avia?.N_Mattress_Les ?? 0;
            this.nNumberKrup = avia?.N_Mattress_Krup ?? 0;

            this.TerName = fTer?.Alt_Name;
            this.DateObn = this.Fire.DateObn;
            this.DateLok = this.Fire.DateLok;
            this.DateLik = this.Fire.DateLik;
            this.nPles = f?.nPles;
            this.nPneles = f?.nPneles;

            this.nPneles2008 = f?.nPneles2009 ?? 0;

            this.FireSourceName = this.Fire.FireSource.Description;
        }

        /// <summary>
        /// This constructor sets only Avia23. Fire and every other property keep their default of
        /// null.
        /// </summary>
        public TklRegionalFireViewModel(Avia_23 avia23, CoordinatesFormatEnum coordinateFormat)
        {
            this.Avia23 = avia23;
        }
    }
}
