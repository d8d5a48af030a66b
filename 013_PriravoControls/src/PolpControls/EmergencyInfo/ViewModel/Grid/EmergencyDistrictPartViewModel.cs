/*
 * Lists, edits and saves the districts linked to one emergency record, for display in a grid.
 * LoadData takes the record's Guid and hooks the matching open editor part to the "districtAdded"
 * event. It then loads the districts and wraps each in a model whose collection handler marks the
 * view model dirty and dispatches that event on every add or remove. Stored rows removed by the
 * user wait in a separate list until Save, which validates, saves detached copies of changed and
 * deleted rows, then accepts changes on the grid rows. Once Subscribe has been called,
 * entity-monitor events for the same record add or re-append rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Priravo.Client.ViewModel;
using Priravo.Controls.PolpControls.EmergencyInfo.Card;
using Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Card;
using Data.Galretia.Model.Old;

using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.PolpControls.EmergencyInfo.ViewModel.Grid
{
    /// <summary>
    /// Implements IEntityMonitorSubscriber so that Notify receives EmergencyDistrict events from
    /// the entity monitor between calls to Subscribe and Unsubscribe.
    /// </summary>
    public class EmergencyDistrictPartViewModel : XceedGridViewModelBase<YasenOldEntities>,
        IEntityMonitorSubscriber<EmergencyDistrict>
    {
        /// <summary>
        /// Obtained once for YasenOldEntities and shared by loading, validation and saving.
        /// </summary>
        private readonly IClientContext context;
        private string caption;
        private ObservableCollection<EmergencyDistrictModel> emergencyDistrictList = new ObservableCollection<EmergencyDistrictModel>();
        private EmergencyDistrictModel selectedEmergencyDistrict;
        /// <summary>
        /// Set only by LoadData; Notify filters incoming districts by it and ValidateEmergencyInfo
        /// looks up the parent record with it.
        /// </summary>
        public Guid? emergencyInfoId;
        private UIElement cardContainerContent;
        private Visibility cardContainerContentVisibility;
        private bool isDirty;
        private int selectedIndex;
        /// <summary>
        /// Holds removed rows that already exist in the store; rows still in Added state are never
        /// put here. It is replaced in LoadData and cleared after a successful Save.
        /// </summary>
        private List<EmergencyDistrict> deletedDistricts = new List<EmergencyDistrict>();
        private string errorMessage = "";
        /// <summary>
        /// May be null, so each use is guarded.
        /// </summary>
        private IEventDispatcher eventDispatcher;

        public EmergencyDistrictPartViewModel()
        {
            this.context = RC.GetContext<YasenOldEntities>();
            eventDispatcher = Torsalin.ReferenceCollector.RC.Get<IEventDispatcher>();
        }

        /// <summary>
        /// Walks every UI page, keeps editor pages whose primary dod name is "EmergencyInfo", takes
        /// their primary parts and picks the EmergencyInfoPart whose primary data equals the given
        /// Guid.
        /// </summary>
        private void SubscribeOnDistrictAdded(Guid? emergencyInfoId)
        {
            var page = RC.Get<IUIPageManager>().GetAllPages()
                .Where(p => p.PageContent != null).Select(s => s.PageContent as IEditorPageExternal)
                .Where(x => x != null && x.GetPrimaryDodName() == "EmergencyInfo")
                .SelectMany(s => s.GetParts()
                    .Where(x => x.Part.PartDefinition.IsPrimary))
                .Select(x => x.Part as EmergencyInfoPart)
                .FirstOrDefault(s => (Guid)s.GetPrimaryData() == emergencyInfoId.GetValueOrDefault());

            if (page != null && eventDispatcher != null)
            {
                // The part's return model is cast to IEventSubscriber and receives the whole
                // district list each time the collection handler dispatches "districtAdded".
                eventDispatcher.Subscribe("districtAdded", (IEventSubscriber)page.ReturnModel());
            }
        }

        public void LoadData(object data)
        {
            // Only a boxed Guid passes this conversion; any other type yields null and the
            // ArgumentException below.
            emergencyInfoId = data as Guid?;
            if (emergencyInfoId == null)
                throw new ArgumentException(string.Format(
                    "В карточку должен передаваться тип Guid, а передан {0}.",
                    data.GetType()), "data");

            SubscribeOnDistrictAdded(emergencyInfoId);

            var list = this.context
                .GetList<EmergencyDistrict>(q => q
                    .Include("RNK")
                    .Where(x => x.EmergencyInfoId == emergencyInfoId));

            // Rows are added to a fresh collection before the handler is attached, so loading
            // neither marks the view model dirty nor dispatches "districtAdded".
            EmergencyDistrictList = new ObservableCollection<EmergencyDistrictModel>();
            foreach (EmergencyDistrict district in list)
            {
                EmergencyDistrictList.Add(new EmergencyDistrictModel(district));
            }

            EmergencyDistrictList.CollectionChanged += EmergencyDistrictListOnCollectionChanged;

            // Raised again because the setter already notified while the new collection was still
            // empty.
            NotifyPropertyChanged(nameof(EmergencyDistrictList));

            // Pending deletions from any earlier load are dropped.
            deletedDistricts = new List<EmergencyDistrict>();

            UpdateSelectedItem();
        }

        /// <summary>
        /// Add and Remove always set IsDirty and dispatch the event. Any other action (Replace,
        /// Move, Reset) instead scans the rows and sets IsDirty if any entity is not Unchanged.
        /// This handler never sets IsDirty back to false.
        /// </summary>
        private void EmergencyDistrictListOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            ObservableCollection<EmergencyDistrictModel> collection =
                sender as ObservableCollection<EmergencyDistrictModel>;

            if (collection == null)
            {
                return;
            }

            if ((args.Action == NotifyCollectionChangedAction.Add) ||
                (args.Action == NotifyCollectionChangedAction.Remove))
            {
                IsDirty = true;

                if (eventDispatcher != null)
                {
                    eventDispatcher.DispatchEvent("districtAdded", EmergencyDistrictList as ObservableCollection<EmergencyDistrictModel>);
                }

                return;
            }

            foreach (var district in collection)
            {
                if (district.EmergencyDistrict.ChangeTracker.State != ObjectState.Unchanged)
                {
                    IsDirty = true;
                }
            }

            NotifyPropertyChanged(nameof(EmergencyDistrictList));
        }

        /// <summary>
        /// Returns true after saving and resetting state. It returns false with ErrorMessage set
        /// when validation fails or an exception is thrown; in that case IsDirty and
        /// deletedDistricts keep their values.
        /// </summary>
        public bool Save()
        {
            try
            {
                if (!ValidateEmergencyInfo())
                {
                    return false;
                }

                
                List<object> districtList = new List<object>();

                foreach (EmergencyDistrictModel district in EmergencyDistrictList)
                {
                    // Added, Modified or otherwise touched rows are saved as detached copies that
                    // keep the row's tracker state.
                    if (district.EmergencyDistrict.ChangeTracker.State != ObjectState.Unchanged)
                    {
                        EmergencyDistrict newDistrict = CreateNewEmergencyDistrictObj(district.EmergencyDistrict);
                        districtList.Add(newDistrict);
                    }
                }

                foreach (EmergencyDistrict delDistrict in deletedDistricts)
                {
                    // Marking the original first makes the copy below carry the Deleted state.
                    delDistrict.MarkAsDeleted();

                    EmergencyDistrict newDistrict = CreateNewEmergencyDistrictObj(delDistrict);

                    if (!districtList.Contains(newDistrict))
                    {
                        districtList.Add(newDistrict);
                    }
                }

                // Each copy is validated before it is saved; an exception stops the loop and skips
                // the clean-up below.
                foreach (object obj in districtList)
                {
                    this.context.ValidateObject(obj);
                    this.context.SaveObject(obj);
                }
                // Only copies were saved, so the grid rows are marked stored here.
                foreach (EmergencyDistrictModel district in EmergencyDistrictList)
                    district.EmergencyDistrict.AcceptChanges();

                IsDirty = false;
                deletedDistricts.Clear();

                RC.Get<IEntityMonitor>().Notify<EmergencyDistrict>();

                return true;
            } catch (UIException e)
            {
                ErrorMessage = e.UIMessage;
            } catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ErrorMessage = "При сохранении информации о раойнах режима ЧС произошла ошибка. Подробности в логе.";
            }

            return false;
        }

        /// <summary>
        /// Copies only the three id fields, not navigation data such as RNK. Tracking is switched
        /// on just long enough to set State from the original, so the context sees the copy as
        /// added, modified or deleted like its source.
        /// </summary>
        private EmergencyDistrict CreateNewEmergencyDistrictObj(EmergencyDistrict emergencyDistrictOld)
        {
            EmergencyDistrict district = new EmergencyDistrict();

            district.EmergencyDistrictId = emergencyDistrictOld.EmergencyDistrictId;
            district.EmergencyInfoId = emergencyDistrictOld.EmergencyInfoId;
            district.MunicipalDistrictId = emergencyDistrictOld.MunicipalDistrictId;

            district.ChangeTracker.ChangeTrackingEnabled = true;
            district.ChangeTracker.State = emergencyDistrictOld.ChangeTracker.State;
            district.ChangeTracker.ChangeTrackingEnabled = false;

            return district;
        }

        /// <summary>
        /// Opens an empty card: the card view model gets no row, and this grid model as its second
        /// argument.
        /// </summary>
        protected override void AddInternal()
        {
            try
            {
                EmergencyDistrictCardViewModel cardModel = new EmergencyDistrictCardViewModel(null, this);

                CardContainerContent = new EmergencyDistrictCard()
                {
                    DataContext = cardModel
                };
                CardContainerContentVisibility = Visibility.Visible;
                // Raised a second time; the setter above has already notified.
                RaisePropertyChanged(nameof(CardContainerContentVisibility));
            } catch (UIException e)
            {
                ErrorMessage = e.UIMessage;
            } catch (Exception ex)
            {
                ErrorMessage = "При добавлении района режима ЧС произошла ошибка. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Opens the card for the selected row; EditCanExecute keeps this from running without one.
        /// </summary>
        protected override void EditInternal()
        {
            try
            {
                EmergencyDistrictCardViewModel cardModel = new EmergencyDistrictCardViewModel(SelectedEmergencyDistrict,
                    this);

                CardContainerContent = new EmergencyDistrictCard()
                {
                    DataContext = cardModel
                };
                CardContainerContentVisibility = Visibility.Visible;
                RaisePropertyChanged(nameof(CardContainerContentVisibility));
            } catch (UIException e)
            {
                ErrorMessage = e.UIMessage;
            } catch (Exception ex)
            {
                ErrorMessage = "При редактировании района режима ЧС произошла ошибка. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// A multi-row selection takes precedence over the single SelectedEmergencyDistrict.
        /// </summary>
        protected override void DeleteInternal()
        {
            try
            {
                if ((SelectedItems != null) && (SelectedItems.Count > 0))
                {
                    EmergencyDistrictModel tmp;
                    List<EmergencyDistrictModel> delList = new List<EmergencyDistrictModel>();

                    foreach (var item in SelectedItems)
                    {
                        var selDistrict = item as EmergencyDistrictModel;

                        // A row already queued, matched by EmergencyDistrictId, is not queued
                        // twice. A row never stored (Added) is not queued at all. For example,
                        // deleting a stored row A and a new row B queues only A, while both leave
                        // the grid, so B is never sent to the store.
                        if (!deletedDistricts.Any(x => x.EmergencyDistrictId == selDistrict.EmergencyDistrict.EmergencyDistrictId) && (selDistrict.EmergencyDistrict.ChangeTracker.State != ObjectState.Added) )
                        {
                            deletedDistricts.Add(selDistrict.EmergencyDistrict);
                        }

                        // The grid row is looked up by MunicipalDistrictId and the first match is
                        // removed.
                        tmp = EmergencyDistrictList.FirstOrDefault(d => d.EmergencyDistrict.MunicipalDistrictId == selDistrict.EmergencyDistrict.MunicipalDistrictId);

                        if (tmp != null && !delList.Contains(tmp))
                        {
                            delList.Add(tmp);
                        }
                    }

                    // Rows are collected first, each at most once, and removed afterwards. Each
                    // removal fires the collection handler, so IsDirty becomes true and
                    // "districtAdded" is dispatched per row.
                    if (delList.Any())
                    {
                        foreach (var district in delList)
                        {
                            EmergencyDistrictList.Remove(district);
                        }
                    }
                } else
                {
                    if (SelectedEmergencyDistrict == null)
                    {
                        return;
                    }

                    if (!deletedDistricts.Any(x => x.EmergencyDistrictId == SelectedEmergencyDistrict.EmergencyDistrict.EmergencyDistrictId) && (SelectedEmergencyDistrict.EmergencyDistrict.ChangeTracker.State != ObjectState.Added) )
                    {
                        deletedDistricts.Add(SelectedEmergencyDistrict.EmergencyDistrict);
                    }

                    var delDistrict = EmergencyDistrictList.FirstOrDefault(d => d.EmergencyDistrict.MunicipalDistrictId == SelectedEmergencyDistrict.EmergencyDistrict.MunicipalDistrictId);

                    if (delDistrict != null)
                    {
                        EmergencyDistrictList.Remove(delDistrict);
                    }
                }

                RaisePropertyChanged(nameof(EmergencyDistrictList));

                // Moves the selection to the first remaining row, if any.
                UpdateSelectedItem();
            } catch (UIException e)
            {
                ErrorMessage = e.UIMessage;
            } catch (Exception ex)
            {
                ErrorMessage = "При удалении района режима ЧС произошла ошибка. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Registers this instance for EmergencyDistrict events; does nothing if no entity monitor
        /// is available.
        /// </summary>
        public void Subscribe()
        {
            IEntityMonitor entityMonitor = Torsalin.ReferenceCollector.RC.Get<IEntityMonitor>();

            if (entityMonitor == null)
            {
                return;
            }

            entityMonitor.Subscribe<EmergencyDistrict>(this);
        }

        /// <summary>
        /// Counterpart of Subscribe, with the same guard.
        /// </summary>
        public void Unsubscribe()
        {
            IEntityMonitor entityMonitor = Torsalin.ReferenceCollector.RC.Get<IEntityMonitor>();

            if (entityMonitor == null)
            {
                return;
            }

            entityMonitor.Unsubscribe<EmergencyDistrict>(this);
        }

        /// <summary>
        /// Editing needs a single selected row.
        /// </summary>
        protected override bool EditCanExecute()
        {
            return SelectedEmergencyDistrict != null;
        }

        /// <summary>
        /// Deleting is allowed for either a single row or a multi-row selection, matching the two
        /// branches of DeleteInternal.
        /// </summary>
        protected override bool DeleteCanExecute()
        {
            return (SelectedEmergencyDistrict != null) ||
                   (this.SelectedItems != null && this.SelectedItems.Count > 0);
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Only stored and raised here; no other member of this class reads it.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    RaisePropertyChanged(nameof(SelectedIndex));
                }
            }
        }

        /// <summary>
        /// Assigning a new collection here does not attach the CollectionChanged handler; only
        /// LoadData attaches it.
        /// </summary>
        public ObservableCollection<EmergencyDistrictModel> EmergencyDistrictList
        {
            get { return this.emergencyDistrictList; }
            set
            {
                if (this.emergencyDistrictList == value)
                {
                    return;
                }

                this.emergencyDistrictList = value;
                NotifyPropertyChanged(nameof(EmergencyDistrictList));
            }
        }

        /// <summary>
        /// Raises a change even when the same row is assigned again.
        /// </summary>
        public EmergencyDistrictModel SelectedEmergencyDistrict
        {
            get { return this.selectedEmergencyDistrict; }
            set
            {
                this.selectedEmergencyDistrict = value;
                NotifyPropertyChanged(nameof(SelectedEmergencyDistrict));
            }
        }

        public UIElement CardContainerContent
        {
            get { return this.cardContainerContent; }
            set
            {
                this.cardContainerContent = value;
                RaisePropertyChanged(nameof(CardContainerContent));
            }
        }

        public Visibility CardContainerContentVisibility
        {
            get { return cardContainerContentVisibility; }
            set
            {
                cardContainerContentVisibility = value;
                RaisePropertyChanged(nameof(CardContainerContentVisibility));
            }
        }

        /// <summary>
        /// Raised only when the value actually changes.
        /// </summary>
        public bool IsDirty
        {
            get { return this.isDirty; }
            set
            {
                if (this.isDirty != value)
                {
                    this.isDirty = value;
                    NotifyPropertyChanged(nameof(IsDirty));
                }
            }
        }

        /// <summary>
        /// Starts empty and is set by Save and the command handlers. Nothing in this class resets
        /// it after a later success.
        /// </summary>
        public string ErrorMessage
        {
            get { return this.errorMessage; }

            set
            {
                if (this.errorMessage == value)
                {
                    return;
                }

                this.errorMessage = value;
                NotifyPropertyChanged(nameof(ErrorMessage));
            }
        }

        /// <summary>
        /// A null or empty entity collection is ignored; otherwise each district is applied in
        /// turn.
        /// </summary>
        public void Notify(Torsalin.Common.Notification.EntityMonitorEvent monitorEvent, ICollection<EmergencyDistrict> entities)
        {
            if ((entities == null) || (entities.Count == 0))
            {
                return;
            }

            foreach (EmergencyDistrict district in entities)
            {
                this.UpdateEmergencyDistrict(monitorEvent, district);
            }
        }

        private void UpdateEmergencyDistrict(Torsalin.Common.Notification.EntityMonitorEvent monitorEvent, EmergencyDistrict district)
        {
            // Districts of other emergency records are ignored.
            if (district.EmergencyInfoId == this.emergencyInfoId)
            {
                switch (monitorEvent)
                {
                    case EntityMonitorEvent.EntityAdded:
                        EmergencyDistrictList.Add(new EmergencyDistrictModel(district));
                        break;
                    // A change is applied as remove plus append, so the updated row moves to the
                    // end of the grid. Both steps fire the collection handler. The field and the
                    // property refer to the same collection. Monitor events other than EntityAdded
                    // and EntityChanged are ignored.
                    case EntityMonitorEvent.EntityChanged:

                        var tmpDistrict = this.emergencyDistrictList.FirstOrDefault(x => x.EmergencyDistrict.EmergencyDistrictId == district.EmergencyDistrictId);

                        // Изменение работает как Delete + Add
                        if (tmpDistrict != null)
                        {
                            this.emergencyDistrictList.Remove(tmpDistrict);
                        }

                        EmergencyDistrictList.Add(new EmergencyDistrictModel(district));
                        break;
                }
            }
        }

        /// <summary>
        /// Fails when the parent record is flagged as covering the whole territory while the grid
        /// still has rows. For example, IsAllTerritory true with one district row gives false plus
        /// a message; with zero rows it gives true.
        /// </summary>
        private bool ValidateEmergencyInfo()
        {
            global::Data.Galretia.Model.Old.EmergencyInfo emergencyInfo = context.GetList<global::Data.Galretia.Model.Old.EmergencyInfo>()
                .FirstOrDefault(x => x.EmergencyInfoId == this.emergencyInfoId);

            if ((emergencyInfo.IsAllTerritory) &&
                (EmergencyDistrictList.Any()))
            {
                ErrorMessage = "При указанной опции \"На всей территории\" на вкладке \"Районы\" разбиения по районам быть не должно.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Selects the first row when the list has any, and raises the selection change in either
        /// case.
        /// </summary>
        private void UpdateSelectedItem()
        {
            if ((EmergencyDistrictList != null) && (EmergencyDistrictList.Count > 0))
            {
                SelectedEmergencyDistrict = EmergencyDistrictList.FirstOrDefault();
            }

            RaisePropertyChanged(nameof(SelectedEmergencyDistrict));
        }
    }
}
