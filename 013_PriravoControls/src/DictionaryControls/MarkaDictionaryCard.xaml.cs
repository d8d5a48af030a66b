/*
 * Shows an edit card for one aircraft type record (Marka) with its flight-pay rate rows
 * (StavkaNalet), and saves it through the YasenOldEntities context taken from ReferenceCollector.
 * The caller passes a tuple to Initialize, which stores the refresh callback and mode; LoadData
 * then fetches lookup lists and either reloads the record with its rates or creates a new one, and
 * only then does the card become its own DataContext. Added rates go straight into
 * Marka.StavkaNalet, while removed stored rates wait in deletedList until SaveAll marks them
 * deleted and saves the whole record. After a save, AfterSave reloads the record, rebinds and
 * calls the refresh callback, and property changes on the bound data set IsDirty.
 */
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.DictionaryControls.ViewModels.NaletDictionaries;
using Priravo.Controls.DictionaryControls.Views.Dictionary;
using Data.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin;
using Torsalin.Common.Enums;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.Controls;
using Torsalin.UI.WPF.ModalMessageBox;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using ReferenceCollector = Torsalin.ReferenceCollector;
using ObjectState = Data.Galretia.Model.Old.ObjectState;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для MarkaDictionaryCard.xaml
    /// </summary>
    public partial class MarkaDictionaryCard : WaitablePersistablePageContent
    {
        #region DataProperty

        /// <summary>
        /// Page caption returned by GetPageTitle and passed to the page manager after a save; it is
        /// separate from the Title property shown inside the card.
        /// </summary>
        private string title;
        /// <summary>
        /// Callback taken from the second item of the tuple given to Initialize and run after every
        /// successful save; the null check allows it to be absent.
        /// </summary>
        private Action updateData;
        private ICommand saveCommand;
        private ICommand addStavkaCommand;
        private ICommand deleteStavkaCommand;
        private int selectedIndex;

        /// <summary>
        /// Index of the selected rate row: AddStavka sets it from its command parameter, and
        /// DeleteStavka resets it to 0 when rows remain.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    NotifyPropertyChanged("SelectedIndex");
                }
            }
        }

        private CardEditMode mode;
        private Visibility editorButtonsVisibility;
        private bool isReadOnly;
        private string errorMessage;
        /// <summary>
        /// Stored rate rows removed from the grid since the last save; rows added and never saved
        /// are not kept here, because dropping them from the collection is enough.
        /// </summary>
        private List<StavkaNalet> deletedList = new List<StavkaNalet>();

        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    NotifyPropertyChanged("ErrorMessage");
                }
            }
        }

        /// <summary>
        /// The private setter raises no change notification, so the record is replaced only before
        /// DataContext is assigned or together with the DataContext reset in AfterSave.
        /// </summary>
        public Marka Marka { get; private set; }

        /// <summary>
        /// Card header set by LoadData and overwritten by DisableEditingForIsFederal; like Marka it
        /// does not notify, so bindings read it when Initialize assigns DataContext.
        /// </summary>
        public string Title { get; private set; }

        public List<Numbers> ClassList { get; private set; }

        public List<AircraftKind> AircraftKindList { get; private set; }

        public List<Numbers> GruppaList { get; private set; }

        /// <summary>
        /// Federal records offered as parents, with a first entry whose id_marka is null so the
        /// parent can be left unset.
        /// </summary>
        public List<Marka> ParentList { get; private set; }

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

        /// <summary>
        /// Starts as true; only SetPreview clears it, together with hiding the editor buttons and
        /// setting IsReadOnly.
        /// </summary>
        private bool isEdited = true;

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

        #endregion DataProperty

        #region Commands

        public ICommand SaveCommand
        {
            get
            {
                // Each command is created on first read and cached, so every binding gets the same
                // instance.
                return saveCommand ?? (saveCommand = new RelayCommand(() => Save()));
            }
        }

        public ICommand AddStavkaCommand
        {
            get
            {
                return addStavkaCommand ?? (addStavkaCommand = new RelayCommand<object>(o => AddStavka(o)));
            }
        }

        public ICommand DeleteStavkaCommand
        {
            get
            {
                return deleteStavkaCommand ?? (deleteStavkaCommand = new RelayCommand<object>(o => DeleteStavka(o)));
            }
        }

        #endregion Commands

        #region Constructor

        public MarkaDictionaryCard()
        {
            InitializeComponent();
            Loaded += MarkaDictionaryCardLoaded;
            // Gives the base page class the wait control declared in the markup.
            this.WaitControl = ctrWait;
        }

        #endregion Constructor

        #region Methods

        private void MarkaDictionaryCardLoaded(object sender, RoutedEventArgs e)
        {
            // Puts keyboard focus on the code field once the card is on screen.
            CtrMarkaCode.Focus();
        }

        /// <summary>
        /// Добавить оплату полетной работы
        /// </summary>
        /// <param name="o"></param>
        private void AddStavka(object o)
        {
            try
            {
                // The command parameter is the index to select after the row is added; a null or
                // non-numeric parameter throws here and ends in the general catch, so no row is
                // added.
                var ch = int.Parse(o.ToString());

                // The new row gets the current date and all six rate values set to zero, and is
                // attached to the record's collection so it is saved with the record.
                var var_NewStavkaNalet = ReferenceCollector.RC.GetContext<YasenOldEntities>().New<StavkaNalet>();

                var_NewStavkaNalet.DateModify = DateTime.Now;
                var_NewStavkaNalet.dDate = DateTime.Now;
                var_NewStavkaNalet.n1 = decimal.Zero;
                var_NewStavkaNalet.n2 = decimal.Zero;
                var_NewStavkaNalet.n3 = decimal.Zero;
                var_NewStavkaNalet.n4 = decimal.Zero;
                var_NewStavkaNalet.n5 = decimal.Zero;
                var_NewStavkaNalet.n6 = decimal.Zero;

                Marka.StavkaNalet.Add(var_NewStavkaNalet);

                SelectedIndex = ch;

                IsDirty = true;
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                ErrorMessage = "Ошибка при добавлении объекта. Подробности для программиста в логе.";
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Удалить оплату полетной работы
        /// </summary>
        /// <param name="o"></param>
        private void DeleteStavka(object o)
        {
            try
            {
                // The confirmation comes before the selection check, so the question is asked even
                // when nothing is selected.
                if (MessageBox.Show("Вы действительно хотите удалить выделенные записи?", "Подтверждение...",
                    MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    return;

                var selItems = o as IList;

                if (selItems == null || selItems.Count == 0)
                    return;

                // Copied to a separate list first, so removing rows from StavkaNalet cannot change
                // the sequence being walked; any item that is not a StavkaNalet makes Cast throw
                // and ends in the general catch.
                var deleteItems = selItems.Cast<StavkaNalet>().ToList();

                for (var i = deleteItems.Count - 1; i >= 0; i--)
                {
                    // Rows in the Added state were never stored, so they are only dropped; every
                    // other row is remembered so SaveAll can send its deletion.
                    if (deleteItems[i].ChangeTracker.State != ObjectState.Added)
                        deletedList.Add(deleteItems[i]);
                    Marka.StavkaNalet.Remove(deleteItems[i]);
                }

                if (Marka.StavkaNalet.Count > 0)
                {
                    SelectedIndex = 0;
                }

                IsDirty = true;
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                ErrorMessage = "Ошибка при удалении объекта. Подробности для программиста в логе.";
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Обертка для данных о групп
        /// </summary>
        public class Numbers
        {
            /// <summary>
            /// Wraps a byte so the Группа and Класс lists hold objects whose Number property the
            /// controls can bind to.
            /// </summary>
            public byte Number { get; set; }

            public Numbers(byte number)
            {
                Number = number;
            }
        }

        /// <summary>
        /// Заполнение списка "Группа"
        /// </summary>
        private void FillGruppaList()
        {
            // Fixed choices 1 to 8; the record itself keeps gruppa as a string, and new records
            // start with "1".
            GruppaList = new List<Numbers>
            {
                new Numbers(1),
                new Numbers(2),
                new Numbers(3),
                new Numbers(4),
                new Numbers(5),
                new Numbers(6),
                new Numbers(7),
                new Numbers(8)
            };
        }

        /// <summary>
        /// Заполнение списка "Класс"
        /// </summary>
        private void FillClassList()
        {
            // Fixed choices 1 to 4.
            ClassList = new List<Numbers>
            {
                new Numbers(1),
                new Numbers(2),
                new Numbers(3),
                new Numbers(4)
            };
        }

        /// <summary>
        /// Запретить редактирование если запись из федерального справочника
        /// </summary>
        private void DisableEditingForIsFederal()
        {
            // Locks only the code, name, aircraft kind and parent inputs; the rate rows are not
            // touched here. The mode field becomes Preview, while LoadData keeps using its own
            // mode argument.
            Title = "Просмотр записи из федерального справочника";
            mode = CardEditMode.Preview;

            CtrMarkaCode.IsReadOnly = true;
            CtrMarkaName.IsReadOnly = true;

            CtrAircraftKind.IsEnabled = false;
            CtrParentMarka.IsEnabled = false;
        }

        /// <summary>
        /// Загрузка данных
        /// </summary>
        private void LoadData(Marka marka, CardEditMode mode)
        {
            // Value written to act on a new record.
            var ch = 1;
            try
            {
                var context = ReferenceCollector.RC.GetContext<YasenOldEntities>();

                if (context == null)
                    throw new UIException("Ошибка получения объекта");

                // Aircraft kinds are loaded in both modes, ordered by Code.
                AircraftKindList = context.GetList<AircraftKind>(t => t).OrderBy(t => t.Code).ToList();

                if (mode == CardEditMode.Update)
                {
                    Title = "Редактирование записи";

                    if (marka == null)
                        throw new UIException("Передан нулевой объект");

                    // The record is read again from the context by id with its rates included
                    // instead of using the passed object; FirstOrDefault yields null if no row has
                    // that id.
                    Marka = context.GetList<Marka>(x => x.Include("StavkaNalet").Where(q => q.id_marka == marka.id_marka)).FirstOrDefault();
                }
                else
                {
                    Title = "Добавление записи";

                    // Defaults for a new record are code 1, an empty name and group "1";
                    // ValidateSave rejects the empty name, and a code already in use, until the
                    // user changes them.
                    Marka = context.New<Marka>();
                    Marka.act = ch;
                    Marka.MarkaCode = 1;
                    Marka.Marka1 = "";
                    Marka.gruppa = "1";
                }

                ParentList = context.GetList<Marka>(gl => gl.Where(w => w.IsFederal)).ToList();
                ParentList.Insert(0, new Marka { id_marka = null, Marka1 = "Не задано" });

                // The federal check uses the object the caller passed, not the reloaded one.
                if (marka != null && marka.IsFederal)
                {
                    DisableEditingForIsFederal();
                }

                // The lists are filled and SetPreview runs only if nothing above threw; otherwise
                // the catch blocks set ErrorMessage instead.
                FillClassList();
                FillGruppaList();
                SetPreview();
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                ErrorMessage = "Ошибка при отображении объекта. Подробности для программиста в логе.";
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Установка ссылок процессов
        /// </summary>
        private void SetPreview()
        {
            try
            {
                // Either condition below switches the card to view-only: a branch that is not
                // headquarters and is mobile, or IsAoVisibility returning true. Both branches set
                // the same three values.
                var priravoAssociation = ReferenceCollector.RC.GetUnsafe<IPriravoAssociation>();

                if (priravoAssociation.BranchType != PriravoBranchType.Headquarters &&
                    priravoAssociation.IsMobile)
                {
                    EditorButtonsVisibility = Visibility.Collapsed;
                    IsEdited = false;
                    IsReadOnly = true;
                }
                if (NaletDictionaryListViewModel.IsAoVisibility())
                {
                    EditorButtonsVisibility = Visibility.Collapsed;
                    IsEdited = false;
                    IsReadOnly = true;
                }
            }
            catch (UIException)
            {
                // Both catch blocks rethrow, so failures reach the handlers in LoadData.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Проверка на ошибки при сохранении
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private bool ValidateSave(IClientContext context)
        {
            try
            {
                // Checks run in a fixed order and the first failure sets ErrorMessage and returns
                // false; clearing it first means a passing check leaves no earlier message on
                // screen.
                ErrorMessage = "";

                if (string.IsNullOrEmpty(Marka.Marka1.Trim()))
                {
                    ErrorMessage = "Раздел \"Тип воздушного судна\": Поле \"Наименование\" не может быть пустым.";
                    return false;
                }

                if (string.IsNullOrEmpty(Marka.gruppa))
                {
                    ErrorMessage = "Раздел \"Тип воздушного судна\": Поле \"Группа\" не может быть пустым.";
                    return false;
                }

                if (Marka.AircraftKindId == Guid.Empty)
                {
                    ErrorMessage = "Раздел \"Тип воздушного судна\": Поле \"Тип ЛА\" не может быть пустым.";
                    return false;
                }


                // Rates are grouped by calendar day, so time of day is ignored. Example: two rows
                // added with AddStavka on the same day both get DateTime.Now, share one key with
                // Count 2, and both land in double_dDate; the message names that day.
                var count = from s in Marka.StavkaNalet group s by s.dDate.ToString("dd.MM.yyyy") into h select new { Id = h.Key, Count = h.Count() };

                var double_dDate = Marka.StavkaNalet.Where(x => count.First(c => c.Id == x.dDate.ToString("dd.MM.yyyy")).Count > 1).Select(s => s).ToList();
                if (double_dDate.Any())
                {
                    ErrorMessage = string.Format("Раздел \"Ставки оплаты летной работы\": Поле \"Дата изменения\" = \"{0}\" уже существует.", double_dDate.First().dDate.ToString("dd.MM.yyyy"));
                    return false;
                }

                // Federal records must have no parent and all others must have one; picking the
                // placeholder entry in ParentList leaves id_Parent null.
                if (Marka.IsFederal && Marka.id_Parent != null)
                {
                    ErrorMessage = "Раздел \"Тип воздушного судна\": Поле \"Родительское ВС\" для ВС из Федерального справочника долно быть пустым.";
                    return false;
                }

                if (!Marka.IsFederal && Marka.id_Parent == null)
                {
                    ErrorMessage = "Раздел \"Тип воздушного судна\": Поле \"Родительское ВС\" должно быть заполнено.";
                    return false;
                }

                // Code uniqueness is checked against stored data: the first record with the same
                // MarkaCode is an error only if its id differs from this record's, so re-saving an
                // existing record with its own code passes.
                var a =
                    context.GetList<Marka>(q => q.Where(x => x.MarkaCode == Marka.MarkaCode))
                        .FirstOrDefault();
                if (a != null && a.id_marka != Marka.id_marka)
                {
                    ErrorMessage = string.Format("Тип воздушного судна с кодом \"{0}\" уже существует.", Marka.MarkaCode);
                    return false;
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

            return true;
        }

        protected override bool AsyncSave()
        {
            return SaveAll();
        }

        /// <summary>
        /// Сохранить все
        /// </summary>
        /// <returns></returns>
        private bool SaveAll()
        {
            try
            {
                // Validation runs before the dispatcher call, on the thread that called AsyncSave.
                var context = ReferenceCollector.RC.GetContext<YasenOldEntities>();

                if (!ValidateSave(context))
                    return false;

                // Dispatcher.Invoke runs the block synchronously on the control's thread, which
                // owns the bound record and its collection, and returns only after SaveObject has
                // finished.
                Dispatcher.Invoke(() =>
                {
                    Marka.DateModify = DateTime.Now;

                    if (deletedList.Count > 0)
                    {
                        // Deleted rows go back into the collection marked as deleted, so they are
                        // part of the record passed to SaveObject.
                        deletedList.ForEach(x =>
                        {
                            x.MarkAsDeleted();
                            Marka.StavkaNalet.Add(x);
                        });
                        // Emptied once the rows are back in StavkaNalet, so a retry after a
                        // failed save does not add them a second time.
                        deletedList.Clear();
                    }

                    context.SaveObject(Marka);
                });

                // AfterSave runs only when SaveObject did not throw; an exception from either
                // lands in the catches below and the method returns false.
                AfterSave(context);

                return true;
            }
            catch (UIException ex)
            {
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                ErrorMessage = "Ошибка при сохранении. Подробности для программиста в логе.";
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
            return false;
        }

        private void AfterSave(IClientContext context)
        {
            try
            {
                deletedList.Clear();

                // Reloads the saved record with its rates by id, so the card shows the stored
                // state.
                Marka = context.GetList<Marka>(x => x.Include("StavkaNalet").Where(q => q.id_marka == Marka.id_marka)).FirstOrDefault();

                Dispatcher.Invoke(() =>
                {
                    // Setting DataContext to null and back makes every binding read the new Marka,
                    // which has no change notification, and runs root_DataContextChanged_1 for the
                    // subscriptions.
                    DataContext = null; // Перезагрузка данных
                    DataContext = this;
                    
                    title = string.Format("Тип ВС: {0}", Marka.Marka1.Trim());
                    ReferenceCollector.RC.Get<IUIPageManager>().SetCaption(title, null, Marka);
                });

                // Cleared and IsDirty reset after the rebind, so the reload does not leave the
                // page marked as changed; the caller's refresh runs last.
                ErrorMessage = "";
                IsDirty = false;
                updateData?.Invoke();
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
        /// Проверка на различие данных
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool IsSameData(string key, object data)
        {
            if (data == null)
                return false;

            if (!(data is Marka mark))
                return false;

            if (!(DataContext is MarkaDictionaryCard card) || card.Marka == null)
                return false;

            // The page counts as showing the same data only when data is a Marka with the same
            // id_marka as the record currently bound.
            return card.Marka.id_marka == mark.id_marka;
        }

        public override string GetPageTitle()
        {
            // Stays null if Initialize received neither a record nor Insert mode.
            return title;
        }

        public override void Initialize(object data)
        {
            // Any other argument type leaves the card untouched.
            if (!(data is Tuple<Marka, Action, CardEditMode> target))
                return;

            if (target.Item1 != null)
                title = "Тип ВС: " + target.Item1.Marka1.Trim();
            else if (target.Item3 == CardEditMode.Insert)
                title = "Новый тип ВС";

            // The passed record is stored first and then replaced by LoadData: in Update mode by
            // the reloaded copy, in Insert mode by a new object.
            Marka = target.Item1;
            updateData = target.Item2;
            mode = target.Item3;
            LoadData(target.Item1, target.Item3);

            // Assigned last, so bindings and root_DataContextChanged_1 see the lists, Title and
            // Marka that LoadData prepared.
            DataContext = this; //Устанавливаем контекст
        }

        private void root_DataContextChanged_1(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Moves the Data_PropertyChanged subscription from the record and rate rows of the old
            // context to those of the new one; only rows in the collection at the moment of the
            // change are covered.
            var oldData = e.OldValue as INotifyPropertyChanged;
            if (oldData != null)
            {
                if (oldData is MarkaDictionaryCard card)
                {
                    INotifyPropertyChanged oldMarka = card.Marka;
                    if (oldMarka != null)
                    {
                        oldMarka.PropertyChanged -= Data_PropertyChanged;

                        foreach (INotifyPropertyChanged item in card.Marka.StavkaNalet)
                        {
                            item.PropertyChanged -= Data_PropertyChanged;
                        }
                    }
                }
            }

            var newData = e.NewValue as INotifyPropertyChanged;
            if (newData != null)
            {
                if (newData is MarkaDictionaryCard card)
                {
                    INotifyPropertyChanged newMarka = card.Marka;
                    if (newMarka != null)
                    {
                        newMarka.PropertyChanged += Data_PropertyChanged;

                        foreach (INotifyPropertyChanged item in card.Marka.StavkaNalet)
                        {
                            item.PropertyChanged += Data_PropertyChanged;
                        }
                    }
                }
            }
        }

        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                // Checked inside the dispatcher call, so IsLoaded is read on the control's thread;
                // changes made before the card is loaded do not mark it dirty.
                if (!IsLoaded)
                    return;

                IsDirty = true;
            });
        }

        #endregion Methods
    }
}
