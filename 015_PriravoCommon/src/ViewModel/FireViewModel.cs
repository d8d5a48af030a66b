/*
 * Wraps a Fires database record in a flat view model for grids and reports. The constructor stores
 * the record, then calls Fire_BeforeChanging to clear derived state and Fire_AfterChanging to fill
 * the copied fields, dictionary names, the report number, the time-ordered dynamics and the area
 * totals from it, and the two must run in that order. FireManager and Difference are computed on
 * first read and cached in fields that the clearing step resets. FireImage picks one of the shared
 * icons from the first and last dynamics records, and reportNumber is both the ToString text and
 * the CompareTo key. Equality combines the fire id with ReceivedFromAbonent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;
using Torsalin.Common.Attributes;
using Torsalin.Common.Extensions;
using Torsalin.Enums;
using Torsalin.Exceptions;
using Torsalin.Processing;
using Data.Gis.Model;
using Data.Galretia.Model.Old;


namespace Priravo.Common.ViewModel
{
    [ModelDod("Fires")]
    public partial class FireViewModel : IWrappedObject, INotifyPropertyChanged, IComparable
    {
        #region Поля
        /// <summary>
        /// Получен от абонента
        /// </summary>
        private bool receivedFromAbonent;

        /// <summary>
        /// Cache behind FireManager. Null means "not computed yet", so a manager that is itself
        /// null is looked up again on every read.
        /// </summary>
        private string fireManager;
        /// <summary>
        /// Отличия модели от объекта в БД
        /// </summary>
        private ObjectDifference difference;
        /// <summary>
        /// Код субъекта Российской Федерации по классификатору ОКАТО
        /// </summary>
        private string terCode;
        /// <summary>
        /// Backing fields for values copied one to one from the Fires record in Fire_AfterChanging.
        /// The setters are private, so the record is the only source of these values.
        /// </summary>
        private string _id;
        /// <summary>
        /// Built in Fire_AfterChanging from nNumber and/or nNumberLes according to
        /// FireNumberFormat. It is the text that ToString returns and the key that CompareTo uses.
        /// </summary>
        private string _reportNumber;
        private decimal? _nNumber;
        private decimal? _nNumberKrup;
        private decimal? numberIsdm;
        private string actNumber;
        private decimal? _nAzimut;
        private decimal? _nUdalen;
        private decimal? _nAzimutNP;
        private decimal? _nUdalenNP;
        private decimal? _nUdalenVys;
        private decimal? _nUdalenPut;
        private DateTime? _dOsadki;
        private string _cNumProtocol;
        private DateTime? _dDateProtocol;
        private string protocolCreator;
        /// <summary>
        /// Не просмотрен
        /// </summary>
        private bool wasNotViewed;
        /// <summary>
        /// Ошибки парсинга
        /// </summary>
        private string parsingErrors;
        /// <summary>
        /// Состояние отправки
        /// </summary>
        private SendStatus sendStatus;
        private string prinad;
        private decimal? _pri_kpri;
        private decimal? _zon_kod;
        private decimal? _pr_kod;
        private decimal? _spo_kod;
        private decimal? _les_kod;
        private decimal? _por_kod;
        private string poroda;
        private string porodaShort;
        private decimal? _pok_kod;
        private decimal? _zem_kod;
        private Guid? okatokId;
        private Guid? rnkId;
        private DateTime? _tTush;
        private string _cPrim;
        private string _id_dinamika;
        private decimal? _nYear;
        private DateTime? _tSoob;
        private decimal? _nVeter;
        private decimal? _nKPOob;
        private decimal? _nKPOlik;
        private decimal? _nNumberLes;
        private string _nShirota;
        private string _nDolgota;
        /// <summary>
        /// Cost and loss figures are copied from the record as they are. Nothing here sums, rounds
        /// or converts them.
        /// </summary>
        private decimal? costTotal;
        private decimal? costRent;
        private decimal? costDamage;
        private double? lossOfWoodM3;
        private double? lossOfWoodRub;
        private double? youngForestLossHa;
        private double? youngForestLossRub;
        private double? productsLossRub;
        private double? includingHarvestedWoodM3;
        private double? includingHarvestedWoodRub;

        /// <summary>
        /// Ids of the leaseholder and organisational units. The names shown for them
        /// (LeaseholderName, Alo, Leshoz, Lesvo) are filled separately from navigation objects or
        /// from fallback text fields of the record.
        /// </summary>
        private Guid? leaseholderId;
        private Guid? aloId;
        private Guid? leshozId;
        private Guid? lesvoId;

        /// <summary>
        /// The icons are shared by all instances. Lazy in its default mode creates each icon only
        /// once, even under concurrent first access. They are held as object so the type loads without
        /// WPF (the server's reports use it under Mono); FireImage casts them back.
        /// </summary>
        private static readonly Lazy<object> ActiveFireImage;
        private static readonly Lazy<object> LocalizedFireImage;
        private static readonly Lazy<object> LicvidatedFireImage;
        private static readonly Lazy<object> KchsFireImage;
        private static readonly Lazy<object> KchsNaletFireImage;
        private static readonly Lazy<object> fireWithNaletImage1;
        private static readonly Lazy<object> fireWithNaletImage2;
        private static readonly Lazy<object> fireWithNaletImage3;

        /// <summary>
        /// Dynamics records wrapped as view models and sorted by tDateTime in ascending order.
        /// FirstDinamika and LastDinamika point at the two ends of this list.
        /// </summary>
        private List<DinamikaViewModel> dinamikaList;
        #endregion

        #region Свойства

        /// <summary>
        /// The wrapped record. It is set in the constructor, read by Fire_AfterChanging and
        /// Difference, and returned by GetRealObject.
        /// </summary>
        public Fires Fire { get; private set; }

        /// <summary>
        /// A flag that changes what SendStatus returns and takes part in Equals.
        /// </summary>
        public bool ReceivedFromAbonent
        {
            get { return receivedFromAbonent; }
            set { receivedFromAbonent = value; }
        }

        [ModelDod("Состояние отправки")]
        public SendStatus SendStatus
        {
            // A fire received from an abonent is a temporary fire. It always reports Recieved
            // ("Принято"), whatever status was stored.
            get
            {
//                Получен от абонента – если true, то временный пожар
                if (ReceivedFromAbonent)
                    return SendStatus.Recieved;

                // Otherwise returns the value last stored through the setter.
                return sendStatus;
            }

            set
            {
                // The value is stored even while ReceivedFromAbonent is true. It becomes visible
                // again once the flag is false.
                sendStatus = value;
            }
        }

        public string FireManager
        {
            // On the first read the manager is taken from the latest dynamics record. A fire
            // without dynamics, or whose latest record has no manager, repeats the lookup on each
            // read.
            get { return fireManager ?? (fireManager = GetFireManager()); }
            private set { fireManager = value; }
        }

        private string GetFireManager()
        {
            // Руководитель тушения - из последней записи динамики
            return LastDinamika != null ? LastDinamika.FireManager : null;
        }


        public ObjectDifference Difference
        {
            // With no wrapped fire the null-conditional call yields null, so the lookup is tried
            // again on later reads. Fire_BeforeChanging resets the cache so a new fire gets its
            // own differences.
            get { return difference ?? (difference = Fire?.GetDifferences()); }
            private set { difference = value; }
        }

        /// <summary>
        /// Группа техники по пожару
        /// </summary>
        public TechnicByGroup FireTechnicByGroup { get; private set; }

        /// <summary>
        /// Группа плановой техники по пожару
        /// </summary>
        public TechnicByGroup FirePlannedTechnicByGroup { get; private set; }

        /// <summary>
        /// Earliest dynamics record by tDateTime, or null when the fire has none. It supplies
        /// DetectTime and the detection areas.
        /// </summary>
        public DinamikaViewModel FirstDinamika { get; private set; }


        /// <summary>
        /// Latest dynamics record. Both ends come from the same non-empty list, so this is non-null
        /// exactly when FirstDinamika is. It supplies InspectTime, the current areas and Sost.
        /// </summary>
        public DinamikaViewModel LastDinamika { get; private set; }

        /// <summary>
        /// A new list built from the record's collection, never null after filling. Adding to or
        /// removing from it leaves the record's own collection unchanged.
        /// </summary>
        public List<NaletWork> NaletWorks { get; private set; }

        /// <summary>
        /// Filled the same way as NaletWorks: a new list from the record, or an empty list when the
        /// record has none.
        /// </summary>
        public List<CulpritFire> CulpritFire { get; private set; }

        [ModelDod("Текущее состояние пожара")]
        public ImageSource FireImage
        {
            get
            {
                // Without dynamics only LocTime decides the icon. As Fire_AfterChanging fills it,
                // LocTime also comes from the dynamics, so a fire with no records gets the active
                // icon.
                if (FirstDinamika == null)
                {
                    if (LocTime.HasValue)
                    {
                        return (ImageSource)LocalizedFireImage.Value;
                    }

                    return (ImageSource)ActiveFireImage.Value;
                }

                // Equal first and last DDateTime values mean one record, or several with the same
                // time. That case takes the KCHS icons. DDateTime must have a value on both
                // records here.
                if (FirstDinamika.DDateTime.Value == LastDinamika.DDateTime.Value)
                {
                    // Picks the nalet variant when KchsLeaveDayTicks is set and falls no earlier
                    // than one day before the record time. For a record at time T, a leave at T
                    // minus 18 hours qualifies and one at T minus 30 hours does not.
                    if (FirstDinamika.KchsLeaveDayTicks > 0 && FirstDinamika.KchsLeaveDayTicks >= FirstDinamika.DDateTime.Value.AddDays(-1).Ticks)
                    {
                        return (ImageSource)KchsNaletFireImage.Value;
                    }

                    return (ImageSource)KchsFireImage.Value;
                }

                // NFire equal to 0 on the latest record counts as localised. It takes the third
                // alert icon before any KCHS leave check is made.
                bool isLocalize = LastDinamika.NFire == 0;

                if (isLocalize)
                {
                    return (ImageSource)fireWithNaletImage3.Value;
                }

                // A KCHS leave within one day before its own record time, on either the first or
                // the last record, selects the first alert icon. The one-day rule is the same as
                // in the single-record case above.
                if ((FirstDinamika != null && FirstDinamika.KchsLeaveDayTicks > 0 && FirstDinamika.KchsLeaveDayTicks >= FirstDinamika.DDateTime.Value.AddDays(-1).Ticks)
                    || (LastDinamika != null && LastDinamika.KchsLeaveDayTicks > 0 && LastDinamika.KchsLeaveDayTicks >= LastDinamika.DDateTime.Value.AddDays(-1).Ticks))
                {
                    return (ImageSource)fireWithNaletImage1.Value;
                }

                // Several records, not localised and with no recent KCHS leave, give the second
                // alert icon.
                return (ImageSource)fireWithNaletImage2.Value;
            }
        }

        /// <summary>
        /// Taken from the Name of the Leaseholder navigation object. It stays null when that object
        /// is not loaded, even if LeaseholderId has a value.
        /// </summary>
        [ModelFieldMapping("Leaseholder")]
        [ModelDod(navigateAttribute: "LeaseholderId")]
        public string LeaseholderName { get; private set; }

        /// <summary>
        /// Copied from the record's DisplayKvartalVydel as it is.
        /// </summary>
        [ModelDod("Квартала, выдела")]
        public string DisplayKvartalVydel { get; private set; }

        /// <summary>
        /// tDateTime of the earliest dynamics record with kod 5, or null if no record ever had that
        /// code.
        /// </summary>
        [ModelDod("Время локализации пожара")]
        public DateTime? LocTime { get; private set; }

        /// <summary>
        /// tDateTime of the earliest dynamics record, or null when there are none.
        /// </summary>
        [ModelDod("Время обнаружения пожара")]
        public DateTime? DetectTime { get; private set; }

        /// <summary>
        /// tDateTime of the latest dynamics record. When there is a single record it equals
        /// DetectTime.
        /// </summary>
        [ModelDod("Время последнего осмотра пожара")]
        public DateTime? InspectTime { get; private set; }

        /// <summary>
        /// Copied from the record's TerName. TerCode is filled alongside it from the record's
        /// TerCode.
        /// </summary>
        [ModelDod("Субъект Российской Федерации")]
        public string TerName { get; private set; }

        /// <summary>
        /// Код субъекта Российской Федерации по классификатору ОКАТО
        /// </summary>
        [ModelDod("Код субъекта Российской Федерации по классификатору ОКАТО")]
        public string TerCode
        {
            get { return terCode; }
            private set { terCode = value; }
        }

        /// <summary>
        /// ALO's name when the object is loaded, otherwise the record's ALOName text. AloCode falls
        /// back to the record's alo_bzo in the same way, but AloSokr has no fallback and stays
        /// null.
        /// </summary>
        [ModelDod(navigateAttribute: "AloId")]
        public string Alo { get; private set; }

        public string AloCode { get; private set; }

        /// <summary>
        /// The name_lesh of the Lesvo object, or the record's NameSubLeshoz text when that object
        /// is not loaded.
        /// </summary>
        [ModelDod(navigateAttribute: "LesvoId")]
        public string Lesvo { get; private set; }

        /// <summary>
        /// The name_lesh of the Leshoz object, or the record's NameLeshoz. LeshozCode falls back to
        /// the record's cod_leshoz in the same way.
        /// </summary>
        [ModelDod(navigateAttribute: "LeshozId")]
        public string Leshoz { get; private set; }

        public string LeshozCode { get; private set; }

        /// <summary>
        /// Full and short names come from the same Zona object, and both are null when it is not
        /// loaded. The same holds for the other name/short pairs below.
        /// </summary>
        [ModelDod(navigateAttribute: "zon_kod")]
        public string Zona { get; private set; }

        [ModelDod(navigateAttribute: "zon_kod")]
        public string ZonaShort { get; private set; }

        /// <summary>
        /// The rn_name of the RNK object. DistrictCode is the rn_kod of the same object, so both
        /// are null together.
        /// </summary>
        [ModelFieldMapping("RNK")]
        [ModelDod(navigateAttribute: "rn_kod")]
        public string District { get; private set; }

        /// <summary>
        /// The name of the Okatok object. LocalityCode is its code, and both are null when it is
        /// not loaded.
        /// </summary>
        [ModelDod(navigateAttribute: "code")]
        public string Locality { get; private set; }

        [ModelDod(navigateAttribute: "rn_kod")]
        public string DistrictCode { get; private set; }

        [ModelDod(navigateAttribute: "code")]
        public string LocalityCode { get; private set; }

        [ModelFieldMapping("Les")]
        [ModelDod(navigateAttribute: "les_kod")]
        public string ForestCategory { get; private set; }

        [ModelDod(navigateAttribute: "les_kod")]
        public string ForestCategoryShort { get; private set; }

        [ModelFieldMapping("Pokrov")]
        [ModelDod(navigateAttribute: "pok_kod")]
        public string Cover { get; private set; }

        [ModelDod(navigateAttribute: "pok_kod")]
        public string CoverShort { get; private set; }

        [ModelFieldMapping("Zem")]
        [ModelDod(navigateAttribute: "zem_kod")]
        public string AcresCategory { get; private set; }

        [ModelDod(navigateAttribute: "zem_kod")]
        public string AcresCategoryShort { get; private set; }

        [ModelFieldMapping("Prich")]
        [ModelDod(navigateAttribute: "pr_kod")]
        public string Reason { get; private set; }

        [ModelDod(navigateAttribute: "pr_kod")]
        public string ReasonShort { get; private set; }

        [ModelFieldMapping("Spob")]
        [ModelDod(navigateAttribute: "spo_kod")]
        public string DetectionMethod { get; private set; }

        [ModelDod(navigateAttribute: "spo_kod")]
        public string DetectionMethodShort { get; private set; }

        /// <summary>
        /// Key used by Equals and GetHashCode.
        /// </summary>
        public string id
        {
            get { return _id; }
            private set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Stays null when the wrapped fire is null, because the switch that builds it is then
        /// skipped. ToString then returns null.
        /// </summary>
        public string reportNumber
        {
            get { return _reportNumber; }
            private set
            {
                _reportNumber = value;
            }
        }

        public decimal? nNumber
        {
            get { return _nNumber; }
            private set
            {
                _nNumber = value;
            }
        }

        public decimal? nNumberKrup
        {
            get { return _nNumberKrup; }
            private set
            {
                _nNumberKrup = value;
            }
        }

        public decimal? NumberIsdm
        {
            get { return numberIsdm; }
            private set
            {
                numberIsdm = value;
            }
        }

        public string ActNumber
        {
            get { return actNumber; }
            private set
            {
                actNumber = value;
            }
        }

        public decimal? nAzimut
        {
            get { return _nAzimut; }
            private set
            {
                _nAzimut = value;
            }
        }

        public decimal? nUdalen
        {
            get { return _nUdalen; }
            private set
            {
                _nUdalen = value;
            }
        }

        public decimal? nAzimutNP
        {
            get { return _nAzimutNP; }
            private set
            {
                _nAzimutNP = value;
            }
        }

        public decimal? nUdalenNP
        {
            get { return _nUdalenNP; }
            private set
            {
                _nUdalenNP = value;
            }
        }

        public decimal? nUdalenVys
        {
            get { return _nUdalenVys; }
            private set
            {
                _nUdalenVys = value;
            }
        }

        public decimal? nUdalenPut
        {
            get { return _nUdalenPut; }
            private set
            {
                _nUdalenPut = value;
            }
        }

        public DateTime? dOsadki
        {
            get { return _dOsadki; }
            private set
            {
                _dOsadki = value;
            }
        }

        public string cNumProtocol
        {
            get { return _cNumProtocol; }
            private set
            {
                _cNumProtocol = value;
            }
        }

        public DateTime? dDateProtocol
        {
            get { return _dDateProtocol; }
            private set
            {
                _dDateProtocol = value;
            }
        }

        public string ProtocolCreator
        {
            get { return protocolCreator; }
            private set
            {
                protocolCreator = value;
            }
        }

        public bool WasNotViewed
        {
            get { return wasNotViewed; }
            private set
            {
                wasNotViewed = value;
            }
        }

        /// <summary>
        /// Copied from the record's ParsingErrors text as it is.
        /// </summary>
        public string ParsingErrors
        {
            get { return parsingErrors; }
            private set
            {
                parsingErrors = value;
            }
        }

        [ModelDod(navigateAttribute: "pri_kpri")]
        public string Prinad
        {
            get { return prinad; } 
            private set
            {
                prinad = value;
            }
        }
        /// <summary>
        /// Dictionary codes copied from the record. The matching names (Prinad, Zona, Reason and
        /// the others) are read from navigation objects of the record, not looked up by these
        /// codes.
        /// </summary>
        public decimal? pri_kpri
        {
            get { return _pri_kpri; }
            private set
            {
                _pri_kpri = value;
            }
        }

        public decimal? zon_kod
        {
            get { return _zon_kod; }
            private set
            {
                _zon_kod = value;
            }
        }

        public decimal? pr_kod
        {
            get { return _pr_kod; }
            private set
            {
                _pr_kod = value;
            }
        }

        public decimal? spo_kod
        {
            get { return _spo_kod; }
            private set
            {
                _spo_kod = value;
            }
        }

        public decimal? les_kod
        {
            get { return _les_kod; }
            private set
            {
                _les_kod = value;
            }
        }

        public decimal? por_kod
        {
            get { return _por_kod; }
            private set
            {
                _por_kod = value;
            }
        }

        [ModelDod(navigateAttribute: "por_kod")]
        public string Poroda
        {
            get { return poroda; }
            private set
            {
                poroda = value;
            }
        }

        [ModelDod(navigateAttribute: "por_kod")]
        public string PorodaShort
        {
            get { return porodaShort; }
            private set
            {
                porodaShort = value;
            }
        }
        public decimal? pok_kod
        {
            get { return _pok_kod; }
            private set
            {
                _pok_kod = value;
            }
        }

        public decimal? zem_kod
        {
            get { return _zem_kod; }
            private set
            {
                _zem_kod = value;
            }
        }

        /// <summary>
        /// Foreign keys of the locality and the district. The names shown for them come from the
        /// Okatok and RNK objects.
        /// </summary>
        public Guid? OkatokId
        {
            get { return okatokId; }
            private set
            {
                okatokId = value;
            }
        }

        public Guid? RnkId
        {
            get { return rnkId; }
            private set
            {
                rnkId = value;
            }
        }

        public DateTime? tTush
        {
            get { return _tTush; }
            private set
            {
                _tTush = value;
            }
        }

        public string cPrim
        {
            get { return _cPrim; }
            private set
            {
                _cPrim = value;
            }
        }

        public string id_dinamika
        {
            get { return _id_dinamika; }
            private set
            {
                _id_dinamika = value;
            }
        }

        public decimal? nYear
        {
            get { return _nYear; }
            private set
            {
                _nYear = value;
            }
        }

        public DateTime? tSoob
        {
            get { return _tSoob; }
            private set
            {
                _tSoob = value;
            }
        }

        /// <summary>
        /// Copied from the record. nDost and nDostAvia multiply SquareCommon by this value, or by a
        /// step chosen from it.
        /// </summary>
        public decimal? nVeter
        {
            get { return _nVeter; }
            private set
            {
                _nVeter = value;
            }
        }

        public decimal? nKPOob
        {
            get { return _nKPOob; }
            private set
            {
                _nKPOob = value;
            }
        }

        public decimal? nKPOlik
        {
            get { return _nKPOlik; }
            private set
            {
                _nKPOlik = value;
            }
        }

        public decimal? nNumberLes
        {
            get { return _nNumberLes; }
            private set
            {
                _nNumberLes = value;
            }
        }

        /// <summary>
        /// Kept as text: the record's partial text when present, otherwise its numeric value in
        /// invariant culture. For example, 55.75 is written with a dot whatever the user's locale.
        /// </summary>
        public string nShirota
        {
            get { return _nShirota; }
            private set
            {
                _nShirota = value;
            }
        }

        public string nDolgota
        {
            get { return _nDolgota; }
            private set
            {
                _nDolgota = value;
            }
        }

        public decimal? CostTotal
        {
            get { return costTotal; }
            private set
            {
                costTotal = value;
            }
        }

        public decimal? CostRent
        {
            get { return costRent; }
            private set
            {
                costRent = value;
            }
        }

        public decimal? CostDamage
        {
            get { return costDamage; }
            private set
            {
                costDamage = value;
            }
        }

        public double? LossOfWoodM3
        {
            get { return lossOfWoodM3; }
            private set
            {
                lossOfWoodM3 = value;
            }
        }

        public double? LossOfWoodRub
        {
            get { return lossOfWoodRub; }
            private set
            {
                lossOfWoodRub = value;
            }
        }

        public double? YoungForestLossHa
        {
            get { return youngForestLossHa; }
            private set
            {
                youngForestLossHa = value;
            }
        }

        public double? YoungForestLossRub
        {
            get { return youngForestLossRub; }
            private set
            {
                youngForestLossRub = value;
            }
        }

        public double? ProductsLossRub
        {
            get { return productsLossRub; }
            private set
            {
                productsLossRub = value;
            }
        }

        public double? IncludingHarvestedWoodM3
        {
            get { return includingHarvestedWoodM3; }
            private set
            {
                includingHarvestedWoodM3 = value;
            }
        }

        public double? IncludingHarvestedWoodRub
        {
            get { return includingHarvestedWoodRub; }
            private set
            {
                includingHarvestedWoodRub = value;
            }
        }

        public Guid? LeaseholderId
        {
            get { return leaseholderId; }
            private set
            {
                leaseholderId = value;
            }
        }

        public Guid? AloId
        {
            get { return aloId; }
            private set
            {
                aloId = value;
            }
        }

        public Guid? LeshozId
        {
            get { return leshozId; }
            private set
            {
                leshozId = value;
            }
        }

        public Guid? LesvoId
        {
            get { return lesvoId; }
            private set
            {
                lesvoId = value;
            }
        }

        /// <summary>
        /// Sum of the three detection parts taken from the first dynamics record, with a missing
        /// part counted as 0.
        /// </summary>
        [ModelDod("Площадь, пройденная огнём при обнаружении лесного пожара, общая, га")]
        public decimal SquareDetection { get; private set; }

        [ModelDod("Площадь, пройденная огнём при обнаружении лесного пожара, покрытая, га")]
        public decimal SquareDetectionCovered { get; private set; }

        [ModelDod("Площадь, пройденная огнём при обнаружении лесного пожара, непокрытая, га")]
        public decimal SquareDetectionNotCovered { get; private set; }

        [ModelDod("Площадь, пройденная огнём при обнаружении лесного пожара, нелесная, га")]
        public decimal SquareDetectionNotForest { get; private set; }

        /// <summary>
        /// Covered plus not-covered area from the latest record. SquareCommon adds the not-forest
        /// part to it.
        /// </summary>
        [ModelDod("Площадь лесная, га")]
        public decimal SquareForest { get; private set; }


        [ModelDod("Площадь, пройденная огнём, покрытая лесом, га")]
        public decimal SquareCovered { get; private set; }

        [ModelDod("Площадь, пройденная огнём, непокрытая лесом, га")]
        public decimal SquareNotCovered { get; private set; }

        [ModelDod("Площадь, пройденная огнём, нелесная, га")]
        public decimal SquareNotForest { get; private set; }

        /// <summary>
        /// The setter is public, so a caller may overwrite the total after filling. nDost and
        /// nDostAvia read whatever value it holds at that moment.
        /// </summary>
        [ModelDod("Площадь, пройденная огнём, общая, га")]
        public decimal SquareCommon { get; set; }

        /// <summary>
        /// Crown and underground areas of the latest record. They are kept separate and not added
        /// into SquareCommon.
        /// </summary>
        [ModelDod("Площадь верховая, га")]
        public decimal SquareCrowning { get; set; }

        [ModelDod("Площадь почвенная (подземная), га")]
        public decimal SquareUnderground { get; set; }

        /// <summary>
        /// Copied from the latest dynamics record. It stays null when the fire has no dynamics.
        /// </summary>
        [ModelDod("Состояние пожара")]
        public string Sost { get; set; }

        [ModelDod("Сокращ. состояние пожара")]
        public string SostShort { get; set; }

        [ModelDod(navigateAttribute: "AloId")]
        public string AloSokr { get; private set; }

        /// <summary>
        /// Returns 0 only when nVeter is null and SquareCommon is 0. If nVeter is null but the area
        /// is not 0, the lifted multiplication gives null. Example: nVeter 3 and SquareCommon 2.5
        /// give 7.5.
        /// </summary>
        public decimal? nDost
        {
            get
            {
                if (nVeter == null && SquareCommon == 0)
                {
                    return 0;
                }
                try
                {
                    return nVeter*SquareCommon;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// A step value chosen from nVeter is multiplied by SquareCommon: up to 2 gives 7, above 2
        /// up to 5 gives 30, and above 5 gives 43. For example, nVeter 4 with SquareCommon 2 gives
        /// 60. A null nVeter returns 0.
        /// </summary>
        public decimal? nDostAvia
        {
            get
            {
                if (nVeter == null)
                {
                    return 0;
                }

                decimal? nVal = null;
                if (nVeter != null)
                {
                    // The bounds are inclusive, so exactly 2 takes 7 and exactly 5 takes 30.
                    if (nVeter <= 2m)
                    {
                        nVal = 7;
                    }
                    else if (nVeter <= 5)
                    {
                        nVal = 30m;
                    }
                    else
                    {
                        nVal = 43m;
                    }
                }

                if (nVal == null)
                {
                    return null;
                }
                return SquareCommon*nVal;
            }
        }
        #endregion

        #region Поля Реализация интерфейсов

        /// <summary>
        /// A value owned by the caller. Filling or clearing the model does not touch it.
        /// </summary>
        public object Tag { get; set; }
        #endregion

        #region Конструкторы
        /// <summary>
        /// Only creates the Lazy wrappers. No BitmapImage is built and no resource is read until
        /// FireImage first asks for that particular icon.
        /// </summary>
        static FireViewModel()
        {
            // The pack URI points into the Selmenia assembly's Resources folder. Every icon file
            // name below must exist there, or loading fails when that icon is first requested.
            const string path = "pack://application:,,,/Selmenia;component/Resources/";
            ActiveFireImage = new Lazy<object>(() => new BitmapImage(new Uri(path + "FireGreen_22.png")));
            LocalizedFireImage = new Lazy<object>(() => new BitmapImage(new Uri(path + "FireLocalized1_22.png")));
            LicvidatedFireImage = new Lazy<object>(() => new BitmapImage(new Uri(path + "FireAttention_22.png")));
            KchsFireImage = new Lazy<object>(() => new BitmapImage(new Uri(path + "KchsFire_22.png")));
            KchsNaletFireImage = new Lazy<object>(() => new BitmapImage(new Uri(path + "kchsFireWithNalet_22.png")));
            fireWithNaletImage1 = new Lazy<object>(() => new BitmapImage(new Uri(path + "FireAlert1_22.png")));
            fireWithNaletImage2 = new Lazy<object>(() => new BitmapImage(new Uri(path + "FireAlert2_22.png")));
            fireWithNaletImage3 = new Lazy<object>(() => new BitmapImage(new Uri(path + "FireAlert3_22.png")));
        }

        /// <summary>
        /// Calls the main constructor with its defaults: DMS coordinates and Lesvo numbering, with
        /// no NP calculation and no technic loading.
        /// </summary>
        public FireViewModel(Fires fire, bool isTempFireControl)
            : this(fire)
        {}

        /// <summary>
        /// Заполнение модели по объекту 
        /// </summary>
        /// <param name="fire">пожар из БД</param>
        /// <param name="coordinateFormat">формат вывода координат (DMS)</param>
        /// <param name="reportFireNumberFormat">формат вывода номера пожара (Lesvo)</param>
        /// <param name="calculateDataToNp">расчет данных по пожару для НП, необходимо выполнить для получения
        /// времени доезда до местоположения пожара</param>
        /// <param name="isLoadTechnic">необходимо загружать технику по пожарам? (Техника и привлечение техники)</param>
        public FireViewModel(Fires fire, CoordinatesFormatEnum coordinateFormat = CoordinatesFormatEnum.DMS,
            FireNumberOutput reportFireNumberFormat = FireNumberOutput.Lesvo, bool calculateDataToNp = false, bool isLoadTechnic = false)
            
        {
            // Must be set before filling, because Fire_AfterChanging reads it to build
            // reportNumber.
            FireNumberFormat = reportFireNumberFormat;
            Fire = fire;
            // Clearing and then filling is the sequence that replacing Fire needs. In this order a
            // fill never keeps caches or lists left from a previous fire. The handlers do not use
            // sender or args.
            Fire_BeforeChanging(this, EventArgs.Empty);
            Fire_AfterChanging(this, EventArgs.Empty);
        }

        /// <summary>
        /// Формат вывода номера пожара (ToString, CompareTo)
        /// </summary>
        public FireNumberOutput FireNumberFormat { get; private set; }

        /// <summary>
        /// Before Fire is replaced: forgets what was computed from the previous fire.
        /// </summary>
        private void Fire_BeforeChanging(object sender, EventArgs e)
        {
            // Resetting these caches makes the FireManager and Difference getters recompute for
            // the new fire on their next read.
            difference = null;
            fireManager = null;
            DinamikaList = null;
            FirstDinamika = null;
            LastDinamika = null;
            NaletWorks = null;
            CulpritFire = null;
        }

        /// <summary>
        /// After Fire is replaced: fills the model from the fire, its dictionaries and its dynamics.
        /// </summary>
        private void Fire_AfterChanging(object sender, EventArgs e)
        {
            // A null fire leaves every field at its cleared or default value, including a null
            // reportNumber.
            var f = Fire;
            if (f == null)
                return;

            id = f.id;
            nNumber = f.nNumber;
            nNumberKrup = f.nNumberKrup;
            NumberIsdm = f.NumberIsdm;
            nAzimut = f.nAzimut;
            nUdalen = f.nUdalen;
            nAzimutNP = f.nAzimutNP;
            nUdalenNP = f.nUdalenNP;
            nUdalenVys = f.nUdalenVys;
            nUdalenPut = f.nUdalenPut;
            dOsadki = f.dOsadki;
            cNumProtocol = f.cNumProtocol;
            dDateProtocol = f.dDateProtocol;
            ProtocolCreator = f.ProtocolCreator;
            WasNotViewed = f.WasNotViewed;
            ParsingErrors = f.ParsingErrors;
            pri_kpri = f.pri_kpri;
            zon_kod = f.zon_kod;
            pr_kod = f.pr_kod;
            spo_kod = f.spo_kod;
            les_kod = f.les_kod;
            por_kod = f.por_kod;
            pok_kod = f.pok_kod;
            zem_kod = f.zem_kod;
            OkatokId = f.OkatokId;
            RnkId = f.RnkId;
            tTush = f.tTush;
            cPrim = f.cPrim;
            id_dinamika = f.id_dinamika;
            nYear = f.nYear;
            tSoob = f.tSoob;
            nVeter = f.nVeter;
            nKPOob = f.nKPOob;
            nKPOlik = f.nKPOlik;
            nNumberLes = f.nNumberLes;
            // Partial text is preferred over the number, so whatever text the record holds is
            // shown unchanged.
            nShirota = f.ShirotaPartial ?? (f.nShirota.HasValue ? f.nShirota.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : null);
            nDolgota = f.DolgotaPartial ?? (f.nDolgota.HasValue ? f.nDolgota.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : null);
            CostTotal = f.CostTotal;
            CostRent = f.CostRent;
            CostDamage = f.CostDamage;
            LossOfWoodM3 = f.LossOfWoodM3;
            LossOfWoodRub = f.LossOfWoodRub;
            YoungForestLossHa = f.YoungForestLossHa;
            YoungForestLossRub = f.YoungForestLossRub;
            ProductsLossRub = f.ProductsLossRub;
            IncludingHarvestedWoodM3 = f.IncludingHarvestedWoodM3;
            IncludingHarvestedWoodRub = f.IncludingHarvestedWoodRub;
            LeaseholderId = f.LeaseholderId;
            AloId = f.AloId;
            LeshozId = f.LeshozId;
            LesvoId = f.LesvoId;

            // Номер пожара для отчётов: по лесничеству (nNumberLes) и/или по авиаотделению (nNumber)
            switch (FireNumberFormat)
            {
                case FireNumberOutput.Aviabase:
                    // string.Format writes a null number as an empty string. For example,
                    // LesvoAndAviaBase with nNumberLes 7 and nNumber null gives "7 ()".
                    reportNumber = string.Format("{0}", nNumber);
                    break;
                case FireNumberOutput.LesvoAndAviaBase:
                    reportNumber = string.Format("{0} ({1})", nNumberLes, nNumber);
                    break;
                case FireNumberOutput.AviaBaseAndLesvo:
                    reportNumber = string.Format("{0} ({1})", nNumber, nNumberLes);
                    break;
                // Lesvo, and any value not listed above, uses nNumberLes alone.
                default:
                    reportNumber = string.Format("{0}", nNumberLes);
                    break;
            }

            // Справочники
            Prinad = f.Prinad != null ? f.Prinad.pri_name : null;
            Poroda = f.Poroda != null ? f.Poroda.por_name : null;
            PorodaShort = f.Poroda != null ? f.Poroda.por_sokr : null;
            LeaseholderName = f.Leaseholder != null ? f.Leaseholder.Name : null;
            DisplayKvartalVydel = f.DisplayKvartalVydel;
            TerName = f.TerName;
            TerCode = f.TerCode;
            // Name and code fall back to text fields of the record when the ALO navigation object
            // is not loaded.
            Alo = f.ALO != null ? f.ALO.alo_name : f.ALOName;
            AloSokr = f.ALO != null ? f.ALO.alo_sokr : null;
            AloCode = f.ALO != null ? f.ALO.alo_bzo : f.alo_bzo;
            Leshoz = f.Leshoz != null ? f.Leshoz.name_lesh : f.NameLeshoz;
            LeshozCode = f.Leshoz != null ? f.Leshoz.cod_leshoz : f.cod_leshoz;
            Lesvo = f.Lesvo != null ? f.Lesvo.name_lesh : f.NameSubLeshoz;
            Zona = f.Zona != null ? f.Zona.zon_name : null;
            ZonaShort = f.Zona != null ? f.Zona.zon_sokr : null;
            District = f.RNK != null ? f.RNK.rn_name : null;
            DistrictCode = f.RNK != null ? f.RNK.rn_kod : null;
            Locality = f.Okatok != null ? f.Okatok.name : null;
            LocalityCode = f.Okatok != null ? f.Okatok.code : null;
            ForestCategory = f.Les != null ? f.Les.les_name : null;
            ForestCategoryShort = f.Les != null ? f.Les.les_sokr : null;
            Cover = f.Pokrov != null ? f.Pokrov.pok_name : null;
            CoverShort = f.Pokrov != null ? f.Pokrov.pok_sokr : null;
            AcresCategory = f.Zem != null ? f.Zem.zem_name : null;
            AcresCategoryShort = f.Zem != null ? f.Zem.zem_sokr : null;
            Reason = f.Prich != null ? f.Prich.pr_name : null;
            ReasonShort = f.Prich != null ? f.Prich.pr_sokr : null;
            DetectionMethod = f.Spob != null ? f.Spob.spo_name : null;
            DetectionMethodShort = f.Spob != null ? f.Spob.spo_sokr : null;

            // New lists are built from the record's collections, and an empty list stands in when
            // a collection is null. Readers never see null after a fill.
            NaletWorks = f.NaletWork != null ? new List<NaletWork>(f.NaletWork) : new List<NaletWork>();
            CulpritFire = f.CulpritFire != null ? new List<CulpritFire>(f.CulpritFire) : new List<CulpritFire>();

            // Динамика по времени: первая запись - обнаружение, последняя - текущее состояние
            var dinamika = new List<Dinamika>(f.Dinamika ?? (IEnumerable<Dinamika>)new Dinamika[0]);
            // List.Sort is not stable. Records with equal tDateTime may end up in either order,
            // and that decides which of them becomes first or last.
            dinamika.Sort((a, b) => a.tDateTime.CompareTo(b.tDateTime));
            // Each record is wrapped once. FirstDinamika, LastDinamika and LocTime all refer into
            // this list.
            DinamikaList = dinamika.ConvertAll(d => new DinamikaViewModel(d));
            FirstDinamika = DinamikaList.Count > 0 ? DinamikaList[0] : null;
            LastDinamika = DinamikaList.Count > 0 ? DinamikaList[DinamikaList.Count - 1] : null;
            DetectTime = FirstDinamika != null ? FirstDinamika.tDateTime : (DateTime?)null;
            InspectTime = LastDinamika != null ? LastDinamika.tDateTime : (DateTime?)null;
            // Время локализации - первая запись в состоянии 5 (локализован)
            var localized = DinamikaList.Find(d => d.kod == 5m);
            // Find scans the sorted list, so the earliest record with kod 5 sets the time. If no
            // record has that code, Find returns null and LocTime stays null.
            LocTime = localized != null ? localized.tDateTime : (DateTime?)null;

            // Without dynamics the detection areas keep their earlier values, which are 0 on a new
            // instance. Example: nPles 1.2, nPneles 0.3 and nPneles2008 null give SquareDetection
            // 1.5.
            if (FirstDinamika != null)
            {
                SquareDetectionCovered = FirstDinamika.nPles ?? 0;
                SquareDetectionNotCovered = FirstDinamika.nPneles ?? 0;
                SquareDetectionNotForest = FirstDinamika.nPneles2008 ?? 0;
                SquareDetection = SquareDetectionCovered + SquareDetectionNotCovered + SquareDetectionNotForest;
            }
            if (LastDinamika != null)
            {
                // Example: nPles 4, nPneles 1 and nPneles2008 0.5 give SquareForest 5 and
                // SquareCommon 5.5.
                SquareCovered = LastDinamika.nPles ?? 0;
                SquareNotCovered = LastDinamika.nPneles ?? 0;
                SquareNotForest = LastDinamika.nPneles2008 ?? 0;
                SquareForest = SquareCovered + SquareNotCovered;
                SquareCommon = SquareForest + SquareNotForest;
                SquareCrowning = LastDinamika.nPverh ?? 0;
                SquareUnderground = LastDinamika.nPpodz ?? 0;
                // The state text comes from the latest record only.
                Sost = LastDinamika.Sost;
                SostShort = LastDinamika.SostShort;
            }
        }
        #endregion

        #region Методы, вычисляемые поля, и т.д.

        /// <summary>
        /// Сравнения, изменённых полей модели с объектом в БД
        /// </summary>
        public ObjectDifference GetDifferences()
        {
            // Returns the cached Difference, computing it from the wrapped fire on the first call.
            return Difference;
        }

        /// <summary>
        /// Проверка на совпадение моделей(временный ли пожар)
        /// </summary>
        public override bool Equals(object obj)
        {
            var fviewModel = obj as FireViewModel;
            if (fviewModel == null)
                return false;

            // Two wrappers of the same fire id are equal only when both or neither were received
            // from an abonent. A temporary copy therefore does not match the stored fire.
            return (id == fviewModel.id) && ReceivedFromAbonent == fviewModel.ReceivedFromAbonent;
        }

        public override int GetHashCode()
        {
            // Hashes the id alone, so wrappers that differ only in ReceivedFromAbonent share a
            // hash code. The id must be non-null here.
            return id.GetHashCode();
        }

        /// <summary>
        /// Сравнения текущей модели пожара с pModel по полю номер пожара
        /// (сравнение при автоматической генерации пожара)
        /// </summary>
        public int CompareTo(object obj)
        {
            // The argument must be a FireViewModel. Any other type throws InvalidCastException,
            // and null fails on the first member access. The sort key is the report number built
            // in this instance's FireNumberFormat.
            var m = (FireViewModel)obj;
            // The comparison is ordinal text, not numeric, so "10" sorts before "9" and a null
            // number sorts before any string.
            return string.CompareOrdinal(reportNumber, m.reportNumber);
        }

        public override string ToString()
        {
            // The same text that CompareTo sorts by.
            return reportNumber;
        }
        #endregion

        #region Реализация IWrappedObject

        /// <summary>
        /// Returns the wrapped Fires record itself, the same object the model was filled from.
        /// </summary>
        public object GetRealObject()
        {
            return Fire;
        }

        /// <summary>
        /// Set only while clearing and filling. Readers get the list itself, not a copy.
        /// </summary>
        public List<DinamikaViewModel> DinamikaList
        {
            get { return dinamikaList; }
            private set { dinamikaList = value; }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name when there are subscribers. The null test
        /// skips the call when none are attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
