using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using Priravo.Common.Interfaces;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;
using Data.Galretia.Model.Old;
using Priravo.Common.Model;
using Priravo.Common.Model.Adjustments;

namespace Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Card
{
    using AvailabilityResources = Data.Galretia.Model.Old.AvailabilityResources;

    /// <summary>
    /// Модель представления для части карточки "Готовность сил и средств подразделений ФПС к тушению природных пожаров".
    /// </summary>
    public class AvailabilityResourcesPartViewModel : INotifyPropertyChanged, IEntityMonitorSubscriber<AdjustmentNotification>
    {
        private readonly IClientContext context;
        private bool isWaitEnabled;
        private string caption;
        private decimal currentYear;
        private string territoryCode = string.Empty;
        private string okrugCode = string.Empty;
        private IPriravoAssociation priravoAssoc;
        private Guid emergencyTypeId;
        private Guid terId;
        private Visibility subjectFieldVisibility = Visibility.Collapsed;
        private Guid incomingMessageTypeId;
        private AvailabilityResources availabilityResources;
        private bool isDirty;
        private string errorMessage = "";

        /// <summary>
        /// Создает модель представления для нового элемента готовности сил и средств.
        /// </summary>
        public AvailabilityResourcesPartViewModel()
        {
            context = RC.GetContext<YasenOldEntities>();
            GetTools();
        }

        /// <summary>
        /// Загружает данные.
        /// </summary>
        /// <param name="data">Данные для отображения. Тип объекта зависит от режима работы карточки: передается guid (System.Guid) в режиме <b>View</b> и <b>Edit</b>,
        /// <c>null</c> в режиме <b>Create</b>.</param>
        /// <param name="editMode">Режим работы карточки.</param>
        /// <param name="args">Дополнительные параметры открытия карточки.</param>
        public void LoadData(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            var AvailabilityResourcesId = data as Guid?;
            if (editMode == CardEditMode.Insert)
            {
                AvailabilityResources = new AvailabilityResources();
                // A new id is generated on the client so that the duplicate check in Save can
                // exclude this record before it exists in the database.
                AvailabilityResources.AvailabilityResourcesId = Guid.NewGuid();
                AvailabilityResources.Date = DateTime.Today;
            }
            else
            {
                if (AvailabilityResourcesId == null)
                    throw new ArgumentException(string.Format("В карточку должен передаваться тип Guid, а передан {0}.", data.GetType()), "data");
                AvailabilityResources = context.GetList<AvailabilityResources>().FirstOrDefault(x => x.AvailabilityResourcesId == AvailabilityResourcesId);
                if (AvailabilityResources == null)
                    throw new UIException("Запись о готовности сил и средств пожаротушения не найдена в БД. Возможно, она была удалена.");
            }
            // The handler is attached after the record is created or loaded, so any later change
            // of its state away from Unchanged marks the card as dirty.
            AvailabilityResources.ChangeTracker.ObjectStateChanging += ChangeTrackerOnObjectStateChanging;
            FillSubjects(context);
        }

        private void ChangeTrackerOnObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // A state change back to Unchanged does not clear IsDirty. Only assigning a record
            // through the AvailabilityResources property resets it.
            if (e.NewState != ObjectState.Unchanged)
                IsDirty = true;
        }

        /// <summary>
        /// Сохраняет все объекты в контексте.
        /// </summary>
        public bool Save()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                // The stored copy of the record being saved is compared for the year; a new record
                // has none yet. The duplicate check excludes the record being saved, so editing a
                // record without changing its date does not count as a duplicate.
                var records = context.GetList<AvailabilityResources>();
                var element = records.FirstOrDefault(w => w.AvailabilityResourcesId == AvailabilityResources.AvailabilityResourcesId);
                //Проверка наличия записи субъекта за введенную дату
                if (records.Any(w => w.AvailabilityResourcesId != AvailabilityResources.AvailabilityResourcesId && w.TerId == AvailabilityResources.TerId && w.Date == AvailabilityResources.Date))
                {
                    ErrorMessage = "Запись за указанную дату уже сохранена в базе данных.";
                    return false;
                }
                // A stored record whose date is moved to another year is refused. For example, a
                // record stored with a date in 2021 cannot be saved with a date in 2022.
                if (element != null && (element.Date.Year != AvailabilityResources.Date.Year))
                {
                    ErrorMessage = $"Запись {element.Date.Year} года. Менять год нельзя.";
                    return false;
                }
                List<object> changedObjects = new List<object>();
                // Only a record whose tracker state is not Unchanged is validated and saved. With
                // no changes an empty list is passed to SaveObject.
                if (AvailabilityResources.ChangeTracker.State != ObjectState.Unchanged)
                    changedObjects.Add(AvailabilityResources);
                foreach (var obj in changedObjects)
                    context.ValidateObject(obj);
                context.SaveObject(changedObjects);
                // The stored record counts as unchanged, so a later save updates it instead of
                // inserting it again.
                AvailabilityResources.MarkAsUnchanged();

                // Other subscribers are told after a successful save so that lists showing this
                // record can refresh.
                RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.EntityChanged, AvailabilityResources);
                return true;
            }
            catch (UIException ex) { ErrorMessage = ex.UIMessage; }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "При сохранении информации о готовности сил и средств пожаротушения произошла ошибка.";
            }
            return false;
        }

        /// <summary>
        /// Получает инструменты, необходимые для корректной работы модели.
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
                var coordFormatOptions = new CoordinateFormatAdjustmentModel();
                RC.GetUnsafe<IAdjustmentSaver>().Fill(coordFormatOptions);
                // The subject lists are filtered by this system year. It is taken from the
                // coordinate format settings.
                currentYear = coordFormatOptions.SystemCurrentYear;
                // The subscription lets Notify rebuild the subject list when that setting changes.
                RC.GetUnsafe<IEntityMonitor>().Subscribe(this);
            }
            catch (UIException ex)
            {
                // Errors while reading settings do not stop construction. They are shown through
                // ErrorMessage, and the codes and year keep their defaults.
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
                ErrorMessage = "Ошибка получения настроек.";
            }
        }

        /// <summary>
        /// Заполняет список субъектов, имеющих возможность выбора в карточке.
        /// </summary>
        /// <param name="context">Контекст.</param>
        private void FillSubjects(IClientContext context)
        {
            try
            {
                // Notify and the TerId setter pass null, so a context is obtained here.
                if (context == null)
                    context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                    throw new UIException("Ошибка получения IClientContext");

                // Having an okrug code takes precedence over having a territory code.
                if (!string.IsNullOrEmpty(okrugCode))
                {
                    Ter subject = null;
                    if (SubjectList != null)
                        subject = SubjectList.FirstOrDefault(x => x.TerId == AvailabilityResources.TerId);
                    //Если округ, то территория доступна для выбора
                    SubjectList = context.GetList<Ter>(q => q.Include("Okrug").Where(x => x.Okrug.cod == okrugCode && x.Year == currentYear).OrderBy(x => x.ter1)).ToList();
                    // The backing field is written directly, so no change notification is raised
                    // for SubjectFieldVisibility here.
                    subjectFieldVisibility = Visibility.Visible;

                    if (subject != null)
                    {
                        // Each year has its own Ter rows, so the subject picked earlier is matched
                        // again by its ter1 code among the current year's rows. If no row for that
                        // code exists in the new year, the record's TerId is cleared and the user
                        // has to choose again.
                        subject = SubjectList.FirstOrDefault(x => x.ter1 == subject.ter1 && x.Year == currentYear);
                        if (subject == null)
                            AvailabilityResources.TerId = Guid.Empty;
                        else
                        {
                            // An existing TerId is never overwritten here. The matched subject is
                            // only filled in when the record has no subject yet.
                            if (AvailabilityResources.TerId == Guid.Empty)
                                AvailabilityResources.TerId = subject.TerId;
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(territoryCode))
                {
                    //Если территория, то фиксируем территорию в качестве заявителя
                    if (SubjectList == null)
                        SubjectList = context.GetList<Ter>(q => q.Where(x => x.ter1 == territoryCode && x.Year == currentYear).OrderBy(x => x.ter1))
                                .ToList();
                    var territory = SubjectList.FirstOrDefault(s => s.ter1 == territoryCode && s.Year == currentYear);
                    if (territory != null)
                    {
                        if (AvailabilityResources.TerId == Guid.Empty)
                            AvailabilityResources.TerId = territory.TerId;
                    }
                }

            }
            catch (UIException ex) { ErrorMessage = ex.UIMessage; }
            catch (Exception ex)
            {
                ErrorMessage = "Ошибка при заполнении списка субъектов. Подробности в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Условное отображение поля Налет
        /// </summary>
        /// <returns>true - виден, false - скрыт</returns>
        public bool GetIsNaletVisible()
        {
            bool visibility = true;

            IPriravoAssociation priravoAssoc = RC.Get<IPriravoAssociation>();
            NaletAdjustmentModel naletOptions = new NaletAdjustmentModel();
            RC.Get<IAdjustmentSaver>().Fill(naletOptions);

            string lhCode = priravoAssoc.LhCode;
            PriravoBranchType? branchType = priravoAssoc.BranchType;

            // Видно, только если включено управление и если это не леснич-во 
            if (!naletOptions.IsNaletManagement || !string.IsNullOrEmpty(lhCode) || branchType == PriravoBranchType.Federal)
                visibility = false;

            return visibility;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Оповещает об изменении значения свойства.
        /// </summary>
        /// <param name="propertyName">Название свойства.</param>
        protected void NotifyPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        #endregion

        #region IEntityMonitorSubscriber implementation
        /// <summary>
        /// Метод, который будет запускаться при изменении состояния объектов монитора в режиме приложения,
        /// когда этот абонент подписан на мониторинг.
        /// </summary>
        /// <param name="monitorEvent">Вид информации, которую отправил монитор.</param>
        /// <param name="entities">Список передаваемых объектов.</param>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            if (entities != null && entities.Count > 0 && entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment"))
            {
                // Only a record that has not been saved yet (state Added) follows a change of the
                // system year. Records already in the database keep the subject list they were
                // opened with.
                if (AvailabilityResources.ChangeTracker.State != ObjectState.Added)
                    return;
                // The new year comes from the notification itself rather than being read again
                // from settings. The subject list is then rebuilt for that year and the view is
                // told it changed.
                currentYear = (entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel).SystemCurrentYear;
                FillSubjects(null);
                NotifyPropertyChanged(nameof(SubjectList));
            }
        }

        /// <summary>
        /// Подпишет данного абонента на информацию о объектах приложения.
        /// </summary>
        public void Subscribe()
        {
            IEntityMonitor monitor = RC.Get<IEntityMonitor>();
            if (monitor == null)
                return;
            monitor.Subscribe<AdjustmentNotification>(this);
        }

        /// <summary>
        /// Отпишет данного абонента от информации о объектах приложения.
        /// </summary>
        public void Unsubscribe()
        {
            IEntityMonitor monitor = RC.Get<IEntityMonitor>();
            if (monitor == null)
                return;
            monitor.Unsubscribe<AdjustmentNotification>(this);
        }
        #endregion

        /// <summary>
        /// Запись готовности сил и средств
        /// </summary>
        public AvailabilityResources AvailabilityResources
        {
            get => availabilityResources;
            set
            {
                if (availabilityResources == value)
                    return;
                availabilityResources = value;
                NotifyPropertyChanged(nameof(AvailabilityResources));
                // The dirty flag follows the state of the assigned record. A record new in Create
                // mode starts dirty, and a freshly loaded one starts clean.
                if (AvailabilityResources.ChangeTracker.State == ObjectState.Unchanged)
                    IsDirty = false;
                else
                    IsDirty = true;
            }
        }

        /// <summary>
        /// Заголовок карточки.
        /// </summary>
        public string Caption => GetCaption(AvailabilityResources);

        /// <summary>
        /// Получает заголовок карточки по записи готовности сил и средств.
        /// </summary>
        /// <param name="resource">Запись готовности сил и средств.</param>
        public static string GetCaption(AvailabilityResources resource)
        {
            if (resource == null)
                return "Готовность сил и средств";
            // A record dated 5 March 2021 gives the caption "Готовность сил и средств за
            // 05.03.2021".
            return $"Готовность сил и средств за {resource.Date.ToString("dd.MM.yyyy")}";
        }

        /// <summary>
        /// Список субъектов, потенциально представляемых для выбора на карточке.
        /// </summary>
        public List<Ter> SubjectList { get; private set; }

        /// <summary>
        /// Видимость поля Субъекта РФ.
        /// </summary>
        public Visibility SubjectFieldVisibility
        {
            get => subjectFieldVisibility;
            private set
            {
                if (subjectFieldVisibility == value) return;
                subjectFieldVisibility = value;
                NotifyPropertyChanged(nameof(SubjectFieldVisibility));
            }
        }

        /// <summary>
        /// Устанавливает или получает идентификатор субъекта.
        /// </summary>
        public Guid TerId
        {
            get => terId;
            set
            {
                if (terId == value) return;
                terId = value;
                NotifyPropertyChanged(nameof(TerId));
                // Changing this property rebuilds the subject list. The value is stored only in
                // this view model, not in the record.
                FillSubjects(null);
            }
        }

        /// <summary>
        /// Были внесены изменения
        /// </summary>
        public bool IsDirty
        {
            get => isDirty;
            set
            {
                if (isDirty == value) return;
                isDirty = value;
                NotifyPropertyChanged(nameof(IsDirty));
            }
        }

        /// <summary>
        /// Текст ошибки.
        /// </summary>
        public string ErrorMessage
        {
            get => errorMessage;
            set
            {
                if (errorMessage == value) return;
                errorMessage = value;
                NotifyPropertyChanged(nameof(ErrorMessage));
            }
        }
    }
}
