/*
 * A view model for one card that creates or edits an emergency-regime record. LoadData loads the
 * record or makes a new one, then fills the subject and emergency-type lists and sets the defaults
 * the card depends on. Save checks the dates, copies the changed fields onto a separate entity and
 * saves it. The constructor subscribes the instance to settings notifications and to the district
 * event. A settings change in the year reloads subjects for new records, and an added district
 * turns off the all-territory option. IsDirty is driven by the entity's change tracker, and every
 * failure is shown through ErrorMessage.
 */
using Data.Galretia.Model.Old;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.GenUI.Enums;
using Torsalin.ReferenceCollector;
using Priravo.Common.Interfaces;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using System.Windows;
using Torsalin.Interfaces.Environment;
using Priravo.Common.Model;
using Torsalin.UI.Adjustment;
using Torsalin.GenUI.Interfaces;
using Torsalin.GenUI.Controls;
using Priravo.Client.ViewModel;
using System.Linq.Expressions;
using System.Collections.ObjectModel;

namespace Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Card
{
    public class EmergencyInfoPartViewModel : INotifyPropertyChanged, IEntityMonitorSubscriber<AdjustmentNotification>, IEventSubscriber
    {
        /// <summary>
        /// Data context resolved once in the constructor; LoadData and Save use it, while the fill
        /// methods resolve their own when passed null.
        /// </summary>
        private readonly IClientContext context;
        
        public EmergencyInfoPartViewModel()
        {
            context = RC.GetContext<YasenOldEntities>();
            // Runs in the constructor, so PropertyChanged has no listeners yet; any error is only
            // readable later through ErrorMessage.
            GetTools();
        }

        /// <summary>
        /// In Insert mode data is ignored and a new entity gets a fresh Guid. Other modes need data
        /// to be a Guid and throw if it isn't or if no record matches. Existing district rows for
        /// the record disable the all-territory option.
        /// </summary>
        public void LoadData(object data, CardEditMode editMode, Dictionary<String, Object> args)
        {
            var emergencyInfoId = data as Guid?;
            // Reset first; the EmergencyInfo setter below then derives IsDirty from the tracker
            // state.
            IsDirty = false;
            if (editMode == CardEditMode.Insert)
            {
                EmergencyInfo = new Data.Galretia.Model.Old.EmergencyInfo();                
                emergencyInfo.EmergencyInfoId = Guid.NewGuid();
                IsDirty = true;
            }
            else
            {
                if (!emergencyInfoId.HasValue)
                    throw new ArgumentException(string.Format("В карточку должен передаваться тип Guid, а передан {0}.", data.GetType()), "data");
                EmergencyInfo = context.GetList<Data.Galretia.Model.Old.EmergencyInfo>(_ => _).FirstOrDefault(x => x.EmergencyInfoId == emergencyInfoId);
                if (EmergencyInfo == null)
                    throw new UIException(string.Format("Запись о данном режиме ЧС не найдена в БД. Возможно, она была удалена."));
                if (context.GetList<EmergencyDistrict>().Where(x => x.EmergencyInfoId == emergencyInfoId).ToList().Any())
                {
                    IsAllTerritoryEnabled = false;
                }
                else
                {
                    IsAllTerritoryEnabled = true;
                }
            }
            // The handler is detached while the lists are filled, so TerId and EmergencyTypeId
            // values set by the fill methods don't mark the card dirty. Removing it before adding
            // it also keeps a repeated LoadData on the same entity from attaching it twice.
            EmergencyInfo.ChangeTracker.ObjectStateChanging -= ChangeTrackerOnObjectStateChanging;
            FillSubjects(context);
            // Must follow FillSubjects, because the type ordering looks up the territory of the
            // TerId that FillSubjects may have just set.
            FillEmergencyTypes(context);
            EmergencyInfo.ChangeTracker.ObjectStateChanging += ChangeTrackerOnObjectStateChanging;
            // Opens the end-act field only when an end date already exists; a false value on a
            // record that had an EndAct clears it through the setter.
            TextBoxNumberOfDeedOfWithdrawalEnable = EmergencyInfo.EndDate.HasValue;
        }
        /// <summary>
        /// Returns false with ErrorMessage set on a validation failure or an exception. Equal begin
        /// and end dates pass, because only an end date strictly before the begin date is rejected.
        /// </summary>
        public bool Save()
        {
            try
            {
                // Проверка данных.               
                if (emergencyInfo.BeginDate == null)
                {
                    ErrorMessage = "Поле \"Дата введения\" обязательно для заполнения.";
                    return false;
                }
                if ((emergencyInfo.EndDate != null) &&
                        emergencyInfo.BeginDate > emergencyInfo.EndDate)
                {
                    ErrorMessage = "\"Дата снятия\" должна быть позже \"Даты введения\"";
                    return false;
                }
                emergencyInfo.DateModify = DateTime.Now;
                // Saves only when the tracker shows a change. The fields are copied onto a new
                // entity whose tracker state is set to the original's state, with tracking
                // switched on just for that assignment. The copy, not the bound entity, is
                // validated and saved.
                if (emergencyInfo.ChangeTracker.State != ObjectState.Unchanged)
                {
                    Data.Galretia.Model.Old.EmergencyInfo EmergencyInfo = new Data.Galretia.Model.Old.EmergencyInfo();
                    EmergencyInfo.EmergencyInfoId = emergencyInfo.EmergencyInfoId;
                    EmergencyInfo.TerId = emergencyInfo.TerId;
                    EmergencyInfo.EmergencyTypeId = emergencyInfo.EmergencyTypeId;
                    EmergencyInfo.BeginDate = emergencyInfo.BeginDate;
                    EmergencyInfo.BeginAct = emergencyInfo.BeginAct;
                    EmergencyInfo.EndDate = emergencyInfo.EndDate;
                    EmergencyInfo.EndAct = emergencyInfo.EndAct;
                    EmergencyInfo.IsAllTerritory = emergencyInfo.IsAllTerritory;
                    EmergencyInfo.Description = emergencyInfo.Description;
                    EmergencyInfo.DateModify = emergencyInfo.DateModify;
                    EmergencyInfo.ChangeTracker.ChangeTrackingEnabled = true;
                    EmergencyInfo.ChangeTracker.State = emergencyInfo.ChangeTracker.State;
                    EmergencyInfo.ChangeTracker.ChangeTrackingEnabled = false;
                    context.ValidateObject(EmergencyInfo);
                    context.SaveObject(EmergencyInfo);
                }
                // Runs whether or not anything was written, so subscribers hear of every
                // successful Save with the bound entity.
                RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Saved, emergencyInfo);
                IsDirty = false;
                return true;
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                // Unexpected errors are logged and replaced by a generic message. UIException text
                // is shown as it is.
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "При сохранении информации о режиме ЧС произошла ошибка.";
            }
            return false;

        }

      
        /// <summary>
        /// Finds the open card page by its editor key and this record's id. If its content is an
        /// EditorPage, it re-applies the enabled state of the dependent parts after the
        /// all-territory flag changes.
        /// </summary>
        public void IsAllTerritoryChangeNotify()
        {
            if (EmergencyInfo != null)
            {
                var card = RC.GetUnsafe<IUIPageManager>().Find(
                                "editor.EmergencyInfoCard",
                                EmergencyInfo.EmergencyInfoId);
                if (card != null)
                {
                    var editorPage = card.PageContent as EditorPage;
                    if (editorPage != null)
                        editorPage.EnableSlavePartsWithSpecialManager();
                }
            }
        }

        public bool GetIsAllTerritory()
        {
            return EmergencyInfo.IsAllTerritory;
        }

        /// <summary>
        /// Turns dirty on any move to a non-Unchanged state; it never clears the flag, only
        /// LoadData, the EmergencyInfo setter and Save do.
        /// </summary>
        private void ChangeTrackerOnObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState != ObjectState.Unchanged)
                IsDirty = true;
        }

        #region Свойства

        public Data.Galretia.Model.Old.EmergencyInfo EmergencyInfo
        {
            get { return emergencyInfo; }
            set
            {
                if (emergencyInfo == value)
                    return;

                emergencyInfo = value;
                NotifyPropertyChanged("EmergencyInfo");
                // IsDirty follows the new entity's tracker: Unchanged gives false, and any other
                // state (for example Added) gives true.
                IsDirty = EmergencyInfo.ChangeTracker.State == ObjectState.Unchanged
                    ? false
                    : true;
            }
        }

        /// <summary>
        /// Shows the begin act cut to 15 characters plus an ellipsis when longer, and the first ten
        /// characters of the begin date's string. For example, a 20-character act yields its first
        /// 15 characters followed by "...". Without an entity it shows only the base title.
        /// </summary>
        public String Caption
        {
            get
            {
                return (emergencyInfo != null)
                    ? string.Format(
                        "Режим ЧС {0} от {1}",
                        !String.IsNullOrEmpty(Convert.ToString(emergencyInfo.BeginAct))
                             ? Convert.ToString(emergencyInfo.BeginAct).Length > 15
                                 ? Convert.ToString(emergencyInfo.BeginAct).Substring(0, 15) + "..."
                                 : Convert.ToString(emergencyInfo.BeginAct)
                             : "",
                        emergencyInfo.BeginDate.HasValue
                             ? emergencyInfo.BeginDate.Value.Date.ToString().Substring(0, 10)
                             : ""
                    )
                    : "Режим ЧС";
            }
        }

        /// <summary>
        /// Year used to filter Ter rows. It is read from the coordinate-format settings in GetTools
        /// and refreshed by the settings notification.
        /// </summary>
        private decimal currentYear;
        private Priravo.Common.Interfaces.IPriravoAssociation priravoAssoc;
        public List<Ter> SubjectList { get; private set; }
        public List<EmergencyType> EmergencyTypeList { get; private set; }

        private bool endFieldsEnable;
        public bool EndFieldsEnable
        {
            get { return endFieldsEnable; }
            set
            {
                if (endFieldsEnable == value)
                    return;
                endFieldsEnable = value;
                NotifyPropertyChanged("EndFieldsEnable");
            }
        }

        

        /// <summary>
        /// Set from the association in GetTools. A non-empty okrugCode takes precedence over
        /// territoryCode in FillSubjects.
        /// </summary>
        private String territoryCode = String.Empty;
        private String okrugCode = String.Empty;
        private Visibility subjectFieldVisibility = Visibility.Collapsed;
        public Visibility SubjectFieldVisibility
        {
            get { return subjectFieldVisibility; }
            private set
            {
                if (subjectFieldVisibility == value)
                    return;
                subjectFieldVisibility = value;
                NotifyPropertyChanged("SubjectFieldVisibility");
            }
        }

        private Guid emergencyTypeId;
        public Guid EmergencyTypeId
        {
            get { return emergencyTypeId; }
            set
            {
                if (emergencyTypeId == value)
                    return;
                emergencyTypeId = value;
                NotifyPropertyChanged("EmergencyTypeId");
                // FillEmergencyTypes may assign this property again with the same id; the equality
                // guard above ends that nested call.
                FillEmergencyTypes();
            }
        }

        private Guid terId;
        public Guid TerId
        {
            get { return terId; }
            set
            {
                if (terId == value)
                    return;
                terId = value;
                NotifyPropertyChanged("TerId");
                // Passing null makes FillSubjects resolve a fresh context.
                FillSubjects(null);                
            }
        }

        private Data.Galretia.Model.Old.EmergencyInfo emergencyInfo;
        private bool isDirty;
        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                if (isDirty == value)
                    return;
                isDirty = value;
                NotifyPropertyChanged("IsDirty");
            }
        }

        private string errorMessage = "";
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                if (errorMessage == value)
                    return;
                errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
            }
        }
        
        private bool isAllTerritoryEnabled = true;
        public bool IsAllTerritoryEnabled
        {
            get { return isAllTerritoryEnabled; }
            set
            {
                if (isAllTerritoryEnabled != value)
                {
                    isAllTerritoryEnabled = value;                    
                    NotifyPropertyChanged("IsAllTerritoryEnabled");
                }
            }
        }

        private bool textBoxNumberOfDeedOfWithdrawalEnable;
        public bool TextBoxNumberOfDeedOfWithdrawalEnable
        {
            get { return textBoxNumberOfDeedOfWithdrawalEnable; }
            set
            {
                if (textBoxNumberOfDeedOfWithdrawalEnable != value)
                {
                    textBoxNumberOfDeedOfWithdrawalEnable = value;                    
                    // Turning the field off clears the end act, so a stale act number isn't saved
                    // once the end date is removed.
                    if (!value)
                        EmergencyInfo.EndAct = null;
                    NotifyPropertyChanged("TextBoxNumberOfDeedOfWithdrawalEnable");
                }
            }
        }
        #endregion

        #region Заполнение полей выпадающих списков

        /// <summary>
        /// Reads the subject and okrug codes and the current year, then subscribes this instance to
        /// the entity monitor and to the districtAdded event. Errors are reported through
        /// ErrorMessage instead of being thrown.
        /// </summary>
        private void GetTools()
        {
            try
            {
                if ((priravoAssoc = RC.Get<IPriravoAssociation>()) != null)
                {
                    territoryCode = priravoAssoc.SubjectCode;
                    okrugCode = priravoAssoc.OkrugCode;
                }
                var cfModel = new CoordinateFormatAdjustmentModel();
                RC.GetUnsafe<IAdjustmentSaver>().Fill(cfModel);
                currentYear = cfModel.SystemCurrentYear;
                RC.GetUnsafe<IEntityMonitor>().Subscribe(this);
                var ed = RC.Get<IEventDispatcher>();
                if (ed != null)
                    ed.Subscribe("districtAdded", this);
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "Ошибка получения настроек.";
            }
        }

        /// <summary>
        /// In the okrug branch the list is reloaded on every call. The current selection is carried
        /// over by matching the trimmed ter1 code and year, so after a year change it can map to a
        /// different TerId, or to Guid.Empty when no match exists. In the territory branch the list
        /// is loaded only once, and TerId is set to the entry matching territoryCode. With neither
        /// code set, nothing changes.
        /// </summary>
        private void FillSubjects(IClientContext context)
        {
            try
            {
                if (context == null)
                    context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Ошибка получения IClientContext");
                if (!string.IsNullOrEmpty(okrugCode))
                {
                    // Captured before the reload, because the match below needs the old entry's
                    // ter1 code. On the first call SubjectList is null, so TerId is left
                    // untouched.
                    var subject = SubjectList != null
                        ? SubjectList.FirstOrDefault(x => x.TerId == EmergencyInfo.TerId)
                        : null;
                    SubjectList = context.GetList<Ter>(q =>
                        q.Include("Okrug")
                        .Where(x => x.Okrug.cod == okrugCode && x.Year == currentYear).OrderBy(x => x.ter1)).ToList();
                    // Writes the backing field directly, so no change notification is raised for
                    // SubjectFieldVisibility here.
                    subjectFieldVisibility = Visibility.Visible;
                    if (subject != null)
                    {
                        subject = SubjectList.FirstOrDefault(x => x.ter1.Trim() == subject.ter1.Trim() && x.Year == currentYear);
                        this.EmergencyInfo.TerId =
                            subject == null ? Guid.Empty : subject.TerId;
                    }
                }
                else if (!string.IsNullOrEmpty(territoryCode))
                {
                    if (SubjectList == null)
                    {
                        SubjectList = context.GetList<Ter>(q => q
                            .Where(x => x.ter1.Trim() == territoryCode.Trim() && x.Year == currentYear).OrderBy(x => x.ter1)).ToList();
                    }
                    var subject = SubjectList.FirstOrDefault(s => s.ter1.Trim() == territoryCode.Trim() && s.Year == currentYear);
                    if (subject != null)
                        this.EmergencyInfo.TerId = subject.TerId;
                }
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch(Exception ex)
            {
                ErrorMessage = "Ошибка при заполнении списка субъектов. Подробности в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Loads all emergency types ordered by Code. When the record's territory code trims to
        /// "65", one named type is moved to the front of the list. It then either resolves the
        /// record's current type or defaults the record to the first entry.
        /// </summary>
        private void FillEmergencyTypes(IClientContext context = null)
        {
            try
            {
                if (context == null)
                    context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Ошибка получения IClientContext");
                EmergencyTypeList = context.GetList<EmergencyType>(x => x)
                    .OrderBy(x => x.Code).ToList();
                var territory = context.GetList<Ter>(gl => gl.Where(w => w.TerId == EmergencyInfo.TerId))
                    .FirstOrDefault();
                if (EmergencyTypeList.Count > 0 && territory != null && territory.ter1.Trim().Equals("65"))
                {
                    foreach (var em in EmergencyTypeList)
                    {
                        if (em.Name.Equals("Особый  противопожарный  режим") && EmergencyTypeList.IndexOf(em) != 0)
                        {
                            EmergencyTypeList.Remove(em);
                            EmergencyTypeList.Insert(0, em);
                            // The list was modified inside the foreach, so the loop must stop
                            // here; a further iteration would throw.
                            break;
                        }
                    }
                }
                if (EmergencyInfo.EmergencyTypeId != Guid.Empty)
                {
                    var emergencyType = EmergencyTypeList.FirstOrDefault(x => x.EmergencyTypeId == this.EmergencyInfo.EmergencyTypeId);
                    // If the stored type id isn't in the list, the method leaves EmergencyTypeId
                    // as it was.
                    if (emergencyType == null)
                        return;
                    EmergencyTypeId = emergencyType.EmergencyTypeId;
                }
                else
                {
                    // Runs after any reordering, so for territory "65" the default is the type
                    // moved to the front.
                    if (EmergencyTypeList.Any())
                        EmergencyInfo.EmergencyTypeId =
                        EmergencyTypeList.FirstOrDefault().EmergencyTypeId;
                }
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                ErrorMessage = "Ошибка при заполенении списка видов режимов ЧС. Подробности в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes PropertyChanged with the specified property name.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region IEntityMonitorSubscriber<AdjustmentNotification> Members

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            // Only the first notification in the batch is examined.
            if (entities != null && entities.Count > 0)
            {
                if (entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment"))
                {
                    // Only records not yet saved get their subject list rebuilt for the new year,
                    // so the territory of an existing record isn't remapped.
                    if (EmergencyInfo.ChangeTracker.State == ObjectState.Added)
                    {
                        var cfModel = entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel;
                        currentYear = cfModel.SystemCurrentYear;
                        FillSubjects(null);
                        // Raised by hand because the SubjectList setter doesn't notify.
                        NotifyPropertyChanged("SubjectList");
                    }
                }
            }
        }

        #endregion

        #region IEventSubscriber Members

        /// <summary>
        /// A districtAdded event carrying a non-empty district collection disables the
        /// all-territory option. Nothing in this class enables it again, except LoadData when it
        /// finds no districts.
        /// </summary>
        public void Notify(string eventType, object args)
        {
            if (eventType == "districtAdded")
            {
                var emergencyDistricts = args as ObservableCollection<EmergencyDistrictModel>;
                if (emergencyDistricts != null)
                    if (emergencyDistricts.Any())
                        IsAllTerritoryEnabled = false;
            }
        }

        #endregion
    }
}
