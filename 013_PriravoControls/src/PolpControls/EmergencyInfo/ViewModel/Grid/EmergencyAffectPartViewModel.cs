/*
 * Manages the EmergencyAffect rows of one emergency info record for an editable grid: LoadData,
 * which must run first, queries the rows by id into an observable list of models and attaches the
 * handler that sets IsDirty. Add and Edit show an EmergencyAffectCard whose view model gets this
 * object as its parent, and Delete moves stored rows into a pending-deletion list. Save validates
 * against the parent EmergencyInfo, deletes pending rows, saves copies of changed rows and accepts
 * changes. Entity monitor notifications for the same id add or replace rows in the list.
 */
namespace Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Grid
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Data.Entity;
    using System.Linq;
    using System.Windows;
    using Priravo.Client.ViewModel;
    using Priravo.Controls.PolpControls.EmergencyInfo.Card;
    using Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Card;
    using Data.Galretia.Model.Old;
    using Microsoft.Windows.Controls;
    using Torsalin.UI.MVVM;
    using Torsalin.ReferenceCollector;
    using Torsalin.Common.Notification;
    using Torsalin.Common.Querying;
    using Torsalin.Exceptions;
    using Torsalin.Interfaces.Logging;
    using Xceed.Wpf.DataGrid;
    using MessageBox = Microsoft.Windows.Controls.MessageBox;

    public class EmergencyAffectPartViewModel : XceedGridViewModelBase<YasenOldEntities>, IEntityMonitorSubscriber<EmergencyAffect>
    {
        #region Поля

        /// <summary>
        /// Context obtained from RC.GetContext, used to read the rows and the parent EmergencyInfo
        /// and to save changes.
        /// </summary>
        private readonly IClientContext context;

        /// <summary>
        /// The initial empty instance has no CollectionChanged handler; only the list built in
        /// LoadData gets the handler that turns additions and removals into IsDirty.
        /// </summary>
        private ObservableCollection<EmergencyAffectModel> emergencyAffectList = new ObservableCollection<EmergencyAffectModel>();

        private string caption;

        /// <summary>
        /// Stored entities the user removed from the list, kept until Save marks them deleted; rows
        /// still in the Added state are never put here.
        /// </summary>
        private List<EmergencyAffect> deletedAffects = new List<EmergencyAffect>();

        private EmergencyAffectModel selectedEmergencyAffect;

        /// <summary>
        /// Set by LoadData and used to query rows, to filter entity monitor notifications and to
        /// find the parent record during validation.
        /// </summary>
        public Guid? emergencyInfoId;

        /// <summary>
        /// Card view shown next to the grid by AddInternal and EditInternal.
        /// </summary>
        private UIElement cardContainerContent;
        private Visibility cardContainerContentVisibility;

        /// <summary>
        /// Set by list additions, removals or tracked edits; in this class it is cleared only by a
        /// successful Save.
        /// </summary>
        private bool isDirty;
        private string errorMessage = "";
        private int selectedIndex;

        #endregion Поля

        #region Конструкторы
        public EmergencyAffectPartViewModel()
        {
            this.context = RC.GetContext<YasenOldEntities>();
        }
        #endregion Конструкторы

        #region Свойства

        public List<EmergencyAffect> DeletedAffects
        {
            get { return this.deletedAffects; }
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

        public ObservableCollection<EmergencyAffectModel> EmergencyAffectList
        {
            get
            {
                return this.emergencyAffectList;
            }
            set
            {
                if (this.emergencyAffectList == value)
                {
                    return;
                }

                this.emergencyAffectList = value;

                this.NotifyPropertyChanged("EmergencyAffectList");
            }
        }

        public EmergencyAffectModel SelectedEmergencyAffect
        {
            get { return this.selectedEmergencyAffect; }
            set
            {
                this.selectedEmergencyAffect = value;
                this.NotifyPropertyChanged("SelectedEmergencyAffect");
            }
        }

        public UIElement CardContainerContent
        {
            get
            {
                return this.cardContainerContent;
            }

            set
            {
                this.cardContainerContent = value;
                this.RaisePropertyChanged("CardContainerContent");
            }
        }

        public Visibility CardContainerContentVisibility
        {
            get
            {
                return this.cardContainerContentVisibility;
            }

            set
            {
                this.cardContainerContentVisibility = value;
                this.RaisePropertyChanged("CardContainerContentVisibility");
            }
        }

        public bool IsDirty
        {
          get { return this.isDirty; }
          set
          {
            if (this.isDirty != value)
            {
              this.isDirty = value;
              this.NotifyPropertyChanged("IsDirty");
            }
          }
    }

        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
              }
      set
      {
                if (this.errorMessage == value)
        {
          return;
        }

                this.errorMessage = value;

                this.NotifyPropertyChanged("ErrorMessage");
      }
    }

        #endregion Свойства

          /// <summary>
          /// Anything that is not a Guid is rejected with an exception. Reloading replaces the
          /// list, discards pending deletions from earlier data and selects the first row if there
          /// is one.
          /// </summary>
          public void LoadData(Object data)
        {
            emergencyInfoId = data as Guid?;
            if (!emergencyInfoId.HasValue)
            {
                throw new ArgumentException(string.Format("В карточку должен передаваться тип Guid, а передан {0}.",
                    data.GetType()), "data");
            }

            IList<EmergencyAffect> emergencyAffectsList = context.GetList<EmergencyAffect>(q => q
                                                          .Include("RNK")
                                                          .Where(x => x.EmergencyInfoId == emergencyInfoId));

            this.emergencyAffectList = new ObservableCollection<EmergencyAffectModel>();

            foreach (var emergencyAffect in emergencyAffectsList)
            {
                this.emergencyAffectList.Add(new EmergencyAffectModel(emergencyAffect));
            }

            // Attached only after the rows are added, so loading does not set IsDirty.
            this.emergencyAffectList.CollectionChanged += this.EmergencyAffectListOnCollectionChanged;

            // The field was assigned directly, bypassing the setter, so the binding is notified
            // here.
            this.NotifyPropertyChanged("EmergencyAffectList");

            this.deletedAffects = new List<EmergencyAffect>();
            this.UpdateSelctedItem();
        }

        /// <summary>
        /// Additions and removals always mark the list dirty; for other actions, such as Replace or
        /// Reset, it is marked dirty only if some row's entity is no longer Unchanged. Example: a
        /// Reset with every row Unchanged leaves IsDirty as it was. This handler never clears
        /// IsDirty.
        /// </summary>
        void EmergencyAffectListOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            var collection = sender as ObservableCollection<EmergencyAffectModel>;
            if (collection == null)
            {
                return;
            }
            if (args.Action == NotifyCollectionChangedAction.Add || args.Action == NotifyCollectionChangedAction.Remove)
            {
                this.IsDirty = true;
                this.NotifyPropertyChanged("EmergencyAffectList");
                return;
            }
            foreach (var item in collection)
            {
                if (item.EmergencyAffect.ChangeTracker.State != ObjectState.Unchanged)
                {
                    this.IsDirty = true;
                }
            }

            this.NotifyPropertyChanged("EmergencyAffectList");
        }

        /// <summary>
        /// Returns false with ErrorMessage set when validation fails, and false after showing a
        /// message box when saving throws. Order: validate, collect copies of changed rows, delete
        /// removed rows, save the copies, accept changes on every row, then clear deletions and
        /// notify the entity monitor. If an exception stops it part way, deletedAffects and IsDirty
        /// keep their values although earlier SaveObject calls have already run.
        /// </summary>
        public bool Save()
        {
            try
            {

                if (!this.ValidateEmergencyInfo())
                {
                    return false;
                }

                var objectToSave = new List<object>();

                // Only rows whose tracker state is not Unchanged are written, each as a fresh copy
                // rather than the bound entity.
                foreach (var emergencyAffect in this.EmergencyAffectList)
                {
                        if (emergencyAffect.EmergencyAffect.ChangeTracker.State != ObjectState.Unchanged)
                        {
                          EmergencyAffect affect = this.CreateNewEmergencyAffectObj(emergencyAffect.EmergencyAffect);
                          objectToSave.Add(affect);
                        }
                }

                // Deletions are sent before the changed rows are validated and saved.
                foreach (var emergencyAffect in this.deletedAffects)
                {
                    emergencyAffect.MarkAsDeleted();
                    this.context.SaveObject(emergencyAffect);
                }

                foreach (var eai in objectToSave)
                {
                    this.context.ValidateObject(eai);
                    this.context.SaveObject(eai);
                }

                // Runs only after every save call returned, so a failure leaves the rows' tracker
                // states as they were.
                foreach (var emergencyAffect in this.EmergencyAffectList)
                {
                    emergencyAffect.EmergencyAffect.AcceptChanges();
                }

                this.deletedAffects.Clear();
                // Tells other EmergencyAffect subscribers that the data changed.
                RC.Get<IEntityMonitor>().Notify<EmergencyAffect>();
                this.IsDirty = false;

                return true;
            }
            catch (UIException expUi)
            {
                MessageBox.Show(expUi.UIMessage);
            }
            catch (Exception exc)
            {
                RC.Get<ILog>().Error(exc, true);
                MessageBox.Show("При сохранении информации о раойнах режима ЧС произошла ошибка.");
            }

            return false;
        }

        /// <summary>
        /// Builds a new entity with the given one's id, foreign keys, date, the three counts and
        /// the description, plus its tracker state; navigation references, such as the included
        /// RNK, are not copied. Tracking is switched on only around the State assignment and is
        /// left off on the copy.
        /// </summary>
        private EmergencyAffect CreateNewEmergencyAffectObj(EmergencyAffect emergencyAffectOld)
        {
            var emergencyAffect = new EmergencyAffect();

            emergencyAffect.EmergencyAffectId = emergencyAffectOld.EmergencyAffectId;
            emergencyAffect.EmergencyInfoId = emergencyAffectOld.EmergencyInfoId;
            emergencyAffect.EmergencyAffectDate = emergencyAffectOld.EmergencyAffectDate;
            emergencyAffect.MunicipalDistrictId = emergencyAffectOld.MunicipalDistrictId;
            emergencyAffect.DeadCount = emergencyAffectOld.DeadCount;
            emergencyAffect.InjuredCount = emergencyAffectOld.InjuredCount;
            emergencyAffect.DamagedCount = emergencyAffectOld.DamagedCount;
            emergencyAffect.Description = emergencyAffectOld.Description;

            emergencyAffect.ChangeTracker.ChangeTrackingEnabled = true;
            emergencyAffect.ChangeTracker.State = emergencyAffectOld.ChangeTracker.State;
            emergencyAffect.ChangeTracker.ChangeTrackingEnabled = false;
            return emergencyAffect;
        }

        /// <summary>
        /// Opens an empty card: its view model gets null as the row and this object as the parent,
        /// and the card is shown through CardContainerContent.
        /// </summary>
        protected override void AddInternal()
        {
            try
            {
                var context = new EmergencyAffectCardViewModel(null, this);
                var card = new EmergencyAffectCard();
                card.DataContext = context;

                this.CardContainerContent = card;
                this.CardContainerContentVisibility = System.Windows.Visibility.Visible;
                this.RaisePropertyChanged("CardContainerContentVisibility");
            }

            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("При добавлении режима ЧС произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Works like AddInternal but passes the selected row to the card; EditCanExecute keeps
        /// this from running when no row is selected.
        /// </summary>
        protected override void EditInternal()
        {
            try
            {
                var context = new EmergencyAffectCardViewModel(this.SelectedEmergencyAffect, this);
                var card = new EmergencyAffectCard();
                card.DataContext = context;

                this.CardContainerContent = card;
                this.CardContainerContentVisibility = System.Windows.Visibility.Visible;
                this.RaisePropertyChanged("CardContainerContentVisibility");
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("При редактировании режима ЧС произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Removes the selected rows from the list and records the stored ones in deletedAffects
        /// for Save; with no multi-selection it falls back to SelectedEmergencyAffect. Rows in the
        /// Added state are only dropped from the list. Each removal raises CollectionChanged, which
        /// sets IsDirty. Example: with one loaded row and one newly added row selected,
        /// deletedAffects gains one entity and the list loses two rows.
        /// </summary>
        protected override void DeleteInternal()
        {
            try
            {
              if (SelectedItems != null && SelectedItems.Count > 0)
              {
                var itemsToDelete = new List<EmergencyAffectModel>();
                foreach (var item in SelectedItems)
                {
                  var selAffect = item as EmergencyAffectModel;
                  // An entity already recorded, matched by EmergencyAffectId, is not added a
                  // second time.
                  if (!this.deletedAffects.Any(x => x.EmergencyAffectId == selAffect.EmergencyAffect.EmergencyAffectId)
                  && selAffect.EmergencyAffect.ChangeTracker.State != ObjectState.Added)
                  {
                    deletedAffects.Add(selAffect.EmergencyAffect);
                  }
                        
                  // Rows are matched by id and gathered during the loop, then removed after it, so
                  // the list is not changed while SelectedItems is enumerated.
                  var foundEmAffect = EmergencyAffectList.FirstOrDefault(d => d.EmergencyAffect.EmergencyAffectId == selAffect.EmergencyAffect.EmergencyAffectId);
                  if (foundEmAffect != null && !itemsToDelete.Contains(foundEmAffect))
                  {
                    itemsToDelete.Add(foundEmAffect);
                  }

                }

                if (itemsToDelete.Any())
                {
                  foreach (var item in itemsToDelete)
                  {
                    EmergencyAffectList.Remove(item);
                  }
                }
              }
              else
              {
                if (this.SelectedEmergencyAffect == null)
                {
                  return;
                }
                if (!this.deletedAffects.Any(x => x.EmergencyAffectId == this.SelectedEmergencyAffect.EmergencyAffect.EmergencyAffectId) && this.SelectedEmergencyAffect.EmergencyAffect.ChangeTracker.State != ObjectState.Added)
                {
                  deletedAffects.Add(SelectedEmergencyAffect.EmergencyAffect);
                }
                var foundAffect = EmergencyAffectList.FirstOrDefault(d => d.EmergencyAffect.EmergencyAffectId == SelectedEmergencyAffect.EmergencyAffect.EmergencyAffectId);
                if (foundAffect != null)
                {
                  EmergencyAffectList.Remove(foundAffect);
                }

              }

              // Moves the selection to the first remaining row; if the list is now empty, the
              // previous selection stays.
              this.UpdateSelctedItem();
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("При удалении района режима ЧС произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// A non-empty selection from the grid is stored as it is. An empty or non-list argument
        /// falls back to a one-item selection holding the first row, and SelectedItems is left
        /// unchanged when the list is empty.
        /// </summary>
        protected override void DataGridSelectionChanged(object obj)
        {
          var selectedItems = obj as System.Collections.IList;
          if (selectedItems != null && selectedItems.Count>0)
          {
            SelectedItems = selectedItems;
            return;            
          }

          //если таблица обновляется, делаем выбранный элемент первым в списке
          if (EmergencyAffectList != null && EmergencyAffectList.Count > 0)
          {
            SelectedItems = new List<EmergencyAffectModel>() { EmergencyAffectList.FirstOrDefault() };
          }
        }

        #region IEntityMonitorSubscriber<EmergencyAffect> Members

        /// <summary>
        /// Registers with the entity monitor so that Notify receives EmergencyAffect changes; does
        /// nothing when RC.Get returns no monitor.
        /// </summary>
        public void Subscribe()
        {
            var monitor = RC.Get<IEntityMonitor>();
            if (monitor == null)
            {
                return;
            }

            monitor.Subscribe<EmergencyAffect>(this);
        }

        /// <summary>
        /// Mirrors Subscribe and is likewise skipped when no monitor is returned.
        /// </summary>
        public void Unsubscribe()
        {
            var monitor = RC.Get<IEntityMonitor>();
            if (monitor == null)
            {
                return;
            }

            monitor.Unsubscribe<EmergencyAffect>(this);
        }

        #endregion

        protected override bool EditCanExecute()
        {
            return this.SelectedEmergencyAffect != null;
        }

        protected override bool DeleteCanExecute()
        {
          // Delete is available with either a current row or a non-empty multi-selection.
          return this.SelectedEmergencyAffect != null || (SelectedItems != null && SelectedItems.Count>0);
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            this.RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Ignores null or empty batches and applies only the entities whose EmergencyInfoId equals
        /// the loaded id.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<EmergencyAffect> entities)
        {
            if (entities == null || entities.Count == 0)
            {
                return;
            }

            foreach (EmergencyAffect affect in entities)
            {
                if (affect.EmergencyInfoId == emergencyInfoId)
                {
                    this.UpdateEmergencyAffect(monitorEvent, affect);
                }
            }
        }

        /// <summary>
        /// Added appends a model unless a row with the same id is already listed. Changed removes
        /// the existing row with that id and appends a new model built from the entity, so the row
        /// moves to the end of the list. Any other event leaves the list untouched. Both paths go
        /// through the observable list, so once LoadData has attached its handler they also set
        /// IsDirty.
        /// </summary>
        private void UpdateEmergencyAffect(EntityMonitorEvent monitorEvent, EmergencyAffect Affect)
        {
            switch (monitorEvent)
            {
                case EntityMonitorEvent.Added:
                    {
                        // Added rows are appended only when no row with the same id is in the list.
                        if (EmergencyAffectList.Any(x => x.EmergencyAffect.EmergencyAffectId == Affect.EmergencyAffectId))
                        {
                            break;
                        }

                        EmergencyAffectList.Add(new EmergencyAffectModel(Affect));
                        break;
                    }
                case EntityMonitorEvent.Changed:
                    {
                        var current =
                            emergencyAffectList.FirstOrDefault(
                                x => x.EmergencyAffect.EmergencyAffectId == Affect.EmergencyAffectId);

                        if (monitorEvent == EntityMonitorEvent.Added && current != null)
                        {
                            return;
                        }

                        if (current != null)
                        {
                            emergencyAffectList.Remove(current);
                        }

                        EmergencyAffectList.Add(new EmergencyAffectModel(Affect));
                        break;
                    }
            }
        }

        /// <summary>
        /// Checks the rows against the parent EmergencyInfo and puts the first broken rule into
        /// ErrorMessage. With IsAllTerritory set, at most one row is allowed and it must have no
        /// district: zero rows pass and one row without a district passes, while two rows, or one
        /// row with a district, fail. Without it, every row must have a district. Each row's date
        /// must lie between BeginDate and EndDate, both ends included.
        /// </summary>
        private bool ValidateEmergencyInfo()
        {
            var emergencyInfo =
                context.GetList<EmergencyInfo>().FirstOrDefault(x => x.EmergencyInfoId == this.emergencyInfoId);
            // If no record has this id, this access throws, and Save reports the error through its
            // general catch.
            if (emergencyInfo.IsAllTerritory)
            {
                if (EmergencyAffectList.Count() > 1 ||
                    (EmergencyAffectList.Count() == 1 &&
                     EmergencyAffectList.FirstOrDefault().EmergencyAffect.MunicipalDistrictId != null))
                {
                    this.ErrorMessage = "При указанной опции \"На всей территории\" на вкладке \"Ущерб\" может быть добавлена только одна запись без указания района.";
                    return false;
                }
            }

            else if (EmergencyAffectList.Any(x => x.EmergencyAffect.MunicipalDistrictId == null))
            {
                this.ErrorMessage = "При отключенной опции \"На всей территории\" на вкладке \"Ущерб\" необходимо указывать район.";
                return false;
            }

            if (EmergencyAffectList.Any(o => o.EmergencyAffect.EmergencyAffectDate < emergencyInfo.BeginDate ||
                                  o.EmergencyAffect.EmergencyAffectDate > emergencyInfo.EndDate))
            {
                this.ErrorMessage = "Дата ущерба не может быть ранее даты начала или позже даты окончания режима пожарной опасности";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the backing field directly and raises the notice itself; SelectedIndex is not
        /// changed.
        /// </summary>
        private void UpdateSelctedItem()
        {
          if (EmergencyAffectList!=null && EmergencyAffectList.Count()>0)
          {
            selectedEmergencyAffect = EmergencyAffectList.FirstOrDefault();
            NotifyPropertyChanged("SelectedEmergencyAffect");
          }
        }

    }
}
