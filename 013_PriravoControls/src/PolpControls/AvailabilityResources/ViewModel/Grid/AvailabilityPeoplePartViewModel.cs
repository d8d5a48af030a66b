/*
 * Backs a grid of people-availability rows for one availability-resources record and keeps edits
 * in memory until Save writes them. LoadData fills AvailabilityPeopleList from the context and
 * hooks its change events, which set IsDirty. Add and Edit open a card whose view model receives
 * this instance, while Delete queues stored rows in deletedAffects and drops them from the list.
 * Save sends detached copies of changed and deleted rows through the context, clears their pending
 * state and notifies the entity monitor. Once Subscribe has run, monitor events for the same
 * resources key insert or replace rows in the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Data.Objects;
using System.Linq;
using System.Windows;
using Priravo.Client.ViewModel;

using Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Card;
using Priravo.Controls.PolpControls.AvailabilityResources.Card;

using Torsalin.Common.Notification;

using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using MessageBox = Microsoft.Windows.Controls.MessageBox;

using Torsalin.Interfaces.Logging;
using Data.Galretia.Model.Old;

namespace Priravo.Controls.PolpControls.AvailabilityResources.ViewModel.Grid
{
    /// <summary>
    /// Implements the entity-monitor subscriber contract for AvailabilityPeople, so Notify below
    /// receives events about saved rows.
    /// </summary>
    public class AvailabilityPeoplePartViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber<AvailabilityPeople>
    {
        #region Fields

        /// <summary>
        /// Data context resolved once in the constructor; every load, validation and save in this
        /// class goes through it.
        /// </summary>
        private readonly IClientContext context;

        private int selectedIndex;
        private string caption;
        private AvailabilityPeopleModel selectedAvailabilityPeople;
        private ObservableCollection<AvailabilityPeopleModel> availabilityPeopleList = new ObservableCollection<AvailabilityPeopleModel>();

        /// <summary>
        /// Key of the parent record. LoadData sets it, and it is used both to filter the query and
        /// to decide which monitor events apply here.
        /// </summary>
        public Guid AvailabilityResourcesId;
        /// <summary>
        /// Original entities of rows that were removed in the grid but already exist in storage.
        /// They are kept until Save marks them deleted; rows still in Added state never enter this
        /// list.
        /// </summary>
        private List<AvailabilityPeople> deletedAffects = new List<AvailabilityPeople>();

        /// <summary>
        /// Card view hosted in this grid's container; AddInternal and EditInternal replace it.
        /// </summary>
        private UIElement cardContainerContent;
        private Visibility cardContainerContentVisibility;

        /// <summary>
        /// Set by list changes and cleared only by a fully successful Save.
        /// </summary>
        private bool isDirty;

        #endregion

        #region Ctor

        public AvailabilityPeoplePartViewModel()
        {
            this.context = RC.GetContext<YasenOldEntities>();
        }

        /// <summary>
        /// Expects a non-empty Guid key for the parent record. Rows are loaded with PeopleType and
        /// FireFightingFormation included, filtered to that key, ordered by PeopleType.TipCode and
        /// each wrapped in a model.
        /// </summary>
        public void LoadData(object data)
        {
            AvailabilityResourcesId = (Guid)data;
            
            // An empty key is rejected before any query runs.
            if (AvailabilityResourcesId == Guid.Empty)
            {
                throw new ArgumentException(String.Format("В карточку должен передаваться тип Guid, а передан {0}.", data.GetType()), "data");
            }

            List<AvailabilityPeople> availabilityPeopleSource = context.GetList<AvailabilityPeople>(q => q.Include("PeopleType").Include("FireFightingFormation").Where(x => x.AvailabilityResourcesId == AvailabilityResourcesId))
                .OrderBy(x => x.PeopleType.TipCode).ToList();
            // A new collection is built and assigned to the field directly, so the property setter
            // is bypassed and the change notification below has to be raised by hand.
            availabilityPeopleList = new ObservableCollection<AvailabilityPeopleModel>();
            foreach (AvailabilityPeople value in availabilityPeopleSource)
            {
                availabilityPeopleList.Add(new AvailabilityPeopleModel(value));
            }
            // The change handler is attached only here, so dirty tracking covers only lists loaded
            // by LoadData.
            availabilityPeopleList.CollectionChanged += AvailabilityPeopleListOnCollectionChanged;
            NotifyPropertyChanged("AvailabilityPeopleList");
            // Pending deletions from the previous load are discarded along with its rows.
            deletedAffects = new List<AvailabilityPeople>();
            UpdateSelectedItem();
        }

        /// <summary>
        /// Sets IsDirty when rows are added or removed. For other actions, such as Reset, it sets
        /// IsDirty when any row's tracker is not Unchanged.
        /// </summary>
        private void AvailabilityPeopleListOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            var list = sender as ObservableCollection<AvailabilityPeopleModel>;
            if (list == null) return;
            // Add and Remove return early, so they do not raise the AvailabilityPeopleList
            // notification again.
            if (args.Action == NotifyCollectionChangedAction.Add || args.Action == NotifyCollectionChangedAction.Remove)
            {
                IsDirty = true;
                return;
            }

            // This scan never clears IsDirty, even when every row is Unchanged; only Save does
            // that.
            foreach (var affect in list)
            {
                if (affect.AvailabilityPeople.ChangeTracker.State != ObjectState.Unchanged)
                {
                    IsDirty = true;
                }
            }
            NotifyPropertyChanged("AvailabilityPeopleList");
        }

        #endregion

        #region Edit

        /// <summary>
        /// Returns true only when every changed or deleted row is validated and saved. On failure
        /// the dirty flag stays set and rows not yet saved stay pending, so Save can be run again.
        /// </summary>
        public bool Save()
        {
            try
            {
                // Collects detached copies instead of the grid's own entities. This local variable
                // hides the property with the same name.
                List<object> availabilityPeopleList = new List<object>();
                foreach (AvailabilityPeopleModel availabilityPeopleObj in AvailabilityPeopleList)
                {
                    // Only rows whose tracker is not Unchanged are sent.
                    if (availabilityPeopleObj.AvailabilityPeople.ChangeTracker.State != ObjectState.Unchanged)
                    {
                        AvailabilityPeople availabilityPeople = CreateNewAvailabilityPeopleObj(availabilityPeopleObj.AvailabilityPeople);
                        availabilityPeopleList.Add(availabilityPeople);
                    }
                }
                foreach (AvailabilityPeople availabilityPeopleForDel in deletedAffects)
                {
                    // The original is marked deleted first, so the copy made next carries the
                    // Deleted state.
                    availabilityPeopleForDel.MarkAsDeleted();
                    AvailabilityPeople availabilityPeople = CreateNewAvailabilityPeopleObj(availabilityPeopleForDel);
                    if (!availabilityPeopleList.Contains(availabilityPeople))
                    {
                        availabilityPeopleList.Add(availabilityPeople);
                    }
                }

                // Each copy is validated and then saved in turn. An exception stops the loop: rows
                // handled before it are already saved and cleared by MarkSaved, and the rest stay
                // pending.
                foreach (var availabilityPeople in availabilityPeopleList)
                {
                    AvailabilityPeople savedCopy = (AvailabilityPeople)availabilityPeople;
                    // Read before the save call, so MarkSaved knows whether to drop a queued
                    // deletion or accept a row's changes.
                    bool wasDeleted = savedCopy.ChangeTracker.State == ObjectState.Deleted;
                    context.ValidateObject(availabilityPeople);
                    context.SaveObject(availabilityPeople);
                    MarkSaved(savedCopy, wasDeleted);
                }

                IsDirty = false;
                deletedAffects.Clear();
                // Tells monitor subscribers that AvailabilityPeople data has changed.
                RC.Get<IEntityMonitor>().Notify<AvailabilityPeople>();
                return true;
            }
            catch (UIException e)
            {
                // A UIException carries a message meant for the user and is shown as is. Other
                // exceptions are logged and replaced by a general message.
                MessageBox.Show(e.UIMessage);
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
                MessageBox.Show("При сохранении информации о готовности сил пожаротушения произошла ошибка.");
            }
            return false;
        }

        /// <summary>
        /// Builds a new entity that holds only the key, the two foreign keys and Count of the given
        /// one, with no navigation properties, and copies its tracker state. Tracking is switched
        /// on only while the state is assigned, so tracking is off on the returned copy.
        /// </summary>
        private AvailabilityPeople CreateNewAvailabilityPeopleObj(AvailabilityPeople availabilityPeopleOld)
        {

            AvailabilityPeople peopleAvailabilityPeople = new AvailabilityPeople();

            peopleAvailabilityPeople.AvailabilityPeopleId = availabilityPeopleOld.AvailabilityPeopleId;
            peopleAvailabilityPeople.AvailabilityResourcesId = availabilityPeopleOld.AvailabilityResourcesId;
            peopleAvailabilityPeople.PeopleTypeId = availabilityPeopleOld.PeopleTypeId;
            peopleAvailabilityPeople.FireFightingFormationId = availabilityPeopleOld.FireFightingFormationId;
            peopleAvailabilityPeople.Count = availabilityPeopleOld.Count;

            peopleAvailabilityPeople.ChangeTracker.ChangeTrackingEnabled = true;
            peopleAvailabilityPeople.ChangeTracker.State = availabilityPeopleOld.ChangeTracker.State;
            peopleAvailabilityPeople.ChangeTracker.ChangeTrackingEnabled = false;

            return peopleAvailabilityPeople;
        }  

        /// <summary>
        /// Clears the pending state of the local row or deletion that matches a saved copy.
        /// </summary>
        private void MarkSaved(AvailabilityPeople saved, bool wasDeleted)
        {
            // A deleted row has already left the grid list, so only its queued entry is removed,
            // matched by key.
            if (wasDeleted)
            {
                deletedAffects.RemoveAll(x => x.AvailabilityPeopleId == saved.AvailabilityPeopleId);
                return;
            }
            AvailabilityPeopleModel model = AvailabilityPeopleList.FirstOrDefault(x => x.AvailabilityPeople.AvailabilityPeopleId == saved.AvailabilityPeopleId);
            // Tracking stays on, so later edits of a row added here mark it modified.
            if (model != null) model.AvailabilityPeople.AcceptChanges();
        }

        #endregion

        #region Add Edit Delete

        /// <summary>
        /// Opens an empty card: the card view model gets no model plus a reference to this grid
        /// view model, and the card is shown in the container.
        /// </summary>
        protected override void AddInternal()
        {
            try
            {
                AvailabilityPeopleCardViewModel availabilityPeopleCardVM = new AvailabilityPeopleCardViewModel(null, this);
                AvailabilityPeopleCard availabilityPeopleCard = new AvailabilityPeopleCard();
                availabilityPeopleCard.DataContext = availabilityPeopleCardVM;
                CardContainerContent = availabilityPeopleCard;
                CardContainerContentVisibility = Visibility.Visible;
                RaisePropertyChanged("CardContainerContentVisibility");
            }
            catch (UIException e)
            {
                RC.Get<ILog>().Error(e, true);
                MessageBox.Show(e.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
                MessageBox.Show("При добавлении информации о готовности сил пожаротушения произошла ошибка. Подробности для программиста в логе.",
                                "Ошибка",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Works like AddInternal, except that the card edits the currently selected row.
        /// </summary>
        protected override void EditInternal()
        {
            try
            {
                AvailabilityPeopleCardViewModel availabilityPeopleCardVM = new AvailabilityPeopleCardViewModel(SelectedAvailabilityPeople, this);
                AvailabilityPeopleCard availabilityPeopleCard = new AvailabilityPeopleCard();
                availabilityPeopleCard.DataContext = availabilityPeopleCardVM;
                CardContainerContent = availabilityPeopleCard;
                CardContainerContentVisibility = Visibility.Visible;
                RaisePropertyChanged("CardContainerContentVisibility");
            }
            catch (UIException e)
            {
                RC.Get<ILog>().Error(e, true);
                MessageBox.Show(e.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
                MessageBox.Show("При редактировании информации о готовности сил пожаротушения произошла ошибка. Подробности для программиста в логе.",
                                "Ошибка",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
            }
        }

        protected override void DeleteInternal()
        {
            try
            {
                // A multi-row selection takes precedence. The single SelectedAvailabilityPeople is
                // used only when SelectedItems is null or empty.
                if (SelectedItems != null && SelectedItems.Count > 0)
                {
                    var availablAffectList = new List<AvailabilityPeopleModel>();

                    foreach (var element in SelectedItems)
                    {
                        var selAffect = element as AvailabilityPeopleModel;
                        // A row is queued for deletion once, by key, and only if it is not in
                        // Added state. An added row was never stored, so removing it from the list
                        // is enough.
                        if (!deletedAffects.Any(x => x.AvailabilityPeopleId == selAffect.AvailabilityPeople.AvailabilityPeopleId)
                            && selAffect.AvailabilityPeople.ChangeTracker.State != ObjectState.Added)
                        {
                            deletedAffects.Add(selAffect.AvailabilityPeople);
                        }

                        // List rows are matched by key and gathered without duplicates; for
                        // example, two selected entries with the same key give one removal.
                        var affect = AvailabilityPeopleList.FirstOrDefault(d => d.AvailabilityPeople.AvailabilityPeopleId == selAffect.AvailabilityPeople.AvailabilityPeopleId);
                        if (affect != null && !availablAffectList.Contains(affect))
                        {
                            availablAffectList.Add(affect);
                        }
                    }

                    if (availablAffectList.Any())
                    {
                        // Rows are removed only after the selection has been walked. Each removal
                        // raises a Remove change, which sets IsDirty.
                        foreach (var avAffect in availablAffectList)
                        {
                            AvailabilityPeopleList.Remove(avAffect);
                        }
                    }
                }
                else if (SelectedAvailabilityPeople != null)
                {
                    if (!deletedAffects.Any(x => x.AvailabilityPeopleId == SelectedAvailabilityPeople.AvailabilityPeople.AvailabilityPeopleId)
                        && SelectedAvailabilityPeople.AvailabilityPeople.ChangeTracker.State != ObjectState.Added)
                    {
                        deletedAffects.Add(SelectedAvailabilityPeople.AvailabilityPeople);
                    }
                    var affect = AvailabilityPeopleList.FirstOrDefault(d => d.AvailabilityPeople.AvailabilityPeopleId == SelectedAvailabilityPeople.AvailabilityPeople.AvailabilityPeopleId);
                    if (affect != null)
                    {
                        AvailabilityPeopleList.Remove(affect);
                    }
                }
                else
                {
                    // With nothing selected, the method returns and leaves the selection as it is.
                    return;
                }

                // Moves the selection to the first remaining row.
                UpdateSelectedItem();
            }
            catch (UIException e)
            {
                RC.Get<ILog>().Error(e, true);
                MessageBox.Show(e.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
                MessageBox.Show("При удалении информации о готовности сил пожаротушения произошла ошибка. Подробности для программиста в логе.",
                                "Ошибка",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
            }
        }

        public void Subscribe()
        {
            // When no monitor is registered, this method and Unsubscribe do nothing.
            IEntityMonitor monitor = RC.Get<IEntityMonitor>();
            if ((monitor == null)) return;
            monitor.Subscribe<AvailabilityPeople>(this);
        }

        public void Unsubscribe()
        {
            IEntityMonitor monitor = RC.Get<IEntityMonitor>();
            if ((monitor == null)) return;
            monitor.Unsubscribe<AvailabilityPeople>(this);
        }

        protected override bool EditCanExecute()
        {
            // Edit needs a single current row, while Delete also accepts a multi-row selection.
            return SelectedAvailabilityPeople != null;
        }

        protected override bool DeleteCanExecute()
        {
            return SelectedAvailabilityPeople != null ||
                   (SelectedItems != null && SelectedItems.Count > 0);
        }

        #endregion

        #region Notify

        private void NotifyPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        #endregion

        #region Props

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    RaisePropertyChanged("SelectedIndex");
                }
            }
        }

        public ObservableCollection<AvailabilityPeopleModel> AvailabilityPeopleList
        {
            get { return availabilityPeopleList; }
            set
            {
                if (availabilityPeopleList == value) return;
                availabilityPeopleList = value;
                NotifyPropertyChanged("AvailabilityPeopleList");
            }
        }

        public AvailabilityPeopleModel SelectedAvailabilityPeople
        {
            get { return selectedAvailabilityPeople; }
            set
            {
                // Raises the change notification on every assignment, even when the value is the
                // same.
                selectedAvailabilityPeople = value;
                NotifyPropertyChanged("SelectedAvailabilityPeople");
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
        public Visibility CardContainerContentVisibility
        {
            get { return cardContainerContentVisibility; }
            set
            {
                cardContainerContentVisibility = value;
                RaisePropertyChanged("CardContainerContentVisibility");
            }
        }

        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                // The notification is raised only when the value actually changes.
                if (isDirty != value)
                {
                    isDirty = value;
                    NotifyPropertyChanged("IsDirty");
                }
            }
        }

        private string errorMessage = "";
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                // The notification is raised only when the text changes.
                if (errorMessage == value) return;
                errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
            }
        } 

        #endregion

        #region IEntityMonitorSubscriber Members

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AvailabilityPeople> entities)
        {
            // Ignores null or empty batches, and any entity whose parent key differs from
            // AvailabilityResourcesId.
            if (entities == null || entities.Count == 0)
            {
                return;
            }
            foreach (var affects in entities)
            {
                if (affects.AvailabilityResourcesId == AvailabilityResourcesId)
                {
                    UpdateAvailabilityPeople(monitorEvent, affects);
                }
            }
        }

        private void UpdateAvailabilityPeople(EntityMonitorEvent monitorEvent, AvailabilityPeople people)
        {
            // List changes made here go through the collection handler, so after LoadData they
            // also set IsDirty. Events other than Insert and Update leave the list unchanged.
            switch (monitorEvent)
            {
                case EntityMonitorEvent.Insert:
                    // Insert appends a row unless one with the same key is already in the list.
                    if (AvailabilityPeopleList.Any(x => x.AvailabilityPeople.AvailabilityPeopleId == people.AvailabilityPeopleId)) break;
                    AvailabilityPeopleList.Add(new AvailabilityPeopleModel(people));
                    break;

                case EntityMonitorEvent.Update:
                    // An existing row with the same key is removed and a fresh model is appended,
                    // so an updated row moves to the end of the list instead of keeping its
                    // TipCode order.
                    AvailabilityPeopleModel availablAffect = AvailabilityPeopleList.FirstOrDefault(x => x.AvailabilityPeople.AvailabilityPeopleId == people.AvailabilityPeopleId);
                    if (monitorEvent == EntityMonitorEvent.Insert && availablAffect != null) return;
                    if (availablAffect != null)
                    {
                        AvailabilityPeopleList.Remove(availablAffect);
                    }
                    AvailabilityPeopleList.Add(new AvailabilityPeopleModel(people));
                    break;
            }
        }

        #endregion

        private void UpdateSelectedItem()
        {
            // On a null or empty list, the previous selection is kept.
            if (AvailabilityPeopleList != null && AvailabilityPeopleList.Count > 0)
            {
                SelectedAvailabilityPeople = AvailabilityPeopleList.FirstOrDefault();
            }
        }
    }
}
