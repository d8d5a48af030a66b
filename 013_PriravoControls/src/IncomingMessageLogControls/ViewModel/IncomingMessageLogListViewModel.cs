/*
 * Backs a WPF list of incoming message log records for one date range. Records are loaded
 * asynchronously through the client context, filtered by okrug code in the central branch and by
 * territory code in every other branch, and exposed with selection state and commands. Editing
 * opens an external editor. Removal saves a deleted mark and publishes a Deleted event, and
 * sending builds queue records for each record and abonent on a background task. Once Subscribe
 * has been called, entity monitor notifications patch the list and then trigger a full reload,
 * while LinkAdjustmentModel notifications replace the stored link settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Priravo.Client.Linking;
using Priravo.Common;

using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.AbonentControls;



using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.MetaData.Configuration.Editor;
using Torsalin.MetaData.Configuration.UI.Enums;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;


using Torsalin.UI.WPF.ModalMessageBox;
using Xceed.Wpf.DataGrid;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.IncomingMessageLogControls.ViewModel
{
    /// <summary>
    /// Implements the subscriber interface for two entity types, so it has two Notify overloads:
    /// one for log records and one for link settings.
    /// </summary>
    public class IncomingMessageLogListViewModel : INotifyPropertyChanged,
        IEntityMonitorSubscriber<IncomingMessageLog>,
        IEntityMonitorSubscriber<LinkAdjustmentModel>
    {
        private readonly IClientContext context;
        /// <summary>
        /// The list shown by the grid. When a change must reach the UI, it is replaced rather than
        /// mutated, because the Items setter only notifies when the reference differs.
        /// </summary>
        private List<IncomingMessageLog> items;
        private IncomingMessageLog selectedItem;
        private bool isRefreshedDates;
        private bool isWaitEnabled;
        private string errorMessage;
        private Visibility editorButtonsVisibility;
        private ICommand refreshCommand;
        private ICommand addCommand;
        private ICommand editCommand;
        private ICommand removeCommand;
        private IPriravoAssociation priravoAssoc;
        /// <summary>
        /// dateBegin and dateEnd bound the inclusive Date filter used both by LoadData and by the
        /// per-record checks in UpdateIncomingMessageLog.
        /// </summary>
        private DateTime dateBegin;
        private DateTime dateEnd;
        private SelectedIntervalEnum selectedInterval;
        /// <summary>
        /// Filled by DataGridSelectionChanged; after the first call, the same list object is
        /// cleared and refilled.
        /// </summary>
        private List<IncomingMessageLog> selectedIncomingMessageLog;
        private ICommand dataGridSelectionChangedCommand;
        /// <summary>
        /// Set from IAdjustmentSaver in the constructor and overwritten by the LinkAdjustmentModel
        /// Notify overload; this class only stores it.
        /// </summary>
        private LinkAdjustmentModel linkAdjustmentInfo;

        /// <summary>
        /// Both codes are copied from the association in the constructor. okrugCode filters loads
        /// in the central branch, and territoryCode filters them in every other branch.
        /// </summary>
        private string okrugCode;
        private string territoryCode;
        
        /// <summary>
        /// Stays null in the central branch, because only the SendAbonentItems getter fills it.
        /// </summary>
        private ObservableCollection<Control> sendAbonentItems;
        /// <summary>
        /// Абоненты
        /// </summary>
        public IList<Control> SendAbonentItems
        {
            get
            {
                // Every read outside the central branch builds a fresh menu for IncomingMessageLog
                // and stores it. SendCanExecute reads this field, so Send stays disabled until a
                // binding has read this property at least once.
                if (priravoAssoc.BranchType != PriravoBranchType.Центральный)
                {
                    sendAbonentItems = RC.Get<AbonentMenuCreator>()
                        .CreateAbonentMenuOrderedByGroups(typeof (IncomingMessageLog));
                }

                return sendAbonentItems;
            }
        }

        private RelayCommand<object> sendCommand;
        /// <summary>
        /// Команда для следования
        /// </summary>
        public RelayCommand<Object> SendCommand
        {
            get
            {
                // Created on first read and reused afterwards, so its CanExecute predicate stays
                // SendCanExecute for the object's lifetime.
                return sendCommand ??
                       (
                           sendCommand =
                               new RelayCommand<object>(Send, SendCanExecute
                                   )
                       );
            }
        }
        /// <summary>
        /// Идет ли загрузка
        /// </summary>
        public bool IsWaitEnabled
        {
            get { return isWaitEnabled; }
            set
            {
                // Assigning the current value raises no PropertyChanged; the other guarded setters
                // behave the same way.
                if (isWaitEnabled != value)
                {
                    isWaitEnabled = value;
                    NotifyPropertyChanged("IsWaitEnabled");
                }
            }
        }

        /// <summary>
        /// Сообщение об ошибке, возникшей в процессе работы
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    NotifyPropertyChanged("ErrorMessage");
                }
            }
        }

        /// <summary>
        /// Выбранные выделенные объекты
        /// </summary>
        public List<IncomingMessageLog> SelectedIncomingMessageLog
        {
            get { return selectedIncomingMessageLog; }
            private set
            {
                // There is no equality check here, so every assignment notifies. Only the first
                // call of DataGridSelectionChanged assigns at all.
                selectedIncomingMessageLog = value;
                NotifyPropertyChanged("SelectedIncomingMessageLog");
            }
        }

        public List<IncomingMessageLog> Items
        {
            get { return items; }
            private set
            {
                // Compares references, so adding to or removing from the current list notifies
                // nothing; callers assign a new list instead.
                if (items != value)
                {
                    items = value;
                    NotifyPropertyChanged("Items");
                }
            }
        }

        /// <summary>
        /// Видимость кнопок редактирования
        /// </summary>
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

        public bool SubjectColumnVisible
        {
            get
            {
                // In the central branch, LoadData returns records for every territory under
                // okrugCode, whereas other branches load only territoryCode, so the column is
                // shown only for the former.
                if ( priravoAssoc.BranchType == PriravoBranchType.Центральный)
                    return true;

                return false;
            }
        }


        public DateTime DateBegin
        {
            get { return dateBegin; }
            set
            {
                if (dateBegin != value)
                {
                    dateBegin = value;
                    NotifyPropertyChanged("DateBegin");
                }
            }
        }

        public DateTime DateEnd
        {
            get { return dateEnd; }
            set
            {
                if (dateEnd != value)
                {
                    dateEnd = value;
                    NotifyPropertyChanged("DateEnd");
                }
            }
        }

        public bool IsRefreshedDates
        {
            get { return isRefreshedDates; }
            set
            {
                // Always raises PropertyChanged, even when the value is unchanged; LoadData sets
                // it to true before every load.
                isRefreshedDates = value;
                NotifyPropertyChanged("IsRefreshedDates");
            }
        }


        public IncomingMessageLog SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (selectedItem != value)
                {
                    selectedItem = value;
                    NotifyPropertyChanged("SelectedItem");
                }
            }
        }

        public SelectedIntervalEnum SelectedInterval
        {
            get { return selectedInterval; }
            set
            {
                if (selectedInterval != value)
                {
                    selectedInterval = value;
                    NotifyPropertyChanged("SelectedInterval");
                }
            }
        }


        public ICommand DataGridSelectionChangedCommand
        {
            get
            {
                // Lazily created and cached like the other commands; unlike them, it has no
                // CanExecute predicate.
                return dataGridSelectionChangedCommand ??
                       (
                           dataGridSelectionChangedCommand =
                               new RelayCommand<object>(DataGridSelectionChanged)
                       );
            }
        }

        public ICommand RefreshCommand
        {
            get { return refreshCommand ?? (refreshCommand = new RelayCommand(RefreshCommandExecute)); }
        }

        public ICommand AddCommand
        {
            get { return addCommand ?? (addCommand = new RelayCommand(AddCommandExecute)); }
        }

        public ICommand EditCommand
        {
            get
            {
                // Edit and Remove are enabled only while SelectedItem is set.
                return editCommand ?? (editCommand = new RelayCommand(EditCommandExecute, EditCommandCanExecute));
            }
        }

        public ICommand RemoveCommand
        {
            get { return removeCommand ?? (removeCommand = new RelayCommand<object>(RemoveCommandExecute, RemoveCommandCanExecute)); }
        }

        public IncomingMessageLogListViewModel()
        {
            items = new List<IncomingMessageLog>();
            editorButtonsVisibility = Visibility.Collapsed;

            // The default range covers today: begin is midnight, and end is the next midnight
            // minus one minute. On day D, the filter therefore runs from D 00:00 to D 23:59,
            // matching SelectedIntervalEnum.Today.
            dateBegin = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            DateTime dateTmp = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            dateTmp = dateTmp.AddDays(1);
            dateEnd = dateTmp.AddMinutes(-1);

            selectedInterval = SelectedIntervalEnum.Today;

            priravoAssoc = RC.Get<IPriravoAssociation>();

            // The codes are copied only when an association is available; otherwise both stay
            // null.
            if (priravoAssoc != null)
            {
                territoryCode = priravoAssoc.SubjectCode;
                okrugCode = priravoAssoc.OkrugCode;
            }

            // получаем контект, для получения данных пользователя
            context = RC.GetContext<YasenOldEntities>();

            // Construction fails without a client context, since every load, lookup and save goes
            // through it.
            if (context == null)
                throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");

            IAdjustmentSaver adjustmentSaver = RC.Get<IAdjustmentSaver>();
            // Without a saver, linkAdjustmentInfo stays null until a LinkAdjustmentModel
            // notification arrives.
            if (adjustmentSaver != null)
            {
                linkAdjustmentInfo = new LinkAdjustmentModel();
                adjustmentSaver.Fill(linkAdjustmentInfo);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setters pass their property names as literal strings, so renaming a property
        /// requires changing its string too.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region IEntityMonitorSubscriber implementation

        /// <summary>
        /// Records are first patched one by one, and then LoadData issues a full reload for the
        /// current range. The list therefore ends up matching the query, and a null or empty
        /// collection triggers neither step.
        /// </summary>
        public void Notify( EntityMonitorEvent monitorEvent, ICollection<IncomingMessageLog> entities )
        {
            if (entities == null || entities.Count == 0) return;

            foreach ( IncomingMessageLog messageLog in entities )
            {
                UpdateIncomingMessageLog( monitorEvent, messageLog.IncomingMessageLogId, messageLog.Date );
            }

            LoadData();
        }


        /// <summary>
        /// Обновление одной записи журнала обращений о ЛПЗ
        /// </summary>
        /// <param name="monitorEvent">Модификатор</param>
        /// <param name="incomingMessageLogId">Запись о которой будем думать, что таки да, сейчас мы ее тряхонем</param>
        /// <param name="dateLeaveFact">Дата закрытия, можно нулл</param>        
        private void UpdateIncomingMessageLog( EntityMonitorEvent monitorEvent, Guid incomingMessageLogId, DateTime? dateLeaveFact )
        {
            // без списка смысла работать не имеет
            if ( Items == null ) return;

            try
            {
                // Any other event kind matches no case and falls through to the list copy below.
                switch ( monitorEvent )
                {
                    // удаление
                    case EntityMonitorEvent.Deleted:
                        // Deletion ignores the date range: a record with a matching id is removed
                        // wherever its date falls.
                        IncomingMessageLog foundIncomingMessageLog = Items.FirstOrDefault( x => x.IncomingMessageLogId == incomingMessageLogId );

                        if ( foundIncomingMessageLog != null )
                        {
                            Items.Remove( foundIncomingMessageLog );
                        }
                    
                        break;

                    // добавление и таки update
                    case EntityMonitorEvent.Inserted:
                    case EntityMonitorEvent.Updated:

                        // A record dated outside the range is skipped but still leads to the copy
                        // below; a null date always passes. With the default range, a record dated
                        // yesterday at 15:00 is skipped, while one dated today at 10:00 continues.
                        if (dateLeaveFact.HasValue == true && (dateLeaveFact.Value < dateBegin || dateLeaveFact.Value > dateEnd))
                        {
                            break;
                        }
                        
                        IncomingMessageLog incomingMessageLog = Items.FirstOrDefault(x => x.IncomingMessageLogId == incomingMessageLogId);

                        // An insert for an id already in the list returns early, leaving the list
                        // as it is and skipping the copy.
                        if (monitorEvent == EntityMonitorEvent.Inserted)
                        {
                            if (incomingMessageLog != null)
                            {
                                return;
                            }
                        }

                        if (incomingMessageLog != null)
                        {
                            Items.Remove(incomingMessageLog);
                        }

                        // The fresh row is read synchronously by id. If it no longer exists, the
                        // method returns with the old entry already removed and without copying
                        // the list.
                        incomingMessageLog = context.GetList<IncomingMessageLog>( x => x.Where( q => q.IncomingMessageLogId == incomingMessageLogId ).Take( 1 ) ).FirstOrDefault();

                        if ( incomingMessageLog == null ) return;

                        Items.Add( incomingMessageLog );

                        break;
                }

                // Copying gives Items a new reference, which is the only way its setter raises
                // PropertyChanged after the in-place Remove and Add above.
                Items = new List<IncomingMessageLog>( Items );
            }
            catch ( Exception ex )
            {
                // Failures are logged and swallowed, so Notify goes on with the next record and
                // the reload.
                RC.Get<ILog>().Error( ex, true );
            }
        }

        #endregion

        #region Работа с БД

        public void LoadData()
        {
            // Both flags are set before the query starts. The wait flag is cleared in the catch
            // blocks below if the request fails to start, or in LoadDataCallback once it
            // completes.
            IsRefreshedDates = true;

            IsWaitEnabled = true;

            try
            {
                IsWaitEnabled = true;

                // The two branches differ only in the filter: the central branch matches
                // Ter.Okrug.cod against okrugCode, and other branches match Ter.ter1 against
                // territoryCode. Both keep records whose Date lies between dateBegin and dateEnd,
                // inclusive at both ends.
                if ( priravoAssoc.BranchType == PriravoBranchType.Центральный )
                {
                    // GetListBegin starts the request and returns at once. The result is collected
                    // in LoadDataCallback, with the context passed as the state object.
                    context.GetListBegin<IncomingMessageLog>( pc => pc
                        .Include("Ter.Okrug")
                        .Include("IncomingMessageType")
                        .Where( iw => iw.Ter.Okrug.cod == okrugCode && ( iw.Date >= dateBegin && iw.Date <= dateEnd ) ),
                        LoadDataCallback, context );
                }
                else
                {
                    context.GetListBegin<IncomingMessageLog>( pc => pc
                        .Include("Ter")
                        .Include("IncomingMessageType")
                        .Where( iw => iw.Ter.ter1 == territoryCode && ( iw.Date >= dateBegin && iw.Date <= dateEnd ) ),
                        LoadDataCallback, context );
                }
            }
            catch ( UIException ex )
            {
                // A UIException carries a message meant for the user; any other exception is
                // logged and replaced by a generic text.
                IsWaitEnabled = false;
                ErrorMessage = ex.UIMessage;
            }
            catch ( Exception ex )
            {
                IsWaitEnabled = false;

                RC.Get<ILog>().Error( ex, true );
                ErrorMessage = "Ошибка получения списка обращений граждан о нарушениях в лесах. Подробности для программиста в логе.";
            }
        }

        private void LoadDataCallback( IAsyncResult ar )
        {
            try
            {
                // GetListEnd completes the request started by LoadData and raises its failures
                // here. ToList always produces a new instance, so Items notifies even when the
                // contents are unchanged.
                Items = context.GetListEnd<IncomingMessageLog>( ar ).ToList();
            }
            catch ( UIException ex )
            {
                ErrorMessage = ex.UIMessage;
            }
            catch ( Exception ex )
            {
                RC.Get<ILog>().Error( ex, true );
                ErrorMessage = "При загрузке списка обращений граждан о нарушениях в лесах произошла ошибка. Подробности для программиста в логе.";
            }
            finally
            {
                // The wait flag is cleared whether the load succeeded or failed.
                IsWaitEnabled = false;
            }
        }

        #endregion

        private void RefreshCommandExecute()
        {
            LoadData();
        }

        private void AddCommandExecute()
        {
            try
            {
                // Opens the IncomingMessage editor in insert mode with no record id and an empty
                // parameter dictionary; nothing here reloads the list afterwards.
                RC.GetUnsafe<IEditorManager>().OpenEditor( "IncomingMessage", EditorKind.Default, null, CardEditMode.Insert, new System.Collections.Generic.Dictionary<string, object>() );
            }
            catch ( UIException ex )
            {
                RC.Get<ILog>().Error( ex, true );
                ErrorMessage = ex.UIMessage;
            }
            catch ( Exception ex )
            {
                RC.Get<ILog>().Error( ex, true );
                ErrorMessage = "Нераспознанная ошибка. Подробности для программиста в логе.";
            }
        }

        private bool EditCommandCanExecute()
        {
            return selectedItem != null;
        }

        private void EditCommandExecute()
        {
            // Checked again because a command can be executed without consulting CanExecute first.
            if ( selectedItem == null ) return;

            try
            {
                // Opens the same editor in update mode, keyed by the selected record's
                // IncomingMessageLogId.
                RC.GetUnsafe<IEditorManager>().OpenEditor( "IncomingMessage", EditorKind.Default, selectedItem.IncomingMessageLogId, CardEditMode.Update, new System.Collections.Generic.Dictionary<string, object>() );
            }
            catch ( UIException ex )
            {
                RC.Get<ILog>().Error( ex, true );
                ErrorMessage = ex.UIMessage;
            }
            catch ( Exception ex )
            {
                RC.Get<ILog>().Error( ex, true );
                ErrorMessage = "Нераспознанная ошибка. Подробности для программиста в логе.";
            }
        }

        /// <summary>
        /// Удаление выбранной записи журнала; список убирает её по уведомлению Deleted
        /// </summary>
        private void RemoveCommandExecute( object obj )
        {
            if ( selectedItem == null ) return;

            try
            {
                // The record is saved with its deleted mark before the event is published. If
                // SaveObject throws, no Deleted notification is sent and the list keeps the
                // record.
                IncomingMessageLog removed = selectedItem;
                removed.MarkAsDeleted();
                context.SaveObject( removed );
                RC.Get<IEntityMonitor>().Notify( EntityMonitorEvent.Deleted, removed );
            }
            catch ( UIException ex )
            {
                RC.Get<ILog>().Error( ex, true );
                ErrorMessage = ex.UIMessage;
            }
            catch ( Exception ex )
            {
                RC.Get<ILog>().Error( ex, true );
                ErrorMessage = "Нераспознанная ошибка. Подробности для программиста в логе.";
            }
        }

        private bool RemoveCommandCanExecute( object obj )
        {
            return selectedItem != null;
        }

        #region Следование

        private bool SendCanExecute(object obj)
        {
            if (SelectedItem == null)
                return false;
                
            // Requires both a selected record and a non-empty abonent menu; the menu field is
            // filled only by the SendAbonentItems getter.
            if(sendAbonentItems != null && sendAbonentItems.Any())
                return true;

            return false;
        }

        private void Send( object obj )
        {
            // The work runs on a task so the caller returns at once; obj is passed through as the
            // task state.
            Task.Factory.StartNew(SendInternal, obj);
        }

        private void SendInternal(object obj )
        {
            try
            {
                // The parameter must be a Tuple of two lists: Item1 holds records, possibly
                // wrapped, and Item2 holds C_Abonent objects. Anything else only logs a warning
                // and sends nothing.
                Tuple<IList, IList> tuple = obj as Tuple<IList, IList>;
                if (tuple != null)
                {
                    IQueueMaker queueMaker = RC.Get<IQueueMaker>();

                    List<string> queueIdList = new List<string>();

                    foreach (object item in tuple.Item1)
                    {
                        object realObject = item;

                        // Wrapped items are replaced by the object GetRealObject returns before
                        // queue records are made.
                        IWrappedObject wrObj = item as IWrappedObject;
                        if (wrObj != null)
                        {
                            realObject = wrObj.GetRealObject();
                        }

                        // Queue records are made for every pair of record and abonent, each keyed
                        // by the abonent's cVip, and all returned ids are collected. For example,
                        // two records and three abonents give six MakeQueueRecords calls.
                        foreach (C_Abonent abonent in tuple.Item2)
                        {
                            queueIdList.AddRange(queueMaker.MakeQueueRecords(realObject,
                                abonent.cVip));
                        }
                    }

                    // All collected ids go out in a single SendByQueueId call, which happens even
                    // when the list is empty.
                    RC.Get<ILinkingClient>().SendByQueueId(queueIdList.ToArray());
                }
                else
                {
                    RC.Get<ILog>().Warn("Ошибка при постановке посылки к отправке!", true);
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged and shown in a modal error box rather than through
                // ErrorMessage.
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("При отправке журнала обращений граждан произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        
        #endregion

        #region Выделение объектов

        /// <summary>
        /// Метод для работы со списком выделенных объектов
        /// </summary>
        /// <param name="o"></param>
        private void DataGridSelectionChanged(object o)
        {
            try
            {
                IList selectedItems = o as IList;

                // The list object is created once and then cleared and refilled, so later
                // selections reach listeners through the dispatched event rather than through
                // PropertyChanged.
                if (SelectedIncomingMessageLog == null)
                {
                    SelectedIncomingMessageLog = new List<IncomingMessageLog>();
                }
                else
                {
                    SelectedIncomingMessageLog.Clear();
                }

                if (selectedItems != null)
                {
                    // Cast throws if the grid passes an item of another type; the general catch
                    // then logs it and shows an error box.
                    foreach (IncomingMessageLog item in selectedItems.Cast<IncomingMessageLog>())
                    {
                        SelectedIncomingMessageLog.Add(item);
                    }
                }

                // The whole current selection is published as EntitiesSelectedInGrid; with no
                // dispatcher available, the selection is only stored.
                IEventDispatcher eventDispatcher = RC.Get<IEventDispatcher>();
                if (eventDispatcher != null)
                {
                    eventDispatcher.DispatchEvent("EntitiesSelectedInGrid", SelectedIncomingMessageLog);
                }
            }
            catch ( UIException ex )
            {
                MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error );
            }
            catch ( Exception ex )
            {
                RC.Get<ILog>().Error( ex, true );
                MessageBox.Show("Ошибка при отображении списка журнала входящих сообщений. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);                
            }
        }

        #endregion

        /// <summary>
        /// The constructor does not subscribe, so neither Notify overload is called until Subscribe
        /// runs, and Unsubscribe must be called to stop delivery. Without a monitor, both methods
        /// do nothing.
        /// </summary>
        public void Subscribe()
        {
            IEntityMonitor monitor = RC.Get<IEntityMonitor>();
            if (monitor == null) return;
            monitor.Subscribe<IncomingMessageLog>(this);
            monitor.Subscribe<LinkAdjustmentModel>(this);
        }

        public void Unsubscribe()
        {
            IEntityMonitor monitor = RC.Get<IEntityMonitor>();
            if (monitor == null) return;
            monitor.Unsubscribe<IncomingMessageLog>(this);
            monitor.Unsubscribe<LinkAdjustmentModel>(this);
        }

        #region IEntityMonitor implementation

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<LinkAdjustmentModel> entities)
        {
            if (entities != null && entities.Any())
            {
                // Only the first entity is kept and the event kind is ignored; a null or empty
                // collection keeps the current value.
                linkAdjustmentInfo = entities.First();
            }
        }
        #endregion
    }
}
