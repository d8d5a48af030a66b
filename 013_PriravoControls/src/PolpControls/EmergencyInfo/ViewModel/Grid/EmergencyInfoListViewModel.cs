/*
 * Grid view model that lists emergency regimes overlapping a date range and lets the user add,
 * edit, delete and send them. The constructor resolves the data context and then immediately runs
 * a refresh, so the list is loaded as soon as the object exists. Add and Edit only open editors.
 * Delete removes models from the in-memory list and then saves a deleted copy of each through the
 * same context. Send runs on a background task and queues records for each chosen abonent. While
 * subscribed, changes to any of the three monitored entity types trigger a full reload.
 * EmergencyInfoList, SelectedEmergencyInfo and the base SelectedItems are the shared state read by
 * the commands and their can-execute checks.
 */
namespace Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Grid
{
    using Priravo.Client.Linking;
    using Priravo.Client.ViewModel;

    using Priravo.Common.Interfaces;
    using Priravo.Common.Model;
    using Priravo.Controls.AbonentControls;
    using Data.Galretia.Model.Old;
    using Torsalin.Common.Notification;
    using Torsalin.Exceptions;
    using Torsalin.GenUI.Interfaces;
    using Torsalin.ReferenceCollector;
    using Torsalin.UI.MVVM;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

    public class EmergencyInfoListViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber
    {
        /// <summary>
        /// Resolved in the constructor before the first refresh. Every query and every delete goes
        /// through this one context.
        /// </summary>
        private readonly Torsalin.Common.Querying.IClientContext context;
        private ObservableCollection<EmergencyInfoModel> emergencyInfoList;
        private DateTime beginDate;
        private DateTime endDate;
        private EmergencyInfoModel selectedEmergencyInfo;
        /// <summary>
        /// Written only by the SendAbonentItems getter, but SendCanExecute reads this field
        /// directly. Send therefore stays disabled until the getter has been read and has produced
        /// a non-empty menu. On a SubRegion branch the getter never fills it, so it stays null.
        /// </summary>
        private ObservableCollection<Control> sendAbonentItems;
        private RelayCommand<object> sendCommand;
        /// <summary>
        /// Stays null when no adjustment saver is registered.
        /// </summary>
        private LinkAdjustmentModel linkAdjustmentInfo;
        private int selectedIndex;

        public EmergencyInfoListViewModel()
        {
            this.emergencyInfoList = new ObservableCollection<EmergencyInfoModel>();
            // BeginDate keeps the current time of day, while EndDate is truncated to midnight.
            // Constructed at 14:30 on 10 Mar, the range runs from 9 Mar 14:30 to 10 Mar 00:00.
            this.beginDate = DateTime.Now.AddDays(-1);
            this.endDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            // Must be assigned before the refresh at the end of the constructor, because
            // RefreshInternal queries through it.
            this.context = RC.GetContext<YasenOldEntities>();

            // Evaluated once at construction. A later change of branch type is not reflected.
            this.TerColumnVisible = RC.Get<IPriravoAssociation>().BranchType == PriravoBranchType.SubRegion;

            var adjustmentSaver = RC.Get<Torsalin.Interfaces.Environment.IAdjustmentSaver>();
            if (adjustmentSaver != null)
            {
                this.linkAdjustmentInfo = new LinkAdjustmentModel();
                adjustmentSaver.Fill(this.linkAdjustmentInfo);
            }

            // Loads the list synchronously during construction, using the default dates set above.
            this.RefreshCommand.Execute(null);
        }

        public IList<Control> SendAbonentItems
        {
            get
            {
                // Off a SubRegion branch, every read rebuilds the menu from scratch. On a
                // SubRegion branch the field is returned unchanged.
                if (RC.Get<IPriravoAssociation>().BranchType != PriravoBranchType.SubRegion)
                    this.sendAbonentItems = RC.Get<AbonentMenuCreator>().CreateAbonentMenuOrderedByGroups(typeof (EmergencyInfo));
                return this.sendAbonentItems;
            }
        }

        public RelayCommand<object> SendCommand
        {
            get
            {
                // Created lazily on first access; later reads return the same command instance.
                if (this.sendCommand == null)
                    this.sendCommand = new RelayCommand<object>(this.Send, this.SendCanExecute);
                return this.sendCommand;
            }
        }

        public ObservableCollection<EmergencyInfoModel> EmergencyInfoList
        {
            get { return this.emergencyInfoList; }
            // RefreshInternal writes the backing field directly and raises the notification
            // itself, so this setter is not the only path that replaces the list.
            private set
            {
                this.emergencyInfoList = value;
                this.NotifyPropertyChanged("EmergencyInfoList");
            }
        }

        public DateTime BeginDate
        {
            get { return this.beginDate; }
            set
            {
                // Raises the notification only on a real change, so rebinding the same date does
                // not fire PropertyChanged.
                if (this.beginDate == value)
                    return;
                this.beginDate = value;
                this.NotifyPropertyChanged("BeginDate");
            }
        }

        public DateTime EndDate
        {
            get { return this.endDate; }
            set
            {
                if (this.endDate == value)
                    return;
                this.endDate = value;
                this.NotifyPropertyChanged("EndDate");
            }
        }

        public bool TerColumnVisible { get; private set; }

        public EmergencyInfoModel SelectedEmergencyInfo
        {
            get { return this.selectedEmergencyInfo; }
            set
            {
                // Unlike the date setters, this one notifies even when the same item is assigned
                // again.
                this.selectedEmergencyInfo = value;
                this.NotifyPropertyChanged("SelectedEmergencyInfo");
            }
        }

        public int SelectedIndex
        {
            get { return this.selectedIndex; }
            set
            {
                if (this.selectedIndex != value)
                {
                    this.selectedIndex = value;
                    this.RaisePropertyChanged("SelectedIndex");
                }
            }
        }

        /// <summary>
        /// Reloads the list from the store for the current date range. The Includes eagerly load
        /// the territory, type and affect data, plus each district's nested RNK, for the grid and
        /// its district details. A context error shows its own UI message. Any other failure is
        /// logged and replaced by a generic message, and the previous list stays in place.
        /// </summary>
        protected override void RefreshInternal()
        {
            try
            {
                // Because && binds tighter than ||, this keeps two kinds of records. Open-ended
                // ones (no EndDate) that began no later than EndDate. And closed ones whose span
                // overlaps the range. For example, with the range 2 Mar to 3 Mar, a regime open
                // since 5 Jan of the same year is kept, and so is one open since the previous
                // December.
                var allData = this.context.GetList<EmergencyInfo>(q => q
                        .Include("Ter")
                        .Include("EmergencyType")
                        .Include("EmergencyDistrict.RNK")
                        .Include("EmergencyAffect")
                        .OrderBy(x => x.BeginDate)
                        .ThenBy(x => x.EndDate)
                        .Where(x => x.BeginDate <= this.EndDate && x.EndDate == null || x.EndDate >= this.BeginDate && x.BeginDate <= this.EndDate));
                // A new collection replaces the old one instead of being cleared, so bound views
                // pick up the new reference when the notification below is raised.
                this.emergencyInfoList = new ObservableCollection<EmergencyInfoModel>();
                foreach (EmergencyInfo item in allData)
                {
                    this.emergencyInfoList.Add(new EmergencyInfoModel(item));
                }

                this.NotifyPropertyChanged("EmergencyInfoList");
                // If the query returns nothing, SelectedEmergencyInfo keeps its previous value.
                if (emergencyInfoList != null && emergencyInfoList.Count > 0)
                {
                    this.SelectedEmergencyInfo = this.emergencyInfoList.FirstOrDefault();
                }
            }
            catch (Torsalin.Common.Querying.ClientContextException e)
            {
                MessageBox.Show(e.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error("Ошибка получения списка режимов пожарной опасности.", ex, true);
                MessageBox.Show("Ошибка получения списка режимов пожарной опасности. Подробности в логе", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        protected override void AddInternal()
        {
            try
            {
                // Opens the card editor with a null argument. Saving there reaches this list only
                // through the entity monitor notifications.
                RC.GetUnsafe<IEditorManager>()
                    .OpenEditor("editor.EmergencyInfoCard", null);
            }
            catch (UIException e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                MessageBox.Show(e.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                MessageBox.Show("При добавлении режима ЧС произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        protected override void EditInternal()
        {
            try
            {
                // Does nothing when nothing is selected. Otherwise it opens the card for the
                // selected record's id.
                if (this.SelectedEmergencyInfo != null)
                    RC.GetUnsafe<IEditorManager>()
                        .OpenEditor("EmergencyInfo", Torsalin.MetaData.Configuration.Editor.EditorKind.Card, this.SelectedEmergencyInfo.EmergencyInfo.EmergencyInfoId);
            }
            catch (UIException e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                MessageBox.Show(e.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                MessageBox.Show("При редактировании режима ЧС произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        protected override void DeleteInternal()
        {
            try
            {
                EmergencyInfoModel editedEmergencyInfo;
                var resval = new List<EmergencyInfoModel>();

                // With a multi-selection, each selected item is matched to a list entry by
                // EmergencyInfoId. Duplicates are skipped, so selecting the same record twice
                // deletes it once.
                if (this.SelectedItems != null && this.SelectedItems.Count > 0)
                {
                    foreach (var selectedItem in this.SelectedItems)
                    {
                        var selvAilabilityResources = selectedItem as EmergencyInfoModel;
                        editedEmergencyInfo = this.EmergencyInfoList.FirstOrDefault(
                            d => d.EmergencyInfo.EmergencyInfoId == selvAilabilityResources.EmergencyInfo.EmergencyInfoId);
                        if (editedEmergencyInfo != null && !resval.Contains(editedEmergencyInfo))
                        {
                            resval.Add(editedEmergencyInfo);
                        }
                    }
                if(resval.Any())
                    {
                        foreach (var emergencyInfoModel in resval)
                        {
                            this.EmergencyInfoList.Remove(emergencyInfoModel);
                        }
                    }
                }
                else
                {
                    // With only a single selection, the record is re-read from the store by id. If
                    // it no longer exists there, the method returns without touching the list.
                    var ttt = this.context.GetList<EmergencyInfo>(q => q
                        .Where(it => it.EmergencyInfoId == this.SelectedEmergencyInfo.EmergencyInfo.EmergencyInfoId)
                        .Take(1)).FirstOrDefault();

                    if(ttt == null)
                        return;
                    editedEmergencyInfo = this.EmergencyInfoList.FirstOrDefault(
                        d => d.EmergencyInfo.EmergencyInfoId == ttt.EmergencyInfoId);
                    if (editedEmergencyInfo != null)
                    {
                        this.EmergencyInfoList.Remove(editedEmergencyInfo);
                    }

                    if (editedEmergencyInfo != null && !resval.Contains(editedEmergencyInfo))
                    {
                        resval.Add(editedEmergencyInfo);
                    }
                }

                // The grid list has already been changed at this point. If a save below throws,
                // the removed rows stay hidden until the next refresh.
                foreach (var editedEmergencyInfox in resval)
                {
                    // Only the key and the scalar fields listed below are copied onto a fresh
                    // entity. The object marked for deletion therefore carries none of the related
                    // entities that RefreshInternal loaded.
                    EmergencyInfo translatedItem = new EmergencyInfo();

                    translatedItem.EmergencyInfoId = editedEmergencyInfox.EmergencyInfo.EmergencyInfoId;
                    translatedItem.TerId = editedEmergencyInfox.EmergencyInfo.TerId;
                    translatedItem.EmergencyTypeId = editedEmergencyInfox.EmergencyInfo.EmergencyTypeId;
                    translatedItem.BeginDate = editedEmergencyInfox.EmergencyInfo.BeginDate;
                    translatedItem.BeginAct = editedEmergencyInfox.EmergencyInfo.BeginAct;
                    translatedItem.EndDate = editedEmergencyInfox.EmergencyInfo.EndDate;
                    translatedItem.EndAct = editedEmergencyInfox.EmergencyInfo.EndAct;
                    translatedItem.IsAllTerritory = editedEmergencyInfox.EmergencyInfo.IsAllTerritory;
                    translatedItem.Description = editedEmergencyInfox.EmergencyInfo.Description;
                    translatedItem.DateModify = editedEmergencyInfox.EmergencyInfo.DateModify;

                    // Change tracking is switched on only around MarkAsDeleted, so the deleted
                    // state is recorded on the entity before it is handed to SaveObject.
                    translatedItem.ChangeTracker.ChangeTrackingEnabled = true;
                    translatedItem.MarkAsDeleted();
                    translatedItem.ChangeTracker.ChangeTrackingEnabled = false;
                    this.context.SaveObject(translatedItem);
                }
            }
            catch (UIException e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                MessageBox.Show(e.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                MessageBox.Show("При удалении режима ЧС произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// True only when there is a single or multi selection and the cached abonent menu holds at
        /// least one item.
        /// </summary>
        private bool SendCanExecute(object obj)
        {
            if (this.SelectedEmergencyInfo == null && this.SelectedItems==null)
                return false;

            if(this.SelectedEmergencyInfo == null && (this.SelectedItems == null || this.SelectedItems.Count == 0))
                return false;

            return this.sendAbonentItems != null && this.sendAbonentItems.Count > 0;
        }

        private void Send(object obj)
        {
            // Sending runs on a thread-pool task with the command parameter as its state, so the
            // UI thread is not blocked. All errors are handled inside SendInternal.
            Task.Factory.StartNew(this.SendInternal, obj);
        }

        private void SendInternal(object obj)
        {
            try
            {
                // The parameter must be a Tuple whose Item1 holds the objects to send and whose
                // Item2 holds the recipient abonents. Any other parameter only logs a warning and
                // sends nothing.
                Tuple<IList, IList> bundle = obj as Tuple<IList, IList>;
                if (bundle != null)
                {
                    IQueueMaker maker = RC.Get<IQueueMaker>();
                    List<string> keys = new List<string>();
                    foreach (object o in bundle.Item1)
                    {
                        object targetObj = o;
                        // Wrapped grid items are unwrapped so the queue maker receives the
                        // underlying entity.
                        IWrappedObject wrappedObject = targetObj as IWrappedObject;
                        if (wrappedObject != null)
                        {
                            targetObj = wrappedObject.GetRealObject();
                        }

                        // One MakeQueueRecords call is made per object and abonent pair. For
                        // example, 2 objects and 3 abonents give 6 calls. An Item2 element that is
                        // not a C_Abonent throws on the cast and ends up in the catch below.
                        foreach (C_Abonent abonent in bundle.Item2)
                        {
                            keys.AddRange(maker.MakeQueueRecords(targetObj, abonent.cVip));
                        }
                    }

                    // All queue keys from every pair are sent together in a single call.
                    RC.Get<ILinkingClient>().SendByQueueId(keys.ToArray());
                }
                else
                {
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Warn("Ошибка при постановке посылки к отправке!", true);
                }
            }
            catch (Exception ex)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
                MessageBox.Show("При отправке режимов ЧС произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// The event kind and the entity contents are ignored. Any non-null notification triggers a
        /// full reload, which also re-selects the first row.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection entities)
        {
            if (entities == null)
                return;

            this.RefreshCommand.Execute(null);
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            this.RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Registers for EmergencyInfo, EmergencyDistrict and EmergencyAffect changes, but only
        /// when a monitor is registered. Otherwise the list is never refreshed automatically.
        /// </summary>
        public void Subscribe()
        {
            if (RC.IsRegistered<Torsalin.Common.Notification.IEntityMonitor>())
            {
                RC.Get<Torsalin.Common.Notification.IEntityMonitor>().Subscribe(typeof(EmergencyInfo), this);
                RC.Get<Torsalin.Common.Notification.IEntityMonitor>().Subscribe(typeof(EmergencyDistrict), this);
                RC.Get<Torsalin.Common.Notification.IEntityMonitor>().Subscribe(typeof(EmergencyAffect), this);
            }
        }

        /// <summary>
        /// Removes the same three subscriptions that Subscribe adds.
        /// </summary>
        public void UnSubscribe()
        {
            if (RC.IsRegistered<Torsalin.Common.Notification.IEntityMonitor>())
            {
                RC.Get<Torsalin.Common.Notification.IEntityMonitor>().Unsubscribe(typeof(EmergencyInfo), this);
                RC.Get<Torsalin.Common.Notification.IEntityMonitor>().Unsubscribe(typeof(EmergencyDistrict), this);
                RC.Get<Torsalin.Common.Notification.IEntityMonitor>().Unsubscribe(typeof(EmergencyAffect), this);
            }
        }

        /// <summary>
        /// Edit needs the single current item, because EditInternal opens the card by its id.
        /// </summary>
        protected override bool EditCanExecute()
        {
            return this.SelectedEmergencyInfo != null;
        }

        /// <summary>
        /// Delete also accepts a multi-selection without a current item, which matches the two
        /// branches in DeleteInternal.
        /// </summary>
        protected override bool DeleteCanExecute()
        {
            return this.SelectedEmergencyInfo != null || (this.SelectedItems != null && this.SelectedItems.Count > 0);
        }
    }
}
