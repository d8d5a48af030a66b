/*
 * Drives a card for creating, editing or previewing one incoming message log record. After
 * construction it reads the working year and territory codes from settings and subscribes to
 * adjustment notifications. LoadData must be called next: it loads or creates the record and fills
 * the territory and message-type lists, then tracks edits on the record through IsDirty. Saving,
 * through Save or SaveCommand, validates the record, rejects duplicates, writes through the shared
 * client context, notifies the entity monitor and raises DataSaved. A notification that changes
 * the current year reloads the territory list while the record is still unsaved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;
using Torsalin.UI.MVVM;

using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.IncomingMessageLogControls.ViewModel
{
    /// <summary>
    /// Bound to a WPF card; it receives AdjustmentNotification batches from the entity monitor.
    /// </summary>
    public class IncomingMessageLogCardViewModel : INotifyPropertyChanged, IEntityMonitorSubscriber<AdjustmentNotification>
    {
        /// <summary>
        /// Working year, taken from SystemCurrentYear in GetTools and replaced in Notify. It
        /// filters the territory list and the numbering of new records, and it shifts the date of
        /// new records.
        /// </summary>
        private decimal currentYear;
        private Action<IncomingMessageLog> updateData;
        /// <summary>
        /// Created lazily by the SaveCommand getter.
        /// </summary>
        private ICommand saveCommand;
        private IPriravoAssociation priravoAssoc;
        /// <summary>
        /// Written directly by LoadData, so no change notification is raised.
        /// </summary>
        private bool isEdited;
        private Guid terId;
        private Guid incomingMessageTypeId;

        private IncomingMessageLog incomingMessageLog;
        readonly IUser currentUser;

        private Guid? incomingMessageLogId;
        /// <summary>
        /// Preview disables saving and dirty tracking. LoadData turns every other mode into Insert
        /// or Update depending on whether an id was given.
        /// </summary>
        private CardEditMode editMode;
        private Dictionary<string, object> args;

        #region подписка на оповещения из монитора

        /// <summary>
        /// Уведомляет подписчика об изменении в сущности
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            // если в оповещении есть изменения для формата координат, то перегружаем список ТУ
            if (entities != null && entities.Count > 0 && entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment") && IncomingMessageLog.ChangeTracker.State == ObjectState.Added)
            {
                // новый текущий год
                currentYear = (entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel).SystemCurrentYear;
                // перегружаем список ТУ
                FillSubjects();
                // FillSubjects assigns SubjectList through an auto-property that raises nothing,
                // so the binding is refreshed here. The block runs only if the first notification
                // carries the coordinate format key and the record is still in the Added state.
                NotifyPropertyChanged("SubjectList");
            }
        }

        /// <summary>
        /// Производит подписку на оповещения
        /// </summary>
        public void Subscribe()
        {
            // A null monitor means no subscription is made. GetTools, called from the constructor,
            // already subscribes through GetUnsafe.
            var monitor = RC.Get<IEntityMonitor>();
            if (monitor != null)
                monitor.Subscribe((IEntityMonitorSubscriber<AdjustmentNotification>)this);
        }

        /// <summary>
        /// Производит отписку от оповещений
        /// </summary>
        public void Unsubscribe()
        {
            var monitor = RC.Get<IEntityMonitor>();
            if (monitor != null)
                monitor.Unsubscribe((IEntityMonitorSubscriber<AdjustmentNotification>)this);
        }
        #endregion


        /// <summary>
        /// Territories offered for selection. It is replaced wholesale by FillSubjects and raises
        /// no PropertyChanged of its own.
        /// </summary>
        public List<Ter> SubjectList { get; private set; }

        /// <summary>
        /// Событие - данные сохранены
        /// </summary>
        public event EventHandler DataSaved;

        /// <summary>
        /// LoadData and FillSubjects write subjectFieldVisibility directly, which bypasses the
        /// notifying setter.
        /// </summary>
        Visibility editorButtonsVisibility = Visibility.Collapsed;
        Visibility subjectFieldVisibility = Visibility.Collapsed;


        /// <summary>
        /// Filled from the store by FillIncomingMessageTypes.
        /// </summary>
        public List<IncomingMessageType> IncomingMessageTypeList { get; private set; }

        public IncomingMessageLog IncomingMessageLog
        {
            get { return incomingMessageLog; }
            set
            {
                // The comparison is by reference, so assigning the same instance again raises
                // nothing.
                if (incomingMessageLog == value)
                    return;
                incomingMessageLog = value;
                NotifyPropertyChanged("IncomingMessageLog");
            }
        }

        /// <summary>
        /// Заголовок хап-карточки
        /// </summary>
        public string Title { get; private set; }

        string errorText;
        public string ErrorText
        {
            get { return errorText; }
            private set
            {
                if (errorText != value)
                {
                    errorText = value;
                    NotifyPropertyChanged("ErrorText");
                }
            }
        }

        /// <summary>
        /// Changing the id refetches the territory list with a fresh context. FillSubjects reads
        /// the territory from IncomingMessageLog.TerId, not from this field.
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
                    FillSubjects();
                }
            }
        }

        /// <summary>
        /// FillIncomingMessageTypes can set this property back. The second pass assigns the same
        /// id, the equality guard stops, and so re-entry goes at most one level deep.
        /// </summary>
        public Guid IncomingMessageTypeId
        {
            get { return incomingMessageTypeId; }
            set
            {
                if (incomingMessageTypeId != value)
                {
                    incomingMessageTypeId = value;
                    NotifyPropertyChanged("IncomingMessageTypeId");
                    FillIncomingMessageTypes();
                }
            }
        }

        public Visibility SubjectFieldVisibility
        {
            get { return subjectFieldVisibility; }
            private set
            {
                if (subjectFieldVisibility != value)
                {
                    subjectFieldVisibility = value;
                    NotifyPropertyChanged("SubjectFieldVisibility");
                }
            }
        }

        public Visibility EditorButtonsVisibility
        {
            get { return editorButtonsVisibility; }
            private set
            {
                if (editorButtonsVisibility != value)
                {
                    editorButtonsVisibility = value;
                    NotifyPropertyChanged("EditorButtonsVisibility");
                }
            }
        }

        bool isReadOnly = false;
        /// <summary>
        /// LoadData resets the field directly, so no notification is raised.
        /// </summary>
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            private set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    NotifyPropertyChanged("IsReadOnly");
                }
            }
        }

        public bool IsEdited
        {
            get { return isEdited; }
            private set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                    NotifyPropertyChanged("IsEdited");
                }
            }
        }

        /// <summary>
        /// Raised to true for the duration of SaveCommandExecute and cleared in its finally block.
        /// </summary>
        bool isWaitEnabled = false;
        public bool IsWaitEnabled
        {
            get { return isWaitEnabled; }
            set
            {
                if (isWaitEnabled == value)
                    return;

                isWaitEnabled = value;
                NotifyPropertyChanged("IsWaitEnabled");
            }
        }

        /// <summary>
        /// Save reports success as !IsDirty, so this flag doubles as the result of the last save
        /// attempt.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                // In Preview mode every assignment is ignored, which keeps a preview card from
                // ever becoming dirty.
                if (editMode == CardEditMode.Preview)
                {
                    return;
                }
                if (isDirty == value)
                    return;

                isDirty = value;
                NotifyPropertyChanged("IsDirty");
            }
        }
        bool isDirty;

        /// <summary>
        /// Both codes come from the association in GetTools. A non-empty okrugCode takes precedence
        /// in FillSubjects.
        /// </summary>
        private string territoryCode = string.Empty;
        private string okrugCode = string.Empty;

        string errorMessage;
        /// <summary>
        /// ValidateSave clears this message first, then the validation rules or the save errors
        /// fill it.
        /// </summary>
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

        /// <summary>
        /// Fetched once and shared by LoadData and the save path. The Fill methods fall back to a
        /// new context only when called without one.
        /// </summary>
        private readonly IClientContext context;

        public IncomingMessageLogCardViewModel()
        {
            context = RC.GetContext<YasenOldEntities>();
            // Reads settings and subscribes to the monitor, so every instance listens for
            // notifications from construction onward.
            GetTools();
        }

        /// <summary>
        /// Сохраняет данные записи на КСУ
        /// </summary>
        public bool Save()
        {
            // если сохранять нельзя, выходим
            if (!SaveCommandCanExecute())
                return false;
            // если чего не так с данными, выходим
            if (!ValidateSave())
                return false;
            // SaveCommandExecute catches its own errors and only reports them in ErrorMessage.
            // Success is therefore read from IsDirty, which is cleared only after SaveObject and
            // the notifications succeed. A record rejected as a duplicate keeps its previous
            // IsDirty value.
            try
            {
                SaveCommandExecute();
                return !IsDirty;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
            }
            return false;
        }

        /// <summary>
        /// Сохраняет данные записи в базу субъекта
        /// </summary>
        public ICommand SaveCommand
        {
            // The CanExecute delegate lets bound buttons disable themselves in Preview mode.
            get { return saveCommand ?? (saveCommand = new RelayCommand(SaveCommandExecute, SaveCommandCanExecute)); }
        }


        /// <summary>
        /// Проверка возможности сохранения
        /// </summary>
        bool SaveCommandCanExecute()
        {
            // Preview is the only mode that blocks saving.
            return editMode != CardEditMode.Preview;
        }

        /// <summary>
        /// The checks are repeated because this method also runs from the bound command, bypassing
        /// Save.
        /// </summary>
        void SaveCommandExecute()
        {
            // если тут не равно Истина, то выходим. это может произойти не при нажатии на кнопку
            if (!SaveCommandCanExecute())
                return;

            // если чего не так с данными, выходим
            if (!ValidateSave())
                return;

            try
            {
                IsWaitEnabled = true;
                // The modification time is stamped before the duplicate check, so a rejected
                // attempt still changes it.
                IncomingMessageLog.DateModify = DateTime.Now;
                // Every record is loaded into memory, and both checks below run in memory.
                var allIncomingMessages = context.GetList<IncomingMessageLog>().ToList();

                if (allIncomingMessages.Any())
                {
                    // Если и тип и дата и год еще и номер совпадают с каким-либо из записей Т
                    var existingIncomingMessage = allIncomingMessages.FirstOrDefault(q =>
                        q.IncomingMessageTypeId == IncomingMessageLog.IncomingMessageTypeId && q.TerId == IncomingMessageLog.TerId
                             && q.Date.Date == IncomingMessageLog.Date.Date && q.Number != null && q.Number == IncomingMessageLog.Number && q.IncomingMessageLogId != IncomingMessageLog.IncomingMessageLogId);

                    if (existingIncomingMessage != null)
                    {
                        ErrorMessage = "Такое обращение уже есть в базе данных. Нельзя добавлять повторяющиеся записи.";
                        return;
                    }

                    // If a stored record already has this id, the entity is marked Modified so
                    // that SaveObject updates it. Otherwise the tracker keeps its existing state,
                    // which is Added for new records.
                    var changedIncomingMessage = allIncomingMessages.FirstOrDefault(m => m.IncomingMessageLogId == IncomingMessageLog.IncomingMessageLogId);

                    if (changedIncomingMessage != null)
                    {
                        IncomingMessageLog.ChangeTracker.ChangeTrackingEnabled = true;
                        IncomingMessageLog.ChangeTracker.State = ObjectState.Modified;
                    }
                }
                context.SaveObject(IncomingMessageLog);
                // Refreshes bindings on the saved record. Caption depends on its date but is not
                // notified separately.
                NotifyPropertyChanged("IncomingMessageLog");
                // уведомляем подписчиков об изменениях в сущности
                var monitor = RC.Get<IEntityMonitor>();
                if (monitor != null)
                {
                    // The event kind follows editMode. Preview never reaches this point because of
                    // the guard above.
                    if (editMode == CardEditMode.Insert)
                        monitor.Notify(EntityMonitorEvent.Insert, IncomingMessageLog);
                    if (editMode == CardEditMode.Update)
                        monitor.Notify(EntityMonitorEvent.Update, IncomingMessageLog);
                }

                // операция закончена, объекты несохраненными не считать
                IsDirty = false;

                // Raised only after a save completes without an exception.
                if (DataSaved != null)
                    DataSaved(this, EventArgs.Empty);

            }
            catch (UIException uiEx)
            {
                RC.Get<ILog>().Error(uiEx, true);
                ErrorMessage = uiEx.UIMessage;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "При сохранении произошла ошибка.";
            }
            finally
            {
                IsWaitEnabled = false;
            }
        }

        /// <summary>
        /// заголовок
        /// </summary>
        public string Caption
        {
            get
            {
                // The date is formatted with ToShortDateString, so the output follows the current
                // culture.
                return incomingMessageLog == null
                    ? "Обращение граждан"
                    : string.Format("Обращение граждан от {0}", incomingMessageLog.Date.ToShortDateString());
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        public object ObjectId
        {
            // Boxes the Guid, so callers get null only when no record is loaded.
            get { return incomingMessageLog == null ? null : (object)(incomingMessageLog.IncomingMessageLogId); }
        }

        /// <summary>
        /// Получает используемые модели
        /// </summary>
        void GetTools()
        {
            // On any failure only the errorText field is set, without notification. If the failure
            // comes before the year is read, currentYear stays 0.
            try
            {
                priravoAssoc = RC.Get<IPriravoAssociation>();
                if (priravoAssoc != null)
                {
                    territoryCode = priravoAssoc.SubjectCode;
                    okrugCode = priravoAssoc.OkrugCode;
                }

                // системные настройки
                CoordinateFormatAdjustmentModel adj = new CoordinateFormatAdjustmentModel();
                // Fills the model in place from the stored adjustment settings.
                RC.GetUnsafe<IAdjustmentSaver>().Fill(adj);
                currentYear = (decimal)adj.SystemCurrentYear;
                RC.GetUnsafe<IEntityMonitor>().Subscribe((IEntityMonitorSubscriber<AdjustmentNotification>)this);
            }
            catch
            {
                errorText = "Ошибка получения настроек.";
            }
        }



        /// <summary>
        /// Must run before Save or the command: ValidateSave and the save path dereference
        /// IncomingMessageLog without checking for null.
        /// </summary>
        public void LoadData(Guid? incomingMessageLogId, CardEditMode editMode, Dictionary<string, object> args)
        {
            // сохраняем переданные параметры
            this.incomingMessageLogId = incomingMessageLogId;
            this.editMode = editMode;
            this.args = args;

            // Without a territory code the user has to pick the territory, so the field is shown.
            if (string.IsNullOrEmpty(territoryCode))
            {
                subjectFieldVisibility = Visibility.Visible;
            }

            try
            {
                // Clears the record first so that bindings see a change on reload.
                IncomingMessageLog = null;
                if (incomingMessageLogId == null)
                {
                    // новая запись
                    this.editMode = CardEditMode.Insert;
                    IncomingMessageLog = context.New<IncomingMessageLog>();
                    Title = "Добавление записи";
                    IncomingMessageLog = context.New<IncomingMessageLog>();
                    // The next number is the largest number among records dated in currentYear,
                    // plus one. For example, a maximum of 41 gives 42.
                    var maxNumber =
                        context.GetList<IncomingMessageLog>(
                                x => x.Where(q => q.Date.Year == currentYear))
                            .Max(o => o.Number);
                    IncomingMessageLog.Number = (short?)(maxNumber + 1);
                    // The date keeps today's month and day but moves to the working year. If
                    // currentYear is one less than the clock year, the difference is -1 and the
                    // date goes back one year.
                    var difference = (int)currentYear - DateTime.Now.Year;
                    IncomingMessageLog.Date = DateTime.Now.AddYears(difference);
                    IncomingMessageLog.DateModify = DateTime.Now;
                    // The receiver defaults to the login of the current user when one is
                    // available.
                    var currentUser = RC.Get<IUser>();
                    if (currentUser != null)
                    {
                        IncomingMessageLog.Receiver = currentUser.Login;
                    }

                }
                else
                {
                    // корректируем существующую
                    IncomingMessageLog =
                        context.GetList<IncomingMessageLog>(
                            x => x.Include("Ter")
                                .Include("IncomingMessageType")
                                .Where(q =>
                                    q.IncomingMessageLogId ==
                                    incomingMessageLogId))
                            .FirstOrDefault();
                    Title = "Редактирование записи";
                    // Preview is preserved; any other mode becomes Update.
                    if (this.editMode != CardEditMode.Preview) this.editMode = CardEditMode.Update;
                    if (incomingMessageLog == null)
                    {
                        // The message is user-facing and is rethrown unchanged by the first catch
                        // below.
                        throw new UIException(
                            "Обращение не найдено в базе данных. Возможно, оно было удалено.");
                    }
                }
                isReadOnly = false;
                isEdited = true;

                // Both Fill methods may assign TerId and IncomingMessageTypeId on the record. They
                // run before the PropertyChanged handler is attached, so these assignments do not
                // count as edits.
                FillSubjects(context);

                FillIncomingMessageTypes(context);

                /* данные не изменялись*/
                IsDirty = false;
                var changeTracking = incomingMessageLog as INotifyPropertyChanged;
                if (changeTracking != null)
                {
                    // From here on, any property change on the record marks the card dirty.
                    changeTracking.PropertyChanged += Object_PropertyChanged;
                }
            }
            catch (UIException)
            {
                // A UIException passes through as is, while other exceptions are logged and
                // wrapped with a generic message.
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException("При загрузке данных произошла ошибка", ex);
            }
        }

        /// <summary>
        /// Ignored in Preview mode, matching the guard in IsDirty.
        /// </summary>
        void Object_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (editMode == CardEditMode.Preview)
                return;

            IsDirty = true;
        }

        /// <summary>
        /// Errors are shown in a modal box and swallowed, so LoadData and Notify go on after a
        /// failure. Reads IncomingMessageLog.TerId, so a record must already be loaded.
        /// </summary>
        void FillSubjects(IClientContext context = null)
        {
            try
            {
                if (context == null)
                {
                    context = RC.GetContext<YasenOldEntities>();
                }

                if (context == null)
                    throw new UIException("Ошибка получения IClientContext");

                // если окружной уровень, то добавляем список территорий текущего округа
                if (!string.IsNullOrEmpty(okrugCode))
                {
                    // Remembers the selected territory only if a list already exists, so it can be
                    // matched again by code after a year change.
                    Ter subject = null;
                    if (SubjectList != null)
                        subject =
                            SubjectList.FirstOrDefault(x => x.TerId == IncomingMessageLog.TerId);
                    // In the district branch the list is always refetched: territories of the
                    // district for currentYear, ordered by code.
                    SubjectList =
                        context.GetList<Ter>(
                                q => q.Include("Okrug")
                                    .Where(x =>
                                        x.Okrug.cod == okrugCode &&
                                        x.Year == currentYear)
                                    .OrderBy(x => x.ter1))
                            .ToList();

                    subjectFieldVisibility = Visibility.Visible;
                    if (subject != null)
                    {
                        // Territory rows differ per year, so the old selection is matched by its
                        // ter1 code in the new list. If the new year has a row with the same code,
                        // its TerId is taken; otherwise TerId is cleared and validation will
                        // demand a choice.
                        subject =
                            SubjectList.FirstOrDefault(
                                x =>
                                    x.ter1 == subject.ter1 && x.Year == currentYear);
                        if (subject != null)
                        {
                            this.IncomingMessageLog.TerId =
                                subject.TerId;
                        }
                        else
                        {
                            this.IncomingMessageLog.TerId =
                                Guid.Empty;
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(territoryCode)) // если тер. (РЦОИ) уровень, то работаем с одной записью в списке территорий
                {
                    // In the territory branch the list is loaded only when it is null. A later
                    // change of currentYear reuses the cached rows, and the lookup below then
                    // filters them by the new year.
                    if (SubjectList == null)
                        SubjectList =
                            context.GetList<Ter>(
                                q => q.Where(x =>
                                        x.ter1 == territoryCode &&
                                        x.Year == currentYear)
                                    .OrderBy(x => x.ter1))
                                .ToList();

                    Ter subject =
                        SubjectList.FirstOrDefault(
                            s =>
                                s.ter1 == territoryCode && s.Year == currentYear);
                    // If no matching row is found, TerId keeps its current value.
                    if (subject != null)
                    {
                        this.IncomingMessageLog.TerId = subject.TerId;
                    }
                }
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения объекта.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                                    "Ошибка при отображении объекта. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        void FillIncomingMessageTypes(IClientContext context = null)
        {
            try
            {
                if (context == null)
                {
                    context = RC.GetContext<YasenOldEntities>();
                }

                if (context == null)
                    throw new UIException("Ошибка получения IClientContext");

                // Starts an asynchronous fetch of all types, then blocks on the wait handle, so
                // the call is synchronous for the caller.
                System.IAsyncResult ar =
                    context.GetListBegin<IncomingMessageType>(
                        q =>
                            q, null, null);

                //wait until the call completes
                ar.AsyncWaitHandle.WaitOne();

                var customers = context.GetListEnd<IncomingMessageType>(ar);
                IncomingMessageTypeList = customers.ToList();

                // An existing type choice is kept if it appears in the list. Otherwise nothing
                // changes.
                if (IncomingMessageLog.IncomingMessageTypeId != Guid.Empty)
                {
                    var messageType =
                        IncomingMessageTypeList.FirstOrDefault(
                            x =>
                                x.IncomingMessageTypeId == IncomingMessageLog.IncomingMessageTypeId);

                    if (messageType == null)
                        return;

                    if (context != null)
                    {
                        this.IncomingMessageTypeId = messageType.IncomingMessageTypeId;
                    }

                    return;
                }
                if (IncomingMessageTypeList.Any())
                {
                    // A record without a type gets the first listed type. An empty list leaves
                    // Guid.Empty, which ValidateSave rejects.
                    IncomingMessageLog.IncomingMessageTypeId = IncomingMessageTypeList.FirstOrDefault().IncomingMessageTypeId;
                }
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения типа входящего сообщения.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка получения типа входящего сообщения. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }


        /// <summary>
        /// Проверяет возможность сохранения
        /// </summary>
        bool ValidateSave()
        {
            // The checks run in order and the first failure sets the message and stops. Each
            // Guid.Empty id counts as an unselected value.
            ErrorMessage = "";
            if (IncomingMessageLog.TerId == Guid.Empty)
            {
                ErrorMessage = "Поле \"Субъект РФ\" не может быть пустым.";
                return false;
            }

            if (IncomingMessageLog.IncomingMessageTypeId == Guid.Empty)
            {
                ErrorMessage = "Поле \"Тип входящего сообщения\" не может быть пустым.";
                return false;
            }

            // IsNullOrEmpty lets whitespace-only text pass.
            if (String.IsNullOrEmpty(IncomingMessageLog.Description))
            {
                ErrorMessage = "Поле \"Описание\" не может быть пустым.";
                return false;
            }

            if (String.IsNullOrEmpty(IncomingMessageLog.Receiver))
            {
                ErrorMessage = "Поле \"Принял\" не может быть пустым.";
                return false;
            }

            return true;
        }

        #region Property Changed

        /// <summary>
        /// Событие: изменилось одно из свойств данного класса.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Метод вызывает событие PropertyChanged.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            // Raised only when a handler is attached, with the property name passed as given.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
