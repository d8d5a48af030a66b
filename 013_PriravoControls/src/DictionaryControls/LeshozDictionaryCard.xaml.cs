/*
 * Shows and saves one Leshoz record together with its child records in a WPF card. Initialize
 * takes a tuple of record, refresh callback and edit mode. It builds the title, then LoadData
 * reads the record and its lookup lists from the store, and SetPreview sets visibility and edit
 * flags and fills LesvoList with the child records. Edits mark the page dirty, and changes to a
 * child's cod_lesvo are recorded against a baseline of stored codes. Save checks the data with
 * ValidateSave, writes the main record, the deletions and the children, then AfterSave resets
 * state and calls the callback.
 */
using System;
using System.Linq;
using System.Windows;
using Priravo.Common.Helpers;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.DictionaryControls.Views.Dictionary;
using Data.Galretia.Model.Old;
using Torsalin.Common.Extensions;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Common.Notification;
using Torsalin.GenUI.Enums;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using System.Windows.Input;
using IPriravoAssociation = Priravo.Common.Interfaces.IPriravoAssociation;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torsalin.UI.WPF.ModalMessageBox;

namespace Priravo.Controls.DictionaryControls {
    /// <summary>
    /// Логика взаимодействия для LeshozDictionaryCard.xaml
    /// </summary>
    public partial class LeshozDictionaryCard : WaitablePersistablePageContent
    {
        /// <summary>
        /// Set by Initialize and returned by GetPageTitle; it stays null when Initialize receives a
        /// tuple with no record.
        /// </summary>
        private string title;
        /// <summary>
        /// Callback taken from the second item of the Initialize tuple; AfterSave invokes it after
        /// every successful save.
        /// </summary>
        private Action updateData;
        /// <summary>
        /// Child records removed by DeleteRecord that were not in the Added state; SaveAll marks
        /// them deleted and saves them as one batch, and AfterSave empties the list.
        /// </summary>
        private readonly List<Leshoz> deletedList = new List<Leshoz>();
        
        private ICommand saveCommand;
        private ICommand addCommand;
        private ICommand deleteCommand;

        /// <summary>
        /// AddRecord sets this to the index passed as its command parameter; DeleteRecord resets it
        /// to 0 when rows remain.
        /// </summary>
        private int selectedIndex;

        /// <summary>
        /// Stays collapsed unless SetPreview finds no subject code on the association.
        /// </summary>
        private Visibility subjectFieldVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts as Visible, the enum's default value; SetPreview collapses it when the card shows
        /// a child record (cod_lesvo other than "00").
        /// </summary>
        private Visibility lesvoFieldsVisibility;
        /// <summary>
        /// Collapsed by default; SetPreview shows it only for a center association and hides it
        /// again for a non-center association with an LhCode.
        /// </summary>
        private Visibility buttonsVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts as Visible; SetPreview collapses it for a mobile association whose branch type is
        /// not MajorForestry.
        /// </summary>
        private Visibility mainButtonsVisibility;
        private Visibility yearFieldVisibility = Visibility.Collapsed;

        private bool isReadOnly;
        private string errorMessage;
        /// <summary>
        /// Defaults to true; the IsEdited getter also requires EnableByAirBase, so this field alone
        /// cannot enable editing.
        /// </summary>
        private bool isEdited = true;
        /// <summary>
        /// Candidate parent records as LeshozModel items; LoadData and UpDownBase_OnValueChanged
        /// clear it and refill it in place, so bindings keep the same instance.
        /// </summary>
        private readonly ObservableCollection<LeshozModel> leshozList = new ObservableCollection<LeshozModel>();
        /// <summary>
        /// Pending child code edits as (LeshozId, baseline code, edited code, temporary code).
        /// Data_PropertyChanged keeps at most one entry per id and always leaves the fourth item
        /// empty, and FillBaseCodeList clears the list.
        /// </summary>
        private List<Tuple<Guid, string, string, string>> changedCodeList = new List<Tuple<Guid, string, string, string>>();
        /// <summary>
        /// Maps each child LeshozId to the cod_lesvo last read from the store. Data_PropertyChanged
        /// uses it as the "before" value of an edit.
        /// </summary>
        private Dictionary<Guid, string> baseCodeList = new Dictionary<Guid, string>();

        /// <summary>
        /// Registers the Loaded handler, which focuses ctrAlo, and hands ctrWait to the base class
        /// as its wait indicator.
        /// </summary>
        public LeshozDictionaryCard()
        {
            InitializeComponent();
            Loaded += LeshozDictionaryCardLoaded;
            WaitControl = ctrWait;
        }

        private void LeshozDictionaryCardLoaded(object sender, RoutedEventArgs e)
        {
            ctrAlo.Focus();
        }

        /// <summary>
        /// Matches when data is a Leshoz with the same LeshozId as the card's loaded record; key is
        /// ignored. The check returns false for null, for other types, and before Initialize has
        /// set DataContext to this card.
        /// </summary>
        public override bool IsSameData(string key, object data)
        {
            if ( data == null ) return false;

            var leshoz = data as Leshoz;

            if ( leshoz == null ) return false;

            var leshozPage = DataContext as LeshozDictionaryCard;

            if ( leshozPage == null || leshozPage.Leshoz == null ) return false;

            return leshozPage.Leshoz.LeshozId == leshoz.LeshozId;
        }

        public override string GetPageTitle() { return title; }

        /// <summary>
        /// The data must be a Tuple of Leshoz, Action and CardEditMode, or the call returns and the
        /// card stays empty. The title comes from cod_lesvo: "00" outside Insert gives the main
        /// title, another non-empty code gives the child title, and an empty code or Insert mode
        /// gives the "new" title. For example, code "03" with name " North " in Update mode gives
        /// the child title with "North". LoadData runs even when the record is null.
        /// </summary>
        public override void Initialize(object data) {
            var arg = data as Tuple<Leshoz, Action, CardEditMode>;
            if ( arg == null ) return;
            if (arg.Item1 != null)
            {
                if (!string.IsNullOrEmpty(arg.Item1.cod_lesvo) && arg.Item3 != CardEditMode.Insert)
                {
                    if (arg.Item1.cod_lesvo.Equals("00"))
                    {
                        title = $"Лесничество: {arg.Item1.name_lesh.Trim()}";
                    }
                    else
                    {
                        title = $"Уч. лесничество: {arg.Item1.name_lesh.Trim()}";
                    }
                }
                else
                {
                    title = "Новое лесничество";
                }
            }

            updateData = arg.Item2;

            LoadData(arg.Item1, arg.Item3);
            // DataContext is assigned after LoadData because ALOList, RNKList and similar
            // properties raise no change notification, so bindings must first read them already
            // filled.
            DataContext = this;
        }

        /// <summary>
        /// In Update mode this is a fresh copy reloaded from the store, not the instance passed to
        /// Initialize; in Insert mode it is that instance.
        /// </summary>
        public Leshoz Leshoz { get; private set; }

        public List<ALO> ALOList { get; private set; }

        public List<RNK> RNKList { get; private set; }

        public List<Prinad> PrinadList { get; private set; }

        public List<Zona> ZonaList { get; private set; }

        /// <summary>
        /// Cписок лесничеств
        /// </summary>
        public ObservableCollection<LeshozModel> LeshozList
        {
            get { return leshozList; }
        }

        /// <summary>
        /// SetPreview replaces it with a new collection and raises no notification, so it relies on
        /// DataContext being set afterwards.
        /// </summary>
        public ObservableCollection<Leshoz> LesvoList { get; private set; }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                if ( errorMessage != value )
                {
                    errorMessage = value;
                    NotifyPropertyChanged("ErrorMessage");
                }
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if ( selectedIndex != value )
                {
                    selectedIndex = value;
                    NotifyPropertyChanged("SelectedIndex");
                }
            }
        }

        public Visibility SubjectFieldVisibility
        {
            get { return subjectFieldVisibility; }
            private set
            {
                if ( subjectFieldVisibility != value )
                {
                    subjectFieldVisibility = value;
                    NotifyPropertyChanged("SubjectFieldVisibility");
                }
            }
        }

        public Visibility LesvoFieldsVisibility
        {
            get { return lesvoFieldsVisibility; }
            private set
            {
                if ( lesvoFieldsVisibility != value )
                {
                    lesvoFieldsVisibility = value;
                    NotifyPropertyChanged("LesvoFieldsVisibility");
                }
            }
        }

        public Visibility ButtonsVisibility
        {
            get { return buttonsVisibility; }
            private set
            {
                if ( buttonsVisibility != value )
                {
                    buttonsVisibility = value;
                    NotifyPropertyChanged("ButtonsVisibility");
                }
            }
        }

        public Visibility MainButtonsVisibility
        {
            get { return mainButtonsVisibility; }
            private set
            {
                if ( mainButtonsVisibility != value )
                {
                    mainButtonsVisibility = value;
                    NotifyPropertyChanged("MainButtonsVisibility");
                }
            }
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            private set
            {
                if ( isReadOnly != value )
                {
                    isReadOnly = value;
                    NotifyPropertyChanged("IsReadOnly");
                }
            }
        }

        public bool IsEdited
        {
            // Returns false whenever EnableByAirBase is false, whatever the field holds.
            get { return isEdited && EnableByAirBase; }
            private set
            {
                if ( isEdited != value )
                {
                    isEdited = value;
                    NotifyPropertyChanged("IsEdited");
                }

            }
        }

        /// <summary>
        /// True only when the association's branch type is Center and the login is exactly "IAS".
        /// </summary>
        public bool EnabledByUser
        {
            get
            {
                var assoc = RC.Get<IPriravoAssociation>().BranchType;
                var user = RC.Get<IUser>();
                return ( assoc == PriravoBranchType.Center && user.Login == "IAS" );
            }
        }

        /// <summary>
        /// True for a center association or the "IAS" login. It reads the association through
        /// RC.GetUnsafe, while EnabledByUser uses RC.Get.
        /// </summary>
        public bool EnableByAirBase
        {
            get
            {
                var user = RC.Get<IUser>();
                return ( RC.GetUnsafe<IPriravoAssociation>().IsCenter || user.Login == "IAS" );
            }
        }

        public Visibility YearFieldVisibility
        {
            get { return yearFieldVisibility; }
            private set
            {
                if ( yearFieldVisibility != value )
                {
                    yearFieldVisibility = value;
                    NotifyPropertyChanged("YearFieldVisibility");
                }
            }
        }

        /// <summary>
        /// Created on first access and reused; the bool returned by Save is discarded.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                if ( saveCommand == null )
                {
                    saveCommand = new RelayCommand(() => Save());
                }

                return saveCommand;
            }
        }


        /// <summary>
        /// The command parameter is the row index to select after adding; AddRecord parses it from
        /// its string form.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                if ( addCommand == null )
                {
                    addCommand = new RelayCommand<object>(AddRecord);
                }

                return addCommand;
            }
        }

        /// <summary>
        /// The command parameter is the list of selected child rows to delete.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                if ( deleteCommand == null )
                {
                    deleteCommand = new RelayCommand<object>(DeleteRecord);
                }

                return deleteCommand;
            }
        }

        #region Методы

        /// <summary>
        /// Fills the record and the lookup lists for the given mode. Modes other than Update and
        /// Insert skip both branches and only load PrinadList and ZonaList. Failures do not
        /// propagate: a UIException shows its own message, and any other exception shows a generic
        /// message and is logged.
        /// </summary>
        private void LoadData(Leshoz leshoz, CardEditMode mode)
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if ( context == null ) throw new UIException("Ошибка получения объекта");

                LeshozList.Clear();
                if (mode == CardEditMode.Update)
                {
                    if (leshoz == null) throw new UIException("Передан нулевой объект");

                    // Reloads by id and year with Ter and RNK included. If no row matches, Leshoz
                    // is null, the next query throws, and the general catch reports it.
                    Leshoz = context.GetList<Leshoz>(q => q.Include("Ter").Include("RNK")
                                    .Where(w => w.LeshozId == leshoz.LeshozId && w.Year == leshoz.Year))
                                    .FirstOrDefault();

                    // Substring(4, 2) takes the fifth and sixth characters of alo_bzo. Rows with
                    // "00" there are left out, so "123400" is excluded and "123401" is kept.
                    ALOList = context.GetList<ALO>(q => q.Where(w => w.TerId == Leshoz.TerId && w.alo_bzo.Substring(4, 2) != "00" && w.Year == Leshoz.Year))
                                .OrderBy(q => q.alo_sokr).ToList();

                    RNKList = context.GetList<RNK>(q => q.Where(w => w.TerCode == Leshoz.Ter.ter1))
                                .OrderBy(o => o.rn_name)
                                .ToList();

                    // Candidate parents are the main ("00") records of the same Ter and year other
                    // than this record, plus the current parent found by ParentId from any year. A
                    // parent from another year is built with the two-argument LeshozModel
                    // constructor and its own year.
                    context.GetList<Leshoz>(q => q.Include("Prinad1")
                        .Where(w => ( w.TerId == leshoz.TerId && w.LeshozId != leshoz.LeshozId && w.Year == leshoz.Year && w.cod_lesvo == "00") || w.LeshozId == Leshoz.ParentId))
                        .Select(s => s.Year == leshoz.Year ? new LeshozModel(s) : new LeshozModel(s, (int)s.Year))
                        .OrderBy(o => o.DisplayName)
                        .ToList().ForEach(x => LeshozList.Add(x));
                }
                else if (mode == CardEditMode.Insert)
                {
                    var assoc = RC.GetUnsafe<IPriravoAssociation>();

                    // The new record's Year must already be set by the caller, because the Ter row
                    // is looked up by the association's subject code and that year.
                    var ter = context.GetList<Ter>(q => q.Where(w => w.ter1 == assoc.SubjectCode && w.Year == leshoz.Year)).FirstOrDefault();
                    if ( ter == null ) throw new UIException($"В справочнике не найден субъект за {leshoz.Year} год");

                    // Attaching the Ter gives later code the TerId the ALO query uses.
                    leshoz.Ter = ter;

                    Leshoz = leshoz;
                    ALOList = context.GetList<ALO>(q => q.Where(w => w.TerId == ter.TerId && w.Year == Leshoz.Year && w.alo_bzo.Substring(4, 2) != "00")).OrderBy(o => o.alo_sokr).ToList();
                    RNKList = context.GetList<RNK>(q => q.Where(w => w.TerCode == ter.ter1)).OrderBy(o => o.rn_name).ToList();

                    context.GetList<Leshoz>(q => q.Include("Prinad1").Where(w => w.TerId == leshoz.TerId && w.Year == leshoz.Year && w.cod_lesvo == "00"))
                        .Select(s => new LeshozModel(s))
                        .OrderBy(o => o.DisplayName)
                        .ToList().ForEach(x => LeshozList.Add(x));

                    // The year editor is shown only when inserting.
                    YearFieldVisibility = Visibility.Visible;
                }
                
                // Prinad rows need act equal to 1, while Zona rows only need a non-zero act.
                PrinadList = context.GetList<Prinad>(q => q.Where(w => w.act == 1)).OrderBy(o => o.pri_kpri).ToList();
                ZonaList = context.GetList<Zona>(x => x.Where(w => w.act != 0)).OrderBy(x => x.zon_kod).ToList();

                // Receives the caller's instance rather than the reloaded Leshoz, so in Update
                // mode the child query uses the cod_lesvo, cod_leshoz and Prinad values that were
                // passed in.
                SetPreview(leshoz, context);

                // Existing records are checked at once so ErrorMessage shows any problem on
                // opening; the result is ignored. ValidateSave also changes data: it pads
                // cod_leshoz and turns zero child areas into null.
                if (mode != CardEditMode.Insert)
                {
                    ValidateSave();
                }
            }
            catch ( UIException ex )
            {
                ErrorMessage = ex.UIMessage;
            }
            catch ( Exception ex )
            {
                ErrorMessage = "Ошибка при отображении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Applies association rules in order: a center association shows the buttons, a mobile
        /// non-MajorForestry association makes the card read-only, and an association with an
        /// LhCode that is not a center hides the buttons. The method only ever sets each flag
        /// toward one value. It then loads children when the record is a main record.
        /// </summary>
        private void SetPreview(Leshoz leshoz, IClientContext context)
        {
            var assoc = RC.GetUnsafe<IPriravoAssociation>();

            if (assoc.IsCenter) 
            {
                ButtonsVisibility = Visibility.Visible;
            }

            if (assoc.IsMobile && assoc.BranchType != PriravoBranchType.MajorForestry)
            {
                MainButtonsVisibility = Visibility.Collapsed;
                IsEdited = false;
                IsReadOnly = true;
            }

            if ( !string.IsNullOrEmpty(assoc.LhCode) && !assoc.IsCenter ) 
            { 
                ButtonsVisibility = Visibility.Collapsed; 
            }

            if ( string.IsNullOrEmpty(assoc.SubjectCode) )
            {
                SubjectFieldVisibility = Visibility.Visible;
            }

            // A new empty collection each time, so a child record or a record with an empty code
            // ends up with no children.
            LesvoList = new ObservableCollection<Leshoz>();

            if (!string.IsNullOrEmpty(leshoz.cod_lesvo))
            {
                if (leshoz.cod_lesvo.Equals("00"))
                {
                    // Children share the main record's cod_leshoz, year and Prinad and have a code
                    // other than "00", sorted by name.
                    var codes = context.GetList<Leshoz>(x => x.Where(q => q.cod_leshoz == leshoz.cod_leshoz && q.Year == leshoz.Year &&
                                q.cod_lesvo != "00" && q.Prinad == leshoz.Prinad)).OrderBy(q => q.name_lesh).ToList();
                    // The baseline is read without the Prinad filter, so it can hold codes of
                    // children that are not shown here.
                    FillBaseCodeList(context);

                    codes.ForEach((Leshoz x) =>
                    {
                        // A null area becomes 0 so sums and editors get a number; ValidateSave
                        // turns zeros back into null before saving.
                        if (!x.LookRoundArea.HasValue)
                        {
                            x.LookRoundArea = 0M;
                        }
                        // Subscribed after the area is defaulted, so that assignment does not
                        // reach Data_PropertyChanged.
                        x.PropertyChanged += Data_PropertyChanged;

                        LesvoList.Add(x);
                    });
                }
                else
                {
                    LesvoFieldsVisibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Discards pending code edits and reloads the stored codes of every child of the card's
        /// Leshoz. Each id is removed and then added again, so a repeated call overwrites the old
        /// code instead of throwing on a duplicate key. Ids that are no longer returned stay in the
        /// dictionary.
        /// </summary>
        private void FillBaseCodeList(IClientContext context)
        {
            changedCodeList.Clear();
            context.GetList<Leshoz>(x => x.Where(q => q.cod_leshoz == Leshoz.cod_leshoz && q.Year == Leshoz.Year && q.cod_lesvo != "00"))
                .OrderBy(q => q.name_lesh).ToList().ForEach((Leshoz x) =>
                {
                    // FirstOrDefault on a dictionary yields a pair with Guid.Empty as its key when
                    // nothing matches; that key is what the next check tests.
                    var removingElement = baseCodeList.FirstOrDefault(l => l.Key == x.LeshozId);

                    if (removingElement.Key != Guid.Empty)
                    {
                        baseCodeList.Remove(removingElement.Key);
                    }

                    baseCodeList.Add(x.LeshozId, x.cod_lesvo);
                });
        }

        /// <summary>
        /// Clears ErrorMessage, then checks in a fixed order and stops at the first failure,
        /// setting its message and returning false. The order is main fields, each child's fields,
        /// the parent's and ALO's year against the record's year, area totals, and duplicate child
        /// codes. It has side effects: cod_leshoz is padded, and zero child areas become null. A
        /// missing context throws a UIException that only the callers catch.
        /// </summary>
        private bool ValidateSave()
        {
            ErrorMessage = "";

            if (string.IsNullOrEmpty(Leshoz.cod_leshoz))
            {
                ErrorMessage = "Код лесничества не может быть пустым";
                return false;
            }

            if (string.IsNullOrEmpty(Leshoz.name_lesh))
            {
                ErrorMessage = "Имя лесничества не может быть пустым";
                return false;
            }

            if (Leshoz.Prinad == 0M)
            {
                ErrorMessage = "Принадлежность лесничества не может быть пустой";
                return false;
            }

            if (string.IsNullOrEmpty(Leshoz.cod_leshoz_1lo))
            {
                ErrorMessage = "Код лесничества для 1-ЛО не может быть пустым";
                return false;
            }

            foreach (var leshozIn in LesvoList)
            {
                if (string.IsNullOrEmpty(leshozIn.cod_leshoz))
                {
                    ErrorMessage = "Код  уч. лесничества не может быть пустым";
                    return false;
                }

                if (leshozIn.Prinad == 0M)
                {
                    ErrorMessage = "Принадлежность уч. лесничества не может быть пустой";
                    return false;
                }

                if (string.IsNullOrEmpty(leshozIn.name_lesh))
                {
                    ErrorMessage = "Имя уч. лесничества не может быть пустым";
                    return false;
                }

                if (string.IsNullOrEmpty(leshozIn.cod_leshoz_1lo))
                {
                    ErrorMessage = "Код сопоставления лесничества для 1-ЛО не может быть пустым";
                    return false;
                }

                if (string.IsNullOrEmpty(leshozIn.cod_lesvo_1lo))
                {
                    ErrorMessage = "Код сопоставления уч. лесничества для 1-ЛО не может быть пустым";
                    return false;
                }
            }

            var context = RC.GetContext<YasenOldEntities>();
            if (context == null)
            {
                throw new UIException("Ошибка получения объекта");
            }

            // With no ParentId match the query yields null and the year check is skipped.
            var parentlesh = context.GetList<Leshoz>(q => q.Where(w => w.LeshozId == Leshoz.ParentId))
                                    .FirstOrDefault();

            if (parentlesh != null && Leshoz.Year != parentlesh.Year)
            {
                ErrorMessage = $"Год главного лесничества({parentlesh.Year}) не соответствует году выбранного лесничества({Leshoz.Year})!";
                return false;
            }

            var alo = context.GetList<ALO>(q => q.Where(w => w.AloId == Leshoz.AloId)).FirstOrDefault();

            if (alo != null && Leshoz.Year != alo.Year)
            {
                ErrorMessage = $"Год авиаотделения({alo.Year}) не соответствует году лесничеству({Leshoz.Year})!";
                return false;
            }

            // Pads the code to six characters with trailing spaces, so "12" becomes "12    "; it
            // is stored padded after validation succeeds.
            Leshoz.cod_leshoz = Leshoz.cod_leshoz.PadRight(6, ' ');

            // Sum over nullable decimals skips nulls. The check applies only when the main area is
            // set and non-zero. For example, children of 10 and 15 give 25, which fails against a
            // main area of 20 but is skipped when the main area is 0.
            var sum = LesvoList.Sum(x => x.LookRoundArea);
            if ( sum > Leshoz.LookRoundArea && Leshoz.LookRoundArea != null && Leshoz.LookRoundArea != 0)
            {
                ErrorMessage = "Площадь лесничества меньше суммарной площади участковых лесничеств";
                return false;
            }

            if (LesvoList == null || LesvoList.Count == 0) return true;

            // Goes through the dispatcher so the bound child objects are changed on the control's
            // thread, even when validation is reached from AsyncSave. It runs after the area
            // check, so the zeros have already been summed.
            Dispatcher.Invoke(() =>
            {
                foreach (var leshozIn in LesvoList)
                {
                    if (leshozIn.LookRoundArea == 0) leshozIn.LookRoundArea = null;
                }
            });

            // Counts children per cod_lesvo; null codes form one group of their own.
            var count = LesvoList.GroupBy(q => q.cod_lesvo).Select(s => new { Id = s.Key, Count = s.Count() });

            // The first child whose code occurs more than once is reported. For codes "01", "02",
            // "01" the message names "01"; two new rows with no code also count as duplicates.
            var dublicates = LesvoList.Where((x) => count.Where(c => c.Id == x.cod_lesvo).First().Count > 1).Select(s => s).ToList().FirstOrDefault();

            if (dublicates != null)
            {
                ErrorMessage = $"Раздел \"Уч. лесничества\": Повторяющееся значение в поле \"Код\" - \"{dublicates.cod_lesvo}\". ";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Saves in a fixed order: validate, save the main record, delete the removed children,
        /// then save the children by one of two paths. AfterSave then runs and the entity monitor
        /// is notified. Each store call is a Begin, a wait on its handle and an End, so every call
        /// finishes before the next starts. It returns true only when every step passes; exceptions
        /// become ErrorMessage and the method returns false.
        /// </summary>
        private bool SaveAll() {
            try {
                if (!ValidateSave())
                {
                    return false;
                }

                var context = RC.GetContext<YasenOldEntities>();
                if ( context == null ) throw new UIException("Невозможно сохранить объект");

                var result = context.SaveObjectBegin(Leshoz, null, null);
                result.AsyncWaitHandle.WaitOne();
                context.SaveObjectEnd(result);

                // After saving, the main record is set to Modified, so the next save sends it
                // again.
                Leshoz.ChangeTracker.State = ObjectState.Modified;

                if ( deletedList.Count > 0 )
                {
                    foreach ( var deleted in deletedList )
                    {
                        deleted.MarkAsDeleted();
                    }
                    result = context.SaveObjectBegin(deletedList, null, null);
                    result.AsyncWaitHandle.WaitOne();
                    context.SaveObjectEnd(result);
                }

                // Each child takes the main record's Prinad as its ParentPrinad before the
                // children are saved.
                LesvoList.ToList().ForEach(a => a.ParentPrinad = Leshoz.Prinad);

                if (changedCodeList != null && changedCodeList.Count > 0)
                {
                    // The code reassignment runs on the dispatcher and finishes before AfterSave
                    // runs. An error inside this block is caught by the handlers below and is
                    // reported through ErrorMessage.
                    Dispatcher.Invoke((Action)(() =>
                    {
                        // One temporary code for each pending edit, from
                        // PriravoDictionaryHelper.IntToChar applied to 27, 28 and upward, such as
                        // 27 and 28 for two edits.
                        List<string> alphabetupper = Enumerable.Range(27, changedCodeList.Count).Select(PriravoDictionaryHelper.IntToChar).ToList();
                        Dictionary<Guid, string> forSaveDict = new Dictionary<Guid, string>();

                        // Pairs each child id with its temporary code; the ContainsKey guard keeps
                        // the first code if an id ever appears twice.
                        for (int i = 0; i < alphabetupper.Count; i++)
                        {
                            if (!forSaveDict.ContainsKey(changedCodeList[i].Item1))
                            {
                                forSaveDict.Add(changedCodeList[i].Item1, alphabetupper[i]);
                            }
                        }

                        var isChangedList = new List<Tuple<Guid, string, string, string>>();

                        foreach (var item in forSaveDict)
                        {
                            // Ids of children deleted after editing are not found in LesvoList and
                            // are skipped.
                            var chgLeshoz = LesvoList.FirstOrDefault(l => l.LeshozId == item.Key);

                            if (chgLeshoz != null)
                            {
                                var changed = changedCodeList.FirstOrDefault(c => c.Item1 == chgLeshoz.LeshozId);

                                if (changed != null)
                                {
                                    // The record keeps the id, the baseline code and the edited
                                    // code, and stores the temporary code as the fourth item. It
                                    // is captured before cod_lesvo is overwritten below.
                                    var changedRecord = new Tuple<Guid, string, string, string>(changed.Item1, changed.Item2, changed.Item3, item.Value);

                                    if (!isChangedList.Contains(changedRecord))
                                    {
                                        isChangedList.Add(changedRecord);
                                    }

                                    // Each changed child first carries its temporary code. If
                                    // child A changes "01" to "02" and child B "02" to "01", the
                                    // first save holds temporary codes and the second the swapped
                                    // ones, so no single save gives both the same code.
                                    chgLeshoz.cod_lesvo = item.Value;
                                }
                            }
                        }

                        // First save: every child, with the changed ones holding temporary codes.
                        var saveLesvoResult = context.SaveObjectBegin(LesvoList.ToList(), null, null);
                        saveLesvoResult.AsyncWaitHandle.WaitOne();
                        context.SaveObjectEnd(saveLesvoResult);

                        // Each child is reset to Unchanged; tracking is switched on only around
                        // the state assignment and off again.
                        foreach (var lesh in LesvoList)
                        {
                            lesh.ChangeTracker.ChangeTrackingEnabled = true;
                            lesh.ChangeTracker.State = ObjectState.Unchanged;
                            lesh.ChangeTracker.ChangeTrackingEnabled = false;
                        }

                        // Puts back each edited code (Item3) and marks that child Modified, with
                        // tracking left on.
                        foreach (var item in isChangedList)
                        {
                            var isEbableUpdLesh = LesvoList.FirstOrDefault(l => l.LeshozId == item.Item1);

                            if (isEbableUpdLesh != null)
                            {
                                isEbableUpdLesh.ChangeTracker.ChangeTrackingEnabled = true;
                                isEbableUpdLesh.cod_lesvo = item.Item3;
                                isEbableUpdLesh.ChangeTracker.State = ObjectState.Modified;
                                isEbableUpdLesh.ChangeTracker.ChangeTrackingEnabled = true;
                            }
                        }

                        // Second save writes the edited codes.
                        var endSaveLesvoResult = context.SaveObjectBegin(LesvoList.ToList(), null, null);
                        endSaveLesvoResult.AsyncWaitHandle.WaitOne();
                        context.SaveObjectEnd(endSaveLesvoResult);

                        foreach (var lesh in LesvoList)
                            lesh.MarkAsUnchanged();

                        // Reloads the stored codes as the new baseline, which also clears the
                        // pending edits.
                        FillBaseCodeList(context);

                    }));
                }
                else
                {
                    // Without code edits the children are saved once, then all set to Modified
                    // with tracking on, so the next save sends them again.
                    result = context.SaveObjectBegin(LesvoList.ToList(), null, null);
                    result.AsyncWaitHandle.WaitOne();
                    context.SaveObjectEnd(result);

                    LesvoList.ToList().ForEach(x =>
                    {
                        x.ChangeTracker.ChangeTrackingEnabled = true;
                        x.ChangeTracker.State = ObjectState.Modified;
                    });
                }

                AfterSave();

                var monitor = RC.Get<IEntityMonitor>();
                if ( monitor != null )
                    monitor.Notify(EntityMonitorEvent.Modified, Leshoz);

                return true;
            }
            catch ( UIException ex ) {
                ErrorMessage = ex.UIMessage;
            }
            catch ( Exception ex ) {
                ErrorMessage = "Ошибка при сохранении. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }

            return false;
        }

        /// <summary>
        /// Save and AsyncSave both run the same SaveAll.
        /// </summary>
        public override bool Save() { return SaveAll(); }

        protected override bool AsyncSave() { return SaveAll(); }

        /// <summary>
        /// Runs only after a successful save: clears the queued deletions and the error, resets
        /// IsDirty, then calls the refresh callback from Initialize.
        /// </summary>
        private void AfterSave()
        {
            deletedList.Clear();
            ErrorMessage = "";
            IsDirty = false;
            if ( updateData != null ) updateData();
        }

        /// <summary>
        /// Adds a child that copies Year, TerId, cod_leshoz and Prinad from the main record, with a
        /// zero area and no cod_lesvo. The parameter is parsed first, so a non-numeric value adds
        /// nothing and ends in the general catch. New rows are not subscribed to
        /// Data_PropertyChanged and have no baseline code.
        /// </summary>
        private void AddRecord(object o)
        {
            try
            {
                var selectedInd = Int32.Parse(o.ToString());

                var context = RC.GetContext<YasenOldEntities>();
                if ( context == null ) throw new UIException("Ошибка при добавлении объекта");

                var item = new Leshoz
                {
                    LeshozId = Guid.NewGuid(),
                    Year = Leshoz.Year,
                    TerId = Leshoz.TerId,
                    LookRoundArea = 0M,
                    DateModify = DateTime.Now,
                    cod_leshoz = Leshoz.cod_leshoz,
                    Prinad = Leshoz.Prinad
                };

                // The random id is replaced with one PriravoDictionaryHelper derives from the new
                // id and the year.
                item.LeshozId = PriravoDictionaryHelper.GetGuidForYearAndTer(item.LeshozId, item.Year, null);
                LesvoList.Add(item);
                NotifyPropertyChanged("LesvoList");
                SelectedIndex = selectedInd;
                IsDirty = true;
            }
            catch ( UIException ex )
            {
                ErrorMessage = ex.UIMessage;
            }
            catch ( Exception ex )
            {
                ErrorMessage = "Ошибка при добавлении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Asks for confirmation before anything else, even when nothing is selected. Rows still in
        /// the Added state are only removed from the grid. Other rows are also queued in
        /// deletedList, and SaveAll deletes them from the store.
        /// </summary>
        private void DeleteRecord(object o)
        {
            try
            {
                var result = Torsalin.UI.WPF.ModalMessageBox.MessageBox.Show("Вы действительно хотите удалить выделенные записи?", "Подтверждение...", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if ( result != MessageBoxResult.Yes ) return;

                var context = RC.GetContext<YasenOldEntities>();
                if ( context == null ) throw new UIException("Ошибка при удалении объекта");

                var items = o as System.Collections.IList;
                if ( items == null || items.Count == 0 ) return;

                // Copying into a list means removing from LesvoList does not change the collection
                // being walked, even if o is a live selection; a non-Leshoz item makes Cast throw.
                var list = items.Cast<Leshoz>().ToList();
                for ( int i = list.Count-1; i >= 0; i-- )
                {
                    if ( list[i].ChangeTracker.State != ObjectState.Added )
                        deletedList.Add(list[i]);
                    LesvoList.Remove(list[i]);
                }

                NotifyPropertyChanged("LesvoList");
                // With rows left, selection returns to the first row.
                if ( LesvoList.Count > 0 ) SelectedIndex = 0;
                IsDirty = true;
            }
            catch ( UIException ex )
            {
                ErrorMessage = ex.UIMessage;
            }
            catch ( Exception ex )
            {
                ErrorMessage = "Ошибка при удалении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        #endregion

        /// <summary>
        /// Moves the Data_PropertyChanged subscription from the old context's record to the new
        /// one's. It acts only when the context is a LeshozDictionaryCard with a loaded Leshoz,
        /// which is the case after Initialize sets DataContext to this card.
        /// </summary>
        private void PersistablePageContent_DataContextChanged_1(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldValue = e.OldValue as System.ComponentModel.INotifyPropertyChanged;
            if (oldValue != null)
            {
                var card = oldValue as LeshozDictionaryCard;
                if(card != null)
                {
                    if(card.Leshoz != null)
                    {
                        card.Leshoz.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.Data_PropertyChanged);
                    }
                }
            }

            var newValue = e.NewValue as System.ComponentModel.INotifyPropertyChanged;
            if(newValue != null)
            {
                var card = newValue as LeshozDictionaryCard;
                if(card != null)
                {
                    if(card.Leshoz != null)
                    {
                        card.Leshoz.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Data_PropertyChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Ignored until the control is loaded, so changes made while loading do not mark the page
        /// dirty. Any other property change sets IsDirty. A cod_lesvo change on a child with a
        /// baseline code replaces that child's pending entry. For example, baseline "01" edited to
        /// "03" and then "04" leaves one entry (id, "01", "04", "").
        /// </summary>
        private void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!this.IsLoaded) return;
            this.IsDirty = true;

            if (e.PropertyName == "cod_lesvo")
            {
                var changedLeshoz = sender as Leshoz;

                if (changedLeshoz == null)
                {
                    return;
                }

                // For an id missing from the baseline, such as a row added in this session or the
                // main record, the default pair has a null Value and the change is not recorded.
                var curValue = baseCodeList.FirstOrDefault(l => l.Key == changedLeshoz.LeshozId);

                if (curValue.Value == null)
                {
                    return;
                }

                var changedRecords = changedCodeList.FirstOrDefault(l => l.Item1 == changedLeshoz.LeshozId);

                if (changedRecords != null)
                {
                    changedCodeList.Remove(changedRecords);
                }

                var thisChangeTupple = new Tuple<Guid, string, string, string>(changedLeshoz.LeshozId, baseCodeList[changedLeshoz.LeshozId], changedLeshoz.cod_lesvo, "");

                changedCodeList.Add(thisChangeTupple);
            }
        }

        /// <summary>
        /// When a Prinad is chosen, each child gets it through Prinad1. The chain yields null when
        /// nothing was added or the first added item is not a Prinad, and then nothing changes.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var newPrinad = e.With(w => w.AddedItems).If(i => i.Count > 0).With(w => w[0]).Return(r => r as Prinad, null);
            if (newPrinad != null)
            {
                foreach (var leshozIn in LesvoList)
                {
                    if (leshozIn.Prinad1 != newPrinad)
                    {
                        leshozIn.Prinad1 = newPrinad;
                    }
                }
            }
        }

        /// <summary>
        /// When the year changes, refills the parent candidates with main ("00") records of the
        /// subject's Ter for that year, plus the current parent from any year. A blank subject code
        /// leaves the list as it was. A missing Ter for that year leaves it empty. Any exception is
        /// shown and logged.
        /// </summary>
        private void UpDownBase_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                int? newYear = e.NewValue as int?;

                if (newYear != null)
                {
                    var context = RC.GetContext<YasenOldEntities>();

                    string terCode = RC.Get<IPriravoAssociation>().SubjectCode;

                    if (!string.IsNullOrWhiteSpace(terCode))
                    {
                        LeshozList.Clear();

                        var ter = context.GetList<Ter>(q => q.Where(x => x.Year == newYear.Value && x.ter1 == terCode)).FirstOrDefault();

                        if (ter != null)
                        {
                            context.GetList<Leshoz>(q => q.Include("Prinad1")
                                .Where(w => (w.Year == newYear.Value && w.TerId == ter.TerId && w.cod_lesvo == "00")|| w.LeshozId == Leshoz.ParentId))
                                .Select(s => s.Year == newYear.Value ? new LeshozModel(s) : new LeshozModel(s, (int)s.Year))
                                .OrderBy(x => x.DisplayName)
                                .ToList().ForEach(x => LeshozList.Add(x));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = "Непредвиденная ошибка при перезапросе списка главных лесничеств в зависимости от года";
                RC.Get<ILog>().Error("Непредвиденная ошибка при перезапросе списка главных лесничеств в зависимости от года", ex, true);
            }
        }
    }
}
