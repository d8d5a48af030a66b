/*
 * View model for the list of received data copies. It loads every C_RecievedDataCopy record with
 * its message type and wraps each one in a RecievedDataCopyViewModel, together with the current
 * login's abonents. It also exposes add, edit, delete and refresh commands. Loading runs on a
 * background task while IsWait is true, and each load replaces ItemsList with a new collection.
 * The constructor subscribes to the entity monitor, and the Notify callback reloads the whole
 * list. Errors from commands and loading are shown through InfoText rather than rethrown.
 */
using Priravo.Client.Linking;
using Priravo.Client.ViewModel;
using Data.Galretia.Model.Old;
using Torsalin.Common.Collections;
using Torsalin.Common.Notification;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Priravo.Controls.ServiceControls.ViewModel
{
    /// <summary>
    /// Модель вида принятых данных в чужих абонентов.
    /// </summary>
    public class RecievedDataCopyListViewModel : INotifyPropertyChanged, IEntityMonitorSubscriber<C_RecievedDataCopy>
    {
        /// <summary>
        /// One context serves both reads in ald and deletes in deleteCommand.
        /// </summary>
        private readonly Torsalin.Common.Querying.IClientContext _clientContext;

        /// <summary>
        /// Each load builds a new instance instead of clearing this one, so bindings see the new
        /// list through the ItemsList change notification.
        /// </summary>
        private NotifyPropertyChangedObservableCollection<RecievedDataCopyViewModel> _imsList;

        private RecievedDataCopyViewModel _selItem;

        private string _infText;

        private bool _isWait = false;

        /// <summary>
        /// Makes ald run one load at a time, so two background loads from quick refreshes or
        /// monitor callbacks never fill the list at once.
        /// </summary>
        private readonly object _loadLock = new object();

        /// <summary>
        /// Список записей
        /// </summary>
        public NotifyPropertyChangedObservableCollection<RecievedDataCopyViewModel> ItemsList
        {
            get
            {
                return _imsList;
            }
        }

        public RecievedDataCopyViewModel SelectedItem
        {
            get
            {
                return _selItem;
            }

            set
            {
                _selItem = value;
                NotifyPropertyChanged("SelectedItem");
            }
        }

        public string InfoText
        {
            get
            {
                return _infText;
            }
            set
            {
                _infText = value;
                NotifyPropertyChanged("InfoText");
            }
        }

        public bool IsWait
        {
            get
            {
                return _isWait;
            }
            set
            {
                // PropertyChanged is raised only when the value actually changes, so repeated
                // assignments of the same value stay silent.
                if (_isWait != value)
                {
                    _isWait = value;
                    NotifyPropertyChanged("IsWait");
                }
            }
        }

        public ICommand AddCommand { get; private set; }
        public ICommand EditCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand RefreshCommand { get; private set; }

        /// <summary>
        /// Выбранные объекты
        /// </summary>
        public IList SelectedItems { get; set; }

        /// <summary>
        /// конструктор
        /// </summary>
        public RecievedDataCopyListViewModel()
        {
            _clientContext = RC.GetContext<YasenOldEntities>();
            AddCommand = new RelayCommand(addCommand);
            // Edit and delete are enabled only while SelectedItem is set, although delete itself
            // works on SelectedItems.
            EditCommand = new RelayCommand(editCommand, () =>
            {
                return SelectedItem != null;
            });
            DeleteCommand = new RelayCommand(deleteCommand, () =>
            {
                return SelectedItem != null;
            });
            RefreshCommand = new RelayCommand(refreshCommand);
            // From this point on, Notify callbacks for this entity type reload the list.
            RC.Get<IEntityMonitor>().Subscribe(this);
        }

        /// <summary>
        /// Создание нового объекта <see cref="C_RecievedDataCopy"/>
        /// </summary>
        private void addCommand()
        {
            try
            {
                var item = new C_RecievedDataCopy();
                // Opens a card editor on a new entity that has not been saved; this method does
                // not reload the list.
                RC.GetUnsafe<Torsalin.GenUI.Interfaces.IEditorManager>().OpenEditor("C_RecievedDataCopy", Torsalin.MetaData.Configuration.Editor.EditorKind.Card, item);
            }
            catch (Torsalin.Exceptions.UIException e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                InfoText = e.UIMessage;
            }
            catch (Exception e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                InfoText = "Нераспознанная ошибка. Подробности для программиста в логе.";
            }
        }

        /// <summary>
        /// Редактирование выбранного объекта <see cref="C_RecievedDataCopy"/>
        /// </summary>
        private void editCommand()
        {
            // This guard matters when the command is invoked without its CanExecute check.
            if (SelectedItem == null)
                return;
            try
            {
                // Opens the card in Update mode for the selected row's id, with an empty argument
                // dictionary.
                RC.Get<Torsalin.GenUI.Interfaces.IEditorManager>().OpenEditor("C_RecievedDataCopy", Torsalin.MetaData.Configuration.Editor.EditorKind.Card, SelectedItem.id, Torsalin.GenUI.Enums.CardEditMode.Update, new System.Collections.Generic.Dictionary<string, object>());
            }
            catch (Torsalin.Exceptions.UIException e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                InfoText = e.UIMessage;
            }
            catch (Exception e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                InfoText = "Нераспознанная ошибка. Подробности для программиста в логе.";
            }
        }

        /// <summary>
        /// Удаление из БД выбранных объектов <see cref="C_RecievedDataCopy"/>
        /// </summary>
        private void deleteCommand()
        {
            try
            {
                List<RecievedDataCopyViewModel> l = new List<RecievedDataCopyViewModel>();
                // If no selection list has been assigned, l stays empty and nothing else happens.
                if (SelectedItems != null)
                    l = SelectedItems.Cast<RecievedDataCopyViewModel>().ToList();
                if (l.Any())
                {
                    // The word ending follows the count: one row gives the singular form, two or
                    // more give the plural.
                    if (MessageBox.Show($"Вы действительно хотите удалить запис{(l.Count == 1 ? "ь" : "и")}?", "Удаление", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                    {
                        var lst = l.Select(a => a.id).ToList();
                        // The records are read again from the database by id, so the deleted
                        // objects are entities of this context and not the row view models.
                        var dbobj = _clientContext.GetList<C_RecievedDataCopy>(x => x.Where(w => lst.Contains(w.id))).ToList();
                        if (dbobj.Any())
                        {
                            // Every found record is marked Deleted, the whole batch is saved in
                            // one SaveObject call, and the monitor is then told which entities
                            // were deleted.
                            dbobj.ForEach(a => a.ChangeTracker.State = ObjectState.Deleted);
                            _clientContext.SaveObject(dbobj);
                            var em = Torsalin.ReferenceCollector.RC.Get<Torsalin.Common.Notification.IEntityMonitor>();
                            if (em != null)
                                em.Notify(EntityMonitorEvent.Delete, dbobj);
                        }
                        else
                        {
                            // Reached when none of the selected ids are found in the database.
                            InfoText = "Ошибка при удалении.";
                        }
                    }
                    // This runs whether the user confirmed or cancelled the dialog.
                    RC.Get<IEntityMonitor>().Notify<C_RecievedDataCopy>();
                }
            }
            catch (Torsalin.Exceptions.UIException e)
            {
                // Unlike the other handlers in this class, a UIException here only sets InfoText
                // and is not logged.
                InfoText = e.UIMessage;
            }
            catch (Exception e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                InfoText = "Нераспознанная ошибка. Подробности для программиста в логе.";
            }
        }

        private void refreshCommand()
        {
            IsWait = true;
            // ald runs on a thread-pool task. The continuation clears IsWait however ald ends, and
            // ald catches its own exceptions.
            Task.Factory.StartNew(ald).ContinueWith(res => { IsWait = false; });
        }

        /// <summary>
        /// Calling this with no argument clears the message.
        /// </summary>
        private void setInfoText(string txt = "")
        {
            InfoText = txt;
        }

        /// <summary>
        /// Первичная загрузка данных
        /// </summary>
        public void LoadItems()
        {
            // The first load takes the same background path as a manual refresh.
            refreshCommand();
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged

        public void Notify(EntityMonitorEvent monitorEvent, System.Collections.Generic.ICollection<C_RecievedDataCopy> entities)
        {
            // Every monitor event triggers a full reload, whatever its kind or entities.
            refreshCommand();
        }

        /// <summary>
        /// Загрузка всех записи из БД
        /// </summary>
        private void ald()
        {
            // The lock covers the whole try statement, catch blocks included.
            lock (_loadLock)
            try
            {
                // Include loads each record's C_MessageType at the same time, and the records come
                // back sorted by cName.
                var list = _clientContext.GetList<C_RecievedDataCopy>(f => f.Include("C_MessageType").OrderBy(o => o.cName));
                // Преобразуем в модель
                _imsList = new NotifyPropertyChangedObservableCollection<RecievedDataCopyViewModel>();
                var ld = Torsalin.ReferenceCollector.RC.Get<ILinkingClient>();
                string lid = ld.LoginNumber;
                // Only abonents linked to the current login number through a server-login entry
                // with lState set are included.
                var abonents = RC.GetContext<YasenOldEntities>().GetList<C_Abonent>(q => q.Where(x => x.C_ServerLoginAbonent.Any(a =>
                               a.cServerLoginID == lid && a.lState))).ToList();
                // This entry with id Master is not a database abonent; it is inserted at index 0,
                // ahead of the loaded abonents.
                C_Abonent empty_abonent = new C_Abonent() { id = "Master", cName = "Ответственному" };
                abonents.Insert(0, empty_abonent);
                // Every row view model receives the same abonents list instance.
                foreach (var item in list.Select(x => new RecievedDataCopyViewModel(x, abonents)).ToList())
                {
                    _imsList.Add(item);
                }
                // This is raised after the collection is fully built, on the background task's
                // thread.
                NotifyPropertyChanged("ItemsList");
            }
            catch (Torsalin.Exceptions.UIException ex)
            {
                setInfoText(ex.UIMessage);
            }
            catch (Exception ex)
            {
                setInfoText("Нераспознанная ошибка загрузки ... Обратитесь к программисту");
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }
    }
}
