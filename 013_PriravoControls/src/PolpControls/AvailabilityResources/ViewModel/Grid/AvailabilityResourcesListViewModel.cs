/*
 * Loads availability records (each with its territory and its people, technic and aircraft parts)
 * whose Date lies in the BeginDate–EndDate period, and shows them in a grid through
 * AvailabilityResourcesModel wrappers. The period starts as the current day, and each refresh
 * swaps in a whole new list and selects its first row. Add and edit open the editor manager.
 * Delete first checks that none of the chosen records has an open card, then drops the rows from
 * the list and saves a deletion for each. Send queues each chosen record for each chosen abonent
 * on a background task, and entity-monitor notifications for the four subscribed entity types
 * trigger a full refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Priravo.Client;
using Priravo.Client.Linking;
using Priravo.Client.ViewModel;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.AbonentControls;




using Data.Gis.Model;
using Data.Linking;
using Data.Linking.Model;
using Data.Galretia.Model.Old;

using Torsalin.Common.Extensions;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;

using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.MetaData.Configuration.Editor;
using Torsalin.ReferenceCollector;

using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;


using Xceed.Wpf.DataGrid;

using Data.Gis;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;


namespace Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Grid
{
    /// <summary>
    /// The overrides RefreshInternal, AddInternal, EditInternal, DeleteInternal, EditCanExecute and
    /// DeleteCanExecute plug into XceedGridViewModelBase, and Notify reuses its RefreshCommand.
    /// Subscribe and UnSubscribe should be called as a pair, since both register or remove the same
    /// four entity types.
    /// </summary>
    public class AvailabilityResourcesListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber
    {
        #region Fields
        /// <summary>
        /// Created on first read of DeleteResourceCommand and reused afterwards.
        /// </summary>
        private ICommand deleteResourceCommand;
        /// <summary>
        /// Set once in the constructor and used by RefreshInternal to load records; DeleteInternal
        /// fetches its own context instead of reading this field.
        /// </summary>
        private readonly IClientContext context;
        private ObservableCollection<AvailabilityResourcesModel> availabilityResourcesList;
        private DateTime beginDate;
        private DateTime endDate;
        private AvailabilityResourcesModel selectedAvailabilityResources;
        private RelayCommand copyCommand;
        /// <summary>
        /// Filled with saved adjustment values in the constructor; it stays null when no
        /// IAdjustmentSaver is available.
        /// </summary>
        private LinkAdjustmentModel linkAdjustmentInfo;
        /// <summary>
        /// Assigned only by the SendAbonentItems getter, and read by SendCanExecute to decide
        /// whether any abonent exists to send to.
        /// </summary>
        private ObservableCollection<Control> sendAbonentItems;
        private RelayCommand<object> sendCommand;
        /// <summary>
        /// Backing value for SelectedIndex; nothing else in this class reads or writes it.
        /// </summary>
        private int selectedIndex;
        #endregion

        #region Constructors
        public AvailabilityResourcesListViewModel()
        {
            availabilityResourcesList = new ObservableCollection<AvailabilityResourcesModel>();

            //Начало и конец отчетного периода (текущий день)
            DateTime now = DateTime.Now;

            // Default period is the whole current local day: for a current time of 14:20 it runs
            // from 00:00:00 to 23:59:59 of the same day, and RefreshInternal compares both bounds
            // inclusively.
            beginDate = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
            endDate = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59);
            context = RC.GetContext<YasenOldEntities>();

            // Fixed at construction, so a change of branch type after this point does not show or
            // hide the territory column.
            TerColumnVisible = RC.Get<IPriravoAssociation>().BranchType == PriravoBranchType.CentralRecovery;

            var adjustments = RC.Get<Torsalin.Interfaces.Environment.IAdjustmentSaver>();
            if (adjustments != null)
            {
                //заполнение ранее установленных значений
                linkAdjustmentInfo = new LinkAdjustmentModel();
                // Copies previously stored settings into the new model; the second argument is
                // passed as null.
                adjustments.Fill(linkAdjustmentInfo, null);
            }
           
        }

        #endregion
        #region Properties

        public ICommand DeleteResourceCommand
        {
            get
            {
                // Lazy creation, so every binding gets the same command instance.
                if (deleteResourceCommand == null)
                {
                    // Enablement comes from DeletePredicate rather than DeleteCanExecute, so this
                    // command needs a non-empty SelectedItems collection and is disabled when only
                    // SelectedAvailabilityResources is set.
                    deleteResourceCommand =
                        new RelayCommand(DeleteInternal, DeletePredicate);
                }

                return deleteResourceCommand;
            }
        }

        /// <summary>
        /// Проверка доступности удаления
        /// </summary>
        /// <returns></returns>
        private bool DeletePredicate()
        {
            // Any exception while reading SelectedItems is turned into false, which leaves the
            // command disabled instead of failing the binding.
            try
            {
                if (SelectedItems != null && SelectedItems.Count > 0)
                {
                    //можно удалять
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch
            {
                return false;
            }

        }
        #endregion
        #region Commands

        /// <summary>
        /// Обновление списка
        /// </summary>
        protected override void RefreshInternal()
        {
            try
            {
                // Eager-loads the territory and the nested people, technic and aircraft references
                // with their types and formations, so the row wrappers can read them without
                // further queries; BeginDate and EndDate are read here at query time and both
                // bounds are inclusive, so a BeginDate later than EndDate yields an empty list.
                var list = context.GetList<Data.Galretia.Model.Old.AvailabilityResources>(q => q.Include("Ter")
                                                                        .Include("AvailabilityPeople.PeopleType")
                                                                        .Include("AvailabilityTechnic.TechnicType")
                                                                        .Include("AvailabilityAircraft.Marka")
                                                                        .Include("AvailabilityPeople.FireFightingFormation")
                                                                        .Include("AvailabilityTechnic.FireFightingFormation")
                                                                        .OrderBy(x => x.Date)
                                                                        .Where(x => x.Date >= BeginDate && x.Date <= EndDate)
                                                                        )
                                                                        .ToList();


                // A new collection replaces the old one rather than clearing it, and the private
                // setter already raises the change notification that rebinds the grid.
                AvailabilityResourcesList = new ObservableCollection<AvailabilityResourcesModel>();

                foreach (var availabilityResources in list)
                {
                    AvailabilityResourcesList.Add(new AvailabilityResourcesModel(availabilityResources));
                }

                NotifyPropertyChanged("AvailabilityResourcesList");

                // An empty result leaves SelectedAvailabilityResources at its previous value;
                // otherwise the first row, which has the earliest Date, becomes the selection.
                if (AvailabilityResourcesList != null && AvailabilityResourcesList.Count > 0)
                {
                    SelectedAvailabilityResources = AvailabilityResourcesList.FirstOrDefault();
                }
            }
            catch (ClientContextException ex)
            {
                // Context errors carry their own user text and are shown without being logged;
                // every other exception below is logged first.
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error("Ошибка получения информации о готовности сил и средств пожаротушения.", ex, true);
                ModalMessageBox.MessageBox.Show("Ошибка получения информации о готовности сил и средств пожаротушения. Подробности в логе", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Добавление
        /// </summary>
        protected override void AddInternal()
        {
            // Opens the card editor with no entity data, so the card starts empty; the new record
            // reaches this list through the entity monitor's refresh.
            try
            {
                //открытие формы редактирования
                RC.GetUnsafe<IEditorManager>().OpenEditor("editor.AvailabilityResourcesCard", null);
            }
            catch (Torsalin.Exceptions.UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show("При добавлении информации о готовности сил и средств пожаротушения произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Редактирование выбранной записи
        /// </summary>
        protected override void EditInternal()
        {
            try
            {
                // Nothing happens without a selection; the editor is opened in Edit mode for the
                // record's id.
                if (SelectedAvailabilityResources != null)
                {
                    //открытие формы редактирования
                    RC.GetUnsafe<IEditorManager>().OpenEditor("AvailabilityResources", EditorKind.Edit, SelectedAvailabilityResources.AvailabilityResources.AvailabilityResourcesId);
                }
            }
            catch (Torsalin.Exceptions.UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show("При редактировании информации о готовности сил и средств пожаротушения произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Удаление
        /// </summary>
        protected override void DeleteInternal()
        {
            try
            {
                // Checked again because the command may run without re-querying its can-execute
                // state; without a non-empty SelectedItems the method returns before any change.
                if (!this.DeletePredicate())
                {
                    return;
                }

                // A separate context obtained here is used for the database read and for each save
                // in this method.
                IClientContext context = RC.GetContext<YasenOldEntities>();

                if (context == null)
                {
                    throw new Torsalin.Exceptions.UIException("Не удалось получить ClientContext");
                }

                // The wait container is shown before the open-card check, so it is already visible
                // when that check aborts.
                WaitContainerVisibility = Visibility.Visible;

                bool isAnyCardOpened = false;

                foreach (AvailabilityResourcesModel availabilityResources in SelectedItems)
                {
                    // An open page whose data is the record's id counts as an open card; one match
                    // is enough to stop the whole deletion.
                    var pageView = RC.Get<IUIPageManager>().Find(key: null, data: availabilityResources.AvailabilityResources.AvailabilityResourcesId);

                    if (pageView != null)
                    {
                        isAnyCardOpened = true;
                        break;
                    }
                }

                if (isAnyCardOpened)
                {
                    // Deletion is all or nothing at this point: if any chosen record has an open
                    // card, no rows are removed and nothing is saved.
                    ModalMessageBox.MessageBox.Show(string.Format(
                             "Карточка(-и) готовности сил и средств не будут удалены. " +
                             "Для выполнения операции должны быть закрыты карточки удаляемых объектов."),
                             "Уведомление",
                             MessageBoxButton.OK,
                             MessageBoxImage.Exclamation);

                    return;
                }

                // Collects the list's own model instances to delete; matching is by id, so a
                // selected object that is not the same instance still maps to its row.
                List<AvailabilityResourcesModel> availabilityResourcesModelsToDelete = new List<AvailabilityResourcesModel>();

                if (SelectedItems != null && SelectedItems.Count > 0)
                {
                    foreach (var item in SelectedItems)
                    {
                        var selvAilabilityResources = item as AvailabilityResourcesModel;

                        AvailabilityResourcesModel availabilityResourceToDelete = AvailabilityResourcesList.FirstOrDefault(d => d.AvailabilityResources.AvailabilityResourcesId == selvAilabilityResources.AvailabilityResources.AvailabilityResourcesId);
                        // Ids that are not in the current list are skipped, and the Contains check
                        // keeps one entry per row when the selection repeats it.
                        if (availabilityResourceToDelete != null && !availabilityResourcesModelsToDelete.Contains(availabilityResourceToDelete))
                        {
                            availabilityResourcesModelsToDelete.Add(availabilityResourceToDelete);
                        }
                    }

                    if (availabilityResourcesModelsToDelete.Any())
                    {
                        foreach (AvailabilityResourcesModel availabilityResources in availabilityResourcesModelsToDelete)
                        {
                            AvailabilityResourcesList.Remove(availabilityResources);
                        }
                    }
                }
                else
                {
                    // When SelectedItems is null or empty, this branch re-reads the single
                    // selected record from the database by id and stops quietly if it no longer
                    // exists.
                    Data.Galretia.Model.Old.AvailabilityResources availabilityResourcesObjectFromDb = context.GetList<Data.Galretia.Model.Old.AvailabilityResources>(q => q
                                                                                           .Where(it => it.AvailabilityResourcesId == this.SelectedAvailabilityResources.AvailabilityResources.AvailabilityResourcesId)
                                                                                           .Take(1))
                                                                                           .FirstOrDefault();

                    if (availabilityResourcesObjectFromDb == null)
                    {
                        return;
                    }

                    AvailabilityResourcesModel availabilityResourcesModelToDeleteFromList = AvailabilityResourcesList.FirstOrDefault(d => d.AvailabilityResources.AvailabilityResourcesId == availabilityResourcesObjectFromDb.AvailabilityResourcesId);
                    if (availabilityResourcesModelToDeleteFromList != null)
                    {
                        AvailabilityResourcesList.Remove(availabilityResourcesModelToDeleteFromList);
                    }

                    // Adds the row only when it was found in the list, so a record present in the
                    // database but missing from the grid is not deleted.
                    if (availabilityResourcesModelToDeleteFromList != null && !availabilityResourcesModelsToDelete.Contains(availabilityResourcesModelToDeleteFromList))
                    {
                        availabilityResourcesModelsToDelete.Add(availabilityResourcesModelToDeleteFromList);
                    }
                }

                // Rows are already gone from the grid before any save runs; each record is saved
                // on its own, so a failure part way leaves earlier deletions saved and the removed
                // rows stay out of the list.
                foreach (AvailabilityResourcesModel currentAvailabilityResourcesModel in availabilityResourcesModelsToDelete)
                {
                    // A new stub entity carrying only the id, TerId and Date is enough to mark the
                    // row deleted, so the loaded entity and its related objects are not needed.
                    Data.Galretia.Model.Old.AvailabilityResources availabilityResources = new Data.Galretia.Model.Old.AvailabilityResources();
                    availabilityResources.AvailabilityResourcesId = currentAvailabilityResourcesModel.AvailabilityResources.AvailabilityResourcesId;
                    availabilityResources.TerId = currentAvailabilityResourcesModel.AvailabilityResources.TerId;
                    availabilityResources.Date = currentAvailabilityResourcesModel.AvailabilityResources.Date;

                    // Tracking is switched on only around MarkAsDeleted, so the deletion is the
                    // single change that SaveObject sends.
                    availabilityResources.ChangeTracker.ChangeTrackingEnabled = true;
                    availabilityResources.MarkAsDeleted();
                    availabilityResources.ChangeTracker.ChangeTrackingEnabled = false;
                    context.SaveObject(availabilityResources);
                }
            }
            catch (Torsalin.Exceptions.UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show("При удалении режима ЧС произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void Copy()
        {
            // Copy works from one record only; with several rows chosen it shows an error and does
            // nothing.
            if (this.SelectedItems != null && this.SelectedItems.Count > 1)
            {
                ModalMessageBox.MessageBox.Show("Для копирования нужно выделить только одну запись.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            if (SelectedAvailabilityResources == null)
            {
                return;
            }

            // The dialog gets the record's Date and the same time one day later as its two dates,
            // for example 08:30 on a given day and 08:30 on the next day.
            AvailabilityResourcesCopyWindow win = new AvailabilityResourcesCopyWindow(SelectedAvailabilityResources.Date, SelectedAvailabilityResources.Date.AddDays(1));
            win.ShowDialog();
        }

        /// <summary>
        /// Доступность команды отправки
        /// </summary>
        /// <param name="obj">Параметр</param>
        /// <returns>Команда доступна?</returns>
        private bool SendCanExecute(object obj)
        {
            // Returns false when there is neither a current row nor a selection collection.
            if (SelectedAvailabilityResources == null && SelectedItems == null)
            {
                return false;
            }

            // Also needs at least one abonent entry; sendAbonentItems is only filled for branches
            // other than CentralRecovery, so on a CentralRecovery branch the command stays
            // disabled.
            return (SelectedAvailabilityResources != null || (SelectedItems != null && SelectedItems.Count > 0)) && this.sendAbonentItems != null && this.sendAbonentItems.Count > 0;
        }

        /// <summary>
        /// Отправка
        /// </summary>
        /// <param name="param">Параметр</param>
        private void Send(object param)
        {
            // Runs the send on a background task, so the command returns at once and errors
            // surface later from SendInternal.
            Task.Factory.StartNew(SendInternal, param);
        }

        /// <summary>
        /// Внутренняя реализация отправки записи на сервер(-ы) и тер орган
        /// </summary>
        /// <param name="param">Параметр</param>
        private void SendInternal(object param)
        {
            try
            {
                // The parameter must be a Tuple whose Item1 holds the records to send and Item2
                // the chosen abonents; any other value only logs a warning.
                var abonents = param as Tuple<IList, IList>;
                if (abonents != null)
                {
                    IQueueMaker queueMaker = RC.Get<IQueueMaker>();
                    var queueIdList = new List<string>();

                    foreach (object iAvailabilityResources in abonents.Item1)
                    {
                        object availabilityResources = iAvailabilityResources;
                        // Wrapped objects are unwrapped to their real entity before queuing, while
                        // other objects are queued as they are.
                        var item = availabilityResources as IWrappedObject;

                        if (item != null)
                        {
                            availabilityResources = item.GetRealObject();
                        }

                        // Item2 entries must be C_Abonent; one record per abonent is queued, so 2
                        // records and 3 abonents make 6 MakeQueueRecords calls.
                        foreach (var abonent in abonents.Item2.Cast<C_Abonent>())
                        {
                            queueIdList.AddRange(queueMaker.MakeQueueRecords(availabilityResources, dest: abonent.cVip));
                        }

                    }

                    // All collected queue ids go out in a single SendByQueueId call after every
                    // record and abonent is queued, so a failure while queuing sends nothing.
                    RC.Get<ILinkingClient>().SendByQueueId(queueIdList.ToArray());
                }
                else
                {
                    RC.Get<ILog>().Warn("Ошибка при постановке посылки к отправке!", true);
                }
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show("При отправке журнала обращений граждан произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        #endregion


        public void Notify(EntityMonitorEvent monitorEvent, ICollection entities)
        {
            // A null collection is ignored; any other event, whatever its kind or entities,
            // reloads the whole list for the current period.
            if (entities == null)
                return;

            RefreshCommand.Execute(null);
        }

        private void NotifyPropertyChanged(String propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        public void Subscribe()
        {
            // Subscribes only when an entity monitor is registered; changes to the record and to
            // its people, technic and aircraft parts all lead to Notify.
            if (RC.IsRegistered<IEntityMonitor>())
            {
                RC.Get<IEntityMonitor>().Subscribe(typeof(Data.Galretia.Model.Old.AvailabilityResources), this);
                RC.Get<IEntityMonitor>().Subscribe(typeof(AvailabilityPeople), this);
                RC.Get<IEntityMonitor>().Subscribe(typeof(AvailabilityTechnic), this);
                RC.Get<IEntityMonitor>().Subscribe(typeof(AvailabilityAircraft), this);
            }
        }

        public void UnSubscribe()
        {
            // Removes exactly the four subscriptions made in Subscribe, again only when the
            // monitor is registered.
            if (RC.IsRegistered<IEntityMonitor>())
            {
                RC.Get<IEntityMonitor>().Unsubscribe(typeof(Data.Galretia.Model.Old.AvailabilityResources), this);
                RC.Get<IEntityMonitor>().Unsubscribe(typeof(AvailabilityPeople), this);
                RC.Get<IEntityMonitor>().Unsubscribe(typeof(AvailabilityTechnic), this);
                RC.Get<IEntityMonitor>().Unsubscribe(typeof(AvailabilityAircraft), this);
            }
        }

        #region Private Methods
        protected override bool EditCanExecute()
        {
            // Edit is possible whenever a current row exists, regardless of how many rows are
            // selected.
            return SelectedAvailabilityResources != null;
        }

        protected override bool DeleteCanExecute()
        {
            // Unlike DeletePredicate, this also allows a single current row with an empty
            // SelectedItems collection.
            return (SelectedAvailabilityResources != null || (SelectedItems != null && SelectedItems.Count > 0));
        }

        #endregion

        #region UI Controls Commands

        public ICommand CopyCommand
        {
            get
            {
                if (this.copyCommand == null)
                {
                    // Created without a can-execute check, so the command is always enabled and
                    // Copy itself rejects bad selections.
                    this.copyCommand = new RelayCommand(Copy);
                }
                return this.copyCommand;
            }
        }

        /// <summary>
        /// Получение коллекции абонентов для отправки
        /// </summary>
        public IList<Control> SendAbonentItems
        {
            get
            {
                // The abonent menu is rebuilt on every read for non-CentralRecovery branches; on
                // CentralRecovery branches the field is never assigned and the getter returns
                // null.
                if (RC.Get<IPriravoAssociation>().BranchType != PriravoBranchType.CentralRecovery)
                {
                    sendAbonentItems = RC.Get<AbonentMenuCreator>().CreateAbonentMenuOrderedByGroups(typeof(Data.Galretia.Model.Old.AvailabilityResources));
                }

                return sendAbonentItems;
            }
        }

        /// <summary>
        /// Команда отправки
        /// </summary>
        public RelayCommand<object> SendCommand
        {
            get
            {
                if (sendCommand == null)
                {
                    // Created once; enablement is re-evaluated through SendCanExecute.
                    sendCommand = new RelayCommand<object>(Send, SendCanExecute);
                }
                return sendCommand;
            }
        }

        /// <summary>
        /// Список записей о готовности сил и средств
        /// </summary>
        public ObservableCollection<AvailabilityResourcesModel> AvailabilityResourcesList
        {
            get { return availabilityResourcesList; }
            // Private so that only RefreshInternal replaces the list; each replacement raises a
            // notification.
            private set
            {
                availabilityResourcesList = value;
                NotifyPropertyChanged("AvailabilityResourcesList");
            }
        }


        /// <summary>
        /// Начальная дата периода
        /// </summary>
        public DateTime BeginDate
        {
            get { return beginDate; }
            set
            {
                // Equal values are ignored; changing the date does not reload by itself, the new
                // value takes effect on the next RefreshInternal.
                if (beginDate == value)
                    return;

                beginDate = value;
                NotifyPropertyChanged("BeginDate");
            }
        }

        /// <summary>
        /// Конечная дата периода
        /// </summary>
        public DateTime EndDate
        {
            get { return endDate; }
            set
            {
                // Same rule as BeginDate: equal values are ignored, and a new value only takes
                // effect on the next refresh.
                if (endDate == value)
                    return;

                endDate = value;
                NotifyPropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// Видимость колонки территории
        /// </summary>
        public bool TerColumnVisible { get; private set; }
        #endregion

        /// <summary>
        /// Выделенный объект списка
        /// </summary>
        public AvailabilityResourcesModel SelectedAvailabilityResources
        {
            get
            {
                return selectedAvailabilityResources;
            }
            set
            {
                // Raises the notification even when the same row is assigned again, with no
                // equality check.
                selectedAvailabilityResources = value;
                NotifyPropertyChanged("SelectedAvailabilityResources");

            }
        }


        /// <summary>
        /// Индекс выделенного объекта списка
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }

            set
            {
                // Notifies only on an actual change of index.
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    RaisePropertyChanged("SelectedIndex");
                }
            }
        }
    }
}
