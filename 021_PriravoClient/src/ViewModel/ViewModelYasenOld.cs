/*
 * Adapts entities of the data model into objects for WPF data binding. Most classes copy or
 * project entity fields in their constructor, and editable ones raise PropertyChanged through an
 * OnPropertyChanged helper when a setter changes a value. The aggregate models for resources, fire
 * prevention and emergencies also wrap each child entity in its own model and hold those wrappers
 * in ObservableCollections filled once at construction. Classes implementing IWrappedObject return
 * the wrapped entity through GetRealObject. CommandTypeViewModel is the only class that writes
 * back: Save copies the edited resource id onto the held Tip, saves it through the context from
 * RC.GetContext, and then calls a refresh callback given at construction.
 */
using Priravo.Client.Logic;
using Torsalin.Common.Attributes;
using Torsalin.Common.Helpers;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Priravo.Common.Interfaces;
using Priravo.Common.Logic;
using Data.Linking.Model.Old;
using Data.Galretia.Model.Old;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Data.Gis.Model;
using Torsalin.Server.Management;
using Data.Galretia.Client;
using Priravo.Common;

namespace Priravo.Client.ViewModel
{
    /// <summary>
    /// Editable snapshot of a CulpritFire entity. The constructor copies the entity's fields once,
    /// and later edits live only in this object's backing fields; nothing in this class writes them
    /// back to the entity. Each setter raises PropertyChanged with the property's name only when
    /// the new value differs from the stored one.
    /// </summary>
    [ModelDod("CulpritFire")]
    public class CulpritFireViewModel: INotifyPropertyChanged
    {
        /// <summary>
        /// Both ids are set only by the entity constructor, because their setters are private. An
        /// object built with the parameterless constructor keeps Guid.Empty here and null in
        /// FireId.
        /// </summary>
        public Guid CulpritFireId { get; private set; }
        public string FireId { get; private set; }

        private string deedNumber;
        public string DeedNumber
        {
            get
            {
                return deedNumber;
            }
            set
            {
                // The inequality test stops a repeated assignment of the same text from raising
                // PropertyChanged. String != compares contents, so a different instance with equal
                // characters counts as unchanged, while null and an empty string count as
                // different.
                if (deedNumber != value)
                {
                    deedNumber = value;
                    OnPropertyChanged("DeedNumber");
                }
            }
        }

        private DateTime? deedDate;
        public DateTime? DeedDate
        {
            get
            {
                return deedDate;
            }
            set
            {
                // Nullable comparison is lifted: null against null is unchanged, null against a
                // date is a change in either direction, and two dates are compared by value.
                if (deedDate != value)
                {
                    deedDate = value;
                    OnPropertyChanged("DeedDate");
                }
            }
        }

        private bool isCriminalProceedings;
        public bool IsCriminalProceedings
        {
            get
            {
                return isCriminalProceedings;
            }
            set
            {
                if (isCriminalProceedings != value)
                {
                    isCriminalProceedings = value;
                    OnPropertyChanged("IsCriminalProceedings");
                }
            }
        }

        private string criminalProceedingsNumber;
        public string CriminalProceedingsNumber
        {
            get
            {
                return criminalProceedingsNumber;
            }
            set
            {
                if (criminalProceedingsNumber != value)
                {
                    criminalProceedingsNumber = value;
                    OnPropertyChanged("CriminalProceedingsNumber");
                }
            }
        }

        private DateTime? criminalProceedingsDate;
        public DateTime? CriminalProceedingsDate
        {
            get
            {
                return criminalProceedingsDate;
            }
            set
            {
                if (criminalProceedingsDate != value)
                {
                    criminalProceedingsDate = value;
                    OnPropertyChanged("CriminalProceedingsDate");
                }
            }
        }

        private string criminalProceedingsParagraph;
        public string CriminalProceedingsParagraph
        {
            get
            {
                return criminalProceedingsParagraph;
            }
            set
            {
                if (criminalProceedingsParagraph != value)
                {
                    criminalProceedingsParagraph = value;
                    OnPropertyChanged("CriminalProceedingsParagraph");
                }
            }
        }

        private string appealDocumentNumber;
        public string AppealDocumentNumber
        {
            get
            {
                return appealDocumentNumber;
            }
            set
            {
                if (appealDocumentNumber != value)
                {
                    appealDocumentNumber = value;
                    OnPropertyChanged("AppealDocumentNumber");
                }
            }
        }

        private DateTime? appealDocumentDate;
        public DateTime? AppealDocumentDate
        {
            get
            {
                return appealDocumentDate;
            }
            set
            {
                if (appealDocumentDate != value)
                {
                    appealDocumentDate = value;
                    OnPropertyChanged("AppealDocumentDate");
                }
            }
        }

        private decimal? recoveryOfDamages;
        public decimal? RecoveryOfDamages
        {
            get
            {
                return recoveryOfDamages;
            }
            set
            {
                // Decimal equality ignores scale, so assigning 1.00 over a stored 1.0 counts as
                // unchanged and no event fires, even though the stored value keeps its old scale.
                if (recoveryOfDamages != value)
                {
                    recoveryOfDamages = value;
                    OnPropertyChanged("RecoveryOfDamages");
                }
            }
        }

        private string criminalCaseNumber;
        public string CriminalCaseNumber
        {
            get
            {
                return criminalCaseNumber;
            }
            set
            {
                if (criminalCaseNumber != value)
                {
                    criminalCaseNumber = value;
                    OnPropertyChanged("CriminalCaseNumber");
                }
            }
        }

        private DateTime? criminalCaseDate;
        public DateTime? CriminalCaseDate
        {
            get
            {
                return criminalCaseDate;
            }
            set
            {
                if (criminalCaseDate != value)
                {
                    criminalCaseDate = value;
                    OnPropertyChanged("CriminalCaseDate");
                }
            }
        }

        private decimal? paymentOfDamages;
        public decimal? PaymentOfDamages
        {
            get
            {
                return paymentOfDamages;
            }
            set
            {
                if (paymentOfDamages != value)
                {
                    paymentOfDamages = value;
                    OnPropertyChanged("PaymentOfDamages");
                }
            }
        }

        private string aboutCulprit;
        public string AboutCulprit
        {
            get
            {
                return aboutCulprit;
            }
            set
            {
                if (aboutCulprit != value)
                {
                    aboutCulprit = value;
                    OnPropertyChanged("AboutCulprit");
                }
            }
        }

        private decimal? adminResponsibilityRecoveryOfDamages;
        public decimal? AdminResponsibilityRecoveryOfDamages
        {
            get
            {
                return adminResponsibilityRecoveryOfDamages;
            }
            set
            {
                if (adminResponsibilityRecoveryOfDamages != value)
                {
                    adminResponsibilityRecoveryOfDamages = value;
                    OnPropertyChanged("AdminResponsibilityRecoveryOfDamages");
                }
            }
        }

        private string protocolAdminResponsibilityNumber;
        public string ProtocolAdminResponsibilityNumber
        {
            get
            {
                return protocolAdminResponsibilityNumber;
            }
            set
            {
                if (protocolAdminResponsibilityNumber != value)
                {
                    protocolAdminResponsibilityNumber = value;
                    OnPropertyChanged("ProtocolAdminResponsibilityNumber");
                }
            }
        }

        private DateTime? protocolAdminResponsibilityDate;
        public DateTime? ProtocolAdminResponsibilityDate
        {
            get
            {
                return protocolAdminResponsibilityDate;
            }
            set
            {
                if (protocolAdminResponsibilityDate != value)
                {
                    protocolAdminResponsibilityDate = value;
                    OnPropertyChanged("ProtocolAdminResponsibilityDate");
                }
            }
        }


        private decimal? adminResponsibilitypaymentOfDamages;
        public decimal? AdminResponsibilityPaymentOfDamages
        {
            get
            {
                return adminResponsibilitypaymentOfDamages;
            }
            set
            {
                if (adminResponsibilitypaymentOfDamages != value)
                {
                    adminResponsibilitypaymentOfDamages = value;
                    OnPropertyChanged("AdminResponsibilityPaymentOfDamages");
                }
            }
        }

        private string adminResponsibilityAboutCulprit;
        public string AdminResponsibilityAboutCulprit
        {
            get
            {
                return adminResponsibilityAboutCulprit;
            }
            set
            {
                if (adminResponsibilityAboutCulprit != value)
                {
                    adminResponsibilityAboutCulprit = value;
                    OnPropertyChanged("AdminResponsibilityAboutCulprit");
                }
            }
        }

        private string leshoz;
        public string Leshoz
        {
            get
            {
                return leshoz;
            }
            set
            {
                if (leshoz != value)
                {
                    leshoz = value;
                    OnPropertyChanged("Leshoz");
                }
            }
        }

        /// <summary>
        /// Unlike most numbers here, this is a non-nullable decimal, so without a related fire
        /// record it reads 0 rather than null.
        /// </summary>
        private decimal numberLes;
        public decimal NumberLes
        {
            get
            {
                return numberLes;
            }
            set
            {
                if (numberLes != value)
                {
                    numberLes = value;
                    OnPropertyChanged("NumberLes");
                }
            }
        }

        private string prinad;
        public string Prinad
        {
            get
            {
                return prinad;
            }
            set
            {
                if (prinad != value)
                {
                    prinad = value;
                    OnPropertyChanged("Prinad");
                }
            }
        }


        private DateTime? detectTime;
        public DateTime? DetectTime
        {
            get { return detectTime; }
            set
            {
                if (detectTime != value)
                {
                    detectTime = value;
                    OnPropertyChanged("DetectTime");
                }
            }
        }

        /// <summary>
        /// Leaves every property at its default value and raises no events.
        /// </summary>
        public CulpritFireViewModel()
        {
        }

        /// <summary>
        /// Text fields pass through ?.ToString(), so a null source value stays null and any other
        /// value becomes its string form. Every assignment goes through a property setter, but no
        /// handler can be attached during construction, so no event actually reaches anyone. A null
        /// culpritFire throws NullReferenceException on the first line.
        /// </summary>
        public CulpritFireViewModel(CulpritFire culpritFire)
        {
            CulpritFireId = culpritFire.CulpritFireId;
            FireId = culpritFire.FireId;
            DeedNumber = culpritFire.DeedNumber?.ToString();
            DeedDate = culpritFire.DeedDate;
            CriminalProceedingsNumber = culpritFire.CriminalProceedingsNumber?.ToString();
            CriminalProceedingsDate = culpritFire.CriminalProceedingsDate;
            CriminalProceedingsParagraph = culpritFire.CriminalProceedingsParagraph?.ToString();
            AppealDocumentNumber = culpritFire.AppealDocumentNumber?.ToString();
            AppealDocumentDate = culpritFire.AppealDocumentDate;
            RecoveryOfDamages = culpritFire.RecoveryOfDamages;
            CriminalCaseNumber = culpritFire.CriminalCaseNumber?.ToString();
            CriminalCaseDate = culpritFire.CriminalCaseDate;
            PaymentOfDamages = culpritFire.PaymentOfDamages;
            AboutCulprit = culpritFire.AboutCulprit?.ToString();
            AdminResponsibilityRecoveryOfDamages = culpritFire.AdminResponsibilityRecoveryOfDamages;
            AdminResponsibilityPaymentOfDamages = culpritFire.AdminResponsibilityPaymentOfDamages;
            AdminResponsibilityAboutCulprit = culpritFire.AdminResponsibilityAboutCulprit?.ToString();
            ProtocolAdminResponsibilityNumber = culpritFire.ProtocolAdminResponsibilityNumber?.ToString();
            ProtocolAdminResponsibilityDate = culpritFire.ProtocolAdminResponsibilityDate;
            // Comparing with true yields false for anything that is not exactly true, so a missing
            // value shows as an unchecked box rather than an indeterminate one.
            IsCriminalProceedings = culpritFire.IsCriminalProceedings == true;
            // The related fire record supplies display-only values. If it is missing, Leshoz,
            // Prinad and DetectTime stay null and NumberLes stays 0. Each nested navigation is
            // checked on its own, so a fire with no Leshoz still gets its Prinad and DetectTime.
            if(culpritFire.Fires != null)
            {
                // Writes the field directly, so no PropertyChanged is raised here. During
                // construction no handler can be attached yet, so the result is the same as going
                // through the property.
                numberLes = culpritFire.Fires.nNumberLes;
                if (culpritFire.Fires.Leshoz != null)
                {
                    Leshoz = culpritFire.Fires.Leshoz.name_lesh;
                }
                if (culpritFire.Fires.Prinad != null)
                {
                    // A null or empty pri_sokr7 becomes an empty string. Otherwise surrounding
                    // whitespace is trimmed, so "  AB " becomes "AB", and a value made only of
                    // spaces also ends up empty.
                    Prinad = string.IsNullOrEmpty(culpritFire.Fires.Prinad.pri_sokr7) ? string.Empty : culpritFire.Fires.Prinad.pri_sokr7.Trim();
                }
                if(culpritFire.Fires.FirstDinamika != null)
                {
                    // The detect time is taken from FirstDinamika's tDateTime and stays null when
                    // FirstDinamika is absent.
                    DetectTime = culpritFire.Fires.FirstDinamika.tDateTime;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name passed in must match the public property name exactly, or bindings to that
        /// property will not refresh. Copying the delegate to a local before the null check means a
        /// subscriber removed on another thread between the check and the call cannot cause a
        /// NullReferenceException. With no subscribers, nothing happens.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Grid row for a Tip record. The code, names and act value are read-only copies taken at
    /// construction. FireFightingResourceId is the only value with a public setter, and Save writes
    /// it back to the entity.
    /// </summary>
    [ModelDod("Tip")]
    public class CommandTypeViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        public decimal tip_kod { get; private set; }
        public string tip_name { get; private set; }
        public string tip_sokr { get; private set; }
        public decimal? act { get; private set; }

        /// <summary>
        /// Save sets the edited id on this same entity instance and passes it to SaveObject.
        /// </summary>
        Tip tip;
        /// <summary>
        /// Optional callback run after a successful save. A null value is allowed and simply
        /// skipped.
        /// </summary>
        Action updateData;

        public Guid? FireFightingResourceId { get; set; }
        [ModelDod("Наименование типа сил пожаротушения")]
        public string FireFightingResourceShortName {
            get; private set;
        }

        #region Команды
        /// <summary>
        /// Saving happens in this order: get the context, copy the edited id onto tip, call
        /// SaveObject, hide the card, and run the callback. The method returns true only when all
        /// of these steps finish without an exception. A null context throws UIException on
        /// purpose, so the first catch shows its UIMessage. Because the card and callback steps are
        /// also inside the try block, an exception from the callback is reported as a save failure
        /// and returns false, even though SaveObject has already completed.
        /// </summary>
        public bool Save()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();

                if (context == null)
                {
                    throw new UIException("Невозможно сохранить объект");
                }

                // The id has to be copied before SaveObject, because the binding edits this view
                // model's property and the entity sees the new value only through this assignment.
                tip.FireFightingResourceId = this.FireFightingResourceId;

                context.SaveObject(tip);

                // The card is hidden only after SaveObject returns. If the save throws, the card
                // stays open with the user's edits.
                CardContainerVisibility = Visibility.Collapsed;

                if (updateData != null)
                {
                    updateData();
                }
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка при сохранении.", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            catch (Exception e)
            {
                // Any exception other than UIException shows generic text to the user and sends
                // the full exception to the log obtained through RC.Get<ILog>().
                MessageBox.Show("Ошибка при сохранении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(e, true);
                return false;
            }
            return true;
        }
        #endregion Команды

        /// <summary>
        /// Copies the Tip's fields and keeps both the entity and the callback for Save. A null tip
        /// throws NullReferenceException. When no FireFightingResource is loaded, the short name is
        /// an empty string rather than null.
        /// </summary>
        public CommandTypeViewModel(Tip tip, Action updateData)
        {
            this.updateData = updateData;
            this.tip = tip;

            tip_kod = tip.tip_kod;
            tip_name = tip.tip_name;
            tip_sokr = tip.tip_sokr;
            act = tip.act;
            FireFightingResourceId = tip.FireFightingResourceId;
            FireFightingResourceShortName = (tip.FireFightingResource != null) ? tip.FireFightingResource.ShortName : "";
        }
    }

    /// <summary>
    /// Wraps an AvailabilityResources entity for display. It exposes the territory name and the
    /// date, and wraps each of the three child lists, people, technic and aircraft, in its own
    /// model type.
    /// </summary>
    [ModelDod("AvailabilityResources")]
    public class AvailabilityResourcesModel : INotifyPropertyChanged, IWrappedObject
    {
        public AvailabilityResources AvailabilityResources { get; set; }
        public string TerName { get; set; }
        public DateTime Date { get; set; }
        public ObservableCollection<AvailabilityPeopleModel> AvailabilityPeople { get; private set; }
        public ObservableCollection<AvailabilityTechnicModel> AvailabilityTechnic { get; private set; }
        public ObservableCollection<AvailabilityAircraftModel> AvailabilityAircraft { get; private set; }

        public AvailabilityResourcesModel(AvailabilityResources availabilityResources)
        {
            AvailabilityResources = availabilityResources;
            // TerName stays null when no territory is attached.
            if (availabilityResources.Ter != null)
            {
                TerName = availabilityResources.Ter.name_ter;
            }
            Date = availabilityResources.Date;

            // Each child list is projected once. The ObservableCollection copies the new wrappers
            // at construction, so later additions to the entity's collections do not appear here,
            // and adding to these collections does not add to the entity. Select throws
            // ArgumentNullException if an entity collection is null.
            AvailabilityPeople = new ObservableCollection<AvailabilityPeopleModel>(availabilityResources.AvailabilityPeople.Select(x=> new AvailabilityPeopleModel(x)));
            AvailabilityTechnic = new ObservableCollection<AvailabilityTechnicModel>(availabilityResources.AvailabilityTechnic.Select(x => new AvailabilityTechnicModel(x)));
            AvailabilityAircraft = new ObservableCollection<AvailabilityAircraftModel>(availabilityResources.AvailabilityAircraft.Select(x => new AvailabilityAircraftModel(x)));

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Lets code that receives the model as IWrappedObject reach the entity behind it. This is
        /// the AvailabilityResources property, which is public and can be reassigned after
        /// construction.
        /// </summary>
        public object GetRealObject()
        {
            return AvailabilityResources;
        }
    }

    /// <summary>
    /// Row wrapper for AvailabilityPeople that adds the short names of the people type and the
    /// formation. Each name stays null when the related record is absent.
    /// </summary>
    [ModelDod("AvailabilityPeople")]
    public class AvailabilityPeopleModel : INotifyPropertyChanged
    {
        public AvailabilityPeople AvailabilityPeople { get; private set; }
        public string PeopleTypeName { get; private set; }
        public string FireFightingFormationShortName { get; private set; }

        public AvailabilityPeopleModel(AvailabilityPeople availabilityPeople)
        {
            AvailabilityPeople = availabilityPeople;
            if (availabilityPeople.PeopleType != null)
            {
                PeopleTypeName = availabilityPeople.PeopleType.ShortName;
            }
            if (availabilityPeople.FireFightingFormation != null)
            {
                FireFightingFormationShortName = availabilityPeople.FireFightingFormation.ShortName;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Row wrapper for AvailabilityTechnic. It takes the technic type's Name, not a short name, and
    /// the formation's ShortName; either stays null when its related record is absent.
    /// </summary>
    [ModelDod("AvailabilityTechnic")]
    public class AvailabilityTechnicModel : INotifyPropertyChanged
    {
        public AvailabilityTechnic AvailabilityTechnic { get; private set; }
        public string TechnicTypeName { get; private set; }
        public string FireFightingFormationShortName { get; private set; }

        public AvailabilityTechnicModel(AvailabilityTechnic availabilityTechnic)
        {
            AvailabilityTechnic = availabilityTechnic;
            if (availabilityTechnic.TechnicType != null)
            {
                TechnicTypeName = availabilityTechnic.TechnicType.Name;
            }
            if (availabilityTechnic.FireFightingFormation != null)
            {
                FireFightingFormationShortName = availabilityTechnic.FireFightingFormation.ShortName;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Row wrapper for AvailabilityAircraft that exposes the Marka1 text of the related Marka as
    /// MarkaName.
    /// </summary>
    [ModelDod("AvailabilityAircraft")]
    public class AvailabilityAircraftModel : INotifyPropertyChanged
    {
        public AvailabilityAircraft AvailabilityAircraft { get; private set; }
        public string MarkaName { get; private set; }

        public AvailabilityAircraftModel(AvailabilityAircraft availabilityAircraft)
        {
            AvailabilityAircraft = availabilityAircraft;
            // When no Marka is attached, MarkaName stays null.
            if (availabilityAircraft.Marka != null)
            {
                AvailabilityAircraft.Marka = availabilityAircraft.Marka;
                MarkaName = availabilityAircraft.Marka.Marka1;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Read-only snapshot of a FireFightingFormation. It has private setters and does not implement
    /// INotifyPropertyChanged, so bound controls get no change notifications from it.
    /// </summary>
    [ModelDod("FireFightingFormation")]
    public class FireFightingFormationViewModel
    {
        public Guid FireFightingFormationId { get; private set; }

        public decimal Code { get; private set; }

        public string Name { get; private set; }

        public string ShortName { get; private set; }

        public decimal Year { get; private set; }

        public FireFightingFormationViewModel(FireFightingFormation fireFightingFormation)
        {
            FireFightingFormationId = fireFightingFormation.FireFightingFormationId;
            Name = fireFightingFormation.Name;
            ShortName = fireFightingFormation.ShortName;
            Year = fireFightingFormation.Year;
            Code = fireFightingFormation.Code;
        }
    }

    /// <summary>
    /// Wraps a FirePreventionLiability entity. It splits the entity's Date into a numeric year and
    /// a month name, and wraps its prevention and liability child lists.
    /// </summary>
    [ModelDod("FirePreventionLiability")]
    public class FirePreventionLiabilityModel : INotifyPropertyChanged, IWrappedObject
    {
        public FirePreventionLiability FirePreventionLiability { get; private set; }
        public int Year { get; set; }
        public string MonthName { get; set; }
        public string Lesvo { get; set; }
        public string TerName { get; set; }
        public ObservableCollection<FirePreventionModel> FirePrevention { get; private set; }
        public ObservableCollection<FireLiabilityModel> FireLiability { get; private set; }

        public FirePreventionLiabilityModel(FirePreventionLiability firePreventionLiability)
        {
            FirePreventionLiability = firePreventionLiability;
            Year = firePreventionLiability.Date.Year;
            // Date.Month is always 1 to 12, and FireHelper turns that number into the month text
            // shown in the grid.
            MonthName = FireHelper.GetMonthInWordByNymber(firePreventionLiability.Date.Month);
            // Unlike the other models in this file, a missing territory gives an empty string here
            // rather than null.
            TerName = firePreventionLiability.Ter != null ? firePreventionLiability.Ter.name_ter : "";
            // Like the resource lists, both collections are filled once at construction and are
            // not kept in sync with the entity. Select throws if either entity collection is null.
            FirePrevention = new ObservableCollection<FirePreventionModel>(firePreventionLiability.FirePrevention.Select(s=> new FirePreventionModel(s)));
            FireLiability = new ObservableCollection<FireLiabilityModel>(firePreventionLiability.FireLiability.Select(s => new FireLiabilityModel(s)));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public object GetRealObject()
        {
            return FirePreventionLiability;
        }
    }

    /// <summary>
    /// Thin wrapper that only holds the entity; bindings reach its fields through the FireLiability
    /// property.
    /// </summary>
    [ModelDod("FireLiability")]
    public class FireLiabilityModel : INotifyPropertyChanged
    {
        public FireLiability FireLiability { get; private set; }

        public FireLiabilityModel(FireLiability fireLiability)
        {
            FireLiability = fireLiability;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Thin wrapper that only holds the entity; bindings reach its fields through the
    /// FirePrevention property.
    /// </summary>
    [ModelDod("FirePrevention")]
    public class FirePreventionModel : INotifyPropertyChanged
    {
        public FirePrevention FirePrevention { get; private set; }

        public FirePreventionModel(FirePrevention firePrevention)
        {
            FirePrevention = firePrevention;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Wraps an EmergencyInfo entity. It copies the dates, act texts, the all-territory flag and
    /// the description, resolves the territory and type names, and wraps the district and
    /// affected-area child lists.
    /// </summary>
    [ModelDod("EmergencyInfo")]
    public class EmergencyInfoModel: IWrappedObject, INotifyPropertyChanged
    {
        public EmergencyInfo EmergencyInfo { get; set; }
        public string TerName { get; set; }
        public string EmergencyTypeName { get; set; }
        public DateTime? BeginDate { get; set; }
        public string BeginAct { get; set; }
        public DateTime? EndDate { get; set; }
        public string EndAct { get; set; }
        public bool IsAllTerritory { get; set; }
        public string Description { get; set; }
        public DateTime DateModify { get; set; }
        public ObservableCollection<EmergencyDistrictModel> EmergencyDistrict { get; private set; }
        public ObservableCollection<EmergencyAffectModel> EmergencyAffect { get; private set; }

        public EmergencyInfoModel(EmergencyInfo emergencyInfo)
        {
            EmergencyInfo = emergencyInfo;
            // TerName and EmergencyTypeName each stay null when their related record is absent.
            if (emergencyInfo.Ter != null)
            {
                TerName = emergencyInfo.Ter.name_ter;
            }
            if (emergencyInfo.EmergencyType != null)
            {
                EmergencyTypeName = emergencyInfo.EmergencyType.ShortName;
            }
            BeginDate = emergencyInfo.BeginDate;
            // ?.ToString() leaves a null act as null and turns any other value into its string
            // form; EndAct below is handled the same way.
            BeginAct = emergencyInfo.BeginAct?.ToString();
            EndDate = emergencyInfo.EndDate;
            EndAct = emergencyInfo.EndAct?.ToString();
            IsAllTerritory = emergencyInfo.IsAllTerritory;
            DateModify = emergencyInfo.DateModify;
            Description = emergencyInfo.Description;

            // Both child lists are copied once into new wrapper collections, so later changes on
            // the entity are not reflected. Select throws if either entity collection is null.
            EmergencyDistrict = new ObservableCollection<EmergencyDistrictModel>(emergencyInfo.EmergencyDistrict.Select(x=> new EmergencyDistrictModel(x)));
            EmergencyAffect = new ObservableCollection<EmergencyAffectModel>(emergencyInfo.EmergencyAffect.Select(x => new EmergencyAffectModel(x)));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public object GetRealObject()
        {
            return EmergencyInfo;
        }
    }

    /// <summary>
    /// Municipal district under an emergency regime; the grid sorts by DistrictName (RNK loaded
    /// with the row).
    /// </summary>
    [ModelDod("EmergencyDistrict")]
    public class EmergencyDistrictModel : INotifyPropertyChanged
    {
        public EmergencyDistrict EmergencyDistrict { get; private set; }

        /// <summary>
        /// Computed on each read rather than stored, so it always reflects the current RNK. It
        /// raises no PropertyChanged when RNK changes, and it returns null when no RNK is attached.
        /// </summary>
        public string DistrictName { get { return EmergencyDistrict.RNK != null ? EmergencyDistrict.RNK.rn_name : null; } }

        public EmergencyDistrictModel(EmergencyDistrict emergencyDistrict)
        {
            EmergencyDistrict = emergencyDistrict;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Affected area of an emergency regime (dead, injured, damaged); the grid sorts by
    /// DistrictName (RNK loaded with the row).
    /// </summary>
    [ModelDod("EmergencyAffect")]
    public class EmergencyAffectModel : INotifyPropertyChanged
    {
        public EmergencyAffect EmergencyAffect { get; private set; }

        /// <summary>
        /// Computed on each read, just like EmergencyDistrictModel.DistrictName, and null when no
        /// RNK is attached.
        /// </summary>
        public string DistrictName { get { return EmergencyAffect.RNK != null ? EmergencyAffect.RNK.rn_name : null; } }

        public EmergencyAffectModel(EmergencyAffect emergencyAffect)
        {
            EmergencyAffect = emergencyAffect;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
