/*
 * Loads reference lists for editing one fire record from an IClientContext and exposes them as
 * bindable properties, along with the dropdown and search state used to pick the fire's Okatok. A
 * caller constructs the object with the Fires instance and the territory code, then calls
 * FillData. FillData runs each query, rewrites the display names of the loaded Okatok rows, loads
 * the year-dependent lists through GetDataByYear, and finally restores the current selection from
 * the fire's OkatokId. Text search is debounced: each FilterNameCommand restarts a
 * DispatcherTimer, and only its Tick rebuilds FilteredDataPlv from Plv. Choosing an item goes
 * through SelectCommand or the Okatok setter, and both write the chosen Okatok back into
 * DataFires.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Windows.Threading;

using Priravo.Calculation;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.SitControls.ViewModels;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Enums;
using Torsalin.Exceptions;

using Torsalin.Gis.MapX;
using Torsalin.Gis.Tile;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Microsoft.Win32;

namespace Priravo.Controls.FireControls.Model
{
    /// <summary>
    /// Most lists stay null until FillData runs, so bindings made before that call see null rather
    /// than empty collections.
    /// </summary>
    public class DataForFire : ViewModelBase
    {
        /// <summary>
        /// Backing field for DataALO; it is set by GetDataByYear.
        /// </summary>
        private IList<ALO> srcALO;
        private IList<Leshoz> dataLeshoz;
        /// <summary>
        /// Public fields named src* are the loaded lists. Most of them are also exposed read-only
        /// through a matching Data* property that raises no change notification, so reassigning the
        /// field after binding is not seen by the view.
        /// </summary>
        public IList<RNK> srcRNK;
        /// <summary>
        /// Stays null until FilterByRnk is first called with a value.
        /// </summary>
        private IList<Okatok> filteredDataOkatok;
        private IList<PopulatedLocalityViewModel> filteredDataPlv;
        private IList<Okatok> srcOkatok;
        /// <summary>
        /// The full list of locality view models; FilteredDataPlv is either this same list or a
        /// subset filtered by name.
        /// </summary>
        private IList<PopulatedLocalityViewModel> plv;
        private CoordinatesFormatEnum coordinateFormat;
        public IList<Pvid> srcPvid;
        public IList<Plhar> srcPlhar;
        public IList<Pstate> srcPstate;
        public IList<Poroda> srcPoroda;
        public IList<Nevisad> srcNevisad;
        private IList<PeopleType> peopleType;
        private IList<TechnicType> technicType;
        private IList<FireFightingFormation> fireFightingFormation;
        private IList<FireFightingFormationToPeopleType> fffToPeopleTypeList;

        public IList<NaletWork> srcNaletWork;
        public IList<Intensity> srcIntensity;
        public IList<Prinad> srcPrinad;

        public IList<Zona> srcZona;

        public IList<Les> srcLes;
        public IList<Pokrov> srcPokrov;
        public IList<Zem> srcZem;

        public IList<Prich> srcPrich;

        public IList<Spob> srcSpob;
        /// <summary>
        /// Backing field for DropDownIsOpen; its setter may override the requested value when
        /// BlockNextClose is set.
        /// </summary>
        private bool dropDownIsOpen;
        private bool _flagMouseEnter;
        /// <summary>
        /// The chosen Okatok; it changes only through InnerSetOkatokSelectedItem, which also pushes
        /// it into DataFires.
        /// </summary>
        private Okatok okatokSelectedItem;
        private PopulatedLocalityViewModel populatedLocalityViewModelSelectedItem;

        /// <summary>
        /// Never filled in this class; it is only handed out through ErrorList.
        /// </summary>
        private List<string> srcError = new List<string>();
        private RelayCommand dataGridDoubleClickCommand;
        private RelayCommand selectCommand;
        /// <summary>
        /// Static, so the search text is shared by every DataForFire instance, and setting it on
        /// one instance changes what the others return.
        /// </summary>
        private static string searchWtb;
        private ICommand filterNameCommand;
        /// <summary>
        /// Debounce timer for name search, created once in the constructor.
        /// </summary>
        private DispatcherTimer inputTimer;
        
        /// <summary>
        /// Parameterless constructor: DataKPO, DataFires, TerKod and the timer all stay null, so
        /// FillData throws and the search timer cannot be used on an instance created this way.
        /// </summary>
        public DataForFire()
        {
        }

        /// <summary>
        /// Stores the settings flags and the fire, builds the fixed KPO choices and prepares the
        /// search timer. It does not touch the data context; loading happens in FillData.
        /// </summary>
        public DataForFire(Fires fire, string codTer, bool autoFireNumber, bool autoBigFireNumber, bool autoAbFireNumber, bool autoCalculateKPO, CoordinatesFormatEnum coordinatesFormat)
        {
            const int FirstKPO = 1;
            const int SecondKPO = 2;
            const int ThirdKPO = 3;
            const int FourthKPO = 4;
            const int FifthKPO = 5;
            // Six choices: a KPO built from null, followed by the values 1 through 5 in order.
            DataKPO = new List<KPO>
                          {
                              new KPO(null), new KPO(FirstKPO), new KPO(SecondKPO),
                              new KPO(ThirdKPO), new KPO(FourthKPO), new KPO(FifthKPO)
                          };

            DataFires = fire;
            AutoNumberOnLes = autoFireNumber;
            AutoNumberBigFire = autoBigFireNumber;
            AutoNumberOnAviaBase = autoAbFireNumber;
            AutoGiveKPO = autoCalculateKPO;
            CoordinatesFormat = coordinatesFormat;
            // Always starts as true regardless of the arguments.
            AzimuthUdalFromPopulationPlace = true;

            // TerKod must be set before FillData, because several queries compare territory codes
            // against it.
            TerKod = codTer;
            
            inputTimer = new DispatcherTimer();
            inputTimer.Tick += inputTimer_Tick;
            // TimeSpan ticks are 100 ns, so 8,000,000 ticks is 0.8 seconds of quiet typing before
            // the filter runs.
            inputTimer.Interval = new TimeSpan(8000000);
        }

        /// <summary>
        /// Precondition: DataFires is set. Most lists are filtered on act == 1 and ordered by their
        /// code column. The branch on BranchType decides whether the RNK, Okatok and Leaseholder
        /// rows cover every territory of the okrug or only TerKod. The steps at the end depend on
        /// srcOkatok and Plv having been built first.
        /// </summary>
        public void FillData(IClientContext context, IPriravoAssociation priravoAssoc, short currentYear)
        {
            if (DataFires == null)
                throw new TorsalinException("Не задан объект пожара");

            // Kept in a local because the same list becomes srcPstate and is later extended by
            // GetDataPstateAdd.
            var pstateDataFromServer = context.GetList(
                (ObjectQuery<Pstate> x) => x.Where(q => q.act == 1).OrderBy(q => q.kod));

            // Only the parts belonging to the fire's LesvoId; FullDataLeshozPart below is loaded
            // by territory and year instead.
            DataLeshozPart = context.GetList(
                (ObjectQuery<LeshozPart> a) => a.Where(x => x.LesvoId == DataFires.LesvoId).OrderBy(q => q.Name));

            srcPvid = context.GetList(
                (ObjectQuery<Pvid> c) => c.Where(q => q.act == 1).OrderBy(q => q.id_pvid));

            srcPlhar = context.GetList(
                (ObjectQuery<Plhar> x) => x.Where(q => q.act == 1).OrderBy(q => q.kod));

            srcPstate = pstateDataFromServer;

            srcPoroda = context.GetList(
                (ObjectQuery<Poroda> x) => x.Where(q => q.act == 1).OrderBy(q => q.por_kod));

            srcNevisad = context.GetList(
                (ObjectQuery<Nevisad> x) => x.Where(q => q.act == 1).OrderBy(q => q.kod));

            // Unlike the lookup lists, these are the work rows tied to this fire's id, with
            // Nalet.VS.Marka eager-loaded.
            srcNaletWork = context.GetList(
                (ObjectQuery<NaletWork> x) => x.Include("Nalet.VS.Marka").Where(q => q.id_fires == DataFires.id));

            srcIntensity = context.GetList(
                (ObjectQuery<Intensity> x) => x.OrderBy(q => q.IntensityId));

            srcPrinad = context.GetList(
                (ObjectQuery<Prinad> x) => x.Where(q => q.act == 1).OrderBy(q => q.pri_kpri));

            srcZona = context.GetList(
                (ObjectQuery<Zona> x) => x.Where(q => q.act == 1).OrderBy(q => q.zon_kod));

            srcLes = context.GetList(
                (ObjectQuery<Les> x) => x.Where(q => q.act == 1).OrderBy(q => q.les_kod));

            srcPokrov = context.GetList(
                (ObjectQuery<Pokrov> x) => x.Where(q => q.act == 1).OrderBy(q => q.pok_kod));

            srcZem = context.GetList(
                (ObjectQuery<Zem> x) => x.Where(q => q.act == 1).OrderBy(q => q.zem_kod));

            srcPrich = context.GetList(
                (ObjectQuery<Prich> x) => x.Where(q => q.act == 1).OrderBy(q => q.pr_kod));

            srcSpob = context.GetList(
                (ObjectQuery<Spob> x) => x.Where(q => q.act == 1).OrderBy(q => q.spo_kod));

            // Inserts into the list that srcPstate also references, so DataPstate and
            // DataPstateAdd end up returning the same list, extra entry included.
            DataPstateAdd = GetDataPstateAdd(pstateDataFromServer);

            FullDataLeshozPart = context.GetList(
                (ObjectQuery<LeshozPart> a) => a.Include("Leshoz.Ter").Where(x => x.Leshoz != null && x.Leshoz.Ter != null && x.Leshoz.Ter.ter1 == TerKod && x.Leshoz.Ter.Year == currentYear).OrderBy(q => q.Name));

            if (priravoAssoc.BranchType == PriravoBranchType.Okrug)
            {
                // Territory prefixes: the first two characters of each ter1 in the okrug for the
                // current year. For example, ter1 values "4501" and "4502" both yield "45", and
                // that prefix is matched against the trimmed RNK and Okatok codes below.
                var terList = context.GetList(
                    (ObjectQuery<Ter> q) => q.Include("Okrug").Where(x => x.Okrug.cod == priravoAssoc.OkrugCode && x.Year == currentYear))
                    .Select(x => x.ter1.Substring(0, 2)).ToList();

                srcRNK = context.GetList(
                    (ObjectQuery<RNK> c) => c.Where(q => q.act == 1 && terList.Contains(q.rn_kod.Trim())).OrderBy(q => q.rn_name));

                srcOkatok = context.GetList(
                    (ObjectQuery<Okatok> c) => c.Include("RNK").Where(q => q.act == 1 && terList.Contains(q.TerCode.Trim())).OrderBy(q => q.name));

                // Keeps a leaseholder for the year when any of its LeaseholderLeshoz links points
                // to a Leshoz whose territory belongs to the okrug; only the Leshoz side is
                // checked, not Leshoz1.
                DataLeaseholder = context.GetList(
                    (ObjectQuery<Leaseholder> c) => c.Include("LeaseholderLeshoz")
                        .Include("LeaseholderLeshoz.Leshoz")
                        .Include("LeaseholderLeshoz.Leshoz1")
                        .Include("LeaseholderLeshoz.Leshoz.Ter")
                        .Include("LeaseholderLeshoz.Leshoz1.Ter")
                        .Include("LeaseholderLeshoz.Leshoz.Ter.Okrug")
                        .Where(q => q.Year == currentYear && q.LeaseholderLeshoz.Any(a => a.Leshoz.Ter.Okrug.cod == priravoAssoc.OkrugCode))
                        .OrderBy(q => q.Name));
            }
            else
            {
                // In this branch codes must equal TerKod exactly after trimming; rows with a null
                // TerCode are excluded.
                srcRNK = context.GetList(
                    (ObjectQuery<RNK> c) => c.Where(q => q.act == 1 && q.TerCode != null && q.TerCode.Trim() == TerKod).OrderBy(q => q.rn_name));

                srcOkatok = context.GetList(
                    (ObjectQuery<Okatok> c) => c.Include("RNK").Where(q => q.act == 1 && q.TerCode != null && q.TerCode.Trim() == TerKod).OrderBy(q => q.name));

                DataLeaseholder = context.GetList(
                    (ObjectQuery<Leaseholder> c) => c.Include("LeaseholderLeshoz")
                        .Include("LeaseholderLeshoz.Leshoz")
                        .Include("LeaseholderLeshoz.Leshoz1")
                        .Include("LeaseholderLeshoz.Leshoz.Ter")
                        .Include("LeaseholderLeshoz.Leshoz1.Ter")
                        .Where(q => q.Year == currentYear && q.LeaseholderLeshoz.Any(a => a.Leshoz != null && a.Leshoz.Ter != null && a.Leshoz.Ter.ter1 == TerKod))
                        .OrderBy(q => q.Name));
            }

            // The coordinate format is read from the saved adjustment through RC, not from the
            // coordinatesFormat passed to the constructor.
            var coordinateFormatModel = new CoordinateFormatAdjustmentModel();
            RC.Get<IAdjustmentSaver>().Fill(coordinateFormatModel, null, null);
            coordinateFormat = coordinateFormatModel.CoordinateFormat;
            // Plv is built before the name rewriting below, so it wraps the Okatok objects before
            // their names are changed.
            Plv = srcOkatok.Select(x => new PopulatedLocalityViewModel(x, "12345qwe", coordinateFormat)).ToList();
            // Matches a parenthesised group that ends in "р-он)", such as "(Old р-он)", so that an
            // existing district suffix can be stripped.
            var regex = new Regex(@"(\([^\)]+р-он\))");
            // Example: name "Ivanovka (Old р-он)" with RNK rn_name "New" becomes "Ivanovka" after
            // stripping and trimming, then "Ivanovka (New р-он)". The rewrite changes the loaded
            // entities' name in place.
            foreach (var okatok in srcOkatok)
            {
                MatchCollection matches = regex.Matches(okatok.name);
                if (matches.Count > 0)
                {
                    foreach (var match in matches)
                    {
                        string str = match.ToString();
                        okatok.name = okatok.name.Replace(str, "");
                    }
                    okatok.name = okatok.name.TrimEnd();
                }

                // The suffix is appended only when the name does not already contain the RNK name,
                // so the loop does not append it a second time to a name that already holds it.
                if (okatok.RNK != null && !okatok.name.Contains(okatok.RNK.rn_name))
                    okatok.name = string.Format("{0} {1}", okatok.name,
                        okatok.RNK != null ? String.Format("({0} р-он)", okatok.RNK.rn_name) : "");
            }
            // The search list starts unfiltered.
            FilteredDataPlv = Plv;
            // Runs after the Okatok and locality lists are built; it loads the lists that depend
            // on year and on the okrug or territory.
            GetDataByYear(context, priravoAssoc, currentYear);

            // Restores the selection from the fire's stored OkatokId. If no row matches, null is
            // passed, and the fire's Okatok is left as it was.
            if (srcOkatok != null && DataFires != null)
                InnerSetOkatokSelectedItem(srcOkatok.FirstOrDefault(x => x.OkatokId == DataFires.OkatokId));
            if (Plv != null && DataFires != null)
            {
                // Set through the property, which already raises the notification; the extra
                // RaisePropertyChanged sends it a second time.
                PopulatedLocalityViewModelSelectedItem =
                    Plv.FirstOrDefault(w => w.OkatokId == DataFires.OkatokId);
                RaisePropertyChanged("PopulatedLocalityViewModelSelectedItem");
            }
        }

        /// <summary>
        /// Adds a synthetic Pstate with kod 0 to the given list and returns that same list, not a
        /// copy.
        /// </summary>
        private IList<Pstate> GetDataPstateAdd(IList<Pstate> pstateList)
        {
            const int forId = 1;

            // Validation happens before any change, so a null list never reaches Insert.
            if (pstateList == null)
                throw new ArgumentNullException("pstateList");

            var pstateForNeosmotrAviacij = new Pstate
            {
                kod = 0,
                short_name = "Неосмотр. авиацией",
                act = forId
            };
            // Position 8 is fixed, so the list must already hold at least eight items; Insert on a
            // shorter list throws ArgumentOutOfRangeException.
            pstateList.Insert(8, pstateForNeosmotrAviacij);

            return pstateList;
        }
        /// <summary>
        /// Called from FillData. It picks its mode from whether OkrugCode is empty, not from
        /// BranchType as FillData does. The formation and formation-to-people-type lists at the end
        /// are loaded the same way in both modes.
        /// </summary>
        private void GetDataByYear(IClientContext context, IPriravoAssociation priravoAssoc, short currentYear)
        {
            if (String.IsNullOrEmpty(priravoAssoc.OkrugCode))
            {
                // Keeps ALO rows whose alo_bzo does not end in "00", which also rules out "0000".
                // For example, "123400" is dropped and "123456" is kept; a null alo_bzo is
                // excluded.
                DataALO = context.GetList(
                    (ObjectQuery<ALO> c) => c.Where(q => q.Ter != null && q.Ter.ter1 == TerKod && q.alo_bzo!=null && q.alo_bzo.Substring(q.alo_bzo.Length-4) != "0000" && q.alo_bzo.Substring(q.alo_bzo.Length-2) != "00" && q.Year == currentYear).OrderBy(q => q.alo_sokr));

                DataLeshoz = context.GetList(
                    (ObjectQuery<Leshoz> c) => c.Where(q => q.Ter != null && q.Ter.ter1 == TerKod && q.Year == currentYear).OrderBy(q => q.name_lesh));
                
                // The people and technic types for a single territory are matched through the Ter
                // navigation on TerKod.
                srcPeopleType = context.GetList(
                    (ObjectQuery<PeopleType> x) =>
                        x.Include("Ter").Where(q => ((q.IsActive) && (q.Year == currentYear) && (q.Ter != null) && (q.Ter.ter1 == TerKod))).OrderBy(q => q.TipCode));

                srcTechnicType = context.GetList(
                    (ObjectQuery<TechnicType> x) =>
                        x.Include("Ter").Where(q => ((q.IsActive) && (q.Year == currentYear) && (q.Ter != null) && (q.Ter.ter1 == TerKod))).OrderBy(q => q.SrCode));

            }
            else
            {
                // Okrug mode: ALO and Leshoz rows come from every territory of the okrug, with the
                // same alo_bzo suffix rule as above.
                DataALO = context.GetList(
                    (ObjectQuery<ALO> c) => c.Include("Ter.Okrug").Where(q => ((q.Ter.Okrug.cod == priravoAssoc.OkrugCode) && ((q.alo_bzo.Substring(q.alo_bzo.Length-4) != "0000") && (q.alo_bzo.Substring(q.alo_bzo.Length-2) != "00")) && (q.Year == currentYear))).OrderBy(q => q.alo_sokr));

                DataLeshoz = context.GetList(
                    (ObjectQuery<Leshoz> c) => c.Include("Ter.Okrug").Where(q => ((q.Ter.Okrug.cod == priravoAssoc.OkrugCode) && (q.Year == currentYear))).OrderBy(q => q.name_lesh)); 

                // In okrug mode, people and technic types follow the territory of the fire's own
                // Leshoz, so that Leshoz must appear in DataLeshoz.
                var currentLeshoz = DataLeshoz.FirstOrDefault(x => x.LeshozId == DataFires.LeshozId);
                
                // When the fire's Leshoz is not among the okrug's rows, both lists are set to
                // empty rather than left null, so bindings still get a list.
                if (currentLeshoz == null)
                {
                    srcPeopleType = new List<PeopleType>();
                    srcTechnicType = new List<TechnicType>();
                }
                else
                {
                // Matches on TerGuid against the Leshoz's TerId, not on a territory code.
                srcPeopleType = context.GetList(
                    (ObjectQuery<PeopleType> x) =>
                        x.Where(q => ((q.IsActive==true) && (q.Year ==currentYear) && (q.TerGuid == currentLeshoz.TerId))).OrderBy(q => q.TipCode));
                
                srcTechnicType = context.GetList(
                    (ObjectQuery<TechnicType> x) =>
                        x.Where(q => ((q.IsActive==true) && (q.Year ==currentYear) && (q.TerGuid == currentLeshoz.TerId))).OrderBy(q => q.SrCode));
                }
            }
            
            // Not limited by territory: every formation for the year, ordered by Code.
            srcFireFightingFormation = context.GetList(
               (ObjectQuery<FireFightingFormation> x) =>
                        x.Where(q => (q.Year == currentYear)).OrderBy(q => q.Code));

            FFFToPeopleTypeList = context.GetList(
               (ObjectQuery<FireFightingFormationToPeopleType> x) =>
                        x.Where(q => (q.Year == currentYear)));
        }

        /// <summary>
        /// Filled in FillData from the fire's LesvoId; its setter is public.
        /// </summary>
        public IList<LeshozPart> DataLeshozPart { get; set; }
        public IList<LeshozPart> FullDataLeshozPart { get; private set; }

        public IList<ALO> DataALO
        {
            get
            {
                return srcALO;
            }
            private set
            {
                srcALO = value;
                RaisePropertyChanged("DataALO");
            }
        }

        public IList<Leaseholder> DataLeaseholder { get; private set; }

        public IList<Leshoz> DataLeshoz
        {
            get
            {
                return dataLeshoz;
            }
            private set
            {
                dataLeshoz = value;
                RaisePropertyChanged("DataLeshoz");
            }
        }

        public IList<RNK> DataRNK
        {
            get { return srcRNK; }
        }

        /// <summary>
        /// A null rnkId leaves FilteredDataOkatok unchanged. A value replaces it with the Okatok
        /// rows whose RnkId equals that id, and the result may be empty.
        /// </summary>
        public void FilterByRnk(Guid? rnkId)
        {
            if (rnkId.HasValue)
            {
                filteredDataOkatok = srcOkatok.Where(o => o.RnkId == rnkId).ToList();
                RaisePropertyChanged("FilteredDataOkatok");
            }
        }

        public IList<Okatok> FilteredDataOkatok
        {
            get
            {
                return filteredDataOkatok;
            }
        }

        public IList<PopulatedLocalityViewModel> FilteredDataPlv
        {
            get
            {
                return filteredDataPlv;
            }
            set
            {
                filteredDataPlv = value;
                RaisePropertyChanged("FilteredDataPlv");
            }
        }

        /// <summary>
        /// The setter raises no notification and does not rebuild Plv or FilteredDataPlv.
        /// </summary>
        public IList<Okatok> DataOkatok
        {
            get
            {
                return srcOkatok;
            }
            set
            {
                srcOkatok = value;
            }
        }

        /// <summary>
        /// Holds the full, unfiltered set; ShowRecords and SelectInternal reset FilteredDataPlv
        /// back to this list.
        /// </summary>
        public IList<PopulatedLocalityViewModel> Plv
        {
            get
            {
                return plv;
            }
            set
            {
                plv = value;
            }
        }

        public IList<Pvid> DataPvid
        {
            get { return srcPvid; }
        }

        public IList<Plhar> DataPlhar
        {
            get { return srcPlhar; }
        }

        public IList<Pstate> DataPstate
        {
            get { return srcPstate; }
        }

        /// <summary>
        /// This is the same list as DataPstate once FillData has run; see GetDataPstateAdd.
        /// </summary>
        public IList<Pstate> DataPstateAdd { get; private set; }

        public IList<Poroda> DataPoroda
        {
            get { return srcPoroda; }
        }

        public IList<Nevisad> DataNevisad
        {
            get { return srcNevisad; }
        }


        /// <summary>
        /// Despite the src prefix, this is a notifying property, and GetDataByYear sets it as well
        /// as FFFToPeopleTypeList.
        /// </summary>
        public IList<PeopleType> srcPeopleType
        {
            get
            {
                return peopleType;
            }
            private set
            {
                peopleType = value;
                RaisePropertyChanged("srcPeopleType");
            }
        }

        public IList<TechnicType> srcTechnicType
        {
            get
            {
                return technicType;
            }
            private set
            {
                technicType = value;
                RaisePropertyChanged("srcTechnicType");
            }
        }

        public IList<FireFightingFormation> srcFireFightingFormation
        {
            get
            {
                return fireFightingFormation;
            }
            private set
            {
                fireFightingFormation = value;
                RaisePropertyChanged("srcFireFightingFormation");
            }
        }

        public IList<FireFightingFormationToPeopleType> FFFToPeopleTypeList
        {
            get
            {
                return fffToPeopleTypeList;
            }
            private set
            {
                fffToPeopleTypeList = value;
                RaisePropertyChanged("FFFToPeopleTypeList");
            }
        }

        public IList<NaletWork> DataNaletWork
        {
            get { return srcNaletWork; }
        }

        public IList<Intensity> DataIntensity
        {
            get { return srcIntensity; }
        }

        public IList<Prinad> DataPrinad
        {
            get { return srcPrinad; }
        }

        public IList<Zona> DataZona
        {
            get { return srcZona; }
        }

        public List<KPO> DataKPO
        {
            get;
            private set;
        }

        public IList<Les> DataLes
        {
            get { return srcLes; }
        }

        public IList<Pokrov> DataPokrov
        {
            get { return srcPokrov; }
        }

        public IList<Zem> DataZem
        {
            get { return srcZem; }
        }

        public IList<Prich> DataPrich
        {
            get { return srcPrich; }
        }

        public IList<Spob> DataSpob
        {
            get { return srcSpob; }
        }

        public bool AutoNumberOnLes
        {
            get;
            set;
        }

        public bool AutoNumberOnAviaBase
        {
            get;
            set;
        }

        public bool AutoNumberBigFire
        {
            get;
            set;
        }

        public bool ShowPositionFireInDegree
        {
            get;
            set;
        }

        public CoordinatesFormatEnum CoordinatesFormat
        {
            get;
            set;
        }

        public bool AutoCalculationPosition
        {
            get;
            set;
        }

        public bool MethodFixingFireOnPosition
        {
            get;
            set;
        }

        public bool AutoGiveKPO
        {
            get;
            set;
        }

        /// <summary>
        /// Set to true by the constructor; nothing else in this class reads or writes it.
        /// </summary>
        public bool AzimuthUdalFromPopulationPlace
        {
            get;
            set;
        }

        public Fires DataFires
        {
            get;
            set;
        }

        public string TerKod
        {
            get;
            set;
        }

        public List<string> ErrorList
        {
            get { return srcError; }
        }

        public bool FlagMouseEnter
        {
            get { return _flagMouseEnter; }
            set { _flagMouseEnter = value; }
        }

        /// <summary>
        /// A one-shot guard: while true, the next request to close the dropdown is ignored, and the
        /// flag then clears itself.
        /// </summary>
        public bool BlockNextClose
        {
            get;
            set;
        }

        /// <summary>
        /// A false value while BlockNextClose is set keeps the dropdown open and consumes the
        /// block. For example, with BlockNextClose true, setting false leaves it open; a second
        /// false then closes it. A notification is raised in every case.
        /// </summary>
        public bool DropDownIsOpen
        {
            get
            {
                return dropDownIsOpen;
            }
            set
            {
                if (!value && BlockNextClose)
                {
                    dropDownIsOpen = true;
                    BlockNextClose = false;
                }
                else
                {
                    dropDownIsOpen = value;
                }
                RaisePropertyChanged("DropDownIsOpen");
            }
        }

        public string OkatokViewData
        {
            get
            {
                // Returns an empty string rather than null when nothing is selected, so the bound
                // text shows blank.
                return okatokSelectedItem == null ? "" : okatokSelectedItem.name;
            }
        }

        /// <summary>
        /// The single place where the selected Okatok changes. A non-null value is also copied into
        /// DataFires.Okatok. A null value clears the selection and the view text but leaves the
        /// fire's Okatok as it was.
        /// </summary>
        public void InnerSetOkatokSelectedItem(Okatok valueOkatok)
        {
            okatokSelectedItem = valueOkatok;

            if (okatokSelectedItem != null)
            {
                DataFires.Okatok = okatokSelectedItem;
            }

            RaisePropertyChanged("OkatokSelectedItem");
            RaisePropertyChanged("OkatokViewData");
        }

        /// <summary>
        /// The setter only stores the item and notifies; it does not touch DataFires. The Okatok
        /// changes only when SelectInternal runs.
        /// </summary>
        public PopulatedLocalityViewModel PopulatedLocalityViewModelSelectedItem
        {
            get
            {
                return populatedLocalityViewModelSelectedItem;
            }
            set
            {
                populatedLocalityViewModelSelectedItem = value;
                RaisePropertyChanged("PopulatedLocalityViewModelSelectedItem");
            }
        }

        /// <summary>
        /// Selection through this setter applies only while the dropdown is open; null is ignored.
        /// After applying the value, the mouse flag is reset and the dropdown is closed, and a
        /// pending BlockNextClose can keep it open once more.
        /// </summary>
        public Okatok OkatokSelectedItem
        {
            get
            {
                return okatokSelectedItem;
            }
            set
            {
                if (value == null) return;
                if (DropDownIsOpen)
                {
                    InnerSetOkatokSelectedItem(value);
                    FlagMouseEnter = false;
                    DropDownIsOpen = false;
                }
            }
        }

        /// <summary>
        /// Looks up the Okatok by the view model's OkatokId in DataOkatok, returning null when none
        /// matches. The plv argument must not be null.
        /// </summary>
        public Okatok GetOkatok(PopulatedLocalityViewModel plv)
        {
            return DataOkatok.FirstOrDefault(w => w.OkatokId == plv.OkatokId);
        }

        public RelayCommand DataGridDoubleClickCommand
        {
            get
            {
                if (dataGridDoubleClickCommand == null)
                {
                    dataGridDoubleClickCommand = new RelayCommand(DataGridDoubleClick);
                }
                return dataGridDoubleClickCommand;
            }
        }

        private void DataGridDoubleClick()
        {
            DataGridDoubleClickInternal();
        }

        /// <summary>
        /// Checks that an item is selected before executing SelectCommand, because SelectInternal
        /// dereferences the selected item and SelectCanExecute only looks at the filtered list.
        /// </summary>
        protected virtual void DataGridDoubleClickInternal()
        {
            if (PopulatedLocalityViewModelSelectedItem != null)
                SelectCommand.Execute(null);
        }

        public RelayCommand SelectCommand
        {
            get
            {
                if (selectCommand == null)
                {
                    // SelectCanExecute decides whether the command is enabled.
                    selectCommand = new RelayCommand(Select, SelectCanExecute);
                }
                return selectCommand;
            }
        }

        private void Select()
        {
            SelectInternal();
        }

        public string SearchWtb
        {
            get { return searchWtb; }
            set
            {
                searchWtb = value;
                RaisePropertyChanged("SearchWtb");
            }
        }

        /// <summary>
        /// Returns the latest Dinamika dEdit that is later than the fire's own dEdit, or the fire's
        /// dEdit when none is later. For example, with a fire date of the 1st and Dinamika dates of
        /// the 2nd and 5th, it returns the 5th. If the fire's dEdit is null, the lifted comparison
        /// is never true, so null is returned. The setter writes only to the fire, not to Dinamika.
        /// </summary>
        public DateTime? EditDate
        {
            get
            {
                DateTime? fResult = DataFires.dEdit;
                DateTime? maxDtEdit =
                    DataFires.Dinamika.Where(w => w.dEdit > fResult).Select(s => s.dEdit).OrderByDescending(
                        o => o).
                        FirstOrDefault();
                if (maxDtEdit != null)
                    return maxDtEdit;
                else
                    return DataFires.dEdit;
            }
            set
            {
                DataFires.dEdit = value;
                RaisePropertyChanged("EditDate");
            }
        }

        /// <summary>
        /// Applies the highlighted locality's Okatok to the fire, clears BlockNextClose first so
        /// the close below takes effect, then resets the list and the search text so the next
        /// opening starts unfiltered.
        /// </summary>
        protected virtual void SelectInternal()
        {
            InnerSetOkatokSelectedItem(populatedLocalityViewModelSelectedItem.Okatok);
            BlockNextClose = false;
            FlagMouseEnter = false;
            DropDownIsOpen = false;

            FilteredDataPlv = Plv; // Переприсваивание источника отображаемых данных

            // SearchWtb is static, so clearing it here also clears the search text seen by any
            // other instance.
            SearchWtb = string.Empty;
        }

        /// <summary>
        /// Enabled only when the filtered list is non-null and non-empty; it does not check whether
        /// an item is highlighted.
        /// </summary>
        protected virtual bool SelectCanExecute()
        {
            return FilteredDataPlv != null && FilteredDataPlv.Count > 0;
        }

        public ICommand FilterNameCommand
        {
            get
            {
                if (filterNameCommand == null)
                    filterNameCommand = new RelayCommand<object>(FilterByName);
                return filterNameCommand;
            }
        }

        /// <summary>
        /// The command argument is ignored. The work is handed to a task that calls the
        /// parameterless overload, which restarts the debounce timer.
        /// </summary>
        private void FilterByName(object o)
        {
            System.Threading.Tasks.Task
                .Factory.StartNew(FilterByName);
        }

        /// <summary>
        /// Stopping first makes the timer fire once per pause in typing instead of repeating every
        /// 0.8 seconds.
        /// </summary>
        private void inputTimer_Tick(object sender, EventArgs e)
        {
            inputTimer.Stop();
            ShowRecords();
        }

        /// <summary>
        /// An empty search restores the full list. Otherwise the match is a case-insensitive
        /// substring test done by lower-casing both sides, and entries with an empty name are
        /// skipped. For example, "ivan" matches "Ivanovka".
        /// </summary>
        private void ShowRecords()
        {
            if (string.IsNullOrEmpty(SearchWtb))
                FilteredDataPlv = Plv;
            else
            {
                FilteredDataPlv = Plv.Where(
                    w => !String.IsNullOrEmpty(w.name) && w.name.ToLower().Contains(
                            SearchWtb.ToLower())).ToList();
            }

            RaisePropertyChanged("FilteredDataPlv");
        }

        /// <summary>
        /// Stop followed by Start restarts the 0.8 second interval, so a burst of keystrokes
        /// produces a single ShowRecords after the last one.
        /// </summary>
        private void FilterByName()
        {
            inputTimer.Stop();
            inputTimer.Start();
        }
    }
}
