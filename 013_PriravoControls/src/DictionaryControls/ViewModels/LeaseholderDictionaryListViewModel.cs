/*
 * View model for a grid of Leaseholder records from the YasenOldEntities context, with a year
 * filter, add and edit through a card page, and deletion. The constructor runs Subscribe, which
 * reads the association that sets the branch-dependent editor buttons and the district and
 * territory codes. It then starts LoadData on a background task; LoadData issues an asynchronous
 * query whose callback wraps the entities in decorators, rebuilds the year list and reapplies the
 * selected year, which rebuilds leaseholderFilteredList. Lease types are fetched lazily on the
 * first expansion after each load, guarded by isGetAllDetails. Card saves come back through
 * UpdateRecord, and deletions are saved synchronously before the rows leave the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Torsalin.UI.MVVM;
using Torsalin.ReferenceCollector;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;
using Priravo.Common.Interfaces;
using Data.Galretia.Model.Old;
using Priravo.Common.Model;
using Torsalin.GenUI.Interfaces;
using System.Data.Objects;
using Torsalin.Common.Querying;
using System.Threading.Tasks;
using Priravo.Controls.Model;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    /// Модель представления справочника арендаторов
    /// </summary>
    public class LeaseholderDictionaryListViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        #region Свойства

        /// <summary>
        /// Коллекция загруженных арендаторов
        /// </summary>
        private List<LeaseholderDecorator> leaseholderList;
        /// <summary>
        /// Коллекция с фильтром по годам арендаторов
        /// </summary>
        private List<LeaseholderDecorator> leaseholderFilteredList;

        /// <summary>
        /// Filter choices: "Все" first, then each distinct Year of leaseholderList in descending
        /// order; UpdateYearDictionary replaces the whole list each time.
        /// </summary>
        public List<string> YearDictionary { get; private set; }

        /// <summary>
        /// Stays null until SetSelectedYear makes its first pick after a load; SetSelectedYear uses
        /// that null to choose a default.
        /// </summary>
        private string selectedYear;
        public string SelectedYear
        {
            get { return selectedYear; }
            // A null value is ignored, so the current filter survives a binding that clears the
            // value.
            set 
            {
                if (value == null)
                    return;
                selectedYear = value;
                if (selectedYear != "Все")
                {
                    // Any value other than "Все" must parse as short, as the entries from
                    // UpdateYearDictionary do; with "2020" only decorators whose Year is 2020 are
                    // kept.
                    leaseholderFilteredList = (from i in leaseholderList where i.Year == short.Parse(selectedYear) select i).ToList();
                }
                else
                {
                    // With "Все" both fields refer to one list, so a removal from LeaseholderList
                    // also shows in the filtered list.
                    leaseholderFilteredList = leaseholderList;
                }

                // Selects the first row, or nothing when the filter matches no row.
                SelectedItems = leaseholderFilteredList.Take(1).ToList();
                // Only the filtered list is announced here; the SelectedYear notification is
                // raised by SetSelectedYear on its first pick.
                RaisePropertyChanged("LeaseholderFilteredList");
            }
        }
        /// <summary>
        /// Список загруженных арендаторов
        /// </summary>
        public List<LeaseholderDecorator> LeaseholderList { get { return leaseholderList; } }
        /// <summary>
        /// Список с установленным фильтром арендаторов
        /// </summary>
        public List<LeaseholderDecorator> LeaseholderFilteredList { get { return leaseholderFilteredList; } }
        /// <summary>
        /// Ассоциация Авиапредприятия
        /// </summary>
        private IPriravoAssociation priravoAssoc;
        /// <summary>
        /// Код округа
        /// </summary>
        private string okrugCode;
        /// <summary>
        /// Код территории
        /// </summary>
        private string territoryCode;
        
        /// <summary>
        /// Флаг получения всех детальных записей
        /// </summary>
        private bool isGetAllDetails;

        /// <summary>
        /// Состояние "раскрытости" таблицы
        /// </summary>
        private bool isExpanded;
        /// <summary>
        /// Состояние "раскрытости" таблицы
        /// </summary>
        public bool IsExpanded
        {
            get { return isExpanded; }
            // ExpandingItems sets this to false before loading details and GetDetailData sets it
            // back to true; the equality check keeps repeated sets from raising notifications.
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    RaisePropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// Команда обновления детальных данных
        /// </summary>
        private ICommand expandingItemsCommand;
        /// <summary>
        /// Команда обновления детальных данных
        /// </summary>
        public ICommand ExpandingItemsCommand
        {
            get
            {
                // Created once on first access and reused afterwards.
                if (expandingItemsCommand == null)
                {
                    expandingItemsCommand = new RelayCommand(ExpandingItems);
                }
                return expandingItemsCommand;
            }
        }

        /// <summary>
        /// Отображать ли колонку с управлением?
        /// </summary>
        public bool SubjectColumnVisible
        {
            get 
            { 
                // True for every branch type except the two Filial ones.
                return priravoAssoc.BranchType != PriravoBranchType.FilialHelicopters && priravoAssoc.BranchType != PriravoBranchType.FilialAirplanes; 
            }
        }
        /// <summary>
        /// Список идентификаторов
        /// </summary>
        private List<Guid> leaseholderIdList;
        /// <summary>
        /// Отображение кнопок в спрочнике
        /// </summary>
        private Visibility editorButtonsVisibility = Visibility.Collapsed;
        #region Свойства
        /// <summary>
        /// Отображение кнопок в спрочнике
        /// </summary>
        public Visibility EditorButtonsVisibility
        {
            get
            {
                return editorButtonsVisibility;
            }
            // Subscribe writes the backing field directly, before anything is bound, so no
            // notification is raised from there.
            private set
            {
                if (editorButtonsVisibility != value)
                {
                    editorButtonsVisibility = value;
                    RaisePropertyChanged("EditorButtonsVisibility");
                }
            }
        }
        #endregion Свойства

        /// <summary>
        /// Текст на кнопке редактирования
        /// </summary>
        private string editorText = "Просмотр";
        #region Свойства
        /// <summary>
        /// Текст на кнопке редактирования
        /// </summary>
        public string EditorText
        {
            get
            {
                return editorText;
            }
            // Changed only by Subscribe, through the field; the default text stays for branches
            // that may not edit.
            private set
            {
                if (editorText != value)
                {
                    editorText = value;
                    RaisePropertyChanged("EditorText");
                }
            }
        }
        #endregion Свойства

        /// <summary>
        /// Подсказка на кнопке редактирования
        /// </summary>
        private string editorToolTip = "Просмотр арендатора";
        #region Свойства
        /// <summary>
        /// Подсказка на кнопке редактирования
        /// </summary>
        public string EditorToolTip
        {
            get
            {
                return editorToolTip;
            }
            // Set together with EditorText by Subscribe for the centre and PlantWings branches.
            private set
            {
                if (editorToolTip != value)
                {
                    editorToolTip = value;
                    RaisePropertyChanged("EditorToolTip");
                }
            }
        }
        #endregion Свойства

        #endregion Свойства

        #region Конструкторы
        /// <summary>
        /// Конструктор модели представления справочника арендаторов
        /// </summary>
        public LeaseholderDictionaryListViewModel()
            : base()
        {
            // In the designer no service lookup or data load takes place.
            if (IsInDesignMode) return;

            Subscribe();
            // Subscribe must run first, because LoadData reads priravoAssoc and the district and
            // territory codes. If Subscribe fails, priravoAssoc stays null and LoadData reaches
            // its generic error handler.
            UpdateData();
        }
        #endregion Конструкторы

        #region Методы

        /// <summary>
        /// Обновление данных
        /// </summary>
        protected override void RefreshInternal()
        {
            // LoadData runs on the calling thread here, but the query itself is asynchronous;
            // LoadDataCallback hides the wait indicator in its finally block.
            WaitContainerVisibility = Visibility.Visible;
            LoadData();
        }

        /// <summary>
        /// Удаление записей
        /// </summary>
        protected override void DeleteInternal()
        {
            try
            {
                // An empty selection does nothing and shows no message.
                if(SelectedItems == null || SelectedItems.Count == 0)
                    return;

                IClientContext context = RC.GetContext<YasenOldEntities>();
                if(context == null)
                {
                    throw new UIException("Не удалось получить ClientContext");
                }
                // Collects the selected decorators so that they can be taken out of the lists
                // after a successful save.
                List<LeaseholderDecorator> lsList = new List<LeaseholderDecorator>();
                foreach (LeaseholderDecorator item in SelectedItems.Cast<LeaseholderDecorator>())
                {
                    // Dispatcher.Invoke blocks until the action finishes on the UI thread, so
                    // lsList and the marks are complete before the save below.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        lsList.Add(item);
                        item.Leaseholder.MarkAsDeleted();
                        // A non-empty collection means the detail rows are already loaded; each is
                        // detached from both Leshoz references and marked deleted.
                        if (item.Leaseholder.LeaseholderLeshoz.Count > 0)
                        {
                            foreach (LeaseholderLeshoz leaseholderLeshoz in item.Leaseholder.LeaseholderLeshoz)
                            {
                                leaseholderLeshoz.Leshoz = null;
                                leaseholderLeshoz.Leshoz1 = null;
                                leaseholderLeshoz.MarkAsDeleted();
                            }
                        }
                        else
                        {
                            //если grid был не раскрыт у пользователя, то пока не подгружаем детальный уровень
                            //загружаем все ограничение аренды, если приятель нажмет на кнопку удаления
                            foreach (LeaseholderLeshoz leaseholderLeshoz in context.GetList<LeaseholderLeshoz>(q => q.Where(w => w.LeaseholderId == item.LeaseholderId)))
                            {
                                // Rows fetched by LeaseholderId are marked deleted and added to
                                // the collection so they are reachable from the Leaseholder passed
                                // to SaveObjectBegin.
                                Dispatcher.Invoke(new Action(() =>
                                {
                                    leaseholderLeshoz.MarkAsDeleted();
                                    item.Leaseholder.LeaseholderLeshoz.Add(leaseholderLeshoz);
                                }));
                            }
                        }
                    }));
                }
                // Only the Leaseholder entities are passed to the save; the LeaseholderLeshoz rows
                // go with them through their collections.
                var lList = lsList.Select(s => s.Leaseholder).ToList();
                // Waiting on the handle makes the delete synchronous, so rows leave the lists only
                // after SaveObjectEnd returns; an exception raised by the save skips the removal
                // and reloads the list, dropping the entities that were marked deleted.
                try
                {
                    IAsyncResult saveResult = context.SaveObjectBegin(lList, null, null);
                    saveResult.AsyncWaitHandle.WaitOne();
                    context.SaveObjectEnd(saveResult);
                }
                catch
                {
                    RefreshInternal();
                    throw;
                }

                lsList.ForEach(x => 
                {
                    // With the "Все" filter both lists are one instance, so the second Remove
                    // finds nothing and returns false.
                    LeaseholderList.Remove(x);
                    LeaseholderFilteredList.Remove(x);
                });
                // A copy gives the notification below a new instance, so the grid takes it as a
                // changed source.
                leaseholderFilteredList = new List<LeaseholderDecorator>(leaseholderFilteredList);
                RaisePropertyChanged("LeaseholderFilteredList");
            }
            catch (UIException ex)
            {
                // A UIException carries its own user text; any other exception gets a generic
                // message and is written to the log.
                ModalMessageBox.Show(ex.UIMessage, "Ошибка при удалении.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Нераспознанная ошибка при удалении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }
        //=======================================================================================
        /// <summary>
        /// Добавление записи
        /// </summary>
        protected override void AddInternal()
        {
            try
            {
                LeaseholderDictionaryCard card = new LeaseholderDictionaryCard();
                
                // A null entity in Insert mode asks the card for a new record; UpdateRecord
                // receives the saved Leaseholder for both adding and editing.
                card.Initialize(new Tuple<Leaseholder, Action<Leaseholder>, Torsalin.GenUI.Enums.CardEditMode>(null, UpdateRecord, Torsalin.GenUI.Enums.CardEditMode.Insert));

                RC.Get<IUIPageManager>().Open(card, false);
            }
            catch (UIException ex)
            {
                ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }
        //=======================================================================================
        /// <summary>
        /// Редактирование записи
        /// </summary>
        protected override void EditInternal()
        {
            // Only the first selected row is edited, even when several are selected.
            LeaseholderDecorator leaseholder = SelectedItems.Cast<LeaseholderDecorator>().FirstOrDefault();
            if (leaseholder == null)
                return;
            // If the page manager returns a page already open for this entity, that page is
            // brought forward and no second card is opened.
            IUIPage page = RC.Get<IUIPageManager>().Find(null, leaseholder.Leaseholder);
            if(page != null)
            {
                page.Activate();
                return;
            }
            try
            {
                LeaseholderDictionaryCard card = new LeaseholderDictionaryCard();
               
                // Update mode passes the existing entity, and the result returns through the same
                // UpdateRecord callback as an insert.
                card.Initialize(new Tuple<Leaseholder, Action<Leaseholder>, Torsalin.GenUI.Enums.CardEditMode>(leaseholder.Leaseholder, UpdateRecord, Torsalin.GenUI.Enums.CardEditMode.Update));
                
                RC.Get<IUIPageManager>().Open(card, false);
            }
            catch (UIException ex)
            {
                ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Replaces the decorator with the same LeaseholderId, or appends one for a new record; an
        /// edited row therefore moves to the end of the list.
        /// </summary>
        private void UpdateRecord(Leaseholder leaseholder)
        {
            var el = LeaseholderList.FirstOrDefault(x => x.LeaseholderId == leaseholder.LeaseholderId);
            if(el != null)
                LeaseholderList.Remove(el);
            LeaseholderList.Add(new LeaseholderDecorator(leaseholder));
            // A new list instance, so with "Все" the filter below raises a changed grid source.
            leaseholderList = new List<LeaseholderDecorator>(leaseholderList);
            // The saved record may carry a year not yet in the filter list, so the choices are
            // rebuilt.
            UpdateYearDictionary();
            // Reapplies the current year filter to the new list instance, rebuilding
            // leaseholderFilteredList.
            SetSelectedYear();
        }

        private void Subscribe()
        {
            try
            {
                // Every later step depends on this association; when it is missing the message is
                // shown and the fields below keep their defaults.
                priravoAssoc = RC.Get<IPriravoAssociation>();
                if (priravoAssoc == null)
                {
                    throw new UIException("Не удалось получить \"PriravoAssociation\". Работа справочника невозможна.");
                }

                // The centre and PlantWings branches get the editor buttons and edit wording;
                // every other branch keeps the view-only defaults.
                if (priravoAssoc.IsCenter || priravoAssoc.BranchType == PriravoBranchType.PlantWings)
                {
                    editorButtonsVisibility = Visibility.Visible;
                    editorText = "Редактировать";
                    editorToolTip = "Редактировать арендатора";
                }

                // These codes drive the filters in LoadData: the district code for the Center
                // branch type, the territory code for the others.
                okrugCode = priravoAssoc.OkrugCode;
                territoryCode = priravoAssoc.SubjectCode;

            }
            catch (UIException ex)
            {
                ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        private void UpdateData()
        {
            try
            {
                WaitContainerVisibility = Visibility.Visible;
                // LoadData runs on a thread-pool task, so the constructor returns before the query
                // starts; this catch covers only starting the task, because LoadData handles its
                // own errors.
                Task.Factory.StartNew(LoadData);
            }
            catch (UIException ex)
            {
                ModalMessageBox.Show(ex.UIMessage, "Ошибка получения списка авиабаз.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении списка авиабаз. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Получить данные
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

                // Both branches trim the stored code and the association code before comparing, so
                // padding on either side does not block a match.
                if (priravoAssoc.BranchType == PriravoBranchType.Center)
                {
                    // The context is passed as the async state so that LoadDataCallback can finish
                    // the query with GetListEnd on the same context.
                    context.GetListBegin<Leaseholder>(q => q.Include("Ter").Include("Ter.Okrug").Include("LeaseholderLeshoz").Include("LeaseholderLeshoz.Leshoz").Include("LeaseholderLeshoz.Leshoz1").Include("LeaseholderLeshoz.Leshoz.Ter").Include("LeaseholderLeshoz.Leshoz1.Ter").Where(x => x.Ter.Okrug.cod.Trim() == okrugCode.Trim()), LoadDataCallback, context);
                }
                else
                {
                    // Other branches filter by the territory code itself and do not include
                    // Ter.Okrug.
                    context.GetListBegin<Leaseholder>(q => q.Include("Ter").Include("LeaseholderLeshoz").Include("LeaseholderLeshoz.Leshoz").Include("LeaseholderLeshoz.Leshoz1").Include("LeaseholderLeshoz.Leshoz.Ter").Include("LeaseholderLeshoz.Leshoz1.Ter").Where(x => x.Ter.ter1.Trim() == territoryCode.Trim()), LoadDataCallback, context);
                }
            }
            catch (UIException ex)
            {
                ModalMessageBox.Show(ex.UIMessage, "Ошибка получения списка авиабаз.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении списка авиабаз. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        private void UpdateYearDictionary()
        {
            // A new list instance, so the raised notification hands bindings a new source; years
            // 2019, 2021, 2021 give "Все", "2021", "2019".
            YearDictionary = new List<string>();
            YearDictionary.Add("Все");
            foreach (var year in (from x in leaseholderList select x.Year).Distinct().OrderByDescending(x => x))
            {
                YearDictionary.Add(year.ToString());
            }
            RaisePropertyChanged("YearDictionary");
        }

        private void SetSelectedYear()
        {
            // YearDictionary holds at least "Все" after UpdateYearDictionary, so on the first pick
            // the second entry, the newest year, is chosen when one exists, otherwise "Все".
            if (SelectedYear == null && YearDictionary.Count > 0)
            {
                if (YearDictionary.Count == 1)
                {
                    SelectedYear = YearDictionary.First();
                }
                else
                {
                    SelectedYear = YearDictionary[1];
                }
                // Raised here because the SelectedYear setter notifies only about the filtered
                // list.
                RaisePropertyChanged("SelectedYear");
            }
            else
            {
                // Assigning the current value reruns the setter, filtering the new
                // leaseholderList; a year no longer present in the data leaves an empty filtered
                // list.
                SelectedYear = SelectedYear;
            }
        }

        private void LoadDataCallback(IAsyncResult ar)
        {
            try
            {
                IClientContext context = ar.AsyncState as IClientContext;
                // Each loaded entity is wrapped in a new decorator, so references to decorators
                // from the previous load no longer belong to leaseholderList.
                leaseholderList = (from x in context.GetListEnd<Leaseholder>(ar).ToList() select new LeaseholderDecorator(x)).ToList();
                // Snapshot of the loaded ids, used by GetDetailData to query lease types for this
                // load only.
                leaseholderIdList = (from x in leaseholderList select x.LeaseholderId).ToList();
                
                // Reset for each new load, so the next expansion fetches lease types for the new
                // decorators.
                isGetAllDetails = false;
                UpdateYearDictionary();
                SetSelectedYear();
            }
            catch (UIException ex)
            {
                ModalMessageBox.Show(ex.UIMessage, "Ошибка получения списка авиабаз.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.Show("Ошибка при отображении списка авиабаз. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
            finally
            {
                // Runs on success and on error, so the wait indicator is hidden after every
                // completed query.
                WaitContainerVisibility = Visibility.Collapsed;
            }
        }

        private void ExpandingItems()
        {
            // The grid stays collapsed while the detail query runs; GetDetailData expands it again
            // when it ends.
            IsExpanded = false;
            WaitContainerVisibility = Visibility.Visible;
            Task.Factory.StartNew(GetDetailData);
        }

        /// <summary>
        /// Получить детальные записи
        /// </summary>
        private void GetDetailData()
        {
            try
            {
                
                // Lease types are queried once per load; later expansions skip straight to the
                // finally block.
                if (!isGetAllDetails)
                {
                    IClientContext context = RC.GetContext<YasenOldEntities>();
                    // One query for all loaded ids, with LeaseType included; the rows are then
                    // split per leaseholder in memory.
                    IList<LeaseholderLeaseType> leaseholderLeaseTypeList = context.GetList<LeaseholderLeaseType>(q => q.Include("LeaseType").Where(d => leaseholderIdList.Contains(d.LeaseholderId)));
                    // Walks the full loaded list, not the filtered one, so switching years needs
                    // no new query.
                    foreach (var leaseholder in LeaseholderList)
                    {
                        // Clearing first keeps rows from being added twice to a collection that
                        // already holds entries.
                        leaseholder.LeaseholderLeaseType.Clear();
                        leaseholderLeaseTypeList.Where(x => x.LeaseholderId == leaseholder.LeaseholderId).ToList().ForEach(x => leaseholder.LeaseholderLeaseType.Add(x));
                    }
                }
                
            }
            catch (UIException ex)
            {
                ModalMessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (TorsalinException ex)
            {
                ModalMessageBox.Show(ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.Show("Ошибка при отображении списка арендаторов. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Set in finally, so after a failed query the following expansions also skip
                // loading until LoadDataCallback resets the flag.
                isGetAllDetails = true;
                IsExpanded = true;
                WaitContainerVisibility = Visibility.Collapsed;
            }
        }

        #endregion Методы
    }
}
