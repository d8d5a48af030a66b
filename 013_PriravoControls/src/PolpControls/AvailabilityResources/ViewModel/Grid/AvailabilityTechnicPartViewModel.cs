/*
 * Backs an editable grid of technique-availability records that belong to one
 * availability-resources id, with an embedded card for adding and editing rows. LoadData fetches
 * the records through the shared context, wraps each in a model and only then hooks the
 * collection's change handler, so later adds, removes and other collection changes set IsDirty.
 * Deletions are gathered in a pending list while their rows leave the grid. Save sends
 * tracker-state copies of changed rows plus deletion-marked copies of pending ones, then clears
 * the dirty flag and notifies the entity monitor. Monitor notifications, received once Subscribe
 * has registered the instance, insert or replace rows for the same resources id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Priravo.Client.ViewModel;

using Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Card;
using Priravo.Controls.PolpControls.AvailabilityResources.Card;
using Data.Galretia.Model.Old;
using Torsalin.Common;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Grid
{
    /// <summary>
    /// Implements the monitor subscriber for AvailabilityTechnic, so Notify receives inserted and
    /// updated records after Subscribe and stops after Unsubscribe.
    /// </summary>
    public class AvailabilityTechnicPartViewModel : XceedGridViewModelBase<YasenOldEntities>,
        IEntityMonitorSubscriber<AvailabilityTechnic>
    {
        /// <summary>
        /// Obtained once per instance in the constructor and used for every load, validation and
        /// save.
        /// </summary>
        private readonly IClientContext context;

        #region Fields

        private ObservableCollection<AvailabilityTechnicModel> availabilityTechnicList = new ObservableCollection<AvailabilityTechnicModel>();
        private string caption;
        private AvailabilityTechnicModel selectedAvailabilityTechnic;
        /// <summary>
        /// Identifies the resources whose records the grid shows; LoadData sets it and Notify
        /// compares against it so records of other resources are ignored. It stays Guid.Empty until
        /// LoadData runs.
        /// </summary>
        public Guid AvailabilityResourcesId;
        private UIElement cardContainerContent;
        private Visibility cardContainerContentVisibility;
        private bool isDirty;
        /// <summary>
        /// Stored records already removed from the grid, kept until Save sends them as deletions;
        /// rows that were only added and never stored are not kept here.
        /// </summary>
        private List<AvailabilityTechnic> deletedKpos = new List<AvailabilityTechnic>();
        private string errorMessage = "";
        #endregion

        public AvailabilityTechnicPartViewModel()
        {
            context = RC.GetContext<YasenOldEntities>();
        }

        #region Public overrided methods

        public void LoadData(object data)
        {
            // The argument must be a boxed Guid; unboxing any other type throws before the check
            // below, so the ArgumentException only covers Guid.Empty.
            var id = (Guid)data;
            if (id == Guid.Empty)
            {
                throw new ArgumentException(String.Format("В карточку должен передаваться тип Guid, а передан {0}.", data.GetType()), "data");
            }

            AvailabilityResourcesId = id;
            // TechnicType and FireFightingFormation are included with each record, and the sort by
            // TechnicType.SrCode needs TechnicType loaded.
            var availabilityTechnics = context.GetList<AvailabilityTechnic>(q => q.Include("TechnicType").Include("FireFightingFormation").Where(x => x.AvailabilityResourcesId == AvailabilityResourcesId)).OrderBy(x => x.TechnicType.SrCode).ToList();
            AvailabilityTechnicList = new ObservableCollection<AvailabilityTechnicModel
                >();
            foreach (var item in availabilityTechnics)
            {
                AvailabilityTechnicList.Add(new AvailabilityTechnicModel(item));
            }

            // The handler is attached only after the rows are filled, so loading itself doesn't
            // mark the grid dirty.
            AvailabilityTechnicList.CollectionChanged += AvailabilityTechnicListOnCollectionChanged;
            NotifyPropertyChanged("AvailabilityTechnicList");
            // A fresh load reflects the store, so any pending deletions from earlier edits are
            // dropped.
            deletedKpos = new List<AvailabilityTechnic>();
            UpdateSelectedItem();
        }

        private void AvailabilityTechnicListOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            var grid = sender as ObservableCollection<AvailabilityTechnicModel>;
            if (grid == null)
                return;
            // Adds and removes always count as edits. For any other action, such as replace, move
            // or reset, dirtiness comes from the tracker states of all rows; this handler never
            // clears IsDirty, only Save does.
            if (args.Action == NotifyCollectionChangedAction.Add || args.Action == NotifyCollectionChangedAction.Remove)
                IsDirty = true;
            else
            {
                foreach (var item in grid)
                {
                    if (item.AvailabilityTechnic.ChangeTracker.State != Data.Galretia.Model.Old.ObjectState.Unchanged)
                    {
                        IsDirty = true;
                    }
                }
                NotifyPropertyChanged("AvailabilityTechnicList");
            }
        }

        public bool Save()
        {
            try
            {
                var list = new List<object>();
                foreach (var availabilityTechnicModel in AvailabilityTechnicList)
                {
                    // Only rows whose tracker state isn't Unchanged are sent; with five rows of
                    // which one is Added and one Modified, two copies are saved.
                    if (availabilityTechnicModel.AvailabilityTechnic.ChangeTracker.State != Data.Galretia.Model.Old.ObjectState.Unchanged)
                    {
                        AvailabilityTechnic availabilityTechnicObj = CreateNewAvailabilityTechnicObj(availabilityTechnicModel.AvailabilityTechnic);
                        list.Add(availabilityTechnicObj);
                    }
                }
                foreach (var item in deletedKpos)
                {
                    // Marking the pending entity deleted before copying gives the copy a Deleted
                    // tracker state. If the save fails, the entity stays in deletedKpos, so a
                    // later Save sends it again.
                    item.MarkAsDeleted();
                    var av = CreateNewAvailabilityTechnicObj(item);
                    if (!list.Contains(av))
                    {
                        list.Add(av);
                    }
                }

                // Each object is validated and then saved in turn; an exception stops the loop and
                // becomes ErrorMessage below, Save returns false and the dirty flag stays set.
                foreach (var item in list)
                {
                    context.ValidateObject(item);
                    context.SaveObject(item);
                }
                // Only copies were saved, so the grid rows are marked stored here.
                foreach (var availabilityTechnicModel in AvailabilityTechnicList)
                    availabilityTechnicModel.AvailabilityTechnic.AcceptChanges();

                IsDirty = false;
                deletedKpos.Clear();
                // Tells the monitor's subscribers that records of this type were saved.
                RC.Get<IEntityMonitor>().Notify<AvailabilityTechnic>();
                return true;
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                ErrorMessage = "При сохранении информациии о готовности средств пожаротушения произошла ошибка. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
            return false;
        }

        /// <summary>
        /// Builds a detached copy holding only the key, the two foreign keys and Count, without
        /// navigation properties, plus the original's tracker state. Tracking is switched on only
        /// while State is assigned and is left off on the returned copy.
        /// </summary>
        private AvailabilityTechnic CreateNewAvailabilityTechnicObj(AvailabilityTechnic availabilityTechnicOld)
        {
            var availabilityTechnic = new AvailabilityTechnic();
            availabilityTechnic.AvailabilityTechnicId = availabilityTechnicOld.AvailabilityTechnicId;
            availabilityTechnic.AvailabilityResourcesId = availabilityTechnicOld.AvailabilityResourcesId;
            availabilityTechnic.TechnicTypeId = availabilityTechnicOld.TechnicTypeId;
            availabilityTechnic.FireFightingFormationId = availabilityTechnicOld.FireFightingFormationId;
            availabilityTechnic.Count = availabilityTechnicOld.Count;
            availabilityTechnic.ChangeTracker.ChangeTrackingEnabled = true;
            availabilityTechnic.ChangeTracker.State = availabilityTechnicOld.ChangeTracker.State;
            availabilityTechnic.ChangeTracker.ChangeTrackingEnabled = false;
            return availabilityTechnic;
        }

        #endregion

        #region Actions

        protected override void AddInternal()
        {
            try
            {
                // Unlike EditInternal, which passes the selected row, the card gets no model here;
                // this view model goes along as the second argument.
                var availabilityTechnicCardViewModel = new AvailabilityTechnicCardViewModel(null, this);
                var av = new AvailabilityTechnicCard();
                av.DataContext = availabilityTechnicCardViewModel;
                CardContainerContent = av;
                // The card shows only once its container becomes visible.
                CardContainerContentVisibility = Visibility.Visible;
                RaisePropertyChanged("CardContainerContentVisibility");
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                ErrorMessage = "При добавлении информациии о готовности средств пожаротушения произошла ошибка. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        protected override void EditInternal()
        {
            try
            {
                var availabilityTechnicCardViewModel = new AvailabilityTechnicCardViewModel(SelectedAvailabilityTechnic, this);
                var av = new AvailabilityTechnicCard();
                av.DataContext = availabilityTechnicCardViewModel;
                CardContainerContent = av;
                CardContainerContentVisibility = Visibility.Visible;
                RaisePropertyChanged("CardContainerContentVisibility");
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                ErrorMessage = "При редактировании информациии о готовности средств пожаротушения произошла ошибка. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        protected override void DeleteInternal()
        {
            try
            {
                // A multi-selection takes precedence; the single SelectedAvailabilityTechnic path
                // runs only when SelectedItems is null or empty.
                if (SelectedItems != null && SelectedItems.Count > 0)
                {
                    var deletedItems = new List<AvailabilityTechnicModel>();
                    foreach (var item in SelectedItems)
                    {
                        var selKpo = item as AvailabilityTechnicModel;
                        if (!deletedKpos.Any(x => x.AvailabilityTechnicId == selKpo.AvailabilityTechnic.AvailabilityTechnicId))
                        {
                            // Added rows never reached the store, so they are only dropped from
                            // the grid; the id check above keeps the pending list free of
                            // duplicates.
                            if (selKpo.AvailabilityTechnic.ChangeTracker.State != Data.Galretia.Model.Old.ObjectState.Added)
                            {
                                deletedKpos.Add(selKpo.AvailabilityTechnic);
                            }
                        }
                        // Rows are matched by id and gathered first, then removed after the loop
                        // over SelectedItems; the Contains check stops the same row being gathered
                        // twice.
                        var itemForDelete = AvailabilityTechnicList.FirstOrDefault(d => d.AvailabilityTechnic.AvailabilityTechnicId == selKpo.AvailabilityTechnic.AvailabilityTechnicId);
                        if (itemForDelete != null && !deletedItems.Contains(itemForDelete))
                        {
                            deletedItems.Add(itemForDelete);
                        }
                    }
                    if (deletedItems.Any())
                        foreach (var item in deletedItems)
                        {
                            // Each Remove raises a Remove change, which sets IsDirty through the
                            // collection handler.
                            AvailabilityTechnicList.Remove(item);
                        }
                }
                else
                {
                    if (SelectedAvailabilityTechnic == null)
                        return;
                    // Same rule as the multi-select path: skip ids already pending and never queue
                    // rows in the Added state.
                    if (!deletedKpos.Any(x => x.AvailabilityTechnicId == SelectedAvailabilityTechnic.AvailabilityTechnic.AvailabilityTechnicId))
                    {
                        if (SelectedAvailabilityTechnic.AvailabilityTechnic.ChangeTracker.State != Data.Galretia.Model.Old.ObjectState.Added)
                        {
                            deletedKpos.Add(SelectedAvailabilityTechnic.AvailabilityTechnic);
                        }
                    }
                    var itemToDelete = AvailabilityTechnicList.FirstOrDefault(d => d.AvailabilityTechnic.AvailabilityTechnicId == SelectedAvailabilityTechnic.AvailabilityTechnic.AvailabilityTechnicId);
                    if (itemToDelete != null)
                    {
                        AvailabilityTechnicList.Remove(itemToDelete);
                    }
                }
                // Moves the selection to the first remaining row; if the grid is now empty, the
                // selection is left as it was.
                UpdateSelectedItem();
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                ErrorMessage = "При удалении информациии о готовности средств пожаротушения произошла ошибка. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        public void Subscribe()
        {
            var monitor = RC.Get<IEntityMonitor>();
            // With no monitor registered, subscription is skipped silently and Notify is never
            // called.
            if (monitor == null)
                return;
            monitor.Subscribe(this);
        }

        public void Unsubscribe()
        {
            var monitor = RC.Get<IEntityMonitor>();
            if (monitor == null)
                return;
            monitor.Unsubscribe(this);
        }

        protected override bool EditCanExecute()
        {
            // Editing needs one current row, while DeleteCanExecute also accepts a
            // multi-selection.
            return SelectedAvailabilityTechnic != null;
        }

        protected override bool DeleteCanExecute()
        {
            return SelectedAvailabilityTechnic != null || (SelectedItems != null && SelectedItems.Count > 0);
        }

        #endregion

        #region Public properties

        public ObservableCollection<AvailabilityTechnicModel> AvailabilityTechnicList
        {
            get
            {
                return availabilityTechnicList;
            }
            set
            {
                // Assigning the same collection instance is ignored and raises nothing.
                if (availabilityTechnicList == value)
                    return;
                availabilityTechnicList = value;
                NotifyPropertyChanged("AvailabilityTechnicList");
            }
        }

        public AvailabilityTechnicModel SelectedAvailabilityTechnic
        {
            get { return selectedAvailabilityTechnic; }
            set
            {
                selectedAvailabilityTechnic = value;
                NotifyPropertyChanged("SelectedAvailabilityTechnic");
            }
        }

        public UIElement CardContainerContent
        {
            get { return cardContainerContent; }
            set
            {
                cardContainerContent = value;
                RaisePropertyChanged("CardContainerContent");
            }
        }

        /// <summary>
        /// Видимость контейнера со встроенной карточкой (CardContainerContent)
        /// </summary>
        public Visibility CardContainerContentVisibility
        {
            get { return cardContainerContentVisibility; }
            set
            {
                cardContainerContentVisibility = value;
                RaisePropertyChanged("CardContainerContentVisibility");
            }
        }

        /// <summary>
        /// Были изменения в таблице или нет.
        /// </summary>
        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                // The change notification is raised only when the value actually flips.
                if (isDirty != value)
                {
                    isDirty = value;
                    NotifyPropertyChanged("IsDirty");
                }
            }
        }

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

        #endregion

        #region Notification implementation

        /// <summary>
        /// Этот метод вызывается, когда возникает событие изменения записи о готовности техники.
        /// </summary>
        /// <param name="monitorEvent">Событие.</param>
        /// <param name="entities">Записи о готовности техники.</param>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AvailabilityTechnic> entities)
        {
            // A null or empty batch is ignored.
            if (entities == null || entities.Count == 0)
                return;
            foreach (var entity in entities)
            {
                // Only records of the currently loaded resources id affect the grid.
                if (entity.AvailabilityResourcesId == AvailabilityResourcesId)
                {
                    UpdateAvailabilityTechnic(monitorEvent, entity);
                }
            }
        }

        private void UpdateAvailabilityTechnic(EntityMonitorEvent monitorEvent, AvailabilityTechnic Kpo)
        {
            switch (monitorEvent)
            {
                case EntityMonitorEvent.Inserted:
                    // An inserted record not already in the grid is appended as a new row. The
                    // list's CollectionChanged handler then marks the grid dirty.
                    if (AvailabilityTechnicList.Any(x => x.AvailabilityTechnic.AvailabilityTechnicId == Kpo.AvailabilityTechnicId))
                        return;
                    AvailabilityTechnicList.Add(new AvailabilityTechnicModel(Kpo));
                    break;
                case EntityMonitorEvent.Updated:
                    // An updated record replaces its row: the old model is removed and a new one
                    // appended at the end, so the row leaves its SrCode position, and an unknown
                    // id simply adds a row. Events other than Inserted and Updated change nothing.
                    var existEntity = AvailabilityTechnicList.FirstOrDefault(x => x.AvailabilityTechnic.AvailabilityTechnicId == Kpo.AvailabilityTechnicId);
                    if (monitorEvent == EntityMonitorEvent.Inserted && existEntity != null)
                        return;
                    if (existEntity != null)
                        AvailabilityTechnicList.Remove(existEntity);
                    AvailabilityTechnicList.Add(new AvailabilityTechnicModel(Kpo));
                    break;
            }
        }
        #endregion

        #region private method

        private void UpdateSelectedItem()
        {
            // A null or empty list leaves the selection untouched.
            if (AvailabilityTechnicList!= null && AvailabilityTechnicList.Count > 0)
                SelectedAvailabilityTechnic = AvailabilityTechnicList.FirstOrDefault();
        }

        #endregion

        private void NotifyPropertyChanged(String propertyName)
        {
            // Forwards to the base RaisePropertyChanged so both names raise the same notification.
            RaisePropertyChanged(propertyName);
        }
    }
}
