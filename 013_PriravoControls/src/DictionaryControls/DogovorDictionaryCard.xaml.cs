/*
 * Edits one contract (Dogovor) together with its VS rows and its VSCostByType rows. Initialize
 * takes a Tuple<Dogovor, Action, CardEditMode>, LoadData reads or creates the contract and its
 * lookup lists, and the page then binds to itself. The Add and Delete commands change the child
 * collections in memory and set IsDirty; deleted rows that already exist in the store are held in
 * two lists until a save. AsyncSave runs SaveAll, which validates, asks about key-field changes,
 * re-attaches the deleted rows as deletions, saves the contract as one object, and then reloads it
 * through AfterSave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using Priravo.Common.Interfaces;
using Priravo.Common.Logic;
using Priravo.Common.Model;
using Priravo.Controls.DictionaryControls.Views.Dictionary;
using Priravo.Controls.DictionaryControls.ViewModels.NaletDictionaries;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Логика взаимодействия для DogovorDictionaryCard.xaml
    /// </summary>
    public partial class DogovorDictionaryCard : WaitablePersistablePageContent
    {
        /// <summary>
        /// Page caption returned by GetPageTitle; set in Initialize and rebuilt from the saved
        /// number in AfterSave.
        /// </summary>
        private string title;
        /// <summary>
        /// Callback taken from Item2 of the Initialize tuple; run after each recomputation of
        /// SelectedMarkaList and after a successful save.
        /// </summary>
        private Action updateData;
        /// <summary>
        /// Set only at the end of Initialize, so Data_PropertyChanged ignores changes raised before
        /// then, including those raised while the DataContext is first assigned.
        /// </summary>
        private bool isLoaded;

        /// <summary>
        /// Replaced in LoadData and AfterSave without a change notification, so bindings see a new
        /// instance only when the DataContext is reassigned.
        /// </summary>
        public Dogovor Dogovor { get; private set; }

        private List<Marka> markaList;

        public List<Marka> MarkaList
        {
            get { return markaList; }
            // The setter recomputes SelectedMarkaList, so LoadData must assign Dogovor before it
            // assigns this list.
            private set
            {
                markaList = value;
                UpdateSelectedMarkaList();
            }
        }

        /// <summary>
        /// Keeps the Marka entries whose id_marka is used by at least one VS row. Example: VS rows
        /// with marka A, A, B give the distinct ids [A, B]; with MarkaList [A, B, C],
        /// SelectedMarkaList becomes [A, B].
        /// </summary>
        private void UpdateSelectedMarkaList()
        {
            // A null Dogovor yields null ids, and then SelectedMarkaList is set to null rather
            // than to an empty list.
            List<string> selectedMarkaIds = Dogovor?.VS.Select(s => s.id_marka).Distinct().ToList();
            SelectedMarkaList = MarkaList != null && selectedMarkaIds != null 
                ? MarkaList.Where(w => selectedMarkaIds.Contains(w.id_marka)).ToList()
                : null;
            // The callback runs on every recomputation, including the first one triggered by
            // LoadData.
            if (updateData != null) updateData();
            NotifyPropertyChanged("SelectedMarkaList");
        }

        public List<Marka> SelectedMarkaList { get; set; }
        public List<Podr> PodrList { get; private set; }
        public List<Vrem> VremList { get; private set; }

        private string errorMessage;

        /// <summary>
        /// Holds one message at a time, set by validation and by every catch block; it notifies
        /// only when the text actually changes.
        /// </summary>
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

        private int vsSelectedIndex = 0;

        /// <summary>
        /// Row selected in the VS list; AddVS sets it to the index passed with the command, and
        /// DeleteVS resets it to 0 when rows remain.
        /// </summary>
        public int VSSelectedIndex
        {
            get { return vsSelectedIndex; }
            set
            {
                if (vsSelectedIndex != value)
                {
                    vsSelectedIndex = value;
                    NotifyPropertyChanged("VSSelectedIndex");
                }
            }
        }

        private int vsCostSelectedIndex = 0;

        /// <summary>
        /// Same role for the cost list, driven by AddVSCost and DeleteVSCost.
        /// </summary>
        public int VSCostSelectedIndex
        {
            get { return vsCostSelectedIndex; }
            set
            {
                if (vsCostSelectedIndex != value)
                {
                    vsCostSelectedIndex = value;
                    NotifyPropertyChanged("VSCostSelectedIndex");
                }
            }
        }

        private ICommand saveCommand;

        /// <summary>
        /// Starts visible; only SetPreview collapses it, together with the IsEdited and IsReadOnly
        /// changes.
        /// </summary>
        private Visibility editorButtonsVisibility = Visibility.Visible;
        public Visibility EditorButtonsVisibility
        {
            get => editorButtonsVisibility;
            private set
            {
                if (editorButtonsVisibility != value)
                {
                    editorButtonsVisibility = value;
                    NotifyPropertyChanged("EditorButtonsVisibility");
                }
            }
        }

        private bool isReadOnly;
        public bool IsReadOnly
        {
            get => isReadOnly;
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
        /// Starts true, the opposite default of IsReadOnly; SetPreview flips both, and nothing in
        /// this class sets them back.
        /// </summary>
        private bool isEdited = true;

        public bool IsEdited
        {
            get => isEdited;
            private set
            {
                if (isEdited != value)
                {
                    isEdited = value;
                    NotifyPropertyChanged("IsEdited");
                }
            }
        }


        public ICommand SaveCommand
        {
            // Created on first read and reused afterwards, like the other commands below.
            get { return saveCommand ?? (saveCommand = new RelayCommand(() => Save())); }
        }

        private ICommand addVSCommand;
        public ICommand AddVSCommand
        {
            get
            {
                // The command parameter goes to AddVS, which parses it as the row index to select
                // after adding.
                if (addVSCommand == null)
                    addVSCommand = new RelayCommand<object>(AddVS);
                return addVSCommand;
            }
        }

        private ICommand deleteVSCommand;
        public ICommand DeleteVSCommand
        {
            get
            {
                if (deleteVSCommand == null)
                    deleteVSCommand = new RelayCommand<object>(DeleteVS);
                return deleteVSCommand;
            }
        }

        private ICommand addVSCostCommand;
        public ICommand AddVSCostCommand
        {
            get
            {
                if (addVSCostCommand == null)
                    addVSCostCommand = new RelayCommand<object>(AddVSCost);
                return addVSCostCommand;
            }
        }

        private ICommand deleteVSCostCommand;
        public ICommand DeleteVSCostCommand
        {
            get
            {
                if (deleteVSCostCommand == null)
                    deleteVSCostCommand = new RelayCommand<object>(DeleteVSCost);
                return deleteVSCostCommand;
            }
        }

        /// <summary>
        /// Rows removed in the UI that were not in the Added state. SaveAll marks them deleted and
        /// puts them back into the contract's collections so the save carries the deletion.
        /// </summary>
        private List<VS> deletedVSList = new List<VS>();
        private List<VSCostByType> deletedVSCostList = new List<VSCostByType>();

        public DogovorDictionaryCard()
        {
            InitializeComponent();
            WaitControl = ctrWait;
            // The constructor only wires the wait indicator and focus; data arrives later through
            // Initialize.
            Loaded += DogovorDictionaryCardLoaded;
        }

        private void DogovorDictionaryCardLoaded(object sender, RoutedEventArgs e)
        {
            ctrNum.Focus();
        }

        /// <summary>
        /// True only when data is a Dogovor whose id matches the contract already bound to this
        /// card. Null data, other types, or a card whose DataContext is not yet set give false; key
        /// is not used.
        /// </summary>
        public override bool IsSameData(string key, object data)
        {
            if (data == null) return false;
            Dogovor dogovor = data as Dogovor;
            if (dogovor == null) return false;
            DogovorDictionaryCard dataContext = DataContext as DogovorDictionaryCard;
            if (dataContext == null || dataContext.Dogovor == null) return false;
            if (dataContext.Dogovor.id == dogovor.id) return true;
            return false;
        }

        public override string GetPageTitle()
        {
            return title;
        }

        public override void Initialize(object data)
        {
            // Any other parameter shape returns at once, leaving the card without data and without
            // a title.
            Tuple<Dogovor, Action, CardEditMode> tupleParams = data as Tuple<Dogovor, Action, CardEditMode>;
            if (tupleParams == null) return;
            // With no contract and a mode other than Insert, title stays null.
            if (tupleParams.Item1 != null) title = GetShortTitle(tupleParams.Item1.cNum);
            else if (tupleParams.Item3 == CardEditMode.Insert) title = "Новый договор";
            updateData = tupleParams.Item2;
            // Loading comes before DataContext = this, because Dogovor and the lists raise no
            // notification when set and would otherwise be missed by the bindings.
            LoadData(tupleParams.Item1, tupleParams.Item3);
            DataContext = this;
            isLoaded = true;
        }

        protected override bool AsyncSave()
        {
            // The success flag of SaveAll is returned as is; a failure leaves its reason in
            // ErrorMessage.
            return SaveAll();
        }

        private string GetShortTitle(string dogovorNumber)
        {
            // Numbers longer than 10 characters after trimming show their first 7 characters of
            // the untrimmed string plus "...". Example: "12345/AB-678" (12 characters) gives
            // "Договор № 12345/A...", while a 10-character number is shown in full.
            return string.Format("Договор № {0}", dogovorNumber.Trim().Length > 10 ? dogovorNumber.Substring(0, 7) + "..." : dogovorNumber.Trim());
        }

        private void AddVS(object o)
        {
            try
            {
                // The parameter must be numeric text; anything else throws and ends in the generic
                // catch, which logs it.
                int curInd = int.Parse(o.ToString());
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка при добавлении объекта");
                }

                // A new row defaults to the first Marka (sorted by Marka1 in LoadData), active,
                // lVed false, linked to the contract id and stamped with the current time.
                VS newVs = context.New<VS>();
                Marka marka = MarkaList.FirstOrDefault();
                if (marka != null)
                {
                    newVs.id_marka = marka.id_marka;
                }
                newVs.lAct = true;
                newVs.lVed = false;

                newVs.id_Dogovor = Dogovor.id;
                newVs.DateModify = DateTime.Now;

                Dogovor.VS.Add(newVs);
                NotifyPropertyChanged("VSList");
                VSSelectedIndex = curInd;
                // Marks the page as having unsaved changes.
                IsDirty = true;
                // The new row's marka can add a type to SelectedMarkaList.
                UpdateSelectedMarkaList();
            }
            catch (UIException ex)
            {
                // обработанная в UI-часте ошибка - здесь просто выводим ее на экран
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                // а здесь - логгируем и выводим сообщение о том, что все хреново
                ErrorMessage = "Ошибка при добавлении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        private void DeleteVS(object o)
        {
            try
            {
                // The confirmation comes first, so declining exits before the context or the
                // selection is touched.
                if (ModalMessageBox.Show("Вы действительно хотите удалить выделенные записи?", "Подтверждение...", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    return;

                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка при удалении объекта");
                }
                // Expects the selected items as an IList of VS; a null or empty selection does
                // nothing.
                IList selectedVsList = o as IList;
                if (selectedVsList == null || selectedVsList.Count == 0) return;
                List<VS> selectedVsCostList = selectedVsList.Cast<VS>().ToList();
                // The loop walks a copy, so it is unaffected if the passed selection shrinks as
                // rows leave Dogovor.VS.
                for (int i = selectedVsCostList.Count - 1; i >= 0; i--)
                {
                    // Rows still in the Added state were never stored, so they are just dropped;
                    // only stored rows are remembered for deletion at save time.
                    if (selectedVsCostList[i].ChangeTracker.State != ObjectState.Added) deletedVSList.Add(selectedVsCostList[i]);
                    Dogovor.VS.Remove(selectedVsCostList[i]);
                }
                NotifyPropertyChanged("VSList");
                if (Dogovor.VS.Count > 0) VSSelectedIndex = 0;
                IsDirty = true;
                UpdateSelectedMarkaList();
            }
            catch (UIException ex)
            {
                // обработанная в UI-часте ошибка - здесь просто выводим ее на экран
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                // а здесь - логгируем и выводим сообщение о том, что все хреново
                ErrorMessage = "Ошибка при удалении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        private void AddVSCost(object o)
        {
            try
            {
                // Same index parsing and error path as AddVS.
                int curInd = int.Parse(o.ToString());
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка при добавлении объекта");
                }

                // New cost rows default to the first Marka and the first Vrem in their loaded
                // order and are linked by DogovorId.
                VSCostByType newVsCost = context.New<VSCostByType>();
                newVsCost.MarkaId = MarkaList.FirstOrDefault().id_marka;
                newVsCost.VremId = VremList.FirstOrDefault().Id_vrem;
                newVsCost.DogovorId = Dogovor.id;

                Dogovor.VSCostByType.Add(newVsCost);
                NotifyPropertyChanged("VSCostList");
                VSCostSelectedIndex = curInd;
                IsDirty = true;
                // Recomputed as in the other commands, although it reads only the VS rows.
                UpdateSelectedMarkaList();
            }
            catch (UIException ex)
            {
                // обработанная в UI-часте ошибка - здесь просто выводим ее на экран
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                // а здесь - логгируем и выводим сообщение о том, что все хреново
                ErrorMessage = "Ошибка при добавлении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        private void DeleteVSCost(object o)
        {
            try
            {
                if (ModalMessageBox.Show("Вы действительно хотите удалить выделенные записи?", "Подтверждение...", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    return;

                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка при удалении объекта");
                }
                IList selectedVsCostList = o as IList;
                if (selectedVsCostList == null || selectedVsCostList.Count == 0) return;
                // Same copy-and-walk pattern as DeleteVS, remembering only stored rows in
                // deletedVSCostList.
                List<VSCostByType> vsCostList = selectedVsCostList.Cast<VSCostByType>().ToList();
                for (int i = vsCostList.Count - 1; i >= 0; i--)
                {
                    if (vsCostList[i].ChangeTracker.State != ObjectState.Added) deletedVSCostList.Add(vsCostList[i]);
                    Dogovor.VSCostByType.Remove(vsCostList[i]);
                }
                NotifyPropertyChanged("VSCostList");
                if (Dogovor.VSCostByType.Count > 0) VSCostSelectedIndex = 0;
                IsDirty = true;
                UpdateSelectedMarkaList();
            }
            catch (UIException ex)
            {
                // обработанная в UI-часте ошибка - здесь просто выводим ее на экран
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                // а здесь - логгируем и выводим сообщение о том, что все хреново
                ErrorMessage = "Ошибка при удалении объекта. Подробности для программиста в логе.";
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// In View and Update mode the contract is read again with its aircraft and cost rows. Any
        /// other mode creates a new active contract. Only active types and active contractors are
        /// offered. Work types are sorted with StringAsNumComparer.
        /// </summary>
        private void LoadData(Dogovor dogovor, CardEditMode mode)
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Ошибка получения объекта");
                }

                // Preview and Update read the stored contract with both child collections; if the
                // record is gone, FirstOrDefault leaves Dogovor null.
                if (mode == CardEditMode.Preview || mode == CardEditMode.Update)
                {
                    if (dogovor == null) throw new UIException("Передан нулевой объект");
                    Dogovor = context.GetList<Dogovor>(
                        x => x.Include("VS")
                            .Include("VSCostByType")
                            .Where(q => q.id == dogovor.id)).FirstOrDefault();
                }
                else
                {
                    Dogovor = context.New<Dogovor>();
                    Dogovor.DateModify = DateTime.Now;
                    Dogovor.lAct = true;
                }
                // Assigning MarkaList triggers UpdateSelectedMarkaList, which reads the Dogovor
                // set just above.
                MarkaList = context.GetList<Marka>(m => m.Where(mm => mm.act == 1).OrderBy(q => q.Marka1)).ToList();
                PodrList = context.GetList<Podr>(m => m.Where(t => t.lAct != null && t.lAct.Value == true).OrderBy(q => q.cName)).ToList();
                // Unlike the two lists above, this sort runs in memory after GetList returns.
                VremList = context.GetList<Vrem>(x => x).OrderBy(q => q.Id_vrem, new StringAsNumComparer()).ToList();

                // Runs last, so a lock can apply to a fully loaded card.
                SetPreview();
            }
            catch (UIException ex)
            {
                // обработанная в UI-часте ошибка - здесь просто выводим ее на экран
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                // а здесь - логгируем и выводим сообщение о том, что все хреново
                ErrorMessage = "Ошибка при отображении объекта. Подробности для программиста в логе.";
                // Errors do not stop Initialize; it still binds the page and sets isLoaded.
                RC.Get<ILog>().Error(ex, true);
            }
        }

        private void SetPreview()
        {
            try
            {
                IPriravoAssociation association = RC.GetUnsafe<IPriravoAssociation>();

                // && binds tighter than ||, so the card locks when (BranchType is not Mobile and
                // IsMobile is true) or when IsAoVisibility() returns true.
                if ((association.BranchType != PriravoBranchType.Mobile && association.IsMobile ||
                     NaletDictionaryListViewModel.IsAoVisibility()))
                {
                    EditorButtonsVisibility = Visibility.Collapsed;
                    IsEdited = false;
                    IsReadOnly = true;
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

        /// <summary>
        /// Compares key fields with the stored copy: number and date on the contract, MarkaId and
        /// VremId on cost rows matched by VSCostByTypeId, and id_marka and cNum on VS rows matched
        /// by id. New rows have no stored match and are skipped; if no stored contract is found, no
        /// prompt appears and the method returns true.
        /// </summary>
        private bool CheckSaveWarnings(IClientContext context)
        {
            // Maps a section caption to the names of its changed fields; each name is added once
            // per section.
            Dictionary<string, List<string>> dateList = new Dictionary<string, List<string>>();
            
            Dogovor entity = context.GetList<Dogovor>(q => q.Include("VSCostByType").Include("VS").Where(x => x.id == Dogovor.id)).FirstOrDefault();
            if (entity != null)
            {
                List<string> dogovorChanges = new List<string>();
                if (entity.cNum != Dogovor.cNum) dogovorChanges.Add("Номер договора");
                if (entity.dDate != Dogovor.dDate) dogovorChanges.Add("Дата договора");

                if (dogovorChanges.Count > 0) dateList.Add("Договор", dogovorChanges);

                if (entity.VSCostByType != null && Dogovor.VSCostByType != null)
                {
                    List<string> vsCostByTypeChanges = new List<string>();
                    foreach (VSCostByType vsCost in Dogovor.VSCostByType)
                    {
                        VSCostByType oldVsCost = entity.VSCostByType.FirstOrDefault(x => x.VSCostByTypeId == vsCost.VSCostByTypeId);
                        if (oldVsCost != null)
                        {
                            if (vsCost.MarkaId != oldVsCost.MarkaId && !vsCostByTypeChanges.Contains("Тип ВС")) vsCostByTypeChanges.Add("Тип ВС");
                            if (vsCost.VremId != oldVsCost.VremId && !vsCostByTypeChanges.Contains("Вид работ")) vsCostByTypeChanges.Add("Вид работ");
                        }
                    }

                    if (vsCostByTypeChanges.Count > 0) dateList.Add("Стоимость 1 часа по виду работ", vsCostByTypeChanges);
                }

                if (entity.VS != null && Dogovor.VS != null)
                {
                    List<string> vsChanges = new List<string>();
                    foreach (VS vs in Dogovor.VS)
                    {
                        VS oldVs = entity.VS.FirstOrDefault(x => x.id == vs.id);
                        if (oldVs != null)
                        {
                            if (vs.id_marka != oldVs.id_marka && !vsChanges.Contains("Тип ВС")) vsChanges.Add("Тип ВС");
                            if (vs.cNum != oldVs.cNum && !vsChanges.Contains("Борт. номер")) vsChanges.Add("Борт. номер");
                        }
                    }

                    if (vsChanges.Count > 0) dateList.Add("Воздушное судно", vsChanges);
                }
            }

            string message = "";
            if (dateList.Count > 0)
            {
                foreach (KeyValuePair<string, List<string>> groupChange in dateList)
                {
                    message += "Изменение ключевых полей (";
                    foreach (string p in groupChange.Value)
                        message += p + ", ";
                    // Drops the trailing ", " before closing the bracket. Example: number and date
                    // changed give "Изменение ключевых полей (Номер договора, Дата договора)
                    // объекта "Договор" ...", one sentence per section, then " Продолжить?".
                    message = message.Substring(0, message.Length - 2) + ") объекта \"" + groupChange.Key + "\" может привести к сбою при синхронизации. ";
                }
                message += " Продолжить?";

                // Any answer other than Yes cancels the save; SaveAll then returns false.
                if (ModalMessageBox.Show(message, "Внимание!", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) !=
                    MessageBoxResult.Yes)
                    return false;
            }

            return true;
        }

        private bool ValidateSave(IClientContext context)
        {
            // Cleared first; each check stops at the first failure and leaves exactly one message.
            ErrorMessage = "";

            if (String.IsNullOrWhiteSpace(Dogovor.cNum))
            {
                ErrorMessage = "Раздел \"Договор\":  Не указан номер договора";
                return false;
            }

            if (Dogovor.id_podr == null)
            {
                ErrorMessage = "Раздел \"Договор\": Не указан подрядчик";
                return false;
            }

            // Only a new contract is checked for duplicates: same number, same calendar day (day,
            // month and year compared separately, so the time is ignored) and same contractor.
            if (Dogovor.ChangeTracker.State == ObjectState.Added)
            {
                Dogovor dogovor = context.GetList<Dogovor>(q => q.Where(x => x.cNum == Dogovor.cNum && x.dDate.Day == Dogovor.dDate.Day && 
                                                                        x.dDate.Month == Dogovor.dDate.Month && x.dDate.Year == Dogovor.dDate.Year
                                                                        && x.id_podr == Dogovor.id_podr)).FirstOrDefault();
                if (dogovor != null)
                {
                    Podr podr = PodrList.FirstOrDefault(q => q.id == dogovor.id_podr);
                    ErrorMessage = string.Format("Договор c полями: \"Номер договора\" = \"{0}\", \"Дата договора\" = \"{1}\" и \"Подрядчик\" = \"{2}\" уже существует.", Dogovor.cNum, Dogovor.dDate.ToString("dd.MM.yyyy"), podr.cName.Trim());
                    return false;
                }
            }

            #region Раздел ВС
            // Blank board numbers are rejected before the grouping below, which calls cNum.Trim()
            // on every row.
            foreach (var vs in Dogovor.VS)
            {
                if (String.IsNullOrWhiteSpace(vs.cNum))
                {
                    ErrorMessage = "Раздел \"Воздушные суда\": Не указан бортовой номер";
                    return false;
                }
            }
            IEnumerable<VS> vsEnumerable;
            // Rows are grouped by trimmed board number; only numbers used more than once go on to
            // a check by type.
            foreach (var item in Dogovor.VS.GroupBy(q => q.cNum.Trim(), s => s, (q, s) =>
                new
                {
                    Key = q,
                    Count = s.Count()
                })
                .Where(x => x.Count > 1))
            {
                vsEnumerable = Dogovor.VS.Where(x => x.cNum.Trim() == item.Key).Select(s => s);
                if (vsEnumerable.Count() > 0)
                {
                    var count = vsEnumerable
                    .GroupBy(q => q.id_marka, s => s, (q, s) =>
                    new
                    {
                        Key = q,
                        Count = s.Count()
                    }).ToList();
                    // Keeps the rows whose type repeats within that board number. Example: ("X1 ",
                    // A), ("X1", A), ("X1", B) give the key "X1" with count 3 and type counts A:2,
                    // B:1, so the two A rows are reported. The same board number with different
                    // types passes.
                    var res = vsEnumerable.Where(x =>
                        count.Where(c => c.Key == x.id_marka).First().Count > 1);
                    if (res.Count() > 0)
                    {
                        Marka marka = MarkaList.FirstOrDefault(x => x.id_marka == res.First().id_marka);
                        ErrorMessage = string.Format("Раздел \"Воздушные суда\": Повторяющиеся значения в полях: \"Борт. номер\" = \"{0}\" и \"Тип ВС\" = \"{1}\".", res.First().cNum.Trim(), marka.Marka1);
                        return false;
                    }
                }
            }

            // Runs after the duplicate check, so duplicate rows with an empty type get the
            // duplicate message first.
            if (Dogovor.VS.Any(v => String.IsNullOrEmpty(v.id_marka)))
            {
                ErrorMessage = String.Format($"Раздел \"Воздушные суда\": Поле: \"Тип ВС\" не может быть пустым ");
                return false;
            }
            #endregion

            #region Стоимость 1 часа по видам работ
            // Same two-level pattern for cost rows: grouped by MarkaId, then by VremId; a type
            // with the same work type twice fails.
            foreach (var item in Dogovor.VSCostByType
                .GroupBy(q => q.MarkaId, s => s, (q, s) =>
                new
                {
                    Key = q,
                    Count = s.Count()
                })
                .Where(x => x.Count > 1).ToList())
            {
                List<VSCostByType> vsCostByTypeList = Dogovor.VSCostByType.Where(x => x.MarkaId == item.Key).Select(s => s).ToList();
                if (vsCostByTypeList.Count() > 0)
                {
                    var count = vsCostByTypeList
                    .GroupBy(q => q.VremId, s => s, (q, s) =>
                        new
                        {
                            Key = q,
                            Count = s.Count()
                        })
                        .ToList();

                    List<VSCostByType> res = vsCostByTypeList.Where(x =>
                        count.Where(c => c.Key == x.VremId).First().Count > 1).Select(s => s).ToList();
                    if (res.Count() > 0)
                    {
                        Marka marka = MarkaList.FirstOrDefault(x => x.id_marka == res.First().MarkaId);
                        Vrem vrem = VremList.FirstOrDefault(x => x.Id_vrem == res.First().VremId);
                        ErrorMessage = String.Format("Раздел \"Стоимость 1 часа по видам работ\": Повторяющиеся значения в полях: \"Тип ВС\" = \"{0}\" и \"Вид работ\" = \"{1}\". ", marka.Marka1, vrem.vrem1);
                        return false;
                    }
                }
            }

            if (Dogovor.VSCostByType.Any(v => String.IsNullOrEmpty(v.MarkaId)))
            {
                ErrorMessage = String.Format($"Раздел \"Стоимость 1 часа по видам работ\": Поле: \"Тип ВС\" не может быть пустым ");
                return false;
            }

            if (Dogovor.VSCostByType.Any(v => String.IsNullOrEmpty(v.VremId)))
            {
                ErrorMessage = String.Format($"Раздел \"Стоимость 1 часа по видам работ\": Поле: \"Вид работ\" не может быть пустым ");
                return false;
            }

            if (Dogovor.VSCostByType.Any())
            {
                // Every type used in the cost section must appear among the VS rows. Example: cost
                // types {A, C} and VS types {A, B} leave C, so the save is refused.
                var typesInSv = Dogovor.VSCostByType.Select(a => a.MarkaId).Distinct();
                var vsTypes = Dogovor.VS.Select(a => a.id_marka).Distinct();
                if (typesInSv.Except(vsTypes).Any())
                {
                    ErrorMessage = "Раздел \"Стоимость 1 часа по видам работ\" содержит типы ВС отличные от указанных в разделе \"Воздушные суда\"";
                    return false;
                }
            }

            if (Dogovor.VSCostByType.Any())
            {
                // Totals are taken over all rows of each section. Example: cost rows 5 and 7 give
                // 12; a VS total of 10 fails, while a VS total of 0 skips the comparison.
                var sum = Dogovor.VSCostByType.Sum(x => x.FlightTime);
                if (sum != null)
                {
                    int vssum = sum.Value;
                    var s = Dogovor.VS.Sum(x => x.FlightTime);
                    if (s != null)
                    {
                        var vsu = s.Value;
                        if (vsu != 0 && vsu < vssum)
                        {
                            ErrorMessage = "Время налёта по ВС меньше, чем сумма налёта по данному типу ВС в разделе \"Стоимость 1 часа по видам работ\"";
                            return false;
                        }
                    }
                }
            }
            #endregion

            return true;
        }

        private bool SaveAll()
        {
            try
            {
                if (DateTime.Now.Day != 888) ErrorMessage = "Ошибка при сохранении. Подробности для программиста в логе";
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Невозможно сохранить объект");
                }

                // Validation runs before the prompt, so the user is asked about key fields only
                // for data that would otherwise be saved.
                if (!ValidateSave(context)) return false;
                if (!CheckSaveWarnings(context)) return false;

                // The collections are changed on the dispatcher thread, because they are bound to
                // the page.
                Dispatcher.Invoke(() =>
                {
                    if (deletedVSList.Count > 0)
                    {
                        // Each stored row removed in the UI goes back into its collection marked
                        // deleted, so saving the contract also removes it from the store.
                        deletedVSList.ForEach(x =>
                        {
                            x.MarkAsDeleted();
                            Dogovor.VS.Add(x);
                        });
                    }
                    if (deletedVSCostList.Count > 0)
                    {
                        foreach (VSCostByType deletedVSCost in deletedVSCostList)
                        {
                            deletedVSCost.MarkAsDeleted();
                        }
                        deletedVSCostList.ForEach(x =>
                        {
                            x.MarkAsDeleted();
                            Dogovor.VSCostByType.Add(x);
                        });
                    }
                    // Emptied once the rows are back in the collections, so a retry after a
                    // failed save does not add them a second time.
                    deletedVSList.Clear();
                    deletedVSCostList.Clear();
                });

                // A contract left Unchanged is set to Modified when child rows changed. The
                // cost-row check sits inside the VS lambda, so it is evaluated only when
                // Dogovor.VS has rows.
                if (Dogovor.ChangeTracker.State == ObjectState.Unchanged &&
                    (Dogovor.VS.Any(x => x.ChangeTracker.State != ObjectState.Unchanged ||
                     Dogovor.VSCostByType.Any(z => z.ChangeTracker.State != ObjectState.Unchanged))))
                {
                    Dogovor.ChangeTracker.State = ObjectState.Modified;
                }

                // Begins the save, blocks until its wait handle is signalled, then completes it
                // with SaveObjectEnd.
                IAsyncResult ar = context.SaveObjectBegin(Dogovor, null, null);
                ar.AsyncWaitHandle.WaitOne();
                context.SaveObjectEnd(ar);

                // AfterSave runs only after a completed save and reloads the written state.
                AfterSave(context);
                return true;
            }
            catch (UIException ex)
            {
                // обработанная в UI-часте ошибка - здесь просто выводим ее на экран
                ErrorMessage = ex.UIMessage;
            }
            catch (Exception ex)
            {
                // а здесь - логгируем и выводим сообщение о том, что все хреново
                ErrorMessage = "Ошибка при сохранении. Подробности для программиста в логе";
                RC.Get<ILog>().Error(ex, true);
            }
            // Reached only through the catch blocks, which have already set ErrorMessage.
            return false;
        }

        private void AfterSave(IClientContext context)
        {
            try
            {
                deletedVSCostList.Clear();
                deletedVSList.Clear();
                // The contract is read back from the store, so the card shows what was written,
                // with its states reset.
                Dogovor = context.GetList<Dogovor>(x => x.Include("VS")
                    .Include("VSCostByType")
                    .Where(q => q.id == Dogovor.id)).FirstOrDefault();
                Dispatcher.Invoke(() =>
                {
                    // Setting null and then this again makes every binding re-read Dogovor and the
                    // lists, which raise no notification themselves.
                    DataContext = null;
                    DataContext = this;
                    title = GetShortTitle(Dogovor.cNum);
                    // The page caption is refreshed, because the contract number may have changed.
                    RC.Get<IUIPageManager>().SetCaption(title, null, Dogovor);
                });

                ErrorMessage = "";
                // Cleared only after rebinding, because changes raised while rebinding can set
                // IsDirty through Data_PropertyChanged.
                IsDirty = false;
                if (updateData != null) updateData();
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
        /// Any property change on the contract or on one of its subscribed rows marks the page
        /// dirty once loading has finished.
        /// </summary>
        private void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!isLoaded)
                return;
            IsDirty = true;
        }

        /// <summary>
        /// Moves the PropertyChanged subscriptions from the old card's contract and rows to the new
        /// one, but only when the context is a DogovorDictionaryCard with a contract. Rows added
        /// later by the commands are not subscribed here; the commands set IsDirty themselves.
        /// </summary>
        private void root_DataContextChanged_1(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is System.ComponentModel.INotifyPropertyChanged oldValue)
            {
                if (oldValue is DogovorDictionaryCard doc && doc.Dogovor != null)
                {
                    ((System.ComponentModel.INotifyPropertyChanged)doc.Dogovor).PropertyChanged -= Data_PropertyChanged;

                    foreach (var elem in doc.Dogovor.VS.Cast<System.ComponentModel.INotifyPropertyChanged>())
                    {
                        elem.PropertyChanged -= Data_PropertyChanged;
                    }
                    foreach (var elem in doc.Dogovor.VSCostByType.Cast<System.ComponentModel.INotifyPropertyChanged>())
                    {
                        elem.PropertyChanged -= Data_PropertyChanged;
                    }
                }
            }
            if (e.NewValue is System.ComponentModel.INotifyPropertyChanged newValue)
            {
                if (newValue is DogovorDictionaryCard doc && doc.Dogovor != null)
                {
                    ((System.ComponentModel.INotifyPropertyChanged)doc.Dogovor).PropertyChanged += Data_PropertyChanged;

                    foreach (var elem in doc.Dogovor.VS.Cast<System.ComponentModel.INotifyPropertyChanged>())
                    {
                        elem.PropertyChanged += Data_PropertyChanged;
                    }
                    foreach (var elem in doc.Dogovor.VSCostByType.Cast<System.ComponentModel.INotifyPropertyChanged>())
                    {
                        elem.PropertyChanged += Data_PropertyChanged;
                    }
                }
            }
        }

        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // A VS row's type edit can change which types are in use, so the selected list is
            // recomputed.
            UpdateSelectedMarkaList();
        }
    }
}
