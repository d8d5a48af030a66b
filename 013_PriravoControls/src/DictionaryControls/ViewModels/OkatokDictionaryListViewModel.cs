/*
 * Loads Okatok records for the grid, filters them by name, and opens cards to add, edit or delete
 * a record or to make a route point from one. The constructor calls Subscribe, which reads the
 * branch association, codes and coordinate format. It then starts LoadData on a background task,
 * which fetches Ter and Okatok rows and wraps each Okatok in an OkatokViewModel. okatokList is the
 * master list and filteredOkatokList is the copy the grid shows; loading, filtering, editing and
 * deleting all update them. Typing in the filter restarts an 800 ms DispatcherTimer, so the list
 * is refiltered only after typing pauses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Objects;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Priravo.Client.Interfaces;
using Priravo.Client.ViewModel;
using Priravo.Common.Interfaces;

using Priravo.Common.Model;


using Priravo.Controls.GisControls;
using Priravo.Controls.GisControls.RouteControls;
using Priravo.Controls.GisControls.RouteControls.ViewModel;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Galretia.Model.Old;
using Torsalin.Common.Extensions;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Enums;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Adjustment;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;
using CardEditMode = Torsalin.GenUI.Enums.CardEditMode;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    /// Receives coordinate-format adjustment changes, Okatok change notifications and the
    /// NeedGisMenuUpdate event, and passes Save to whichever dictionary card is open.
    /// </summary>
    public class OkatokDictionaryListViewModel : XceedGridViewModelBase<YasenOldEntities>,
        IEntityMonitorSubscriber<AdjustmentNotification>, IPersistable, IEventSubscriber, IEntityMonitorSubscriber<Okatok>
    {
        #region Fields
        /// <summary>
        /// Ter rows for the current year, replaced on each LoadData and used to find name_ter for
        /// an Okatok by matching its TerCode to ter1.
        /// </summary>
        private List<Ter> terList = null;
        /// <summary>
        /// Master list built by LoadData; UpdateRecords and DeleteInternal add and remove items in
        /// place rather than reloading.
        /// </summary>
        private List<OkatokViewModel> okatokList = null;

        /// <summary>
        /// Always a separate list from okatokList, because the FilteredOkatokList setter copies
        /// what it is given, so deletions must remove from both.
        /// </summary>
        private List<OkatokViewModel> filteredOkatokList = null;

        /// <summary>
        /// Set in Subscribe and read by the ChangeIsDirty setter and SubjectColumnVisible, so both
        /// need Subscribe to have reached that assignment.
        /// </summary>
        private IPriravoAssociation priravoAssoc = null;

        /// <summary>
        /// Starts from the stored adjustment and is replaced by Notify; it is passed to each new
        /// OkatokViewModel and card, so rows built earlier are not rebuilt when it changes.
        /// </summary>
        private CoordinatesFormatEnum coordinateFormat;

        /// <summary>
        /// Used by LoadData to select Ter rows when the branch type is Okrug, and passed to every
        /// dictionary card.
        /// </summary>
        private string okrugCode = null;
        /// <summary>
        /// Used by LoadData as the single TerCode for any branch type other than Okrug, and passed
        /// to every dictionary card.
        /// </summary>
        private string territoryCode = null;

        /// <summary>
        /// The open dictionary card; Save goes to it, and with none open Save reports success.
        /// </summary>
        private OkatokDictionaryCard cardContent = null;
        /// <summary>
        /// Route point card created by AddInPPM and shown once PPMCardContainerVisibility becomes
        /// Visible.
        /// </summary>
        private RoutePointCard ppmCardContent = null;
        private Visibility ppmCardContainerVisibility = Visibility.Collapsed;

        /// <summary>
        /// Subscribe makes the route point button visible only when the association reports
        /// IsMobile.
        /// </summary>
        private Visibility ppmButtonVisibility = Visibility.Collapsed;
        /// <summary>
        /// The defaults mean view-only mode; Subscribe switches these three fields to their editing
        /// values for a center or a Terrcenter branch.
        /// </summary>
        private Visibility editorButtonsVisibility = Visibility.Collapsed;
        private string editorText = "Просмотр";
        private string editorToolTip = "Просмотр населенного пункта";

        /// <summary>
        /// Stays null unless the ChangeIsDirty setter ran in a center or Terrcenter branch; every
        /// use either checks for null or passes it on to a card unchanged.
        /// </summary>
        private Action<bool> changeIsDirty = null;
        #endregion

        #region Constructors
        /// <summary>
        /// Subscribe must run before UpdateData, because LoadData reads the codes and coordinate
        /// format that Subscribe sets; in design mode no services are touched.
        /// </summary>
        public OkatokDictionaryListViewModel()
        {
            if (IsInDesignMode)
                return;

            Subscribe();
            UpdateData();

            inputTimer = new DispatcherTimer();
            inputTimer.Tick += inputTimer_Tick;
            // Each FilterByName call restarts this interval, so the list is refiltered 800 ms
            // after the last keystroke rather than once per key.
            inputTimer.Interval = new TimeSpan(0, 0, 0, 0, 800);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Always false; the open card's state is never consulted here.
        /// </summary>
        public bool IsDirty { get { return false; } }
        /// <summary>
        /// Returns true when no card is open, otherwise whatever the card's own IPersistable.Save
        /// returns.
        /// </summary>
        public bool Save()
        {
            if (this.cardContent == null) return true;

            return ((IPersistable)this.cardContent).Save();
        }

        /// <summary>
        /// Cancel is empty, so nothing is discarded or closed here.
        /// </summary>
        public void Cancel()
        {
            ;
        }

        /// <summary>
        /// Looks only at the first notification, and changes nothing unless it carries a
        /// "CoordinateFormatAdjustment" entry.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            if (entities != null && entities.Count > 0 && entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment"))
            {
                coordinateFormat = (entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel).CoordinateFormat;
            }
        }

        /// <summary>
        /// Raising ShowMenuItems makes the binding read the getter again, which builds a fresh
        /// menu.
        /// </summary>
        public void Notify(string eventType, object args)
        {
            if (eventType == "NeedGisMenuUpdate")
                RaisePropertyChanged("ShowMenuItems");
        }

        /// <summary>
        /// Not cached: every read asks GisMenuCreator for a new collection.
        /// </summary>
        public ObservableCollection<MenuItem> ShowMenuItems
        {
            get
            {
                var gisMenuCreator = RC.Get<GisMenuCreator>();
                return gisMenuCreator.CreateGisMenu();
            }
        }

        /// <summary>
        /// сеттер исключительно для передачи метода из класса, вызывающего команду добавления записи
        /// для дальнейшей передачигто же метода в карточку редактирования записи,
        /// чтобы в случае каких-либо действий пользователя(ввод данных) имелась возможность сигнализовать об этом
        /// е-кому классу, который вызвал команду через этот метод
        /// </summary>
        
        public Action<bool> ChangeIsDirty
        {
            // In any branch that is neither center nor Terrcenter the value is dropped, so cards
            // opened there receive a null callback.
            set 
            {
                if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.Terrcenter)
                    changeIsDirty = value;
            }
        }

        /// <summary>
        /// Raises a change only when a different card instance is assigned.
        /// </summary>
        public OkatokDictionaryCard CardContent
        {
            get { return this.cardContent; }
            set
            {
                if (this.cardContent != value)
                {
                    this.cardContent = value;
                    RaisePropertyChanged("CardContent");
                }
            }
        }

        public RoutePointCard PPMCardContent
        {
            get { return this.ppmCardContent; }
            set
            {
                if (this.ppmCardContent != value)
                {
                    this.ppmCardContent = value;
                    RaisePropertyChanged("PPMCardContent");
                }
            }
        }

        public Visibility PPMButtonVisibility
        {
            get { return this.ppmButtonVisibility; }
            set
            {
                if (this.ppmButtonVisibility != value)
                {
                    this.ppmButtonVisibility = value;
                    RaisePropertyChanged("PPMButtonVisibility");
                }
            }
        }

        public Visibility PPMCardContainerVisibility
        {
            get { return this.ppmCardContainerVisibility; }
            set
            {
                if (this.ppmCardContainerVisibility != value)
                {
                    this.ppmCardContainerVisibility = value;
                    RaisePropertyChanged("PPMCardContainerVisibility");
                }
            }
        }

        /// <summary>
        /// Returns the live master list, which callers in this class change in place.
        /// </summary>
        public List<OkatokViewModel> OkatokList { get { return okatokList; } }

        /// <summary>
        /// The setter copies the sequence into a new list, so even FilteredOkatokList = OkatokList
        /// never makes the two lists share one instance.
        /// </summary>
        public List<OkatokViewModel> FilteredOkatokList
        {
            get { return filteredOkatokList; }
            private set
            {
                filteredOkatokList = new List<OkatokViewModel>();
                filteredOkatokList.AddRange(value);
                RaisePropertyChanged("FilteredOkatokList");
            }
        }

        /// <summary>
        /// True for every branch type except Subject and Center.
        /// </summary>
        public bool SubjectColumnVisible
        {
            get
            {
                return (priravoAssoc.BranchType != PriravoBranchType.Subject &&
                        priravoAssoc.BranchType != PriravoBranchType.Center);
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
                    RaisePropertyChanged("EditorButtonsVisibility");
                }
            }
        }

        public string EditorText
        {
            get { return editorText; }
            private set
            {
                if (editorText != value)
                {
                    editorText = value;
                    RaisePropertyChanged("EditorText");
                }
            }
        }

        public string EditorToolTip
        {
            get { return editorToolTip; }
            private set
            {
                if (editorToolTip != value)
                {
                    editorToolTip = value;
                    RaisePropertyChanged("EditorToolTip");
                }
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Created on first read; it can run only while at least one row is selected.
        /// </summary>
        public ICommand AddInPPMCommand
        {
            get
            {
                if (addInPPMCommand == null)
                    addInPPMCommand = new RelayCommand(AddInPPM, AddInPPMExecuted);
                return addInPPMCommand;
            }
        }

        /// <summary>
        /// The command parameter is taken as the filter text; a parameter that is not a string
        /// becomes null, which shows every record.
        /// </summary>
        public ICommand FilterNameCommand
        {
            get
            {
                if (filterNameCommand == null)
                    filterNameCommand = new RelayCommand<object>(FilterByName);
                return filterNameCommand;
            }
        }

        #endregion

        #region Commands realization

        private ICommand addInPPMCommand = null;
        private ICommand filterNameCommand = null;
        private string lastFilterValue = null;
        private DispatcherTimer inputTimer = null;

        /// <summary>
        /// Stores the text before starting the task, so ShowRecords always reads the most recent
        /// value once the timer fires.
        /// </summary>
        private void FilterByName(object o)
        {
            lastFilterValue = o as string;
            Task.Factory.StartNew(() => FilterByName());
        }
        /// <summary>
        /// Stopping first makes the timer fire only once per pause instead of repeating every 800
        /// ms.
        /// </summary>
        void inputTimer_Tick(object sender, System.EventArgs e)
        {
            inputTimer.Stop();
            ShowRecords();
        }
        /// <summary>
        /// A null or empty filter shows a copy of every record; otherwise both sides are
        /// lowercased, so filter "VAN" becomes "van" and matches the name "Ivanovo", which
        /// lowercases to "ivanovo".
        /// </summary>
        private void ShowRecords()
        {
            if (string.IsNullOrEmpty(lastFilterValue))
            {
                FilteredOkatokList = OkatokList;
            }
            else
            {
                FilteredOkatokList = OkatokList.Where(x => x.name.ToLower().Contains(lastFilterValue.ToLower())).ToList();
            }
            RaisePropertyChanged("FilteredOkatokList");
        }
        /// <summary>
        /// Stop followed by Start resets the interval, so every call starts a new 800 ms wait;
        /// LoadData also calls this, so a reload shows up after the same delay with the current
        /// filter applied.
        /// </summary>
        private void FilterByName()
        {
            inputTimer.Stop();
            inputTimer.Start();
        }

        /// <summary>
        /// Enables AddInPPMCommand only while at least one row is selected.
        /// </summary>
        private bool AddInPPMExecuted()
        {        
            if (SelectedItems != null && SelectedItems.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Uses only the first selected record, and the route point gets a new Guid plus the
        /// record's coordinates. Its name is the trimmed prefix with ". " followed by the trimmed
        /// name, so prefix " s" and name "Lesnoe " give "s. Lesnoe".
        /// </summary>
        private void AddInPPM()
        {
            try
            {
                var o = SelectedItems.Cast<OkatokViewModel>().First().Okatok;
                RoutePoint routePoint = new RoutePoint()
                {
                    Id = Guid.NewGuid(),
                    Name = string.Format("{0}{1}", string.IsNullOrEmpty(o.prefix) ? "" : o.prefix.Trim() + ". ", o.name.Trim()),
                    Longitude = o.lon,
                    Latitude = o.lat
                };

                //create PPM card
                var ppmUiPage = RC.Get<IUIPageManager>().Find(typeof(RoutePointList).FullName).FirstOrDefault();
                // When a RoutePointList page is open, its view model's UpdateData is given to the
                // card as the refresh callback; otherwise the card gets null.
                RoutePointListViewModel ppmVm = null;
                if (ppmUiPage != null)
                {
                    var list = ppmUiPage.PageContent as RoutePointList;
                    ppmVm = list.dgwGrid.DataContext as RoutePointListViewModel;
                }

                var card = new RoutePointCard();
                if (ppmVm != null)
                    card.Initialize(new Tuple<RoutePoint, Action, CardEditMode, Tuple<Action<bool>>>(routePoint, ppmVm.UpdateData, CardEditMode.Insert, new Tuple<Action<bool>>(changeIsDirty)));
                else
                    card.Initialize(new Tuple<RoutePoint, Action, CardEditMode, Tuple<Action<bool>>>(routePoint, null, CardEditMode.Insert, new Tuple<Action<bool>>(changeIsDirty)));

                PPMCardContent = card;
                PPMCardContainerVisibility = Visibility.Visible;
            }
            catch (UIException uie)
            {
                // A UIException shows its own message; any other exception is logged and shows a
                // generic message.
                RC.Get<ILog>().Error(uie, true);
                Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show(uie.UIMessage);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.");
            }
        }
        #endregion

        #region Base commands realization

        /// <summary>
        /// Returns quietly when nothing is selected. The selected entities are marked and collected
        /// on the dispatcher thread, then saved in one call that blocks this thread until it
        /// completes.
        /// </summary>
        protected override void DeleteInternal()
        {
            try
            {
                if (SelectedItems == null || SelectedItems.Count == 0)
                {
                    return;
                }

                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Не удалось получить ClientContext");
                }

                List<Okatok> okatokList = new List<Okatok>();
                List<OkatokViewModel> deletedList = new List<OkatokViewModel>();
                //при изменении коллекции не выбрасывается исключение как в случае со списками
                Dispatcher.Invoke(new Action(() =>
                {
                    foreach (OkatokViewModel vm in SelectedItems.Cast<OkatokViewModel>())
                    {
                        vm.Okatok.MarkAsDeleted();
                        okatokList.Add(vm.Okatok);
                        deletedList.Add(vm);
                    }
                }));

                // BeginSave, WaitOne and EndSave make the save synchronous. Because the rows are
                // removed only afterwards, a save that throws leaves them in both lists.
                IAsyncResult ar = context.SaveObjectBegin(okatokList, null, null);
                ar.AsyncWaitHandle.WaitOne();
                context.SaveObjectEnd(ar);

                // Each deleted view model is removed from both lists, since the filtered list is a
                // separate copy and not a view of the master list.
                deletedList.ForEach(x =>
                {
                    this.OkatokList.Remove(x);
                    this.FilteredOkatokList.Remove(x);
                });
                RaisePropertyChanged("FilteredOkatokList");
            }
            catch (UIException uie)
            {
                ModalMessageBox.MessageBox.Show(uie.UIMessage, "Ошибка при удалении.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Нераспознанная ошибка при удалении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }
        /// <summary>
        /// Opens an Insert card with no entity and no RNK id. UpdateRecords is the card's
        /// completion callback, and the dirty callback is raised at once because a new card starts
        /// as unsaved work.
        /// </summary>
        protected override void AddInternal()
        {
            OkatokDictionaryCard content = new OkatokDictionaryCard();
            content.Initialize(new Tuple<Okatok, string, string, Guid?, Action<Okatok>, CoordinatesFormatEnum, CardEditMode, Tuple<Action<bool>>>(null, territoryCode, okrugCode, null, UpdateRecords, coordinateFormat, CardEditMode.Insert, new Tuple<Action<bool>>(changeIsDirty)));

            CardContent = content;

            CardContainerVisibility = Visibility.Visible;

            if (changeIsDirty != null)
                changeIsDirty(true);
        }
        /// <summary>
        /// Edits only the first selected record and does nothing when there is none; unlike
        /// AddInternal it does not raise the dirty flag when the card opens.
        /// </summary>
        protected override void EditInternal()
        {
            OkatokDictionaryCard content = new OkatokDictionaryCard();
            OkatokViewModel vm = SelectedItems.Cast<OkatokViewModel>().FirstOrDefault();
            if (vm == null)
                return;

            content.Initialize(new Tuple<Okatok, string, string, Guid?, Action<Okatok>, CoordinatesFormatEnum, CardEditMode, Tuple<Action<bool>>>(vm.Okatok, territoryCode, okrugCode, vm.RnkId, UpdateRecords, coordinateFormat, CardEditMode.Update, new Tuple<Action<bool>>(changeIsDirty)));

            CardContent = content;

            CardContainerVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Called by a card when it finishes and by the Okatok Notify. It always hides the card and
        /// clears the dirty flag; with a null record, nothing else happens.
        /// </summary>
        private void UpdateRecords(Okatok okatok)
        {
            this.CardContainerVisibility = Visibility.Collapsed;
            
            if (okatok != null)
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
                }

                // Reads the record again by OkatokId together with its RNK row, so the grid shows
                // the stored state and not the card's copy.
                Okatok newokatok =
                    context.GetList<Okatok>(q => q.Include("RNK").Where(o => o.OkatokId == okatok.OkatokId)).FirstOrDefault();

                if (newokatok != null)
                {
                    // The old row is matched by code, not by OkatokId. The replacement is added at
                    // the end of the list, and if the read found nothing the old row stays as it
                    // was.
                    OkatokViewModel oldVm = OkatokList.FirstOrDefault(x => x.Okatok.code == okatok.code);
                    if (oldVm != null)
                        OkatokList.Remove(oldVm);
                    // A TerCode with no matching Ter row gives an empty territory name.
                    OkatokList.Add(new OkatokViewModel(newokatok, terList.FirstOrDefault(q => q.ter1 == okatok.TerCode) != null ? terList.FirstOrDefault(q => q.ter1 == okatok.TerCode).name_ter : "", coordinateFormat));
                }

                // Refilters at once instead of going through the timer, so the edited row appears
                // immediately.
                ShowRecords();
            }
            
            if (changeIsDirty != null)
                changeIsDirty(false);
        }

        /// <summary>
        /// Runs LoadData on the calling thread, not through UpdateData, so the card is not hidden
        /// and the wait panel is not shown first.
        /// </summary>
        protected override void RefreshInternal()
        {
            LoadData();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Sets the backing fields directly instead of the properties, so no change is raised; this
        /// runs from the constructor before any binding reads them. Any exception shows a message
        /// and skips the remaining steps.
        /// </summary>
        private void Subscribe()
        {
            try
            {
                RC.Get<IEventDispatcher>().Subscribe("NeedGisMenuUpdate", this);

                priravoAssoc = RC.GetUnsafe<IPriravoAssociation>();
                if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.Terrcenter)
                {
                    editorButtonsVisibility = Visibility.Visible;
                    editorText = "Редактировать";
                    editorToolTip = "Редактировать населенный пункт";
                }
                if (priravoAssoc.IsMobile)
                {
                    ppmButtonVisibility = Visibility.Visible;
                }
                okrugCode = priravoAssoc.OkrugCode;
                territoryCode = priravoAssoc.SubjectCode;

                CoordinateFormatAdjustmentModel adjustment = new CoordinateFormatAdjustmentModel();
                // The coordinate format starts from the stored adjustment; the
                // AdjustmentNotification subscription then keeps it current through Notify.
                RC.Get<IAdjustmentSaver>().Fill(adjustment, null, null);
                this.coordinateFormat = adjustment.CoordinateFormat;

                RC.Get<IEntityMonitor>().Subscribe<AdjustmentNotification>(this);
            }
            catch (UIException uie)
            {
                ModalMessageBox.MessageBox.Show(uie.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }
        /// <summary>
        /// Hides any open card and shows the wait panel before loading in the background; LoadData
        /// hides the wait panel in its finally block.
        /// </summary>
        private void UpdateData()
        {
            CardContainerVisibility = Visibility.Collapsed;
            WaitContainerVisibility = Visibility.Visible;
            Task.Factory.StartNew(() => LoadData());

        }
        /// <summary>
        /// Blocks until each query finishes. For the Okrug branch type it loads the okrug's
        /// current-year Ter rows and the Okatok rows whose TerCode is among them; otherwise it
        /// loads only territoryCode. Both paths keep only Okatok rows with no RNK, or with an RNK
        /// where act and isUsed are both 1.
        /// </summary>
        private void LoadData()
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
                }              

                IAsyncResult ar = null;
                IList<Okatok> okatoklist;
                //если просматривает центр или региональные филиалы, то фильтруем по территории
                if (RC.Get<IPriravoAssociation>().BranchType == PriravoBranchType.Okrug)
                {
                    ar = context.GetListBegin<Ter>(
                    q => q.Include("Okrug").Where(x => x.Okrug.cod == okrugCode && x.Year == DateTime.Now.Year));

                    ar.AsyncWaitHandle.WaitOne();
                    terList = context.GetListEnd<Ter>(ar).ToList();

                    // The codes of the Ter rows just loaded, used as the TerCode filter for the
                    // Okatok query.
                    List<string> terCodList = terList.Select(x => x.ter1).ToList();

                    ar = context.GetListBegin<Okatok>(
                    pc => pc.Include("RNK").Where(iw => true &&
                        terCodList.Contains(iw.TerCode)
                        && (iw.RNK ==null || (iw.RNK.act == 1 && iw.RNK.isUsed == 1)) 
                       )
                    );
                }
                else
                {
                    ar = context.GetListBegin<Ter>(
                    q => q.Where(x => x.ter1 == territoryCode && x.Year == DateTime.Now.Year));

                    ar.AsyncWaitHandle.WaitOne();
                    terList = context.GetListEnd<Ter>(ar).ToList();

                    ar = context.GetListBegin<Okatok>(
                    pc => pc.Include("RNK").Where(iw => true &&
                        iw.TerCode == this.territoryCode
                        && (iw.RNK == null || (iw.RNK.act == 1 && iw.RNK.isUsed == 1))
                       )
                    );
                }

                ar.AsyncWaitHandle.WaitOne();
                okatoklist = context.GetListEnd<Okatok>(ar);
                
                // Replaces the master list as a whole; each view model gets its Ter name by
                // matching TerCode, plus the current coordinate format.
                okatokList = okatoklist.Select(x => new OkatokViewModel(x, Nullify.Get(terList.FirstOrDefault(q => q.ter1 == x.TerCode), t => t.name_ter), coordinateFormat)).ToList();

                // Refreshes the shown list through the timer, with the filter text already
                // entered.
                FilterByName();
            }
            catch (UIException uie)
            {
                ModalMessageBox.MessageBox.Show(uie.UIMessage, "Ошибка получения списка населенных пунктов.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении списка населенных пунктов. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
            finally
            {
                WaitContainerVisibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Requires a non-null selection and a non-empty filtered list; an empty selection still
        /// passes.
        /// </summary>
        protected override bool ShowOnMapCanExecute(object obj)
        {
            return (SelectedItems != null && FilteredOkatokList != null && FilteredOkatokList.Count > 0);
        }

        /// <summary>
        /// Draws the selected records and centers the map on the returned box unless the box is
        /// Empty. A desktop map is also refreshed. Records that could not be drawn are counted and
        /// reported in one message.
        /// </summary>
        protected override void ShowOnMapInternal(object parameter)
        {
            try
            {
                var mapController = (Data.Gis.Model.MapController.IMapController)GetWebMapAsDefaultController(parameter);
                int notDrawedCount = 0;
                BoundingBox boundingBox = RC.Get<IMapDrawer>().DrawOkatok(mapController, SelectedItems.OfType<OkatokViewModel>().ToList(), out notDrawedCount);
                if (boundingBox != BoundingBox.Empty)
                    mapController.CenteringToObject(boundingBox);

                if (mapController.MapType == Data.Gis.Model.MapController.MapControllerType.Desktop)
                    mapController.Refresh();

                if (notDrawedCount > 0)
                {
                    ModalMessageBox.MessageBox.Show(string.Format("Не удалось отобразить некоторые населённые пункты ({0}).\nПричина: не указаны координаты.", notDrawedCount), "Уведомление", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (UIException ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show("При отображении населенных пунктов произошла ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #region Notification
        /// <summary>
        /// Only the first changed entity is applied, through the same UpdateRecords path that the
        /// cards use.
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<Okatok> entities)
        {
            if (entities != null && entities.Count > 0)
            {
                UpdateRecords(entities.First());
            }
        }
        #endregion
        #endregion
    }
}
