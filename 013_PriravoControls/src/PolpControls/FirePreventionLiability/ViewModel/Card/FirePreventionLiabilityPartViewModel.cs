/*
 * Backs an edit card for one FirePreventionLiability record. It loads or creates the record, keeps
 * its Date on the first day of the chosen month and year, builds the territory (Ter) list from the
 * association's okrug or subject code for the system current year, and writes the record back on
 * Save after a year-range check and a duplicate check. LoadData must run before Save, because
 * Save, ValidateSave, FillSubjects and UpdateDate all read the bound record. Save, GetTools and
 * FillSubjects put their errors into ErrorMessage instead of rethrowing them, and unexpected
 * errors are also logged. Entity-monitor notifications for adjustments and Ter rows refill the
 * subject list, and any PropertyChanged on the bound record marks the card dirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.GenUI.Enums;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;

namespace Priravo.Controls.PolpControls.FirePreventionLiability.ViewModel.Card
{
    public class FirePreventionLiabilityPartViewModel : INotifyPropertyChanged, IEntityMonitorSubscriber<AdjustmentNotification>, IEntityMonitorSubscriber<Ter>
    {
        IClientContext context;

        private bool isWaitEnabled;
        string caption;
        /// <summary>
        /// Subject code taken from the association in GetTools; FillSubjects uses it only when
        /// okrugCode is empty.
        /// </summary>
        string territoryCode = string.Empty;
        /// <summary>
        /// Okrug code from the association; when it is non-empty, FillSubjects lists every
        /// territory of the okrug and ignores territoryCode.
        /// </summary>
        string okrugCode = string.Empty;
        /// <summary>
        /// System current year read from the coordinate-format adjustment. Every Ter query filters
        /// on it, and the constructor copies it into Year.
        /// </summary>
        decimal currentYear;

        IPriravoAssociation priravoAssoc;

        private Guid terId;

        Data.Galretia.Model.Old.FirePreventionLiability firePreventionLiability;

        private bool isDirty;

        Month selectedMonth;
        Visibility subjectFieldVisibility = Visibility.Collapsed;
        Visibility lesvoFieldVisibility = Visibility.Collapsed;

        string lesvoName;
        Leshoz lesvo;
        int year = 0;

        /// <summary>
        /// Starts empty, not null, because the Ter notification handler calls Contains on it.
        /// </summary>
        string errorMessage = "";
        /// <summary>
        /// Format template whose {0} receives currentYear. The Ter notification handler recognises
        /// the formatted message by the template's first 15 characters, which come before the
        /// placeholder.
        /// </summary>
        readonly string regionsNotFound = "Отсутствует справочник территорий за {0} год. Проверьте наличие справочника, произведите копирование.";

        public FirePreventionLiabilityPartViewModel()
        {
            // The field context serves every query and save. FillSubjects receives it as a
            // parameter and fetches a fresh one only when that parameter is null.
            context = RC.GetContext<YasenOldEntities>();

            // GetTools must run before Year is assigned, since it fills currentYear; until then
            // currentYear is 0.
            GetTools();

            // No record is bound yet, so the UpdateDate call inside the Year setter does nothing
            // here.
            Year = Convert.ToInt32(this.currentYear);

            MonthList = new List<Month>
            {
                new Month(1, "Январь"),
                new Month(2, "Февраль"),
                new Month(3, "Март"),
                new Month(4, "Апрель"),
                new Month(5, "Май"),
                new Month(6, "Июнь"),
                new Month(7, "Июль"),
                new Month(8, "Август"),
                new Month(9, "Сентябрь"),
                new Month(10, "Октябрь"),
                new Month(11, "Ноябрь"),
                new Month(12, "Декабрь"),                
            }.OrderBy(x => x.Number).ToList();

            // Subscribes to both the AdjustmentNotification and Ter streams; GetTools has already
            // subscribed to AdjustmentNotification on its own.
            Subscribe();
        }
        ~FirePreventionLiabilityPartViewModel()
        {
            // Unsubscribing happens only when the garbage collector finalizes the object, not at
            // any fixed point.
            Unsubscribe();
        }
        #region public
        /// <summary>
        /// In Insert mode data is ignored and a new record with a fresh Guid is created for the
        /// current month. Otherwise data must be a Guid, and the record is loaded by id, with a
        /// UIException if no row exists.
        /// </summary>
        public void LoadData(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            Guid? FirePreventionLiabilityId = data as Guid?;
            if (editMode == CardEditMode.Insert)
            {
                this.FirePreventionLiability = new Data.Galretia.Model.Old.FirePreventionLiability();
                this.FirePreventionLiability.FirePreventionLiabilityId = Guid.NewGuid();
                // Only the month is chosen here; the year stays at the system current year set by
                // the constructor.
                SelectedMonth = MonthList.FirstOrDefault(x => x.Number == DateTime.Now.Month);
                IsDirty = true;
            }
            else
            {
                if (!FirePreventionLiabilityId.HasValue)
                {                    
                    throw new ArgumentException(string.Format("В карточку должен передаваться тип Guid, а передан {0}.", data.GetType()), "data");
                }

                FirePreventionLiability = context.GetList<Data.Galretia.Model.Old.FirePreventionLiability>(q => q.Where(x => x.FirePreventionLiabilityId == FirePreventionLiabilityId)).FirstOrDefault();
                if (FirePreventionLiability == null)
                {
                    throw new Torsalin.Exceptions.UIException("Запись со сведениями о выполнении противопожарных мероприятий и привлечении к ответственности не найдена в БД. Возможно, она была удалена.");
                }

                // Month and year are taken back from the stored Date so the selectors show the
                // saved period.
                var recordDate = FirePreventionLiability.Date;
                SelectedMonth = MonthList.FirstOrDefault(x => x.Number == recordDate.Month);
                Year = recordDate.Year;

                // GetLesvo also sets LesvoFieldVisibility, so the forestry field appears only when
                // a matching Leshoz row is found.
                Lesvo = GetLesvo();

                if (Lesvo != null)
                {
                    LesvoName = Lesvo.name_lesh;
                }
            }

            // Runs after the record is bound because it may rewrite the record's TerId from the
            // subject list.
            FillSubjects(context);

            // Normalises Date to the first day of the selected month; for example, Year 2023 with
            // month 5 gives 1 May 2023.
            UpdateDate();

            // Attached last so that the TerId and Date writes above do not mark a freshly loaded
            // record dirty; any later edit sets IsDirty.
            FirePreventionLiability.PropertyChanged += OnPropertyChanged;
        }
        
        /// <summary>
        /// Returns true after a successful write, or when nothing needed writing. Returns false
        /// when validation fails or an error is caught, and in both cases ErrorMessage holds the
        /// reason.
        /// </summary>
        public bool Save()
        {
            try
            {
                if (!ValidateSave())
                {
                    return false;
                }

                firePreventionLiability.DateModify = DateTime.Now;

                // An Unchanged record skips the write but still sends the monitor notification and
                // clears IsDirty below.
                if (this.FirePreventionLiability.ChangeTracker.State != ObjectState.Unchanged)
                {
                    // Only the id, Date, TerId and DateModify are copied. The territory code,
                    // forestry code and Prinad are added only by the two branches below.
                    var saveModel = new Data.Galretia.Model.Old.FirePreventionLiability
                    {
                        FirePreventionLiabilityId = this.FirePreventionLiability.FirePreventionLiabilityId,
                        Date = this.FirePreventionLiability.Date,
                        TerId = this.FirePreventionLiability.TerId,
                        DateModify = this.FirePreventionLiability.DateModify
                    };

                    // For a forest-fund branch that has an LhCode but no resolved forestry, the
                    // codes come from the association, and Prinad is taken from the first Leshoz
                    // row with that code, cod_lesvo "00" and the record's TerId.
                    if ((priravoAssoc.BranchType == PriravoBranchType.LandOfForestFund) && (!string.IsNullOrEmpty(priravoAssoc.LhCode)) && (Lesvo == null))
                    {
                        saveModel.cod_ter = priravoAssoc.SubjectCode;
                        saveModel.cod_leshoz = priravoAssoc.LhCode;

                        var list = context.GetList<Leshoz>(q => q.Where(z => z.cod_leshoz == priravoAssoc.LhCode && z.cod_lesvo == "00" && z.TerId == this.FirePreventionLiability.TerId));
                        //по тер и код_лесхоз
                        if (list.Any())
                        {
                            saveModel.Prinad = list.First().Prinad;
                        }
                    }

                    // When a forestry is known, this block runs after the branch above and
                    // overwrites the territory code, TerId, forestry code and Prinad with values
                    // from the forestry's own Ter row.
                    if (Lesvo != null) // если есть код_лесничества, то по нему получим территорию
                    {
                        var subject = context.GetList<Ter>(q => q.Where(x => x.TerId == Lesvo.TerId)).FirstOrDefault();
                        if (subject != null)
                        {
                            saveModel.cod_ter = subject.ter1;
                            saveModel.TerId = subject.TerId;
                            saveModel.cod_leshoz = Lesvo.cod_leshoz;
                            saveModel.Prinad = Lesvo.Prinad;
                        }
                    }

                    saveModel.ChangeTracker.ChangeTrackingEnabled = true;
                    // Change tracking is switched on only for this assignment, so the copy takes
                    // the bound record's state (Added or Modified) and the save inserts or updates
                    // to match.
                    saveModel.ChangeTracker.State = this.FirePreventionLiability.ChangeTracker.State;
                    saveModel.ChangeTracker.ChangeTrackingEnabled = false;

                    context.ValidateObject(saveModel);
                    context.SaveObject(saveModel);
                    // Once stored, the bound record is clean, and later edits mark it modified.
                    this.FirePreventionLiability.MarkAsUnchanged();
                }
                                
                // Other subscribers receive the bound record, not the copy that was written.
                RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Update, firePreventionLiability);
                IsDirty = false;
                return true;
            }
            catch (Torsalin.Exceptions.UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                Torsalin.ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "При сохранении записи со сведениями о выполнении противопожарных мероприятий и привлечении к ответственности произошла ошибка.";
            }

            return false;
        }
        #endregion
        #region private
        /// <summary>
        /// Reads the association codes and the system current year, and subscribes to adjustment
        /// notifications. A failure leaves currentYear at 0 and reports through ErrorMessage.
        /// </summary>
        private void GetTools()
        {
            try
            {
                priravoAssoc = RC.Get<IPriravoAssociation>();
                if (priravoAssoc != null)
                {
                    territoryCode = priravoAssoc.SubjectCode;
                    okrugCode = priravoAssoc.OkrugCode;
                }

                var coordModel = new CoordinateFormatAdjustmentModel();
                RC.GetUnsafe<Torsalin.Interfaces.Environment.IAdjustmentSaver>().Fill(coordModel);

                this.currentYear = coordModel.SystemCurrentYear;

                RC.GetUnsafe<IEntityMonitor>().Subscribe<AdjustmentNotification>(this);
            }
            catch (Torsalin.Exceptions.UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                Torsalin.ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "Ошибка получения настроек.";
            }
        }

        private void FillSubjects(IClientContext context)
        {
            FillSubjects(context, false);
        }

        /// <summary>
        /// With an okrug code, the whole okrug's territory list is always reloaded and shown. With
        /// only a subject code, the list is reloaded only when it is null or forceReload is true,
        /// and the record's TerId is set to that subject. With neither code, nothing changes.
        /// </summary>
        private void FillSubjects(IClientContext context, bool forceReload)
        {
            bool regionNotFoundException = false;
            try
            {
                if (context == null)
                {
                    // A null argument, as passed by the notification handlers and the TerId
                    // setter, means a new context is fetched here.
                    context = RC.GetContext<YasenOldEntities>();
                    if (context == null)
                    {
                        throw new Torsalin.Exceptions.UIException("Ошибка получения IClientContext");
                    }
                }

                if (!string.IsNullOrEmpty(okrugCode))
                {
                    Ter subject = null;
                    SubjectList = context.GetList<Ter>(q => q.Include("Okrug").Where(x => x.Okrug.cod.Trim() == okrugCode.Trim() && x.Year == this.currentYear).OrderBy(x => x.ter1)).ToList();
                    
                    SubjectFieldVisibility = Visibility.Visible;

                    if (SubjectList != null)
                    {
                        // The record's current TerId is mapped to the entry in the freshly loaded
                        // list with the same trimmed ter1 code. If the TerId is in the list but
                        // that second lookup finds nothing, TerId is cleared to Guid.Empty; if the
                        // TerId is not in the list at all, it is left as it was.
                        subject = SubjectList.FirstOrDefault(x => x.TerId == this.FirePreventionLiability.TerId);
                    }

                    if (subject != null)
                    {
                        subject = SubjectList.FirstOrDefault(x => x.ter1.Trim() == subject.ter1.Trim() && x.Year == this.currentYear);
                        if (subject == null)
                        {
                            this.FirePreventionLiability.TerId = Guid.Empty;
                        }
                        else
                        {
                            this.FirePreventionLiability.TerId = subject.TerId;
                        }
                    }

                }
                else if (!string.IsNullOrEmpty(territoryCode))
                {
                    if ((SubjectList == null) || forceReload)
                    {
                        SubjectList = context.GetList<Ter>(q => q.Where(x => x.ter1.Trim() == territoryCode.Trim() && x.Year == this.currentYear).OrderBy(x => x.ter1)).ToList();
                    }
                    var s = SubjectList.FirstOrDefault(x => x.ter1.Trim() == territoryCode.Trim() && x.Year == this.currentYear);

                    if (s != null)
                    {
                        this.FirePreventionLiability.TerId = s.TerId;
                    }
                    else
                    {
                        // The flag lets the catch block show the formatted year message as it is,
                        // instead of the generic text used for other failures.
                        regionNotFoundException = true;
                        throw new Exception(string.Format(this.regionsNotFound, this.currentYear));
                    }
                }

            }
            catch (Torsalin.Exceptions.UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                if (regionNotFoundException)
                {
                    ErrorMessage = ex.Message;
                }
                else
                {
                    ErrorMessage = "Ошибка при заполнении списка субъектов. Подробности в логе.";
                }
                Torsalin.ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Clears ErrorMessage first, so a previous failure does not stay on screen after a passing
        /// check.
        /// </summary>
        private bool ValidateSave() 
        {
            ErrorMessage = "";

            // Allowed years run from 2000 to next year. If the current year is 2024, 2025 passes,
            // while 1999 and 2026 fail.
            if ((Year < 2000) || (Year > DateTime.Now.Year+1))
	        {
                ErrorMessage = string.Format("Значение года допускается указывать в диапазоне от 2000 до {0}.", DateTime.Now.Year + 1);
                return false;
	        }

            // A null Prinad becomes -1 so it can be used inside the query.
            var prinad = firePreventionLiability.Prinad ?? -1;
            var cod_ter = firePreventionLiability.cod_ter != null ? firePreventionLiability.cod_ter.Trim() : null;
            // A duplicate is another record with the same Date and TerId. If the bound record has
            // a forestry code, the other record must also share that code and match either the
            // trimmed territory code or Prinad.
            var firePreventionLiabilityList = context.GetList<Data.Galretia.Model.Old.FirePreventionLiability>(q => q.Where(x => x.FirePreventionLiabilityId != this.FirePreventionLiability.FirePreventionLiabilityId &&
                x.Date == this.FirePreventionLiability.Date &&
                x.TerId == this.FirePreventionLiability.TerId &&
                (this.FirePreventionLiability.cod_leshoz == null || 
                     (x.cod_leshoz == this.FirePreventionLiability.cod_leshoz && 
                        (x.cod_ter.Trim() == cod_ter || 
                          x.Prinad == prinad)
                      )
                )));

            if (firePreventionLiabilityList != null && firePreventionLiabilityList.Any())
            {
                ErrorMessage = "Запись на указанный месяц уже существует.";
	            return false;
            }

            return true;
        }
        #endregion
        #region PropertyChanged
        /// <summary>
        /// Handler for the bound record's PropertyChanged: any field change on the entity marks the
        /// card dirty.
        /// </summary>
        void OnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            IsDirty = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region Notify
        public Data.Galretia.Model.Old.FirePreventionLiability FirePreventionLiability
        {
            get
            {
                return firePreventionLiability;
            }
            set
            {
                if (firePreventionLiability == value)
                {
                    return;
                }
                firePreventionLiability = value;
                NotifyPropertyChanged("FirePreventionLiability");
            }
        }
        public string Caption
        {
            get
            {
                if (this.FirePreventionLiability == null)
                {
                    return "Противопожарные мероприятия";
                }
                else
                {
                    // The caption reads SelectedMonth without checking it, so it relies on
                    // LoadData having set a month first.
                    return string.Format("Противопожарные мероприятия за {0} {1} г.", this.SelectedMonth.Name, this.FirePreventionLiability.Date.Year);
                }
            }
        }
        
        /// <summary>
        /// Reacts only to a coordinate-format adjustment, and only while the record is still
        /// unsaved (Added). It then takes the new system year and refills subjects. With
        /// forceReload false, the subject-code branch keeps its existing list and only searches it
        /// for the new year.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            if ((entities != null) && (entities.Count > 0))
            {
                if (entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment"))
                {
                    if (this.FirePreventionLiability.ChangeTracker.State == ObjectState.Added)
                    {
                        this.currentYear = (entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel).SystemCurrentYear;
                        FillSubjects(null);

                        NotifyPropertyChanged("SubjectList");
                    }
                }
            }
        }
        #endregion
        #region Список субъектов
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<Ter> entities)
        {
            // Removes a stale territory-missing message before reloading, because a Ter change may
            // have supplied the missing directory. The 15-character prefix matches the message for
            // any year.
            if ((this.regionsNotFound.Length > 15) && (ErrorMessage.Contains(this.regionsNotFound.Substring(0, 15))))
            {
                ErrorMessage = "";
            }
            // Forces a reload, so the subject-code branch also sees Ter rows added or changed
            // since the last load.
            FillSubjects(null, true);
            NotifyPropertyChanged("SubjectList");
        }

        public List<Ter> SubjectList
        {
            get;
            private set;
        }

        public Visibility SubjectFieldVisibility
        {
            get
            {
                return subjectFieldVisibility;
            }
            private set
            {
                if (subjectFieldVisibility != value )
                {
                    subjectFieldVisibility = value;
                    NotifyPropertyChanged("SubjectFieldVisibility");
                }
            }
        }
        public Visibility LesvoFieldVisibility
        {
            get
            {
                return lesvoFieldVisibility;
            }
            private set
            {
                if (lesvoFieldVisibility != value)
                {
                    lesvoFieldVisibility = value;
                    NotifyPropertyChanged("LesvoFieldVisibility");
                }
            }
        }

        /// <summary>
        /// Setting a different value stores it in the terId field, which is separate from the
        /// record's own TerId, and triggers a subject refill with a fresh context.
        /// </summary>
        public Guid TerId
        {
            get { return terId; }
            set
            {
                if (terId != value)
                {
                    terId = value;
                    NotifyPropertyChanged("TerId");
                    FillSubjects(null);
                }
            }
        }
        #endregion
        #region
        /// <summary>
        /// Returns quietly when no monitor is registered, so the card still works without
        /// notifications.
        /// </summary>
        public void Subscribe()
        {
            IEntityMonitor monitor = Torsalin.ReferenceCollector.RC.Get<IEntityMonitor>();
            if (monitor == null)
            {
                return;
            }

            monitor.Subscribe<AdjustmentNotification>(this);
            monitor.Subscribe<Ter>(this);
        }

        public void Unsubscribe()
        {
            IEntityMonitor monitor = Torsalin.ReferenceCollector.RC.Get<IEntityMonitor>();
            if (monitor == null)
            {
                return;
            }

            monitor.Unsubscribe<AdjustmentNotification>(this);
            monitor.Unsubscribe<Ter>(this);
        }
        #endregion
        #region IDirty
        /// <summary>
        /// Set to true by edits to the bound record and by Insert mode, and set back to false after
        /// a successful Save.
        /// </summary>
        public bool IsDirty
        {
            get { return isDirty; }
            set { 
                    if (isDirty != value)
                    {
                        isDirty = value;
                        NotifyPropertyChanged("IsDirty");
                    }
                }
        }
        #endregion
        #region IValidate
        /// <summary>
        /// Raises PropertyChanged only when the text actually changes.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                if (errorMessage == value)
                {
                    return;
                }
                errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
            }
        }
        #endregion

        public List<Month> MonthList
        {
            get;
            private set;
        }

        /// <summary>
        /// Each different value rewrites the record's Date through UpdateDate.
        /// </summary>
        public int Year
        {
            get { return year; }
            set
            {
                if (year != value)
                {
                    year = value;
                    UpdateDate();
                }
            }
        }

        public Month SelectedMonth
        {
            get { return selectedMonth; }
            set { 
                    if (selectedMonth != value)
                    {
                        selectedMonth = value;
                        UpdateDate();
                        NotifyPropertyChanged("SelectedMonth");
                    }
                }
        }

        /// <summary>
        /// Does nothing until a record is bound. A Year of 0 or a missing month falls back to
        /// today's year or month, and the day is always 1.
        /// </summary>
        public void UpdateDate()
        {
            if (this.FirePreventionLiability != null)
            {
                this.FirePreventionLiability.Date = new DateTime(
                                                               Year != 0 ? Year : DateTime.Now.Year,
                                                               SelectedMonth != null ? SelectedMonth.Number : DateTime.Now.Month,
                                                               1
                                                        );
            }
        }

        public string LesvoName
        {
            get { return lesvoName; }
            set
            {
                if (lesvoName != value)
                {
                    lesvoName = value;
                    NotifyPropertyChanged("LesvoName");
                }
            }
        }

        public Leshoz Lesvo
        {
            get { return lesvo; }
            set
            {
                if (lesvo != value)
                {
                    lesvo = value;
                    NotifyPropertyChanged("Lesvo");
                }
            }
        }

        /// <summary>
        /// A forestry is looked up only when the record has a forestry code and a Prinad; it must
        /// match TerId, that code, Prinad and cod_lesvo "00". In every other case the forestry
        /// field is collapsed and null is returned.
        /// </summary>
        private Leshoz GetLesvo()
        {
            if (!string.IsNullOrEmpty(firePreventionLiability.cod_leshoz) && firePreventionLiability.Prinad != null)
            {
                var lesvo = context.GetList<Leshoz>(q => q.Where(a => a.TerId == this.firePreventionLiability.TerId 
                        && a.cod_leshoz == this.firePreventionLiability.cod_leshoz 
                        && a.cod_lesvo == "00" 
                        && a.Prinad == firePreventionLiability.Prinad.Value)).FirstOrDefault();
                
                if (lesvo != null)
                {
                    LesvoFieldVisibility = Visibility.Visible;
                    return lesvo;
                }
            }
            LesvoFieldVisibility = Visibility.Collapsed;
            return null;
        }
    }
}
