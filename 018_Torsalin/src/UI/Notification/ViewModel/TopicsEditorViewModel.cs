/*
 * Backs a window that lists notification groups in a grid and lets the user add, edit, delete and
 * refresh them. Loading runs asynchronously through a client context, and its continuation turns
 * each group into a numbered TopicModel row. Add and edit open a modal TopicEditor and save only
 * when the dialog returns true. The status text, the wait flag and the refresh guard are shared by
 * loading, refresh and the error wrapper cse, and setInfoText clears the busy state in one place.
 */
using Data.Common.Model;
using Torsalin.Common;
using Torsalin.Common.Collections;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.UI.Notification.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Printing;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.Notification.ViewModel
{
    public class TopicsEditorViewModel : INotifyPropertyChanged, IEntityMonitorSubscriber<NotificationGroup>
    {
        private IClientContext _clientContext;
        /// <summary>
        /// Refresh guard: refreshCommand does nothing while it is set; LoadItems sets it, and
        /// setInfoText clears it.
        /// </summary>
        private bool _refreshWorking;
        /// <summary>
        /// The lock covers only starting the load; the continuation that fills the list runs after
        /// the lock is released.
        /// </summary>
        private readonly object _lockObject = new object();
        /// <summary>
        /// The grid rows: refresh clears them and each finished load appends to them.
        /// </summary>
        private readonly NotifyPropertyChangedObservableCollection<TopicModel> _imsList;
        private TopicModel _selItem;
        private string _infText;
        private bool _isWait;

        public NotifyPropertyChangedObservableCollection<TopicModel> ItemsList
        {
            get { return _imsList; }
        }

        public TopicModel SelectedItem
        {
            get { return _selItem; }
            set
            {
                _selItem = value;
                NotifyPropertyChanged("SelectedItem");
            }
        }

        public string InfoText
        {
            get { return _infText; }
            set
            {
                _infText = value;
                NotifyPropertyChanged("InfoText");
            }
        }

        public bool IsWait
        {
            get { return _isWait; }
            set
            {
                _isWait = value;
                NotifyPropertyChanged("IsWait");
            }
        }

        #region COMMANDS
        public ICommand AddCommand { get; private set; }
        public ICommand EditCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand RefreshCommand { get; private set; }
        #endregion

        #region CONSTRUCTOR
        public TopicsEditorViewModel()
        {
            // The instance is handed to the tunnel before the rest of the constructor has run.
            Gateway.ClientSubscriptionTunnel.Subscribe(this);
            // Every CanExecute returns true, so edit and delete check SelectedItem themselves.
            AddCommand = new DelegateCommand((o) => { addCommand(); }, (o) => { return true; });
            EditCommand = new DelegateCommand((o) => { editCommand(); }, (o) => { return true; });
            DeleteCommand = new DelegateCommand((o) => { deleteCommand(); }, (o) => { return true; });
            RefreshCommand = new DelegateCommand((o) => { refreshCommand(); }, (o) => { return true; });
            _imsList = new NotifyPropertyChangedObservableCollection<TopicModel>();
            _clientContext = ClientContextFactory.GetContext();
            // Projects each notification type to its id, name, description, repository info and
            // settings, with IsRemoved fixed to false.
            _clientContext.AlwaysLoad = c => c.NotificationTypes.Select(t => new { t.Id, t.Name, t.Description, t.RepositoryInfo, t.Settings, IsRemoved = false });
            // Must follow the context assignment, because LoadItems returns at once when the
            // context is null.
            LoadItems();

        }

        #endregion

        #region COMMANDS REALIZATION
        private void addCommand()
        {

            cse(() =>
            {
                // If Create yields null, the command does nothing and shows no message.
                var entityContainer = _clientContext.Create<NotificationGroup>();
                if (entityContainer != null)
                {
                    var entity = entityContainer.Entity;
                    var topicEditor = new TopicEditor();
                    var topicEditorViewModel = new TopicEditorViewModel(entity, EntityEditMode.Insert);
                    topicEditor.DataContext = topicEditorViewModel;
                    topicEditor.Owner = WindowSingleton.GetWindow(topicEditor);
                    var dialogResult = topicEditor.ShowDialog();
                    // Cancelling leaves the new entity unsaved. The list is not reloaded here, so
                    // a new group appears only after a refresh.
                    if (dialogResult.HasValue && dialogResult.Value)
                        _clientContext.Save(entityContainer);
                }
            }, "Ошибка создания нового списка рассылки");
        }

        private void editCommand()
        {
            if (SelectedItem == null)
                return;
            cse(() =>
            {
                // Reloads the entity by the Id of the selected row rather than using the row
                // model, which holds only display fields.
                var entity = _clientContext.GetEntity<NotificationGroup>(SelectedItem.Id);
                {
                    var topicEditor = new TopicEditor();
                    var topicEditorViewModel = new TopicEditorViewModel(entity, EntityEditMode.Update);
                    topicEditor.DataContext = topicEditorViewModel;
                    topicEditor.Owner = WindowSingleton.GetWindow(topicEditor);
                    var dialogResult = topicEditor.ShowDialog();
                    if (dialogResult.HasValue && dialogResult.Value)
                        _clientContext.Save();
                }
            }, "Ошибка редактирования");
        }

        private void deleteCommand()
        {
            if (SelectedItem == null)
                return;
            cse(() =>
            {
                // ItemsList is not changed here, so the row stays visible until the next refresh;
                // the selection moves to the first row.
                _clientContext.Delete<NotificationGroup>(SelectedItem.Id);
                SelectedItem = _imsList.FirstOrDefault();
            }, "Ошибка удаления списка рассылки");
        }

        private void refreshCommand()
        {
            // Ignores repeated clicks while a load is still in progress.
            if (_refreshWorking)
                return;
            _refreshWorking = true;
            InfoText = "Обновление...";
            IsWait = true;
            // Clearing first prevents duplicate rows; numbering restarts at 1 because the counter
            // in LoadItems is local.
            _imsList.Clear();
            LoadItems();
        }

        #endregion

        #region METHODS
        /// <summary>
        /// Fill data grid
        /// </summary>
        private TopicModel FillDataGrid(NotificationGroup group, int rowNumber)
        {         
            // The counts are formatted as display strings, not numbers: a group with 3 users gives
            // the users label followed by 3 and a semicolon.
            return new TopicModel
            {
                Number = rowNumber,
                Id = group.Id,
                GroupName = group.Name,
                Description = group.Description,               
                UsersCount = "Пользователи: "+ group.Users.Count()+";",
                MessageFormsCount = "Социальные сети: " + group.MessageForms.Count() + ";",
            };
            
        }

        /// <summary>
        /// Do action with exception catch
        /// </summary>
        private void cse(Action action, string unKnownErrorText = "Ошибка открытия редактора")
        {
            // Any exception is caught and shown through InfoText, which also ends the wait state
            // and the refresh guard.
            try
            {
                action();
            }
            catch (Exception e)
            {
                setInfoText($"{unKnownErrorText}: {e.Message}");
            }
        }

        /// <summary>
        /// Set info text
        /// </summary>
        private void setInfoText(string txt = "")
        {
            // Setting text here always ends the busy state as well, whether the text reports
            // success or an error.
            InfoText = txt;
            IsWait = false;
            _refreshWorking = false;
        }
        
        public void LoadItems()
        {
            if (_clientContext == null)
                return; 
            lock (_lockObject)
            {
                _refreshWorking = true;
                // Captured by the continuation, so rows are numbered 1, 2, 3… in name order.
                int i = 0;
                // Eagerly includes users with their contact sets and message forms with
                // collectors, doc types, executors and regions. FillDataGrid only counts Users and
                // MessageForms.
                var operation = _clientContext
                    .Set<NotificationGroup>()
                    .Load(c => c
                        .Include(e => e.Users)
                        .Include(e => e.Users.Select(k=>k.ContactSet))
                        .Include(e => e.MessageForms)
                        .Include(e => e.MessageForms.Select(k => k.Collectors))
                        .Include(e => e.MessageForms.Select(s=>s.DocTypes))
                        .Include(e => e.MessageForms.Select(s => s.Executors))
                        .Include(e => e.MessageForms.Select(s => s.Regions))
                        .OrderBy(e => e.Name)).ExecuteAsync();

                // setInfoText also resets IsWait and _refreshWorking. Both are therefore raised
                // again on the next lines, so the refresh flag stays set while the load runs.
                setInfoText(":Загрузка...");
                IsWait = true;
                _refreshWorking = true;
                operation.ContinueWith(res =>
                {
                    if (res.IsFaulted)
                    {
                        // The message is taken two levels down the exception chain; if either
                        // inner exception is missing, an empty string is shown.
                        setInfoText($"Ошибка загрузки списков рассылки: {res.Exception?.InnerException?.InnerException?.Message??"" }");
                        return;
                    }
                    if (res.IsCanceled)
                    {
                        setInfoText($"Загрузка была прервана");
                        return;
                    }

                    // The continuation reads Result only after the fault and cancel branches have
                    // returned.
                    var entities = res.Result;
                    foreach (var group in entities)
                    {
                        var item = FillDataGrid(group, ++i);
                        _imsList.Add(item);
                    }
                    // Reports the row count, e.g. 5 groups gives "5" followed by the found label;
                    // this also clears the busy state.
                    setInfoText($"{_imsList.Count} групп найдено");
                    // Selects the first row, or null when nothing was loaded.
                    SelectedItem = _imsList.FirstOrDefault();
                });
            };
        }
        #endregion

        #region INotifyPropertyChanged interface
        /// <summary>
        /// NotifyProperty
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// NotifyProperty
        /// </summary>
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Raising the event with no subscribers is a no-op.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region IEntityMonitorSubscriber interface EntityMonitor
        /// <summary>
        /// Monitor events leave ItemsList unchanged; changes show only after a refresh.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<NotificationGroup> entities)
        {

        }
        #endregion
    }
}
