/*
 * Shows and edits one leaseholder record together with its two child collections, lease types and
 * forestry links, as a WPF page whose DataContext is the control itself. Initialize unpacks a
 * tuple, reads the current system year and subscribes to adjustment notifications, then loads an
 * existing record or creates a new one. Add and delete commands change the child collections in
 * memory. Removed rows that were already stored are held in two queues until SaveAll puts them
 * back marked as deleted just before the save. After a save, AfterSave reloads the record,
 * refreshes the bindings and calls the caller's callback; every handler reports failures through
 * ErrorMessage instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Objects;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Priravo.Common.Helpers;
using Priravo.Common.Interfaces;

using Torsalin.Common.Helpers;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;

using Torsalin.GenUI.Interfaces;
using Torsalin.ReferenceCollector;




using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;
using Torsalin.UI.WPF.Controls;
using Xceed.Wpf.DataGrid;

using Priravo.Common.Model;
using Torsalin.UI.Adjustment;
using user = Priravo.Controls.DictionaryControls.Views.LeaseholderLeshoz;
using Priravo.Controls.DictionaryControls.Views.LeaseholderLeshoz;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;

namespace Priravo.Controls.DictionaryControls
{
    using Data.Galretia.Model.Old;
    using Torsalin.GenUI.Enums;
    using Priravo.Controls.DictionaryControls.Views.Dictionary;
    using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;



    /// <summary>
    /// Представляет управляющий элемент карточки объекта Арендатор.
    /// </summary>
    public partial class LeaseholderDictionaryCard :
        WaitablePersistablePageContent, IEntityMonitorSubscriber<AdjustmentNotification>
    {
        #region Private members...
        /// <summary>
        /// Text returned by GetPageTitle; set in Initialize and set again from the saved name in
        /// AfterSave.
        /// </summary>
        private string title;
        /// <summary>
        /// Callback taken from the Initialize tuple and invoked with the reloaded leaseholder after
        /// each successful save; may be null.
        /// </summary>
        private Action<Leaseholder> updateData;
        /// <summary>
        /// Subject code read from the association in LoadData; used to pick the default Ter, to
        /// filter the forestry list and to build the id of a new record in SaveAll.
        /// </summary>
        private string territoryCode;
        /// <summary>
        /// Okrug code read from the association; when it is non-empty, FillSubjects loads the
        /// subject list and shows the subject field.
        /// </summary>
        private string okrugId;
        /// <summary>
        /// Every forestry loaded by FillLeshozList, before it is split into LeshozList and
        /// LesvoList by cod_lesvo.
        /// </summary>
        private List<Leshoz> leshozAllList;
        private int selectedIndex;
        private int selectedLeshozIndex;
        /// <summary>
        /// Both optional fields start hidden: the subject field appears only when an okrug code is
        /// present, and the year field only while a new record is being created.
        /// </summary>
        private Visibility subjectFieldVisibility = Visibility.Collapsed;
        private Visibility yearFieldVisibility = Visibility.Collapsed;
        /// <summary>
        /// Removed lease type rows that are not in the Added state; rows created in this session
        /// are dropped without being queued. SaveAll re-adds the queued rows as deleted.
        /// </summary>
        private List<LeaseholderLeaseType> deletedList = new List<LeaseholderLeaseType>();
        /// <summary>
        /// Same queue as deletedList, but for removed forestry link rows.
        /// </summary>
        private List<LeaseholderLeshoz> deletedLeshozList = new List<LeaseholderLeshoz>();
        private ICommand addTypeCommand;
        private ICommand deleteTypeCommand;
        private ICommand saveCommand;
        private ICommand addLeshozCommand;
        private ICommand deleteLeshozCommand;
        private Visibility editorButtonsVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts read-only; LoadData clears this only for the center or a subject lesoohrana
        /// branch.
        /// </summary>
        private bool isReadOnly = true;
        private bool isEdited = false;
        private ObservableCollection<Leshoz> leshozList = new ObservableCollection<Leshoz>();
        /// <summary>
        /// Year used for a new record's Year, for the default Ter lookup and for the child card
        /// opened by AddLeshoz. GetTools fills it, and Notify can change it while the record is
        /// still new.
        /// </summary>
        private int currentYear;
        /// <summary>
        /// Set as the last step of Initialize; until then Data_PropertyChanged ignores events, so
        /// the initial load neither marks the page dirty nor reloads lists.
        /// </summary>
        private bool isLoaded;
        private string errorMessage;
        /// <summary>
        /// Made visible when AddLeshoz opens the child card, and collapsed again when that card
        /// calls back into UpdateRecords.
        /// </summary>
        private Visibility cardContainerVisibility = Visibility.Collapsed;
        private LeaseholderLeshozCard cardContent;
        #endregion Private members...

        #region Public properties...

        /// <summary>
        /// The entity being edited. LoadData and AfterSave replace it; in Update mode it is null if
        /// no record with the given id was found.
        /// </summary>
        public Leaseholder Leaseholder { get; private set; }

        /// <summary>
        /// All lease types; ValidateSave also uses it to name a duplicated type in its message.
        /// </summary>
        public List<LeaseType> LeaseTypeList { get; private set; }

        /// <summary>
        /// Filled only when the association has an okrug code, with the subjects of that okrug for
        /// the leaseholder's year.
        /// </summary>
        public List<Ter> SubjectList { get; private set; }

        /// <summary>
        /// FillLeshozList clears and refills this instance instead of replacing it, so controls
        /// bound to it keep the same collection.
        /// </summary>
        public ObservableCollection<Leshoz> LeshozList
        {
            get { return leshozList; }
        }

        /// <summary>
        /// Forestries whose cod_lesvo is not "00", sorted by name; replaced as a whole on each
        /// FillLeshozList call.
        /// </summary>
        public List<Leshoz> LesvoList { get; private set; }

        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set
            {
                // Each setter here raises PropertyChanged only when the value really changes, so
                // repeated assignments such as the empty ErrorMessage resets do not refresh
                // bindings.
                if (errorMessage != value)
                {
                    errorMessage = value;
                    NotifyPropertyChanged("ErrorMessage");
                }
            }
        }
        
        public Visibility SubjectFieldVisibility
        {
            get { return subjectFieldVisibility; }
            private set
            {
                if (subjectFieldVisibility != value)
                {
                    subjectFieldVisibility = value;
                    NotifyPropertyChanged("SubjectFieldVisibility");
                }
            }
        }

        public Visibility YearFieldVisibility
        {
            get { return yearFieldVisibility; }
            private set
            {
                if (yearFieldVisibility != value)
                {
                    yearFieldVisibility = value;
                    NotifyPropertyChanged("YearFieldVisibility");
                }
            }
        }

        /// <summary>
        /// Selected lease type row. AddType sets it to the index passed by the view; DeleteType
        /// resets it to 0 when rows remain.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }

            set
            {
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    NotifyPropertyChanged("SelectedIndex");
                }
            }
        }

        /// <summary>
        /// Selected forestry row, kept the same way as SelectedIndex but by AddLeshoz and
        /// DeleteLeshoz.
        /// </summary>
        public int SelectedLeshozIndex
        {
            get
            {
                return selectedLeshozIndex;
            }

            set
            {
                if (selectedLeshozIndex != value)
                {
                    selectedLeshozIndex = value;
                    NotifyPropertyChanged("SelectedLeshozIndex");
                }
            }
        }
        
        /// <summary>
        /// Made visible by LoadData together with clearing IsReadOnly and setting IsEdited.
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

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            private set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    NotifyPropertyChanged("IsReadOnly");
                }
            }
        }

        public bool IsEdited
        {
            get { return isEdited; }
            private set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                    NotifyPropertyChanged("IsEdited");
                }
            }
        }

        /// <summary>
        /// Child card used to enter a new forestry link; AddLeshoz creates it and the view shows it
        /// while CardContainerVisibility is Visible.
        /// </summary>
        public LeaseholderLeshozCard CardContent
        {
            get
            {
                return cardContent;
            }

            set
            {
                if (cardContent != value)
                {
                    cardContent = value;
                    NotifyPropertyChanged("CardContent");
                }
            }
        }

        public Visibility CardContainerVisibility
        {
            get { return cardContainerVisibility; }
            set
            {
                if (cardContainerVisibility != value)
                {
                    cardContainerVisibility = value;
                    NotifyPropertyChanged("CardContainerVisibility");
                }
            }
        }

        #endregion Public properties...

        #region Commands...

        /// <summary>
        /// Each command is created on first read and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public ICommand AddTypeCommand
        {
            get
            {
                if (addTypeCommand == null)
                {
                    // The parameter from the view is converted to text and parsed as the index of
                    // the new row.
                    addTypeCommand = new RelayCommand<object>(AddType);
                }

                return addTypeCommand;
            }
        }

        /// <summary>
        /// The parameter is expected to be the list of selected LeaseholderLeaseType rows.
        /// </summary>
        public ICommand DeleteTypeCommand
        {
            get
            {
                if (deleteTypeCommand == null)
                {
                    deleteTypeCommand = new RelayCommand<object>(DeleteType);
                }

                return deleteTypeCommand;
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                {
                    // Save is inherited; this class supplies the saving work through AsyncSave.
                    saveCommand = new RelayCommand(() => this.Save());
                }

                return saveCommand;
            }
        }

        public ICommand AddLeshozCommand
        {
            get
            {
                if (addLeshozCommand == null)
                {
                    addLeshozCommand = new RelayCommand<object>(AddLeshoz);
                }

                return addLeshozCommand;
            }
        }

        public ICommand DeleteLeshozCommand
        {
            get
            {
                if (deleteLeshozCommand == null)
                {
                    deleteLeshozCommand = new RelayCommand<object>(DeleteLeshoz);
                }

                return deleteLeshozCommand;
            }
        }

        #endregion  Commands...

        #region Overrides..

        /// <summary>
        /// Matches pages by LeaseholderId; the key is not used. Returns false for null or
        /// non-Leaseholder data, and before Initialize has set DataContext or when no record is
        /// loaded.
        /// </summary>
        public override bool IsSameData(string key, object data)
        {
            if (data == null)
            {
                return false;
            }

            Leaseholder leaseholder = data as Leaseholder;
            if (leaseholder == null)
            {
                return false;
            }

            LeaseholderDictionaryCard card = DataContext as LeaseholderDictionaryCard;
            if((card == null)||(card.Leaseholder == null))
            {
                return false;
            }

            if (card.Leaseholder.LeaseholderId == leaseholder.LeaseholderId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Null when Initialize was given a null leaseholder in Update mode, because neither title
        /// branch runs.
        /// </summary>
        public override string GetPageTitle()
        {
            return title;
        }

        /// <summary>
        /// Expects a Tuple of leaseholder, save callback and edit mode; any other object returns at
        /// once, leaving the card unloaded and isLoaded false.
        /// </summary>
        public override void Initialize(object data)
        {            
            var unboxData = data as Tuple<Leaseholder, Action<Leaseholder>, CardEditMode>;
            if (unboxData == null)
            {
                return;
            }

            if (unboxData.Item1 != null)
            {                
                // An existing leaseholder takes priority: its trimmed Name is used even in Insert
                // mode.
                title = string.Format("Арендатор: {0}", unboxData.Item1.Name.Trim());
            }
            else if (unboxData.Item3 == CardEditMode.Insert)
            {
                title = "Новый арендатор";
            }
            
            this.updateData = unboxData.Item2;

            // GetTools runs before LoadData because LoadData reads currentYear for a new record's
            // Year and for the default Ter lookup.
            GetTools();

            this.LoadData(unboxData.Item1, unboxData.Item3);

            // Set after LoadData so that the DataContextChanged handler finds the loaded
            // Leaseholder and subscribes to its change events.
            DataContext = this;

            // Set last so that change events raised while loading are ignored by
            // Data_PropertyChanged.
            isLoaded = true;
        }

        protected override bool AsyncSave()
        {
            // False means validation or saving failed, with ErrorMessage already set by SaveAll.
            return SaveAll();
        }

        #endregion Overrides..

        #region Observer Members...

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
 	        // Only the first notification in the collection is read, and only while the record is
 	        // still new, so the year of a stored record is never touched.
 	        if (entities != null && entities.Count > 0
                && entities.First().Adjustments.ContainsKey("CoordinateFormatAdjustment")
                && Leaseholder.ChangeTracker.State == ObjectState.Added)
            {
                currentYear = ((entities.First().Adjustments["CoordinateFormatAdjustment"] as CoordinateFormatAdjustmentModel)
                                    .SystemCurrentYear);
            }            
        }

        #endregion Observer Members...
            
        /// <summary>
        /// Создает экземпляр класса <see cref="LeaseholderDictionaryCard"/>.
        /// </summary>
        public LeaseholderDictionaryCard()            
        {            
            // Must come first: ctrWait, ctrSubj and ctrName exist only after the XAML is loaded.
            this.InitializeComponent();

            Loaded +=new RoutedEventHandler(LeaseholderDictionaryCardLoaded);    
            
            this.WaitControl = ctrWait;
        }

        private void LeaseholderDictionaryCardLoaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to the subject selector when it is shown, which happens when an okrug
            // code is present; otherwise it goes to the name field.
            if (this.ctrSubj.Visibility == Visibility.Visible)
            {
                this.ctrSubj.Focus();
            }
            else
            {
                this.ctrName.Focus();
            }
        }

        #region Private methods...

        /// <summary>
        /// Fills a fresh adjustment model and takes its system current year, then subscribes this
        /// card to adjustment notifications. If anything throws, currentYear keeps its previous
        /// value (0 on first use), the subscription may be skipped and only ErrorMessage is set.
        /// </summary>
        private void GetTools()
        {
            try
            {
                var res = new CoordinateFormatAdjustmentModel();
                RC.GetUnsafe<IAdjustmentSaver>().Fill(res);

                currentYear = (res).SystemCurrentYear;
                RC.GetUnsafe<IEntityMonitor>().Subscribe<AdjustmentNotification>(this);
            }
            catch
            {
                this.ErrorMessage = "Ошибка получения настроек.";
                return;
            }
        }

        /// <summary>
        /// Creates a lease type row through the client context, links it to the current leaseholder
        /// by id and adds it to the collection. The command parameter gives the index to select;
        /// for example "3" selects the fourth row. A null or non-numeric parameter throws, and the
        /// general handler logs it.
        /// </summary>
        private void AddType(object o)
        {
            try
            {
                int index = int.Parse(o.ToString());

                IClientContext context = RC.GetContext<YasenOldEntities>();

                if (context == null)
                {
                    throw new UIException("Ошибка при добавлении объекта");
                }

                LeaseholderLeaseType newRecord = context.New<LeaseholderLeaseType>();
                newRecord.LeaseholderId = this.Leaseholder.LeaseholderId;

                // Adding to the navigation collection places the row in the graph that SaveAll
                // sends with the leaseholder.
                this.Leaseholder.LeaseholderLeaseType.Add(newRecord);

                SelectedIndex = index;
                this.IsDirty = true;
            }
            catch (UIException uiex)
            {
                this.ErrorMessage = uiex.UIMessage;
                return;
            }
            catch (Exception ex)
            {
                this.ErrorMessage = "Ошибка при добавлении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
                return;
            }
        }

        private void DeleteType(object o)
        {
            try
            {
                // Nothing changes unless the user answers Yes.
                MessageBoxResult result =
                    ModalMessageBox.MessageBox.Show("Вы действительно хотите удалить выделенные записи?"
                                        , "Подтверждение...", MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (result != MessageBoxResult.Yes)
                {
                    return;
                }

                IClientContext context = RC.GetContext<YasenOldEntities>();

                if (context == null)
                {
                    throw new UIException("Ошибка при удалении объекта");
                }

                IList list = o as IList;
                if (list == null || list.Count == 0)
                {
                    return;
                }

                // The selection is copied into a new list first, so removing rows from the
                // collection cannot alter the sequence being iterated.
                List<LeaseholderLeaseType> items = list.Cast<LeaseholderLeaseType>().ToList();

                // Rows are removed from last to first. Each removed row that is not in the Added
                // state is queued for deletion; a row that is still Added is just dropped from the
                // collection.
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    if (items[i].ChangeTracker.State != ObjectState.Added)
                    {
                        deletedList.Add(items[i]);
                    }

                    Leaseholder.LeaseholderLeaseType.Remove(items[i]);
                }

                // When rows remain, the first one is selected; when none remain, the old index is
                // left as it is.
                if (Leaseholder.LeaseholderLeaseType.Count > 0)
                {
                    SelectedIndex = 0;
                }

                this.IsDirty = true;
            }
            catch (UIException uiex)
            {
                this.ErrorMessage = uiex.UIMessage;
                return;
            }
            catch (Exception ex)
            {
                this.ErrorMessage = "Ошибка при удалении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
                return;
            }
        }

        /// <summary>
        /// Does not create the row itself: it opens a LeaseholderLeshozCard in Insert mode with the
        /// leaseholder id and currentYear, and the finished row comes back through UpdateRecords.
        /// The fourth tuple item is passed as null.
        /// </summary>
        private void AddLeshoz(object o)
        {
            try
            {
                var card = new LeaseholderLeshozCard();

                card.Initialize(new Tuple<LeaseholderLeshoz, Action<LeaseholderLeshoz>, CardEditMode, Action<bool>, Guid, int>
                    (null, UpdateRecords, CardEditMode.Insert, null, Leaseholder.LeaseholderId, currentYear));

                CardContent = card;
                CardContainerVisibility = Visibility.Visible;

                // The index is parsed only after the child card is shown, so a bad parameter still
                // leaves the card open and only sets ErrorMessage.
                int index = int.Parse(o.ToString());

                IClientContext context = RC.GetContext<YasenOldEntities>();

                if (context == null)
                {
                    throw new UIException("Ошибка при добавлении объекта");
                }

                SelectedLeshozIndex = index;
                this.IsDirty = true;
            }
            catch (UIException uiex)
            {
                this.ErrorMessage = uiex.UIMessage;
                return;
            }
            catch (Exception ex)
            {
                this.ErrorMessage = "Ошибка при добавлении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
                return;
            }
        }

        /// <summary>
        /// Callback from the child card. The container is hidden first, whatever the outcome. A
        /// non-null row replaces any row with the same LeaseholderLeshozId by removing it and
        /// adding the incoming object at the end. A null row only marks the page dirty.
        /// </summary>
        private void UpdateRecords(LeaseholderLeshoz leaseholderLeshoz)
        {
            CardContainerVisibility = Visibility.Collapsed;

            try
            {
                if (leaseholderLeshoz != null)
                {
                    var delRec = this.Leaseholder.LeaseholderLeshoz.FirstOrDefault
                                                        (x => x.LeaseholderLeshozId == leaseholderLeshoz.LeaseholderLeshozId);

                    if (delRec != null)
                    {
                        this.Leaseholder.LeaseholderLeshoz.Remove(delRec);
                    }                    

                    IClientContext context = RC.GetContext<YasenOldEntities>();
                    if (context == null)
                    {
                        throw new UIException("Ошибка при добавлении объекта");
                    }

                    // Loads the forestry navigation object from LeshozId when the card supplied
                    // only the id, so the grid can show the forestry.
                    if (leaseholderLeshoz.Leshoz == null && leaseholderLeshoz.LeshozId != Guid.Empty)
                    {
                        leaseholderLeshoz.Leshoz = context.GetList<Leshoz>(q => q.Where
                                                        (w => w.LeshozId == leaseholderLeshoz.LeshozId)).FirstOrDefault();
                    }

                    // Loads the district forestry the same way from LesvoId; rows without a
                    // LesvoId keep Leshoz1 null.
                    if (leaseholderLeshoz.Leshoz1 == null )
                    {
                        if (leaseholderLeshoz.LesvoId.HasValue)
                        {
                            leaseholderLeshoz.Leshoz1 = context.GetList<Leshoz>(q => q.Where(w => w.LeshozId == leaseholderLeshoz.LesvoId)).FirstOrDefault();
                        }
                    }
                    
                    this.Leaseholder.LeaseholderLeshoz.Add(leaseholderLeshoz);
                }

                this.IsDirty = true;
            }
            catch (UIException uiex)
            {
                this.ErrorMessage = uiex.UIMessage;
                return;
            }
            catch (Exception ex)
            {
                this.ErrorMessage = "Ошибка при добавлении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
                return;
            }
        }

        /// <summary>
        /// Works like DeleteType, but on forestry link rows and their own deletion queue.
        /// </summary>
        private void DeleteLeshoz(object o)
        {
            try
            {
                MessageBoxResult result =
                    ModalMessageBox.MessageBox.Show("Вы действительно хотите удалить выделенные записи?"
                                        , "Подтверждение...", MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (result != MessageBoxResult.Yes)
                {
                    return;
                }

                IClientContext context = RC.GetContext<YasenOldEntities>();

                if (context == null)
                {
                    throw new UIException("Ошибка при удалении объекта");
                }

                IList list = o as IList;
                if (list == null || list.Count == 0)
                {
                    return;
                }

                List<LeaseholderLeshoz> items = list.Cast<LeaseholderLeshoz>().ToList();

                for (int i = items.Count - 1; i >= 0; i--)
                {
                    if (items[i].ChangeTracker.State != ObjectState.Added)
                    {
                        deletedLeshozList.Add(items[i]);
                    }

                    Leaseholder.LeaseholderLeshoz.Remove(items[i]);
                }

                // Keeps a valid selection after the removal when any rows remain.
                if (Leaseholder.LeaseholderLeshoz.Count > 0)
                {
                    this.SelectedLeshozIndex = 0;
                }

                this.IsDirty = true;
            }
            catch (UIException uiex)
            {
                this.ErrorMessage = uiex.UIMessage;
                return;
            }
            catch (Exception ex)
            {
                this.ErrorMessage = "Ошибка при удалении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
                return;
            }
        }

        /// <summary>
        /// In Update mode, reloads the record by id with its Ter and both child collections,
        /// including each forestry and district with its Ter. In Insert mode, creates a new record
        /// whose Year is currentYear and shows the year field. After that it applies the
        /// association's edit rights, fills a missing Ter and the lists, and in Update mode runs
        /// validation so existing problems appear as soon as the record opens.
        /// </summary>
        private void LoadData(Leaseholder leaseholder, CardEditMode mode)
        {         
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();

                if (context == null)
                {
                    throw new UIException("Ошибка получения объекта");
                }

                if (mode == CardEditMode.Update)
                {
                    if (leaseholder == null)
                    {
                        throw new UIException("Передан нулевой объект");
                    }

                    var edit = context.GetList<Leaseholder>(x => x.Include("Ter")
                                    .Include("LeaseholderLeaseType")
                                    .Include("LeaseholderLeaseType.LeaseType")
                                    .Include("LeaseholderLeshoz")
                                    .Include("LeaseholderLeshoz.Leshoz")
                                    .Include("LeaseholderLeshoz.Leshoz1")
                                    .Include("LeaseholderLeshoz.Leshoz.Ter")
                                    .Include("LeaseholderLeshoz.Leshoz1.Ter")
                                    .Where(q => q.LeaseholderId == leaseholder.LeaseholderId))
                                    .FirstOrDefault();

                    Leaseholder = edit;
                }
                else
                {
                    Leaseholder = context.New<Leaseholder>();
                    // Year is stored as short; currentYear is narrowed here.
                    Leaseholder.Year = (short)currentYear;

                    YearFieldVisibility = Visibility.Visible;
                }

                // Editing is enabled only for the center or a subject lesoohrana branch; any other
                // branch keeps the card read-only with the editor buttons hidden.
                var association = RC.GetUnsafe<IPriravoAssociation>();
                if (association.IsCenter || association.BranchType == PriravoBranchType.SubjectLesoohrana)
                {
                    EditorButtonsVisibility = Visibility.Visible;
                    IsReadOnly = false;
                    IsEdited = true;
                }

                territoryCode = association.SubjectCode;
                okrugId = association.OkrugCode;

                // A record without a Ter gets the Ter of currentYear whose trimmed code equals the
                // trimmed territoryCode; if none matches, TerId stays empty.
                if (Guid.Empty.Equals(Leaseholder.TerId))
                {
                    Ter ter = context.GetList<Ter>(x => x.Where(t => t.Year == currentYear && t.ter1.Trim() == territoryCode.Trim()))
                                        .FirstOrDefault();

                    if (ter != null)
                    {
                        Leaseholder.TerId = ter.TerId;
                    }
                }
                // These run after Leaseholder is set because they read its Year and its forestry
                // rows.
                FillSubjects(context);                           
                FillLeaseTypeList(context);
                FillLeshozList();
                FillLesvoList();

                if (mode == CardEditMode.Update)
                {
                    // The result is not used; the call only puts the first broken rule into
                    // ErrorMessage.
                    ValidateSave(context);
                }
            }
            catch (UIException uiex)
            {
                this.ErrorMessage = uiex.UIMessage;
                return;
            }
            catch (Exception ex)
            {
                this.ErrorMessage = "Ошибка при отображении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
                return;
            }
        }

        /// <summary>
        /// Loads every lease type. The catch blocks only rethrow, so errors reach LoadData's
        /// handlers.
        /// </summary>
        private void FillLeaseTypeList(IClientContext context)
        {
            try
            {
                LeaseTypeList = context.GetList<LeaseType>().ToList();
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Loads the forestries of the territory for the leaseholder's year, plus every forestry
        /// already referenced by a row through LeshozId or LesvoId, even from another year, so
        /// existing links can still be displayed. Names from another year get the year appended;
        /// for example "North" from 2015 on a 2016 leaseholder becomes "North(2015)". The result is
        /// then split by cod_lesvo into LeshozList and LesvoList.
        /// </summary>
        private void FillLeshozList()
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка получения IClientContext");
                }

                List<Guid> leshozIds = this.Leaseholder.LeaseholderLeshoz.Select(s => s.LeshozId).ToList();

                // HasValue is filtered first, so the cast to Guid never meets a null.
                List<Guid> lesvoIds = this.Leaseholder.LeaseholderLeshoz.Where(w => w.LesvoId.HasValue)
                                                    .Select(s => s.LesvoId).Cast<Guid>().ToList();

                this.leshozAllList = context.GetList<Leshoz>(q => q.Include("Ter")
                                    .Where(w => (w.Ter.ter1 == territoryCode && w.Year == Leaseholder.Year)
                                    || leshozIds.Contains(w.LeshozId) || lesvoIds.Contains(w.LeshozId))).ToList();

                if (this.leshozAllList != null)
                {
                    foreach (Leshoz leshoz in this.leshozAllList)
                    {
                        if (leshoz.Year != this.Leaseholder.Year)
                        {
                            // This changes name_lesh on the loaded entity itself, so the suffix
                            // shows wherever that object is displayed.
                            leshoz.name_lesh = leshoz.name_lesh + string.Format("({0})", leshoz.Year);
                        }
                    }
                }

                // Turns off change tracking on every loaded forestry after the names have been
                // adjusted.
                this.leshozAllList.ForEach(x => { x.ChangeTracker.ChangeTrackingEnabled = false; });

                LeshozList.Clear();
                // Rows with cod_lesvo "00" go into LeshozList sorted by name; every other row goes
                // into LesvoList.
                foreach(var item in leshozAllList.Where(x => x.cod_lesvo == "00").OrderBy(x => x.name_lesh).ToList())
                {
                    LeshozList.Add(item);
                }

                LesvoList = leshozAllList.Where(x => x.cod_lesvo != "00").OrderBy(x => x.name_lesh).ToList();                

                // Both notifications are raised; LesvoList is a new instance and needs one for its
                // bindings.
                NotifyPropertyChanged("LesvoList");
                NotifyPropertyChanged("LeshozList");
            }
            catch (UIException uiex)
            {
                this.ErrorMessage = uiex.UIMessage;
                return;
            }
            catch (Exception ex)
            {
                this.ErrorMessage = "Ошибка при отображении списка лесничеств. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
                return;
            }
        }

        private void FillLesvoList()
        {

        }

        /// <summary>
        /// The context is optional so that Data_PropertyChanged can call this without one; a new
        /// context is fetched when none is passed.
        /// </summary>
        private void FillSubjects(IClientContext context = null)
        {
            try
            {
                // With neither an okrug nor a territory code there is nothing to filter by, so the
                // lists stay unchanged.
                if (String.IsNullOrEmpty(this.territoryCode) && String.IsNullOrEmpty(this.okrugId))
                {
                    return;
                }

                if (context == null)
                {
                    context = RC.GetContext<YasenOldEntities>();
                }

                if (context == null)
                {
                    throw new UIException("Ошибка получения IClientContext");
                }

                // An okrug code takes priority over the territory code: the subjects of that okrug
                // for the leaseholder's year are loaded and the subject field is shown.
                if (!String.IsNullOrEmpty(this.okrugId))
                {
                    SubjectList
                        = context.GetList<Ter>(q => q.Include("Okrug").Where(x => x.Okrug.cod == this.okrugId && x.Year == Leaseholder.Year))
                            .ToList();

                    this.SubjectFieldVisibility = Visibility.Visible;
                    this.NotifyPropertyChanged("SubjectList");
                }
                else if (!String.IsNullOrEmpty(this.territoryCode))
                {
                    var ter = context.GetList<Ter>(q => q
                                        .Where(x => x.ter1 == this.territoryCode && x.Year == Leaseholder.Year))
                                            .FirstOrDefault();
                }
            }
            catch (UIException uiex)
            {
                this.ErrorMessage = uiex.UIMessage;
                return;
            }
            catch (Exception ex)
            {
                this.ErrorMessage = "Ошибка при отображении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Returns false with ErrorMessage set on the first rule broken; the rules run in the order
        /// name, duplicate name and year for new records, forestry rows, lease types, duplicate
        /// types, duplicate forestry rows, then year matches. When an exception is caught the
        /// message is set and false is returned.
        /// </summary>
        private bool ValidateSave(IClientContext context)
        {
            try
            {                
                // Cleared first so that a passing validation leaves no message from an earlier
                // run.
                this.ErrorMessage = "";

                // A name made only of spaces is treated as empty.
                if (String.IsNullOrEmpty(this.Leaseholder.Name) || String.IsNullOrEmpty(this.Leaseholder.Name.Trim()))
                {
                    this.ErrorMessage = "Раздел \"Арендатор\": Поле \"Наименование\" не может быть пустым.";
                    return false;
                }

                // The duplicate check is made only for new records, by exact Name and Year, so a
                // stored record is never compared with itself.
                if (this.Leaseholder.ChangeTracker.State == ObjectState.Added)
                {
                    if (context.GetList<Leaseholder>(q => q.Where(x => x.Name == Leaseholder.Name && x.Year == Leaseholder.Year))
                        .FirstOrDefault() != null)
                    {
                        this.ErrorMessage = "Такой арендатор уже существует.";
                        return false;
                    }
                }

                foreach (LeaseholderLeshoz leaseholderLeshoz in this.Leaseholder.LeaseholderLeshoz)
                {
                    if (leaseholderLeshoz.LeaseholderId == Guid.Empty)
                    {
                        this.ErrorMessage = "Раздел \"Лесничества\": Поле \"Арендатор\" пустое - ошибка внутренней логики программы.";
                        return false;
                    }

                    if (leaseholderLeshoz.LeshozId == Guid.Empty)
                    {
                        this.ErrorMessage = "Раздел \"Лесничества\": Поле \"Лесничество\" не может быть пустым.";
                        return false;
                    }
                }

                foreach (LeaseholderLeaseType leaseholderLeaseType in this.Leaseholder.LeaseholderLeaseType)
                {
                    if (leaseholderLeaseType.LeaseTypeId == Guid.Empty)
                    {
                        this.ErrorMessage = "Раздел \"Типы использования лесов\": Поле \"Тип\" не может быть пустым.";
                        return false;
                    }
                }

                // Groups the rows by type to count them. For types A, B, A the groups are A:2 and
                // B:1, so both A rows count as doubles and the message names A as found in
                // LeaseTypeList.
                var count = this.Leaseholder.LeaseholderLeaseType.GroupBy(q => q.LeaseTypeId).Select(s => new { Id = s.Key, Count = s.Count() });
                var doubles = this.Leaseholder.LeaseholderLeaseType.Where(x => count.Where(c => c.Id == x.LeaseTypeId).First().Count > 1)
                                                                    .Select(s => s);
                if (doubles.Count() > 0)
                {
                    var val = this.LeaseTypeList.FirstOrDefault(x => x.LeaseTypeId == doubles.First().LeaseTypeId);
                    this.ErrorMessage = String.Format("Раздел \"Типы использования лесов\": Повторяющееся значение в поле \"Тип\" - \"{0}\". ", val.Name);
                    return false;
                }

                // Two different rows conflict when they share the leaseholder, the forestry and
                // the district id; two null LesvoId values count as equal. For example, two rows
                // for the same forestry, both without a district, fail this check.
                if (this.Leaseholder.LeaseholderLeshoz.Any(w => this.Leaseholder.LeaseholderLeshoz.Any(a =>
                                                                    (a.LeaseholderLeshozId != w.LeaseholderLeshozId)
                                                                    && (a.LeaseholderId == w.LeaseholderId)
                                                                    && (a.LeshozId == w.LeshozId)
                                                                    && (a.LesvoId == w.LesvoId))))
                {
                    this.ErrorMessage = "Раздел \"Лесничества\": Присутствуют конфликтующие/дублирующие записи.";
                    return false;
                }

                // Loads the referenced forestries and rejects the record if any has a different
                // year; the message shows the first mismatching year next to the leaseholder's
                // year.
                var leshozIds = this.Leaseholder.LeaseholderLeshoz.Select(s => s.LeshozId).ToList();

                IEnumerable<Leshoz> leshozIN = 
                    context.GetList<Leshoz>(q => q.Where(w => leshozIds.Contains(w.LeshozId)));

                if ((leshozIN != null) && (leshozIN.Any(a => a.Year != Leaseholder.Year)))
                {
                    this.ErrorMessage = string.Format("Год лесничества({0}) не соответствует году выбранного арендатора({1})!",
                        leshozIN.Where(a => a.Year != Leaseholder.Year).First().Year, Leaseholder.Year);

                    return false;
                }

                // The same year check for the district ids; rows without a LesvoId are skipped.
                leshozIds = this.Leaseholder.LeaseholderLeshoz.Where(w => w.LesvoId.HasValue)
                                                    .Select(s => s.LesvoId).Cast<Guid>().ToList();

                IEnumerable<Leshoz> leshozIN2 =
                    context.GetList<Leshoz>(q => q.Where(w => leshozIds.Contains(w.LeshozId)));

                if ((leshozIN2 != null) && (leshozIN2.Any(a => a.Year != Leaseholder.Year)))
                {
                    this.ErrorMessage = string.Format("Год участкового лесничества({0}) не соответствует году выбранного арендатора({1})!",
                        leshozIN2.Where(a => a.Year != Leaseholder.Year).First().Year, Leaseholder.Year);

                    return false;
                }
            }
            catch (UIException uiex)
            {
                this.ErrorMessage = uiex.UIMessage;
                return false;
            }
            catch (Exception ex)
            {
                this.ErrorMessage = "Ошибка при валидации объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates and stops on the first broken rule. A new record then gets an id derived from
        /// its current id, its year and territoryCode. The queued deleted rows are put back in the
        /// collections marked as deleted, each row is reduced to foreign key ids, and the save is
        /// awaited before AfterSave reloads the record. Returns false with ErrorMessage set on any
        /// failure.
        /// </summary>
        private bool SaveAll()
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Невозможно сохранить объект");
                }

                if (!ValidateSave(context))
                {
                    return false;
                }

                if (this.Leaseholder.ChangeTracker.State == ObjectState.Added)
                {
                    // The id is replaced only while the record is Added, before the save sends it.
                    this.Leaseholder.LeaseholderId = PriravoDictionaryHelper.GetGuidForYearAndTer(
                        this.Leaseholder.LeaseholderId
                        , this.Leaseholder.Year
                        , this.territoryCode);
                }

                if (deletedList.Count > 0)
                {
                    // Dispatcher.Invoke runs the collection changes on the thread that owns the
                    // control, because the collections are bound to the view.
                    this.Dispatcher.Invoke((Action)(() =>
                        deletedList.ForEach((x) => { (x).MarkAsDeleted(); this.Leaseholder.LeaseholderLeaseType.Add(x); })));
                }
                
                foreach (LeaseholderLeshoz leaseholderLeshoz in deletedLeshozList)
                {
                    // A local copy is taken for each pass so that each queued delegate works on
                    // its own row.
                    LeaseholderLeshoz item = leaseholderLeshoz;
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        item.MarkAsDeleted();
                        this.Leaseholder.LeaseholderLeshoz.Add(item);
                    }));
                }

                deletedList.Clear();
                deletedLeshozList.Clear();

                // Each row keeps only its forestry id: the id comes from the loaded Leshoz when
                // there is one, otherwise from LeshozId, and the navigation object is then
                // cleared, so the saved graph refers to the forestry by id alone.
                foreach (LeaseholderLeshoz leaseholderLeshoz in this.Leaseholder.LeaseholderLeshoz)
                {
                    Guid id = (leaseholderLeshoz.Leshoz == null ? leaseholderLeshoz.LeshozId : leaseholderLeshoz.Leshoz.LeshozId);
                    leaseholderLeshoz.Leshoz = null;
                    leaseholderLeshoz.LeshozId = id;

                    // The district id is taken from Leshoz1; a row whose Leshoz1 is null keeps its
                    // current LesvoId.
                    Guid? id1 = (leaseholderLeshoz.Leshoz1 == null ? leaseholderLeshoz.LesvoId : leaseholderLeshoz.Leshoz1.LeshozId);
                    leaseholderLeshoz.Leshoz1 = null;
                    leaseholderLeshoz.LesvoId = id1;
                }

                this.Leaseholder.DateModify = DateTime.Now;
                // WaitOne blocks until the asynchronous save completes, and SaveObjectEnd then
                // finishes the call; so, from the caller's side, SaveAll returns only after the
                // save.
                IAsyncResult result = context.SaveObjectBegin(this.Leaseholder, null, null);

                result.AsyncWaitHandle.WaitOne();
                context.SaveObjectEnd(result);

                AfterSave(context);

                return true;
            }
            catch (UIException uiex)
            {
                this.ErrorMessage = uiex.UIMessage;
                return false;
            }
            catch (Exception ex)
            {
                this.ErrorMessage = "Ошибка при сохранении. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
                return false;
            }
        }

        /// <summary>
        /// Reloads the saved record by id with both child collections and their forestries, then
        /// refreshes the view, the title and the page caption on the control's thread, hides the
        /// year field, clears the error and passes the new object to the callback. Its catch blocks
        /// only rethrow, so failures reach SaveAll's handlers.
        /// </summary>
        private void AfterSave(IClientContext context)
        {
            try
            {
                // The delete queues are emptied once their rows are back in the collections, and
                // again here after a successful save.
                deletedList.Clear();
                deletedLeshozList.Clear();

                var edit = context.GetList<Leaseholder>(x => x.Include("LeaseholderLeaseType")
                                    .Include("LeaseholderLeaseType.LeaseType")
                                    .Include("LeaseholderLeshoz")
                                    .Include("LeaseholderLeshoz.Leshoz")
                                    .Include("LeaseholderLeshoz.Leshoz.Ter")
                                    .Include("LeaseholderLeshoz.Leshoz1")
                                    .Include("LeaseholderLeshoz.Leshoz1.Ter")
                                    .Where(q => q.LeaseholderId == Leaseholder.LeaseholderId))
                                    .FirstOrDefault();

                Leaseholder = edit;

                this.Dispatcher.Invoke((Action)(() =>
                    {
                        // Setting DataContext to null and back makes every binding read the
                        // reloaded entity again, and lets the DataContextChanged handler subscribe
                        // to it.
                        this.DataContext = null;
                        this.DataContext = this;

                        this.title = string.Format("Арендатор: {0}", Leaseholder.Name.Trim());

                        RC.Get<IUIPageManager>().SetCaption(this.title, null, Leaseholder);
                    }));

                // Once the record is stored, the year is no longer offered for editing.
                YearFieldVisibility = Visibility.Collapsed;

                this.ErrorMessage = "";

                if (this.updateData != null)
                {
                    this.updateData(this.Leaseholder);
                }
            }
            catch (UIException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion Private methods...

        /// <summary>
        /// Moves the change subscriptions from the previous card's leaseholder and its lease type
        /// rows to those of the new card. Forestry link rows are not subscribed, so edits inside
        /// them do not reach Data_PropertyChanged.
        /// </summary>
        private void root_DataContextChanged_1(object sender, DependencyPropertyChangedEventArgs e)
        {
            INotifyPropertyChanged oldData = e.OldValue as INotifyPropertyChanged;
            if (oldData != null)
            {
                LeaseholderDictionaryCard oldObj = oldData as LeaseholderDictionaryCard;

                if (oldObj != null)
                {
                    if (oldObj.Leaseholder != null)
                    {
                        oldObj.Leaseholder.PropertyChanged -= new PropertyChangedEventHandler(Data_PropertyChanged);

                        foreach (INotifyPropertyChanged oldItem in oldObj.Leaseholder.LeaseholderLeaseType.Cast<INotifyPropertyChanged>())
                        {
                            oldItem.PropertyChanged -= new PropertyChangedEventHandler(Data_PropertyChanged);
                        }
                    }
                }
            }

            INotifyPropertyChanged newData = e.NewValue as INotifyPropertyChanged;
            if (newData != null)
            {
                LeaseholderDictionaryCard newObj = newData as LeaseholderDictionaryCard;

                if (newObj != null)
                {
                    if (newObj.Leaseholder != null)
                    {
                        newObj.Leaseholder.PropertyChanged += new PropertyChangedEventHandler(Data_PropertyChanged);

                        foreach (INotifyPropertyChanged newItem in newObj.Leaseholder.LeaseholderLeaseType.Cast<INotifyPropertyChanged>())
                        {
                            newItem.PropertyChanged += new PropertyChangedEventHandler(Data_PropertyChanged);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignores events until Initialize has finished. Otherwise, a year change reloads the
        /// subjects, a Ter change rebuilds the forestry lists, and any change to the leaseholder or
        /// a lease type row marks the page dirty.
        /// </summary>
        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!isLoaded)
            {
                return;
            }

            if (e.PropertyName == "Year")
            {
                // Called without a context, so FillSubjects fetches its own and filters by the new
                // year.
                FillSubjects();
            }
            
            if (e.PropertyName == "TerId")
            {
                // FillLeshozList filters by territoryCode and Leaseholder.Year, not by the new
                // TerId; this call rebuilds the lists from those values.
                FillLeshozList();
            }

            if (e.PropertyName == "LeshozId")
            {
                FillLesvoList();
            }

            // Set for every property name, including the three above.
            IsDirty = true;
        }
    }
}
