


/*
 * Code-behind for a WPF page that edits one fire-dynamics record (a Dinamika) together with its
 * people, technic and quarter rows. When the DataContext is set, Data_PropertyChanged is hooked
 * onto the record, its three collections and their items. Edits then mark the page dirty and stamp
 * the edit time, and edits to checked fields also raise ChangeSquare and repaint error borders.
 * Errors go out through the host-supplied AddInWrongCollection and DeleteFromWrongCollection
 * delegates and come back in WrongDynamics, whose changes make ShowWrongControl recolour text
 * boxes. UpdateWorkingPeople and CheckPeopleWork keep people counts consistent across the fire's
 * dynamics in time order.
 */
using Priravo.Common.Helpers;
using Priravo.Common.Model;


using Priravo.Controls.AbonentControls.ViewModel;

using Priravo.Controls.FireControls.Model;
using Data.Galretia.Client;

using Data.Galretia.Model.Old;
using Torsalin.Common.Data;

using Torsalin.Exceptions;



using Torsalin.Interfaces.Logging;


using Torsalin.UI.WPF.Helpers;


using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Threading;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using DateTimePicker = Microsoft.Windows.Controls.DateTimePicker;

/// <summary>
/// Пользовательский контроль с динамикой.
/// </summary>
namespace Priravo.Controls.FireControls
{
    public partial class NewDynamicsControl : Torsalin.GenUI.Controls.UIPageContent
    {
        #region События

        /// <summary>
        /// Событие изменения квадрата.
        /// </summary>
        public event RoutedEventHandler ChangeSquare
        {
            // ChangeSquare is registered with Direct routing, so it is delivered only to handlers
            // attached to this element. Data_PropertyChanged raises it, with the changed property
            // name as the source, whenever that name appears as Item1 in ListCheckedFields.
            add { AddHandler(ChangeSquareEvent, value); }
            remove { RemoveHandler(ChangeSquareEvent, value); }
        }

        /// <summary>
        /// Событие смены участка
        /// </summary>
        public event EventHandler NeedRevalidateStaticInfo;

        #endregion

        #region Свойства

        /// <summary>
        /// Удаление инорфмации из списка с ошибками.
        /// </summary>
        public Action<string, string, CardTypeErrorEnum> DeleteFromWrongCollection
        {
            // Invoked as (dynamic id, field key, error type) to drop an error entry. Every call
            // site passes the bound record's id, a key such as "Kvartal" or "PeopleTypeId", and
            // CurrentNullWrong or CurrentWrong. Handlers call it directly, so the host must assign
            // it before rows are edited or deleted.
            get { return (Action<string, string, CardTypeErrorEnum>)this.GetValue(DeleteFromWrongCollectionProperty); }
            set { this.SetValue(DeleteFromWrongCollectionProperty, value); }
        }

        /// <summary>
        /// Добавление информации в список с ошибками.
        /// </summary>
        public Action<string, string, string, CardTypeErrorEnum> AddInWrongCollection
        {
            // Invoked as (dynamic id, field key, message, error type) to register an error. Adding
            // and removing the same error must use identical key strings, e.g.
            // "TechnicWorkFireFightingFormationId" appears in both AddTechnic and DeleteTechnic.
            get { return (Action<string, string, string, CardTypeErrorEnum>)this.GetValue(AddInWrongCollectionProperty); }
            set { this.SetValue(AddInWrongCollectionProperty, value); }
        }

        /// <summary>
        /// Можно отменить.
        /// </summary>
        public bool CanCancel
        {
            get { return (bool)this.GetValue(CanCancelProperty); }
            set { this.SetValue(CanCancelProperty, value); }
        }

        /// <summary>
        /// Можно сохранить.
        /// </summary>
        public bool CanSave
        {
            // CanSave enables the three Add commands through CanSavePredicate. Once the control is
            // loaded, it also decides whether Data_PropertyChanged may mark the page dirty.
            get { return (bool)this.GetValue(CanSaveProperty); }
            set { this.SetValue(CanSaveProperty, value); }
        }

        /// <summary>
        /// Проверяемые имена на ошибки.
        /// </summary>
        public List<Tuple<string, string, string>> ListCheckedFields
        {
            // Each tuple links a data property name (Item1) to the Name of the TextBox that shows
            // it (Item3). ShowWrongControl uses it to map error keys to boxes, and
            // Data_PropertyChanged uses Item1 to decide when to raise ChangeSquare. Both read it
            // directly, so it must be set before edits arrive.
            get { return (List<Tuple<string, string, string>>)this.GetValue(ListCheckedFieldsProperty); }
            set { this.SetValue(ListCheckedFieldsProperty, value); }
        }

        /// <summary>
        /// Список неверных полей.
        /// </summary>
        public ObservableCollection<Tuple<string, ObservableCollection<Tuple<string, Dictionary<CardTypeErrorEnum, string>>>>> WrongDynamics
        {
            // Nested error list: each outer tuple holds a dynamic id (Item1) and that dynamic's
            // errors (Item2), each error being a field key (Item1) with a dictionary from error
            // type to text. ShowWrongControl reads only the entry whose id equals the bound
            // record's id, and only the keys of its errors.
            get { return (ObservableCollection<Tuple<string, ObservableCollection<Tuple<string, Dictionary<CardTypeErrorEnum, string>>>>>)this.GetValue(WrongDynamicsProperty); }
            set { this.SetValue(WrongDynamicsProperty, value); }
        }

        /// <summary>
        /// Static callback registered for WrongDynamics; it forwards to the instance overload so
        /// that the collection subscription moves from the old value to the new one.
        /// </summary>
        private static void OnWrongDynamicsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var cntrl = obj as NewDynamicsControl;
            if (cntrl == null)
                return;

            cntrl.OnWrongDynamicsChanged(args);
        }

        /// <summary>
        /// Unsubscribing from the old collection first keeps a replaced collection from still
        /// repainting this control; assigning null just drops the subscription.
        /// </summary>
        private void OnWrongDynamicsChanged(DependencyPropertyChangedEventArgs args)
        {
            var oldwrongDynamics = args.OldValue as ObservableCollection<Tuple<string, ObservableCollection<Tuple<string, Dictionary<CardTypeErrorEnum, string>>>>>;
            if (oldwrongDynamics != null)
            {
                oldwrongDynamics.CollectionChanged -= wrongDynamics_CollectionChanged;
            }

            var wrongDynamics = args.NewValue as ObservableCollection<Tuple<string, ObservableCollection<Tuple<string, Dictionary<CardTypeErrorEnum, string>>>>>;
            if (wrongDynamics != null)
            {
                wrongDynamics.CollectionChanged += wrongDynamics_CollectionChanged;
            }
        }


        /// <summary>
        /// Keeps subscriptions in step with the outer list: each removed entry loses its inner-list
        /// handler and each added entry gains one, so a change inside any dynamic's error list
        /// causes a repaint.
        /// </summary>
        void wrongDynamics_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (Tuple<string, ObservableCollection<Tuple<string, Dictionary<CardTypeErrorEnum, string>>>> msg in e.OldItems.Cast<Tuple<string, ObservableCollection<Tuple<string, Dictionary<CardTypeErrorEnum, string>>>>>())
                {
                    msg.Item2.CollectionChanged -= Item2_CollectionChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (Tuple<string, ObservableCollection<Tuple<string, Dictionary<CardTypeErrorEnum, string>>>> msg in e.NewItems.Cast<Tuple<string, ObservableCollection<Tuple<string, Dictionary<CardTypeErrorEnum, string>>>>>())
                {
                    msg.Item2.CollectionChanged += Item2_CollectionChanged;
                    // Called once per added entry so borders update immediately, without waiting
                    // for that entry's inner list to change.
                    Item2_CollectionChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Any inner-list change repaints, whichever dynamic it belongs to; ShowWrongControl itself
        /// filters by the bound record's id.
        /// </summary>
        void Item2_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ShowWrongControl();
        }

        /// <summary>
        /// Изменение состояния отмены (см. DeclensionPropertyControl)
        /// </summary>
        public bool IsCanceled
        {
            // Hyperlink_RequestNavigate flips this flag on every click, so observers react to each
            // change of value, not to a particular value.
            get { return (bool)this.GetValue(IsCanceledProperty); }
            set { this.SetValue(IsCanceledProperty, value); }
        }

        /// <summary>
        /// Был ли помечен как измененный
        /// </summary>
        public bool IsDirty
        {
            // Apart from a momentary reset inside Data_PropertyChanged, this control only ever
            // sets IsDirty to true.
            get { return (bool)this.GetValue(IsDirtyProperty); }
            set { this.SetValue(IsDirtyProperty, value); }
        }

        /// <summary>
        /// Событие изменения
        /// </summary>
        public event RoutedEventHandler IsDirtyChanged
        {
            add { base.AddHandler(IsDirtyChangedEvent, value); }
            remove { base.RemoveHandler(IsDirtyChangedEvent, value); }
        }

        /// <summary>
        /// Древовидный список открытых участков лесничества/ механического лесничества
        /// </summary>
        public bool SquareTreeView
        {
            // True shows the tree controls and false the list controls, via
            // OnSquareTreeViewChanged. The default is true, and WPF calls a change callback only
            // on an actual change, so the default alone runs neither method.
            get { return (bool)GetValue(SquareTreeViewProperty); }
            set { SetValue(SquareTreeViewProperty, value); }
        }

        private static void OnSquareTreeViewChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var ctrl = obj as NewDynamicsControl;
            if (ctrl == null)
                return;

            ctrl.OnSquareTreeViewChanged(args);
        }

        private void OnSquareTreeViewChanged(DependencyPropertyChangedEventArgs args)
        {
            // ChangeListView makes both tree controls visible and ChangeTreeView makes both list
            // controls visible, so true gives the tree layout and false the list layout.
            if (args.NewValue.Equals(true))
            {
                ChangeListView();
            }
            else
            {
                ChangeTreeView();
            }

        }

        /// <summary>
        /// Количество динамик по текущему пожару.
        /// </summary>
        public int DynamicCount
        {
            get { return (int)GetValue(DynamicCountProperty); }
            set { SetValue(DynamicCountProperty, value); }
        }

        private static void OnDynamicCountChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var ctrl = obj as NewDynamicsControl;
            if (ctrl == null)
                return;

            ctrl.OnDynamicCountChanged(args);
        }

        private void OnDynamicCountChanged(DependencyPropertyChangedEventArgs args)
        {
            // Copied-value highlighting runs only when a dynamic is added after earlier ones
            // exist. A change from 1 to 2 or from 2 to 3 calls AddedDynamic. A change from 0 to 1
            // (the first dynamic) or any decrease, such as 3 to 2, does not.
            if ((int)args.OldValue > 0 && (int)args.NewValue > (int)args.OldValue)
                AddedDynamic();
        }

        /// <summary>
        /// Список типов команд.
        /// </summary>
        public IList<PeopleType> DataPeopleType
        {
            // PeopleWork_SelectionChanged looks types up here by PeopleTypeId to attach the full
            // type object to a row, so the list must be set before a people type is chosen.
            get { return (IList<PeopleType>)GetValue(DataPeopleTypeProperty); }
            set { SetValue(DataPeopleTypeProperty, value); }
        }

        /// <summary>
        /// Список типов техники.
        /// </summary>
        public IList<TechnicType> DataTechnicType
        {
            // TechnicWork_SelectionChanged looks types up here by TechnicTypeId; the list must be
            // set before a technic type is chosen.
            get { return (IList<TechnicType>)GetValue(DataTechnicTypeProperty); }
            set { SetValue(DataTechnicTypeProperty, value); }
        }

        /// <summary>
        /// Список частей лесничества.
        /// </summary>
        public IList<LeshozPart> DataLeshozPart
        {
            get { return (IList<LeshozPart>)GetValue(DataLeshozPartProperty); }
            set { SetValue(DataLeshozPartProperty, value); }
        }

        /// <summary>
        /// Признак нового пожара(true)
        /// </summary>
        public bool IsNewFire
        {
            // Only new fires get the year check in DateTimePicker_ValueChanged_1; when editing an
            // existing fire, the date may fall in any year.
            get { return (bool)GetValue(IsNewFireProperty); }
            set { SetValue(IsNewFireProperty, value); }
        }

        /// <summary>
        /// Свойство добавления или редактирования
        /// </summary>
        public bool IsCopiedDynamic
        {
            // This control only sets it to true, in AddedDynamic, after copied fields have been
            // highlighted.
            get { return (bool)GetValue(IsCopiedDynamicProperty); }
            set { SetValue(IsCopiedDynamicProperty, value); }
        }

        /// <summary>
        /// Текущий год
        /// </summary>
        public short CurrentYear
        {
            // The default is read from the clock once, when the dependency property is registered
            // at type initialization, so it does not follow the clock afterwards unless the host
            // sets it.
            get { return (short)GetValue(CurrentYearProperty); }
            set { SetValue(CurrentYearProperty, value); }
        }

        /// <summary>
        /// Контейнер данных по пожару
        /// </summary>
        public DataForFire DataForFire
        {
            // Supplies srcFireFightingFormation, the list of formations, and FFFToPeopleTypeList,
            // which maps people types to their allowed formations. Most handlers read it directly,
            // so it must be assigned before rows are edited.
            get { return (DataForFire)GetValue(DataForFireProperty); }
            set { SetValue(DataForFireProperty, value); }
        }

        /// <summary>
        /// Text boxes that AddedDynamic never paints as copied. Entries here and in listReadOnly
        /// are matched against TextBox.Name, so renaming a box in XAML means updating these lists.
        /// </summary>
        private List<string> listNotCopy = new List<string>() { "ctrSpText", "ctrPrText", "ctrDostText", "ctrDostAviaText" };
        /// <summary>
        /// Names of the area boxes that AddedDynamic also leaves unpainted.
        /// </summary>
        private List<string> listReadOnly = new List<string>() { "ctrSquareAll", "ctrSquareLes", "FieldSqrForest", "ctrSquareAll_ar", "ctrSquareLes_ar" };

        #endregion

        #region Команды

        /// <summary>
        /// Команда удаления записи со временем людей.
        /// </summary>
        public ICommand DeletePeopleCommand
        {
            // Commands are created on first access and cached in the fields below, so every
            // binding receives the same RelayCommand. WPF queries the predicate to enable or
            // disable the bound button.
            get
            {
                if (deletePeopleCommand == null)
                {
                    //Action <object> Action - делегат на метод 
                    //Predicate <object> CanExecuteDelegate - метод определяет как-то гаснет кнопка или не гаснет
                    deletePeopleCommand = new RelayCommand<object>(DeletePeople, DeletePeoplePredicate);

                }
                return deletePeopleCommand;
            }
        }

        /// <summary>
        /// Команда добавления записи со временем людей.
        /// </summary>
        public ICommand AddPeopleCommand
        {
            get
            {
                if (addPeopleCommand == null)
                {
                    // Adding is allowed whenever CanSave is true, whatever is selected.
                    addPeopleCommand = new RelayCommand<object>(AddPeople, CanSavePredicate);
                }
                return addPeopleCommand;
            }
        }

        /// <summary>
        /// Команда удаления записи со временем техники.
        /// </summary>
        public ICommand DeleteTechnicCommand
        {
            get
            {
                if (deleteTechnicCommand == null)
                {
                    // Delete is enabled only while a TechnicWork row is selected in
                    // ctrTechnicGrid.
                    deleteTechnicCommand = new RelayCommand<object>(DeleteTechnic, DeleteTechnicPredicate);
                }
                return deleteTechnicCommand;
            }
        }

        /// <summary>
        /// Команда добавления записи со временем техники.
        /// </summary>
        public ICommand AddTechnicCommand
        {
            get
            {
                if (addTechnicCommand == null)
                {
                    addTechnicCommand = new RelayCommand<object>(AddTechnic, CanSavePredicate);
                }
                return addTechnicCommand;
            }
        }

        /// <summary>
        /// Команда добавления записи для квартала/выдела.
        /// </summary>
        public ICommand AddKvartalCommand
        {
            get
            {
                if (addKvartalCommand == null)
                {
                    addKvartalCommand = new RelayCommand<object>(AddKvartal, CanSavePredicate);
                }
                return addKvartalCommand;
            }
        }

        /// <summary>
        /// Команда удаления записи дл квартала/выдела.
        /// </summary>
        public ICommand DeleteKvartalCommand
        {
            get
            {
                if (deleteKvartalCommand == null)
                {
                    // Delete is enabled only while a DinamikaKvartal row is selected in
                    // ctrKvartalGrid.
                    deleteKvartalCommand = new RelayCommand<object>(DeleteKvartal, DeleteKvartalPredicate);
                }
                return deleteKvartalCommand;
            }
        }

        /// <summary>
        /// Backing fields for the lazily built commands; each stays null until its property is
        /// first read.
        /// </summary>
        private ICommand deletePeopleCommand;
        private ICommand addPeopleCommand;
        private ICommand deleteTechnicCommand;
        private ICommand addTechnicCommand;
        private ICommand addKvartalCommand;
        private ICommand deleteKvartalCommand;

        #endregion
         
        #region Public DependencyProperty
        public static readonly RoutedEvent ChangeSquareEvent = EventManager.RegisterRoutedEvent("ChangeSquare", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(NewDynamicsControl));
        /// <summary>
        /// Of the properties registered here, only WrongDynamics, SquareTreeView and DynamicCount
        /// have change callbacks; the others just store values that handlers read.
        /// </summary>
        public static readonly DependencyProperty DeleteFromWrongCollectionProperty = DependencyProperty.Register("DeleteFromWrongCollection", typeof(Action<string, string, CardTypeErrorEnum>), typeof(NewDynamicsControl), new PropertyMetadata(null));
        public static readonly DependencyProperty AddInWrongCollectionProperty = DependencyProperty.Register("AddInWrongCollection", typeof(Action<string, string, string, CardTypeErrorEnum>), typeof(NewDynamicsControl), new PropertyMetadata(null));
        public static readonly DependencyProperty CanCancelProperty = DependencyProperty.Register("CanCancel", typeof(bool), typeof(NewDynamicsControl), new PropertyMetadata(false));
        public static readonly DependencyProperty CanSaveProperty = DependencyProperty.Register("CanSave", typeof(bool), typeof(NewDynamicsControl), new PropertyMetadata(false));
        public static readonly DependencyProperty ListCheckedFieldsProperty = DependencyProperty.Register("ListCheckedFields", typeof(List<Tuple<string, string, string>>), typeof(NewDynamicsControl), new PropertyMetadata(null));
        public static readonly DependencyProperty WrongDynamicsProperty = DependencyProperty.Register("WrongDynamics", typeof(ObservableCollection<Tuple<string, ObservableCollection<Tuple<string, Dictionary<CardTypeErrorEnum, string>>>>>), typeof(NewDynamicsControl), new PropertyMetadata(null, OnWrongDynamicsChanged));
        public static readonly DependencyProperty IsCanceledProperty = DependencyProperty.Register("IsCanceled", typeof(bool), typeof(NewDynamicsControl), new PropertyMetadata(false));
        public static readonly DependencyProperty IsDirtyProperty = DependencyProperty.Register("IsDirty", typeof(bool), typeof(NewDynamicsControl), new PropertyMetadata(false));
        public static readonly RoutedEvent IsDirtyChangedEvent = EventManager.RegisterRoutedEvent("IsDirtyChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NewDynamicsControl));
        public static readonly DependencyProperty SquareTreeViewProperty = DependencyProperty.Register("SquareTreeView", typeof(bool), typeof(NewDynamicsControl), new PropertyMetadata(true, OnSquareTreeViewChanged));
        public static readonly DependencyProperty DynamicCountProperty = DependencyProperty.Register("DynamicCount", typeof(int), typeof(NewDynamicsControl), new PropertyMetadata(0, OnDynamicCountChanged));
        public static readonly DependencyProperty DataPeopleTypeProperty = DependencyProperty.Register("DataPeopleType", typeof(IList<PeopleType>), typeof(NewDynamicsControl), new PropertyMetadata(null));
        public static readonly DependencyProperty DataTechnicTypeProperty = DependencyProperty.Register("DataTechnicType", typeof(IList<TechnicType>), typeof(NewDynamicsControl), new PropertyMetadata(null));
        public static readonly DependencyProperty DataLeshozPartProperty = DependencyProperty.Register("DataLeshozPart", typeof(IList<LeshozPart>), typeof(NewDynamicsControl), new PropertyMetadata(null));
        public static readonly DependencyProperty IsNewFireProperty = DependencyProperty.Register("IsNewFire", typeof(bool), typeof(NewDynamicsControl), new PropertyMetadata(false));
        public static readonly DependencyProperty IsCopiedDynamicProperty = DependencyProperty.Register("IsCopiedDynamic", typeof(bool), typeof(NewDynamicsControl), new PropertyMetadata(false));
        /// <summary>
        /// The short cast is needed because a dependency property's default value must match its
        /// registered type exactly, otherwise registration throws.
        /// </summary>
        public static readonly DependencyProperty CurrentYearProperty = DependencyProperty.Register("CurrentYear", typeof(short), typeof(NewDynamicsControl), new PropertyMetadata((short)DateTime.Now.Year));
        /// <summary>
        /// Registered without metadata, so its value is null until the host assigns a container.
        /// </summary>
        public static readonly DependencyProperty DataForFireProperty = DependencyProperty.Register("DataForFire", typeof(DataForFire), typeof(NewDynamicsControl));
        #endregion


        #region Делегаты обработки событий

        /// <summary>
        /// Добавялет контрол
        /// </summary>
        public NewDynamicsControl()
        {
            // InitializeComponent must run first, because the handlers use named elements it
            // creates, such as ctrPeopleGrid and ctrInfoGrid.
            InitializeComponent();
            // Every WPF validation error raised inside this control is recorded for the bound
            // record under the single key "Temp" with type CurrentWrong. When an error is removed,
            // that key is deleted, so all binding errors share one entry. Both delegates are
            // invoked directly and must be assigned before any validation error fires.
            System.Windows.Controls.Validation.AddErrorHandler(this, (s, e) =>
            {
                Dinamika dyn = this.DataContext as Dinamika;
                // Errors are not recorded while the DataContext is not a Dinamika, because there
                // is no id to key them by.
                if (dyn == null) return;
                if (e.Action == ValidationErrorEventAction.Added)
                {
                    AddInWrongCollection.Invoke(dyn.id, "Temp", Convert.ToString(e.Error.ErrorContent), CardTypeErrorEnum.CurrentWrong);
                }
                else
                {
                    DeleteFromWrongCollection.Invoke(dyn.id, "Temp", CardTypeErrorEnum.CurrentWrong);
                }
            });
        }

        private void ctrSquareTreeControl_TextBoxKeyUp_1(object sender, RoutedEventArgs e)
        {
            // The key-up event comes from the square tree control; the copied-value highlight is
            // cleared only when the original source is a TextBox.
            var txt = e.OriginalSource as TextBox;
            if (txt == null)
                return;

            SquareTextBoxKeyUp(e.OriginalSource);
        }

        /// <summary>
        /// Изменение состояние рядом с пожаром.
        /// </summary>
        private void ctrStateCombo_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            var cmb = sender as System.Windows.Controls.ComboBox;
            if (cmb == null)
                return;

            // ChangeState reads ctrStateCombo itself, not the sender, to get the new state.
            ChangeState(sender);
        }

        private void ComboBox_ClearField(object sender, RoutedEventArgs e)
        {
            var mi = sender as MenuItem;
            if (mi == null)
                return;

            ComboBoxClearField(sender);
        }

        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            var txtText = sender as TextBox;
            if (txtText == null)
                return;

            // Any typing clears the copied-value background set by AddedDynamic, back to the
            // system window brush.
            txtText.Background = SystemColors.WindowBrush;
        }

        /// <summary>
        /// Событие изменения источника данных в корневом контроле.
        /// Здесь происходит подписка на Data_PropertyChanged. 
        /// Нужна для того, чтобы понимать, что изменилась динамика.
        /// </summary>
        private void root_DataContextChanged_1(object sender, DependencyPropertyChangedEventArgs e)
        {

            // The old record, its PeopleWork, TechnicWork and DinamikaKvartal collections, and
            // each of their items are unsubscribed, mirroring the subscription below. This stops
            // edits to a record that is no longer shown from marking this page dirty. The
            // collections are cast to INotifyPropertyChanged, so their type has to implement it.
            var oldNotify = e.OldValue as INotifyPropertyChanged;
            if (oldNotify != null)
            {
                oldNotify.PropertyChanged -= Data_PropertyChanged;

                var dyn = oldNotify as Dinamika;
                if (dyn != null)
                {
                    if (dyn.PeopleWork != null) ((INotifyPropertyChanged)dyn.PeopleWork).PropertyChanged -= Data_PropertyChanged;
                    foreach (var item in dyn.PeopleWork.Cast<INotifyPropertyChanged>())
                    {
                        item.PropertyChanged -= Data_PropertyChanged;
                    }

                    if (dyn.TechnicWork != null) ((INotifyPropertyChanged)dyn.TechnicWork).PropertyChanged -= Data_PropertyChanged;
                    foreach (var item in dyn.TechnicWork.Cast<INotifyPropertyChanged>())
                    {
                        item.PropertyChanged -= Data_PropertyChanged;
                    }

                    if (dyn.DinamikaKvartal != null) ((INotifyPropertyChanged)dyn.DinamikaKvartal).PropertyChanged -= Data_PropertyChanged;
                    foreach (var item in dyn.DinamikaKvartal.Cast<INotifyPropertyChanged>())
                    {
                        item.PropertyChanged -= Data_PropertyChanged;
                    }
                }
            }

            // Only rows present at this moment are hooked individually.
            // PeopleWork_SelectionChanged separately hooks the people grid's rows to
            // PeopleData_PropertyChanged.
            var newNotify = e.NewValue as INotifyPropertyChanged;
            if (newNotify != null)
            {
                newNotify.PropertyChanged += Data_PropertyChanged;

                var dyn = newNotify as Dinamika;
                if (dyn != null)
                {
                    if (dyn.PeopleWork != null) ((INotifyPropertyChanged)dyn.PeopleWork).PropertyChanged += Data_PropertyChanged;
                    foreach (var item in dyn.PeopleWork.Cast<INotifyPropertyChanged>())
                    {
                        item.PropertyChanged += Data_PropertyChanged;
                    }

                    if (dyn.TechnicWork != null) ((INotifyPropertyChanged)dyn.TechnicWork).PropertyChanged += Data_PropertyChanged;
                    foreach (var item in dyn.TechnicWork.Cast<INotifyPropertyChanged>())
                    {
                        item.PropertyChanged += Data_PropertyChanged;
                    }

                    if (dyn.DinamikaKvartal != null) ((INotifyPropertyChanged)dyn.DinamikaKvartal).PropertyChanged += Data_PropertyChanged;
                    foreach (var item in dyn.DinamikaKvartal.Cast<INotifyPropertyChanged>())
                    {
                        item.PropertyChanged += Data_PropertyChanged;
                    }
                }

                // A newly bound record gets a full recount of Working for every people row,
                // Delivered first and then Exported, so counts agree with the fire's other
                // dynamics before the user edits anything.
                UpdateWorkingPeople("Delivered", true);
                UpdateWorkingPeople("Exported", true);
            }

            // ShowWrongControl queues the border repaint for the newly bound record on the
            // dispatcher.
            ShowWrongControl();

            //При установке DataContext происходит изменение SelectionChanged в лесничестве, а в таком случае происходит 
            //перезаполнение списока участка (с учетом таблиц привязок так что список в следующий раз изменился))
            //Документация:
            //  Changes to DataContext values can cause any number of events to be triggered.If any of these 
            //  events require access to a control-generated, context-dependent state, the only way to ensure
            //  that the context is correct is to defer the operation until DataContext actually has its new 
            //  value. You can do this by registering a DataContextChanged event handler to obtain notification
            //  that the DataContext has actually been updated. DataContextChanged does not tell you what the
            //  previous data context was, so you must record it yourself if you need this information.   
            isDataContextChangedForDate = true;
        }

        /// <summary>
        /// Помечаем как измененный в том случае, если произошли изменения и сработала проверка на запрет сохранения и отмены.
        /// </summary>
        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The check compares the runtime class name, so only objects whose class is named
            // exactly PeopleWork trigger the recount. Only Delivered and Exported edits cause it,
            // and then only the selected row is recounted.
            if (sender.GetType().Name == "PeopleWork")
            {
                if (e.PropertyName == "Delivered" || e.PropertyName == "Exported")
                    UpdateWorkingPeople(e.PropertyName);
            }

            // Before the control is loaded, every edit marks it dirty. After loading, an edit
            // marks it dirty only while CanSave is true; otherwise the rest of this handler,
            // including the dEdit stamp, is skipped.
            if (!CanSave && this.IsLoaded)
                return;

            // Setting false and then true forces a real value change even when IsDirty is already
            // true, because WPF raises change notifications for a dependency property only when
            // its value actually differs.
            if (!IsDirty)
                IsDirty = true;
            else
            {
                IsDirty = false;
                IsDirty = true;
            }

            // A change to a property listed in ListCheckedFields raises ChangeSquare, with the
            // property name as the source, and repaints the error borders.
            var item = ListCheckedFields.FirstOrDefault(x => x.Item1 == e.PropertyName);
            if (item != null)
            {
                RaiseEvent(new RoutedEventArgs(ChangeSquareEvent, e.PropertyName));
                ShowWrongControl();
            }

            // Every change except one to dEdit itself stamps dEdit with the current time. If
            // setting dEdit raises PropertyChanged, the exclusion stops this handler from
            // re-stamping it in an endless loop.
            var dyn = DataContext as Dinamika;
            if (dyn != null && e.PropertyName != "dEdit")
            {
                dyn.dEdit = DateTime.Now;
            }
        }

        /// <summary>
        /// Возвращается к просмотру документа.
        /// </summary>
        void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Each click flips IsCanceled, so the host reacts to the change rather than to a true
            // value.
            IsCanceled = !IsCanceled;
        }

        /// <summary>
        /// Изменение типа команд.
        /// </summary>
        private void PeopleWork_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Works on the grid's selected row, not on the sender, so the row being edited must be
            // selected; ComboBox_GotFocus_1 selects it when a cell editor gains focus.
            var pw = ctrPeopleGrid.SelectedItem as PeopleWork;

            if (pw == null)
                return;

            // Rows with no chosen type are left alone; their missing-type error stays until
            // DeletePeopleError finds no row with an empty type.
            if (pw.PeopleTypeId == Guid.Empty)
                return;

            var pt = DataPeopleType.FirstOrDefault(x => x.PeopleTypeId == pw.PeopleTypeId);

            if (pt == null)
                return;

            // Ids of the formations allowed for the row's people type, taken from the mapping list
            // in DataForFire.
            var mappedFireFightingFormationIds = DataForFire.FFFToPeopleTypeList
                .Where(x => x.PeopleTypeId == pw.PeopleTypeId)
                .Select(x => x.FireFightingFormationId)
                .ToList();

            // With no mapping, types whose TipCode is 8 or 9 are exempt and any existing
            // missing-mapping error is removed. Every other type gets an error stating that no
            // formation is assigned to it in the reference data.
            if (!mappedFireFightingFormationIds.Any())
            {
                if (pt.TipCode != 8 && pt.TipCode != 9)
                {
                    AddInWrongCollection(pw.DinamikaId, "FireFightingFormationId", "Выбранному типу людей не назначено ЛПФ в справочнике.", CardTypeErrorEnum.CurrentNullWrong);
                }
                else //Убираем ошибку "не назначено ЛПФ в справочнике".
                {
                    DeleteFromWrongCollection(pw.DinamikaId, "FireFightingFormationId", CardTypeErrorEnum.CurrentNullWrong);
                }
            }
            else if (!pw.FireFightingFormationId.HasValue || pw.FireFightingFormationId.Value == Guid.Empty)
            {
                //При выборе типа команд, выставляем минимальный код ЛПФ
                var fffIdOrderedByCode = DataForFire.srcFireFightingFormation
                    .Where(x => mappedFireFightingFormationIds.Contains(x.FireFightingFormationId))
                    .OrderBy(x => x.Code)
                    .Select(x => x.FireFightingFormationId);

                // The lowest Code wins. For example, if the type maps to formations with codes 3
                // and 1, the id of the code-1 formation is taken. If none of the mapped ids appear
                // in srcFireFightingFormation, FirstOrDefault yields the default value.
                pw.FireFightingFormationId = fffIdOrderedByCode.FirstOrDefault();
            }

            // The lookup result from DataPeopleType replaces the row's PeopleType only when it
            // differs, so selecting the same type again leaves the row untouched.
            if (!pt.Equals(pw.PeopleType))
            {
                pw.PeopleType = pt;
                pw.DateModify = DateTime.Now; //Это надо только в том случае, когда выставляется новый тип команд
            }

            // DeletePeopleError only clears the missing-type error, once no row has an empty type;
            // it never adds it.
            DeletePeopleError();

            //Подписка на PeopleData_PropertyChanged для всех записей людей, чтобы
            //отслеживать изменения заработанных времен.
            foreach (var item in ctrPeopleGrid.Items.Cast<PeopleWork>())
            {
                item.PropertyChanged += PeopleData_PropertyChanged;
            }

            //Запускаем обновление рабочих по другому случаю.
            UpdateWorkingPeople("Delivered");
            // Exported runs after Delivered, for the selected row only, so the next dynamic's
            // Working is rebuilt from this dynamic's freshly updated values.
            UpdateWorkingPeople("Exported");
        }

        private void PeopleData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A PeopleType change that leaves PeopleTypeId empty is logged as a warning with the
            // current stack trace, and processing then continues. The cast assumes the sender is a
            // PeopleWork.
            if (e.PropertyName == "PeopleType" && (sender as PeopleWork).PeopleTypeId == Guid.Empty)
            {
                string msg = string.Format("Ошибка выставления типа команд. Stack trace: {0}", Environment.StackTrace);
                RC.Get<ILog>().Warn(msg, true);
            }

            // Forwarded for every property; CheckPeopleWork acts only on Delivered and Exported,
            // so other names change nothing.
            UpdateWorkingPeople(e.PropertyName);
        }

        /// <summary>
        /// Изменение типа техники.
        /// </summary>
        private void TechnicWork_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // As in the people grid, the selected row is used rather than the sender.
            var tw = ctrTechnicGrid.SelectedItem as TechnicWork;
            if (tw == null)
                return;

            if (tw.TechnicTypeId == Guid.Empty)
                return;

            // A missing formation is flagged only when the formation list is not empty.
            if (!tw.FireFightingFormationId.HasValue && DataForFire.srcFireFightingFormation.Count > 0)
            {
                AddInWrongCollection(tw.DinamikaId, "TechnicWorkFireFightingFormationId", "В разделе \"Техника\"не указан тип \"ЛПФ\".", CardTypeErrorEnum.CurrentNullWrong);
            }

            var tt = DataTechnicType.FirstOrDefault(x => x.TechnicTypeId == tw.TechnicTypeId);
            // TechnicType and DateModify are updated only when the looked-up type differs from the
            // row's; an id not found in DataTechnicType leaves the row unchanged.
            if (tt != null && !tt.Equals(tw.TechnicType))
            {
                tw.TechnicType = tt;
                tw.DateModify = DateTime.Now;
            }

            DeleteTechnicError();

        }

        /// <summary>
        /// Проверка на вывод об ошибке для квартала/выдела.
        /// </summary>
        private void AddKvartalError(Dinamika dinamika)
        {
            // The key "Kvartal" is the same one that DeleteKvartalError removes, so the two stay
            // paired.
            AddInWrongCollection(dinamika.id, "Kvartal", "В разделе \"Квартал/Выдел\" не указан \"Квартал\".", CardTypeErrorEnum.CurrentNullWrong);
        }

        /// <summary>
        /// Проверка о удалении ошибки для квартала/выдела.
        /// </summary>
        private void DeleteKvartalError()
        {
            var dyn = DataContext as Dinamika;
            if (dyn == null)
                return;

            // Any quarter row with a null or empty Kvartal keeps the error. For example, rows "12"
            // and "" keep it, while rows "12" and "5" clear it. An empty collection also clears
            // it.
            if (dyn.DinamikaKvartal.FirstOrDefault(x => string.IsNullOrEmpty(x.Kvartal)) == null)
            {
                DeleteFromWrongCollection(dyn.id, "Kvartal", CardTypeErrorEnum.CurrentNullWrong);
            }
            else
            {
                AddKvartalError(dyn);
            }
        }

        /// <summary>
        /// Проверка на удаление ошибки для людей.
        /// </summary>
        private void DeletePeopleError()
        {
            var dyn = DataContext as Dinamika;
            if (dyn == null)
                return;
            // The missing-type error is removed only when no row has an empty PeopleTypeId, which
            // includes an empty collection.
            if (dyn.PeopleWork.FirstOrDefault(x => x.PeopleTypeId == Guid.Empty) == null)
            {
                DeleteFromWrongCollection(dyn.id, "PeopleTypeId", CardTypeErrorEnum.CurrentNullWrong);
            }
        }

        /// <summary>
        /// Провека на удаление ошибки для техники.
        /// </summary>
        private void DeleteTechnicError()
        {
            var dyn = DataContext as Dinamika;
            if (dyn == null)
                return;

            // Same rule for technic rows: the missing-type error is removed only once no row has
            // an empty TechnicTypeId.
            if (dyn.TechnicWork.FirstOrDefault(x => x.TechnicTypeId == Guid.Empty) == null)
            {
                DeleteFromWrongCollection(dyn.id, "TechnicTypeId", CardTypeErrorEnum.CurrentNullWrong);
            }
        }

        /// <summary>
        /// Команда сохранения.
        /// </summary>
        private bool CanSavePredicate(object o)
        {
            // All three Add commands share this predicate, so their enabled state follows CanSave.
            return CanSave;
        }

        /// <summary>
        /// Команды удаления записи людей.
        /// </summary>
        private bool DeletePeoplePredicate(object o)
        {
            try
            {
                if (ctrPeopleGrid != null)
                {
                    var selItem = ctrPeopleGrid.SelectedItem as PeopleWork;
                    // True only when a PeopleWork row is selected; any exception disables the
                    // command instead of propagating.
                    return selItem != null || selItem != null;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Команда о удалении техники.
        /// </summary>
        private bool DeleteTechnicPredicate(object o)
        {
            try
            {
                if (ctrTechnicGrid != null)
                {
                    var selItem = ctrTechnicGrid.SelectedItem as TechnicWork;
                    return selItem != null || selItem != null;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Команда удаления квартала/выдела.
        /// </summary>
        private bool DeleteKvartalPredicate(object o)
        {
            try
            {
                if (ctrKvartalGrid != null)
                {
                    var selItem = ctrKvartalGrid.SelectedItem as DinamikaKvartal;
                    return selItem != null || selItem != null;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Recomputes the error borders of all text boxes under ctrInfoGrid from WrongDynamics for
        /// the bound record. It runs after WrongDynamics changes, after edits to checked fields,
        /// and after DataContext changes.
        /// </summary>
        private void ShowWrongControl()
        {
            try
            {
                // Painting is queued on the dispatcher so that it runs after pending layout and
                // binding work, when the boxes under ctrInfoGrid reflect the current record.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    var textBoxBorderBrush = this.FindResource("TextBoxBorderBrush") as Brush;
                    var errorBrush = this.FindResource("ErrorBrush") as Brush;
                    List<TextBox> txtList;

                    // With no error list, every box painted with the error brush gets its normal
                    // border back. Matching is by reference to the ErrorBrush resource instance,
                    // so a box coloured through another brush object is not treated as errored.
                    if (WrongDynamics == null)
                    {
                        txtList = FindVisualChildren<TextBox>(ctrInfoGrid).Distinct().ToList();

                        foreach (var item in txtList.Where(x => x.BorderBrush == errorBrush))
                        {
                            item.BorderBrush = textBoxBorderBrush;
                            item.BorderThickness = new Thickness(1);
                        }
                    }
                    else
                    {
                        // Nothing is repainted while no Dinamika is bound.
                        var data = this.DataContext as Dinamika;

                        if (data == null)
                            return;

                        txtList = FindVisualChildren<TextBox>(ctrInfoGrid).Distinct().ToList();

                        // Errors of other dynamics are ignored; if the current record has no
                        // entry, every error border is reset.
                        var findDynamics = WrongDynamics.FirstOrDefault(x => x.Item1 == data.id);
                        if (findDynamics == null)
                        {
                            foreach (var item in txtList.Where(x => x.BorderBrush == errorBrush))
                            {
                                item.BorderBrush = textBoxBorderBrush;
                                item.BorderThickness = new Thickness(1);
                            }

                            return;
                        }

                        // The first pass clears boxes whose field no longer has an error. Boxes
                        // whose names are not listed in ListCheckedFields keep an error border
                        // they already have.
                        foreach (TextBox txt in txtList.Where(x => x.BorderBrush == errorBrush))
                        {
                            var field = ListCheckedFields.FirstOrDefault(x => x.Item3 == txt.Name);
                            if (field != null && findDynamics.Item2.FirstOrDefault(x => x.Item1 == field.Item1) == null)
                            {
                                txt.BorderBrush = textBoxBorderBrush;
                                txt.BorderThickness = new Thickness(1);
                            }
                        }

                        // The second pass paints every box whose field key has an error: an error
                        // keyed K paints each TextBox named by Item3 of the ListCheckedFields
                        // tuple whose Item1 is K. Keys that are not listed, such as "Temp", paint
                        // nothing.
                        foreach (var txtName in findDynamics.Item2)
                        {
                            var field = ListCheckedFields.FirstOrDefault(x => x.Item1 == txtName.Item1);
                            if (field != null)
                            {
                                foreach (var item in txtList.Where(x => x.Name == field.Item3))
                                {
                                    item.BorderBrush = errorBrush;
                                    // Error borders use thickness 1.01 and reset borders use 1;
                                    // the checks above go by the brush, not the thickness.
                                    item.BorderThickness = new Thickness(1.01);
                                }
                            }
                        }
                    }
                }));
            }
            catch (UIException ex)
            {
                // A UIException shows its UIMessage to the user; any other exception is logged and
                // reported with a generic message.
                MessageBox.Show(string.Format("При отображении полей с ошибками произошла ошибка: {0}", ex.UIMessage));
            }
            catch (Exception ex)
            {
                MessageBox.Show("При отображении полей с ошибками произошла непредвиденная ошибка. Подробности для программиста в логе.");
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Метод для получения дочерних элементов с их превделом.
        /// </summary>
        private IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            // Depth-first search that also follows Content and Items, so it reaches elements
            // through logical content as well as the visual tree. A matching child is yielded by
            // its parent's loop and again by the recursive call on it, so results can repeat and
            // callers apply Distinct. Items that are plain data objects become null and stop at
            // this check.
            if (depObj != null && depObj is Visual)
            {
                if (depObj is T)
                {
                    yield return (T)depObj;
                }

                var control = depObj as ContentControl;
                if (control != null)
                {
                    foreach (var item in FindVisualChildren<T>(control.Content as DependencyObject))
                    {
                        yield return item;
                    }
                }
                var itemControl = depObj as ItemsControl;
                if (itemControl != null)
                {
                    foreach (var childControl in itemControl.Items)
                    {
                        foreach (var item in FindVisualChildren<T>(childControl as DependencyObject))
                        {
                            yield return item;
                        }
                    }
                }

                for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Закрашивание по цвету для полей динамики, в случае добавления новой динамики.
        /// </summary>
        private void AddedDynamic()
        {
            // The grid is found by name; if it is missing, the method ends without any change.
            var fwControl = FindName("ctrInfoGrid") as Grid;
            if (fwControl == null)
                return;

            var cmbList = FindVisualChildren<System.Windows.Controls.ComboBox>(fwControl).Distinct().ToList();

            if (cmbList != null)
            {
                foreach (var item in cmbList)
                {
                    // Every combo box in the info grid gets the copied-value background; edits
                    // clear it again through TextBox_TextChanged_1 and SquareTextBoxKeyUp.
                    item.Background = this.FindResource("AutoFieldBackgroundBrush") as SolidColorBrush;
                }
            }

            var txtList = FindVisualChildren<TextBox>(fwControl).Distinct().ToList();

            if (txtList != null)
            {
                foreach (var item in txtList)
                {
                    // Boxes named in listNotCopy or listReadOnly are left unpainted.
                    if (!listNotCopy.Contains(item.Name) && !listReadOnly.Contains(item.Name))
                        item.Background = this.FindResource("AutoFieldBackgroundBrush") as SolidColorBrush;
                }
            }

            IsCopiedDynamic = true;
        }

        /// <summary>
        /// Изменение на додачу к пожару.
        /// </summary>
        private void ChangeState(object sender)
        {
            // Ignored before the control is loaded, so a selection set during binding does not
            // prompt the user.
            if (!IsLoaded)
                return;
            var dnds = this.DataContext as Dinamika;
            if (this.DataContext == null)
                return;

            var pstate = ctrStateCombo.SelectedItem as Pstate;
            if (pstate == null)
                return;

            // Nothing happens when the selected state has the same kod as the record's current
            // state.
            if (dnds.kod == pstate.kod)
                return;

            var result = MessageBoxResult.Yes;
            // A record still in the Added state changes state without a prompt; a stored record
            // asks for confirmation first.
            if (dnds.ChangeTracker.State != ObjectState.Added)
            {
                result = MessageBox.Show("Вы уверены, что хотите изменить состояние динамики, а не добавить новую динамику?\n", "Подтверждение...", MessageBoxButton.YesNo, MessageBoxImage.Question);
            }

            // On Yes the record takes the new state, and a state with kod 7 also sets
            // ActiveBurningArea to 0.
            if (result == MessageBoxResult.Yes)
            {
                dnds.Pstate = pstate;
                if (pstate.kod == 7)
                {
                    dnds.ActiveBurningArea = 0;
                }
            }
            else
            {
                pstate = dnds.Pstate;
            }
        }

        private void ComboBoxClearField(object sender)
        {
            var menuItemSender = sender as MenuItem;

            string name = menuItemSender.Name;

            // Controls are found by naming convention. A menu item named ctrXClean leads to the
            // label ctrXLabel, whose text is shown in the prompt, and to the combo box ctrX, which
            // is cleared. Both must exist under those names, because the lookups are used
            // directly.
            string labelName = name.Replace("Clean", "Label");

            var label = FindName(labelName) as TextBlock;

            if (MessageBox.Show("Вы действительно хотите очистить поле: '" + label.Text + "'?",
                "Подтверждение...", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                var cmbName = name.Replace("Clean", "");
                var cmb = FindName(cmbName) as System.Windows.Controls.ComboBox;
                // Both SelectedIndex and Text are reset, because an editable combo box can keep
                // text without a selection.
                cmb.SelectedIndex = -1;
                cmb.Text = string.Empty;
            }
        }

        /// <summary>
        /// Удаление квартала.
        /// </summary>
        private void DeleteKvartal(object o)
        {
            try
            {
                var dyna = DataContext as Dinamika;
                if (dyna == null)
                    return;

                var task = ctrKvartalGrid.SelectedItem as DinamikaKvartal;
                // When nothing is selected and the grid holds exactly one row, that row is picked,
                // so delete works on a single-row grid without selecting first. The same rule
                // applies in DeleteTechnic and DeletePeople.
                if (task == null && ctrKvartalGrid.Items.Count == 1)
                {
                    ctrKvartalGrid.SelectedIndex = 0;
                    task = ctrKvartalGrid.SelectedItem as DinamikaKvartal;
                }

                if (task != null)
                {
                    if (MessageBox.Show("Вы действительно хотите удалить выделенную запись?",
                       "Подтверждение...", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        return;

                    var dk = dyna.DinamikaKvartal.FirstOrDefault(d => d.DinamikaKvartalId == task.DinamikaKvartalId);
                    if (dk != null)
                    {
                        // Rows already stored are marked deleted so the deletion is persisted;
                        // rows still in the Added state were never saved and are simply removed.
                        if (dk.ChangeTracker.State != ObjectState.Added)
                            dk.MarkAsDeleted();
                    }

                    // Change tracking on the parent record is off during Remove, so the collection
                    // removal is not tracked on the parent; the row's own deletion is already
                    // carried by MarkAsDeleted.
                    dyna.ChangeTracker.ChangeTrackingEnabled = false;
                    dyna.DinamikaKvartal.Remove(task);
                    dyna.ChangeTracker.ChangeTrackingEnabled = true;
                }

                // After any delete attempt the first remaining row is selected, which keeps the
                // delete command enabled while rows remain.
                if (ctrKvartalGrid.Items.Count > 0)
                {
                    ctrKvartalGrid.SelectedIndex = 0;
                }

                // Re-checks the missing-quarter error against the remaining rows.
                DeleteKvartalError();
            }
            catch (UIException error)
            {
                MessageBox.Show(string.Format("Возникла ошибка при удалении записи квартал/выдел {0}.", error.UIMessage),
                    "Удаление записи квартал/выдел", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception error)
            {
                RC.Get<ILog>().Error(string.Format("Возникла ошибка при удалении записи квартал/выдел {0}.", error), true);
                MessageBox.Show(string.Format("Возникла непредвиденная ошибка при удалении записи квартал/выдел. Подробности для программиста в логе."),
                    "Удаление записи квартал/выдел", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Добавление нового квартала.
        /// </summary>
        private void AddKvartal(object o)
        {
            try
            {
                var dinamika = DataContext as Dinamika;

                if (dinamika == null)
                    return;

                // A new quarter row starts with an empty Kvartal, which is why the missing-quarter
                // error is added right after.
                dinamika.DinamikaKvartal.Add(new DinamikaKvartal() { DinamikaKvartalId = Guid.NewGuid(), Kvartal = string.Empty });

                // Selects the appended row so that the user edits it next.
                ctrKvartalGrid.SelectedIndex = ctrKvartalGrid.Items.Count - 1;

                AddKvartalError(dinamika);
            }
            catch (UIException ex)
            {
                MessageBox.Show(string.Format("Возникла ошибка при добавлении записи квартал/выдел {0}.", ex.UIMessage),
                   "Добавление записи квартал/выдел", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(string.Format("Возникла ошибка при добавлении записи квартал/выдел {0}.", ex), true);
                MessageBox.Show(string.Format("Возникла непредвиденная ошибка при добавлении записи квартал/выдел. Подробности для программиста в логе."),
                    "Добавление записи квартал/выдел", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Удаление техники.
        /// </summary>
        private void DeleteTechnic(object o)
        {
            try
            {
                var dina = DataContext as Dinamika;
                if (dina == null)
                    return;

                var task = ctrTechnicGrid.SelectedItem as TechnicWork;
                if (task == null && ctrTechnicGrid.Items.Count == 1)
                {
                    ctrTechnicGrid.SelectedIndex = 0;
                    task = ctrTechnicGrid.SelectedItem as TechnicWork;
                }

                if (task != null)
                {
                    if (MessageBox.Show("Вы действительно хотите удалить выделенную запись?",
                        "Подтверждение...", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        return;

                    var tw = dina.TechnicWork.FirstOrDefault(d => d.TechnicWorkId == task.TechnicWorkId);
                    if (tw != null)
                    {
                        // Same persistence rule as for quarter rows: only rows that are not in the
                        // Added state are marked deleted.
                        if (tw.ChangeTracker.State != ObjectState.Added)
                            tw.MarkAsDeleted();
                    }

                    dina.ChangeTracker.ChangeTrackingEnabled = false;
                    dina.TechnicWork.Remove(task);
                    dina.ChangeTracker.ChangeTrackingEnabled = true;
                }

                if (ctrTechnicGrid.Items.Count > 0)
                {
                    ctrTechnicGrid.SelectedIndex = 0;
                }
                if (task != null)
                {
                    // After a deletion, the technic missing-formation error is removed whatever
                    // the remaining rows hold; Selector_OnSelectionChanged recomputes it from all
                    // rows on the next formation choice.
                    DeleteFromWrongCollection(dina.id, "TechnicWorkFireFightingFormationId", CardTypeErrorEnum.CurrentNullWrong);
                }
                DeleteTechnicError();
            }
            catch (UIException ex)
            {
                MessageBox.Show(string.Format("Возникла ошибка при удалении техники {0}.", ex.UIMessage),
                   "Удаление техники", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(string.Format("Возникла ошибка при удалении техники {0}.", ex), true);
                MessageBox.Show("Возникла непредвиденная ошибка при удалении техники. Подробности для программиста в логе.",
                    "Удаление техники", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Добавление техники.
        /// </summary>
        private void AddTechnic(object o)
        {
            try
            {
                var dyn = DataContext as Dinamika;

                if (dyn == null)
                    return;

                // A new technic row gets a fresh TechnicWorkId, an ExternalId from cGuid.Guid()
                // and the record's id, but no type, so the missing-type error is registered at
                // once.
                dyn.TechnicWork.Add(new TechnicWork() { TechnicWorkId = Guid.NewGuid(), ExternalId = cGuid.Guid(), DinamikaId = dyn.id });

                AddInWrongCollection(dyn.id, "TechnicTypeId", "в разделе \"Техника\" не указан \"Тип\".", CardTypeErrorEnum.CurrentNullWrong);
                // The missing-formation error is added only when there are formations to choose
                // from.
                if (DataForFire.srcFireFightingFormation.Count > 0)
                {
                    AddInWrongCollection(dyn.id, "TechnicWorkFireFightingFormationId", "в разделе \"Техника\" не указан тип \"ЛПФ\".", CardTypeErrorEnum.CurrentNullWrong);
                }
                ctrTechnicGrid.SelectedIndex = ctrTechnicGrid.Items.Count - 1;
            }
            catch (UIException ex)
            {
                MessageBox.Show(string.Format("Возникла ошибка при добавлении техники {0}.", ex.UIMessage),
                   "Добавление техники", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(string.Format("Возникла ошибка при добавлении техники {0}.", ex), true);
                MessageBox.Show("Возникла непредвиденная ошибка при добавлении техники. Подробности для программиста в логе.",
                    "Добавление техники", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Удаление людей.
        /// </summary>
        private void DeletePeople(object o)
        {
            try
            {
                var dinamika = DataContext as Dinamika;
                if (dinamika == null)
                    return;

                var task = ctrPeopleGrid.SelectedItem as PeopleWork;
                if (task == null && ctrPeopleGrid.Items.Count == 1)
                {
                    ctrPeopleGrid.SelectedIndex = 0;
                    task = ctrPeopleGrid.SelectedItem as PeopleWork;
                }

                if (task != null)
                {
                    // The previous dynamic is the latest of the fire's other dynamics whose
                    // tDateTime is not after this one's. If there is none, or no Fires link, the
                    // row is deleted after a plain confirmation.
                    var previousDynPeople = dinamika.Fires != null
                        ? dinamika.Fires.Dinamika.Where(d => d.id != dinamika.id && d.tDateTime <= dinamika.tDateTime)
                                                    .OrderByDescending(x => x.tDateTime)
                                                    .FirstOrDefault()
                        : null;

                    // When a previous report exists, a row can be deleted only if that report has
                    // no people of the same type and formation still on site (working minus
                    // exported > 0).
                    if (previousDynPeople != null)
                    {
                        //В предыдущей динамике есть люди с таким же типом ЛПФ
                        var findPreviousPw = previousDynPeople.PeopleWork != null
                            ? previousDynPeople.PeopleWork.FirstOrDefault(p => p.PeopleTypeId == task.PeopleTypeId &&
                                                                              p.FireFightingFormationId == task.FireFightingFormationId &&
                                                                              p.Working != null &&
                                                                              p.Working - (p.Exported ?? 0) > 0)
                            : null;

                        // Example: the previous row of the same type and formation has Working 5
                        // and Exported 3, leaving 2 on site, so deletion is refused. With Exported
                        // 5, or with Working null, deletion is allowed. A null Exported counts as
                        // 0.
                        if (findPreviousPw != null)
                        {
                            MessageBox.Show("В предыдущей динамике обнаружены невывезенные люди данного типа. Выделенную запись удалять нельзя!\r\n" +
                                            "Чтобы удалить строку с этой командой, необходимо вывезти всех людей данного типа команды в предыдущей динамике.",
                                            "Ошибка удаления типа людей...",
                                            MessageBoxButton.OK, MessageBoxImage.Stop);

                            return;
                        }

                        if (MessageBox.Show("Вы действительно хотите удалить выделенную запись?",
                            "Подтверждение...", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                            return;

                        var pw = dinamika.PeopleWork.FirstOrDefault(d => d.PeopleWorkId == task.PeopleWorkId);
                        if (pw != null)
                        {
                            if (pw.ChangeTracker.State != ObjectState.Added)
                                pw.MarkAsDeleted();
                        }

                        // Tracking on the parent is switched off during Remove, as in
                        // DeleteKvartal.
                        dinamika.ChangeTracker.ChangeTrackingEnabled = false;
                        dinamika.PeopleWork.Remove(task);
                        dinamika.ChangeTracker.ChangeTrackingEnabled = true;
                    }
                    else
                    {
                        if (MessageBox.Show("Вы действительно хотите удалить выделенную запись?",
                            "Подтверждение...", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                            return;

                        var pw = dinamika.PeopleWork.FirstOrDefault(d => d.PeopleWorkId == task.PeopleWorkId);
                        if (pw != null)
                        {
                            if (pw.ChangeTracker.State != ObjectState.Added)
                                pw.MarkAsDeleted();
                        }

                        dinamika.PeopleWork.Remove(task);
                    }
                }
                // After any attempt the first remaining people row is selected.
                if (ctrPeopleGrid.Items.Count > 0)
                {
                    ctrPeopleGrid.SelectedIndex = 0;
                }
                if (task != null)
                {
                    // Export errors are keyed per people type and formation, as "Exported" +
                    // PeopleTypeId + FireFightingFormationId, so the key has to be rebuilt from the
                    // row being removed.
                    DeleteFromWrongCollection(dinamika.id, "Exported" + task.PeopleTypeId + task.FireFightingFormationId, CardTypeErrorEnum.CurrentWrong);
                    // The missing-type and missing-formation errors are removed after a deletion
                    // whatever the remaining rows hold; DeletePeopleError below removes only the
                    // type error.
                    DeleteFromWrongCollection(dinamika.id, "PeopleTypeId", CardTypeErrorEnum.CurrentNullWrong);
                    DeleteFromWrongCollection(dinamika.id, "FireFightingFormationId", CardTypeErrorEnum.CurrentNullWrong);
                }
                DeletePeopleError();
            }
            catch (UIException ex)
            {
                MessageBox.Show(string.Format("Возникла ошибка при удалении людей {0}.", ex.UIMessage),
                   "Удаление людей", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(string.Format("Возникла ошибка при удалении людей {0}.", ex), true);
                MessageBox.Show("Возникла непредвиденная ошибка при удалении людей. Подробности для программиста в логе.",
                    "Удаление людей", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Добавление людей.
        /// </summary>
        private void AddPeople(object o)
        {
            try
            {
                var dyn = DataContext as Dinamika;

                if (dyn == null)
                    return;

                // A new people row has no type, so the missing-type error is registered at once;
                // DeletePeopleError removes it only when no row has an empty type.
                dyn.PeopleWork.Add(new PeopleWork() { PeopleWorkId = Guid.NewGuid(), ExternalId = cGuid.Guid(), DinamikaId = dyn.id });

                AddInWrongCollection(dyn.id, "PeopleTypeId", "в разделе \"Люди\" не указан \"Тип\".", CardTypeErrorEnum.CurrentNullWrong);
                if (DataForFire.srcFireFightingFormation.Count > 0)
                {
                    // The missing-formation error is added only when the formation list is not
                    // empty.
                    AddInWrongCollection(dyn.id, "FireFightingFormationId", "В разделе \"Люди\" не указан тип \"ЛПФ\".", CardTypeErrorEnum.CurrentNullWrong);
                }
                // Selects the appended row so that it is edited next.
                ctrPeopleGrid.SelectedIndex = ctrPeopleGrid.Items.Count - 1;
            }
            catch (UIException ex)
            {
                MessageBox.Show(string.Format("Возникла ошибка при добавлении людей {0}.", ex.UIMessage),
                   "Добавление людей", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(string.Format("Возникла ошибка при добавлении людей {0}.", ex), true);
                MessageBox.Show("Возникла непредвиденная ошибка при добавлении людей. Подробности для программиста в логе.",
                    "Добавление людей", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void ChangeTreeView()
        {
            // Collapses both tree controls and shows both list controls; runs when SquareTreeView
            // becomes false.
            ctrSquareTreeControl.Visibility = Visibility.Collapsed;
            ctrSquareListControl.Visibility = Visibility.Visible;

            ctrSquareLeaseholderTreeControl.Visibility = Visibility.Collapsed;
            ctrSquareLeaseholderListControl.Visibility = Visibility.Visible;
        }

        private void ChangeListView()
        {
            // Shows both tree controls and collapses both list controls; runs when SquareTreeView
            // becomes true.
            ctrSquareTreeControl.Visibility = Visibility.Visible;
            ctrSquareListControl.Visibility = Visibility.Collapsed;

            ctrSquareLeaseholderTreeControl.Visibility = Visibility.Visible;
            ctrSquareLeaseholderListControl.Visibility = Visibility.Collapsed;
        }

        private void SquareTextBoxKeyUp(object sender)
        {
            var txt = sender as TextBox;
            if (txt == null)
                return;

            // Compared by reference with the AutoFieldBackgroundBrush resource, so only a
            // background set by AddedDynamic is cleared and other custom backgrounds stay.
            if (txt.Background == this.FindResource("AutoFieldBackgroundBrush") as SolidColorBrush)
            {
                txt.Background = SystemColors.WindowBrush;
            }
        }

        private void TextBox_TextChanged_2(object sender, TextChangedEventArgs e)
        {
            // Any text change in a quarter box re-checks whether an empty quarter remains.
            DeleteKvartalError();
        }

        private void DateTimePicker_ValueChanged_1(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A change from or to no value is ignored entirely, including the reset of
            // isDataContextChangedForDate at the end.
            if (e.NewValue == null || e.OldValue == null)
                return;

            if (e.NewValue == e.OldValue)
                return;

            // Listeners are told to revalidate date-dependent information before the year check
            // runs.
            if (NeedRevalidateStaticInfo != null)
                NeedRevalidateStaticInfo(this, new EventArgs());

            // The year check is skipped once after each DataContext change and otherwise runs only
            // for new fires. A date in a year other than CurrentYear is reverted to the old value,
            // and a warning is shown.
            if (!isDataContextChangedForDate &&
                IsNewFire)
            {
                if (((DateTime)e.NewValue).Year != this.CurrentYear)
                {
                    // The value is reverted and the warning shown only when the picker's current
                    // value differs from the new one by less than a second and by exactly zero
                    // seconds, so in practice it must equal the new value.
                    if (((DateTimePicker)sender).Value.HasValue && Math.Abs((((DateTimePicker)sender).Value.Value - ((DateTime)e.NewValue)).TotalMilliseconds) < 1000)
                    {
                        if (Math.Abs((((DateTimePicker)sender).Value.Value - ((DateTime)e.NewValue)).TotalSeconds) == 0)
                        {
                            ((DateTimePicker)sender).Value = (DateTime)e.OldValue;
                            MessageBox.Show(
                                string.Format("Можно создавать пожар только за {0} год. Изменить год можно в настройках системы \"Общие\" - \"Текущий год в системе.\"", this.CurrentYear),
                                "Внимание",
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                        }
                    }
                }
            }

            // The flag is cleared on every change that gets this far, so only one change after a
            // DataContext switch escapes the check.
            isDataContextChangedForDate = false;
        }

        /// <summary>
        /// Set by root_DataContextChanged_1 and consumed by the next date change that has both an
        /// old and a new value.
        /// </summary>
        private bool isDataContextChangedForDate = false;

        private void ComboBox_GotFocus_1(object sender, RoutedEventArgs e)
        {
            var control = sender as FrameworkElement;
            if (control == null)
                return;

            // Focusing a combo box inside a DataGrid cell selects that cell's row, because the
            // selection handlers read SelectedItem instead of their sender.
            var cell = control.TryFindParent<DataGridCell>();
            if (cell == null)
                return;

            var grid = control.TryFindParent<System.Windows.Controls.DataGrid>();
            if (grid == null)
                return;

            grid.SelectedItem = cell.DataContext;
        }

        private void btnEdgeFire_Click(object sender, RoutedEventArgs e)
        {
            var dinam = DataContext as Dinamika;
            if (dinam == null)
                return;

            // For Pstate kod 5 or 7, the edge is shown as 0.00.
            if (dinam.Pstate.kod == 5 || dinam.Pstate.kod == 7)
            {
                ctrFireBorderTxt.Text = string.Format("{0:0.00}", 0);
                return;
            }

            // The edge is estimated as half the square root of the total area. For example,
            // SquareTotal 16 gives a square root of 4, times 0.5 is 2, shown as "2.00".
            double perimetr = Math.Sqrt((double)dinam.SquareTotal()) * 0.5;
            ctrFireBorderTxt.Text = string.Format("{0:0.00}", perimetr);
        }

        private void DeliveredPeopleTextBoxChanged(object sender, TextChangedEventArgs e)
        {
            var txtBox = sender as TextBox;

            if (txtBox == null)
                return;

            // An emptied box is set back to "0". This raises TextChanged once more, and on that
            // call the text is no longer empty.
            if (string.IsNullOrEmpty(txtBox.Text))
                txtBox.Text = "0";
        }

        private void TechnicPeopleType_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var tw = ctrTechnicGrid.SelectedItem as TechnicWork;

            if (tw == null)
                return;

            // Another row (a different TechnicWorkId) with the same technic type, people type and
            // formation makes this combination a duplicate, so this row's people type is cleared.
            // For example, if two rows both have technic T, people type P and formation F, the row
            // just edited loses P.
            var notUniquePeopleType = ctrTechnicGrid.Items.Cast<TechnicWork>().FirstOrDefault(x => x.TechnicTypeId == tw.TechnicTypeId &&
                x.PeopleTypeId == tw.PeopleTypeId &&
                x.FireFightingFormationId == tw.FireFightingFormationId &&
                x.TechnicWorkId != tw.TechnicWorkId);

            if (notUniquePeopleType != null)
            {
                tw.PeopleTypeId = null;
            }
        }

        /// <summary>
        /// Обновление людей отвечающих за рабочее время.
        /// </summary>
        /// <param name="propertyName">Название поля, которое изменилось.</param>
        /// <param name="checkAll">Проверить все или только изменилость.
        /// Важно проверять все, когда устанавливается новый источник данных
        /// или когда выбрали другой тип команд. Потому что нужна актуализация всех
        /// записей с распределением, а в обычно смене записи, например вывезли больше чем доставили или наоборот
        /// нужно просчитать только эту динамику.</param>
        private void UpdateWorkingPeople(string propertyName, bool checkAll = false)
        {
            var dyn = DataContext as Dinamika;
            if (dyn == null)
                return;

            // The fire's dynamics ordered by tDateTime; a record without a Fires link gets no
            // recount.
            var allDynamics = dyn.Fires != null ? dyn.Fires.Dinamika.OrderBy(x => x.tDateTime).ToList() : null;

            if (allDynamics != null)
            {
                // Position of the bound record in that ordering; CheckPeopleWork recalculates from
                // here up to the last dynamic.
                int curDynIndex = allDynamics.IndexOf(dyn);

                if (checkAll)
                {
                    // With checkAll, every row in ctrPeopleGrid is processed; otherwise only the
                    // selected row, and a null selection does nothing.
                    foreach (PeopleWork pw in ctrPeopleGrid.Items)
                    {
                        CheckPeopleWork(propertyName, curDynIndex, allDynamics, pw);
                    }
                }
                else
                {
                    var curPeopleWork = ctrPeopleGrid.SelectedItem as PeopleWork;

                    CheckPeopleWork(propertyName, curDynIndex, allDynamics, curPeopleWork);
                }
            }
        }

        /// <summary>
        /// Propagates people counts forward in time. For each dynamic i from index on, the matching
        /// row is recomputed as Working = previous Working + (Delivered − previous Exported), with
        /// missing values taken as 0. A matching row has the same PeopleType id and the same
        /// FireFightingFormationId, where null matches only null. Delivered rewrites dynamic i from
        /// dynamic i−1, and Exported rewrites dynamic i+1 from dynamic i.
        /// </summary>
        private void CheckPeopleWork(string propertyName, int index, List<Dinamika> allDynamics, PeopleWork curPeopleWork)
        {
            if (curPeopleWork == null)
                return;

            for (int i = index; i <= allDynamics.Count - 1; i++)
            {
                short workingPrevDyn = 0;
                short exportPrevDyn = 0;
                short deliveredCurDyn = 0;

                if (propertyName == "Delivered")
                {
                    if (i == 0)
                    {
                        // The first dynamic in time order has no predecessor, so the passed row's
                        // Working becomes its Delivered unless Delivered is null. For example,
                        // Delivered 8 and Working 5 give Working 8.
                        if (curPeopleWork.Working != curPeopleWork.Delivered)
                        {
                            if (curPeopleWork.Delivered != null)
                                curPeopleWork.Working = curPeopleWork.Delivered;
                        }
                    }
                    else
                    {
                        // The row is looked up in dynamic i by type and formation; rows without a
                        // PeopleType never match, and a passed row without a PeopleType matches
                        // nothing.
                        var p = allDynamics.ElementAt(i).PeopleWork.FirstOrDefault(q => q != null
                                                                                     && q.PeopleType != null
                                                                                     && curPeopleWork.PeopleType != null
                                                                                     && q.PeopleType.PeopleTypeId == curPeopleWork.PeopleType.PeopleTypeId
                                                                                     && (q.FireFightingFormationId == null ? curPeopleWork.FireFightingFormationId == null : (q.FireFightingFormationId == curPeopleWork.FireFightingFormationId)));

                        if (p != null)
                        {
                            if (i >= 1)
                            {
                                var pPrevDyn = allDynamics.ElementAt(i - 1).PeopleWork.FirstOrDefault(q => q != null
                                                                                                           && q.PeopleType != null
                                                                                                           && curPeopleWork.PeopleType != null
                                                                                                           && q.PeopleType.PeopleTypeId == curPeopleWork.PeopleType.PeopleTypeId
                                                                                                           && (q.FireFightingFormationId == null ? curPeopleWork.FireFightingFormationId == null : (q.FireFightingFormationId == curPeopleWork.FireFightingFormationId)));

                                if (pPrevDyn != null)
                                {
                                    if (pPrevDyn.Working != null) workingPrevDyn = (short)pPrevDyn.Working;
                                    if (pPrevDyn.Exported != null) exportPrevDyn = (short)pPrevDyn.Exported;
                                }

                                if (p.Delivered != null) deliveredCurDyn = (short)p.Delivered;

                                // Example: previous Working 10 and previous Exported 3, with
                                // current Delivered 5, give Working 10 + (5 − 3) = 12. With no
                                // matching previous row, both previous values stay 0, so Working
                                // equals Delivered.
                                p.Working = (short)(workingPrevDyn + (deliveredCurDyn - exportPrevDyn));
                            }
                        }
                    }
                }

                // Exports change what carries over to the next dynamic, so this branch rewrites
                // dynamic i+1, and it does nothing on the last dynamic.
                if ((propertyName == "Exported") && allDynamics.Count() > (i + 1))
                {
                    var p = allDynamics.ElementAt(i + 1).PeopleWork.FirstOrDefault(q => q != null
                                                                                     && q.PeopleType != null
                                                                                     && curPeopleWork.PeopleType != null
                                                                                     && q.PeopleType.PeopleTypeId == curPeopleWork.PeopleType.PeopleTypeId
                                                                                     && (q.FireFightingFormationId == null ? curPeopleWork.FireFightingFormationId == null : (q.FireFightingFormationId == curPeopleWork.FireFightingFormationId)));

                    if (p != null)
                    {
                        var pPrevDyn = allDynamics.ElementAt(i).PeopleWork.FirstOrDefault(q => q != null
                                                                                               && q.PeopleType != null
                                                                                               && curPeopleWork.PeopleType != null
                                                                                               && q.PeopleType.PeopleTypeId == curPeopleWork.PeopleType.PeopleTypeId
                                                                                               && (q.FireFightingFormationId == null ? curPeopleWork.FireFightingFormationId == null : (q.FireFightingFormationId == curPeopleWork.FireFightingFormationId)));
                        if (pPrevDyn != null)
                        {
                            if (pPrevDyn.Working != null) workingPrevDyn = (short)pPrevDyn.Working;
                            if (pPrevDyn.Exported != null) exportPrevDyn = (short)pPrevDyn.Exported;
                        }

                        if (p.Delivered != null) deliveredCurDyn = (short)p.Delivered;

                        // The sum is computed as int and cast to short; in an unchecked context,
                        // values outside the short range wrap around.
                        p.Working = (short)(workingPrevDyn + (deliveredCurDyn - exportPrevDyn));
                    }
                }
            }
        }

        private void FFF_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dyn = DataContext as Dinamika;
            if (dyn == null)
                return;

            // The sender's DataContext is the row of the edited cell, which need not be the grid's
            // selected row.
            var pw = ((System.Windows.Controls.ComboBox)sender).DataContext as PeopleWork;
            if (pw != null)
            {
                var currentFFF = pw.FireFightingFormation;
                // Only the first newly selected item counts; a cleared selection gives null.
                var selectedFFF = e.AddedItems.Count > 0 ? e.AddedItems[0] as FireFightingFormation : null;
                // The formation object is assigned only when the row has none yet, and the grid's
                // default view is refreshed when it supports grouping, so grouping re-evaluates
                // the row.
                if (currentFFF == null && selectedFFF != null)
                {
                    ((PeopleWork)((System.Windows.Controls.ComboBox)sender).DataContext).FireFightingFormation = selectedFFF;

                    var collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(ctrPeopleGrid.ItemsSource);
                    if (collectionView != null && collectionView.CanGroup)
                    {
                        collectionView.Refresh();
                    }
                }
            }

            // When formations exist, the missing-formation error stays while any row lacks a
            // formation and its type either is mapped in FFFToPeopleTypeList or has TipCode 8 or
            // 9; otherwise the error is removed.
            if (DataForFire.srcFireFightingFormation.Count > 0)
            {
                if (dyn.PeopleWork.FirstOrDefault(pw1 => !pw1.FireFightingFormationId.HasValue &&
                    pw1.PeopleType != null &&
                    (DataForFire.FFFToPeopleTypeList.Any(fffToPt => fffToPt.PeopleTypeId == pw1.PeopleTypeId) || (pw1.PeopleType.TipCode == 8 || pw1.PeopleType.TipCode == 9))) != null)
                {
                    AddInWrongCollection(dyn.id, "FireFightingFormationId", "В разделе \"Люди\" не указан тип \"ЛПФ\".", CardTypeErrorEnum.CurrentNullWrong);
                }
                else
                {
                    DeleteFromWrongCollection(dyn.id, "FireFightingFormationId", CardTypeErrorEnum.CurrentNullWrong);
                }
            }
            
            // A formation change can move a row into or out of the type-and-formation matching
            // used by CheckPeopleWork, so every row is recounted.
            UpdateWorkingPeople("Delivered", true);
            UpdateWorkingPeople("Exported", true);
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dyn = DataContext as Dinamika;
            if (dyn == null)
                return;

            try
            {
                var control = sender as System.Windows.Controls.ComboBox;
                if (control == null)
                    return;

                var tw = control.DataContext as TechnicWork;
                if (tw == null)
                    return;

                var currentFFF = tw.FireFightingFormation;
                var selectedFFF = e.AddedItems.Count > 0 ? e.AddedItems[0] as FireFightingFormation : null;
                // As for people rows, the formation object is set only when the row has none yet,
                // followed by a refresh of the grouping view.
                if (currentFFF == null && selectedFFF != null)
                {
                    tw.FireFightingFormation = selectedFFF;

                    var collectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(ctrTechnicGrid.ItemsSource);
                    if (collectionView != null && collectionView.CanGroup)
                    {
                        collectionView.Refresh();
                    }
                }
                // The technic missing-formation error is recomputed over all rows, and only when
                // the container and its formation list are available and not empty.
                if (DataForFire != null && dyn.TechnicWork != null && DataForFire.srcFireFightingFormation != null && DataForFire.srcFireFightingFormation.Count > 0)
                {
                    if (dyn.TechnicWork.FirstOrDefault(x => !x.FireFightingFormationId.HasValue) == null)
                    {
                        DeleteFromWrongCollection(dyn.id, "TechnicWorkFireFightingFormationId", CardTypeErrorEnum.CurrentNullWrong);
                    }
                    else
                    {
                        AddInWrongCollection(dyn.id, "TechnicWorkFireFightingFormationId", "В разделе \"Техника\" не указан тип \"ЛПФ\".", CardTypeErrorEnum.CurrentNullWrong);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as a CurrentWrong error on the record instead
                // of in a dialog.
                RC.Get<ILog>().Error("Ошибка обработки выбора элемента", ex, true);
                AddInWrongCollection(dyn.id, "TechnicWorkFireFightingFormationId", "Непредвиденная ошибка обработки в таблице \"Техника\". Подробности в логе",
                        CardTypeErrorEnum.CurrentWrong);
            }

        }

    }

    #endregion
}
