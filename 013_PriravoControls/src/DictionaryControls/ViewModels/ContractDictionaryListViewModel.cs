/*
 * Maintains a list of contracts (Dogovor) with a year filter for a dictionary screen. The
 * contracts are loaded with their Podr on a background task, then the year list and the filtered
 * list are rebuilt from them. The VS and VSCostByType details for every loaded contract are
 * fetched in one pass only when the list is expanded, using the id list and the isGetAllDetails
 * flag that each reload resets. Add and edit open card pages, and delete saves the contracts' VS
 * rows before the contracts. Each of these passes UpdateData along or calls it, so the list
 * reloads after a change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.DictionaryControls.ViewModels.NaletDictionaries;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;

using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.MetaData.Configuration.Editor;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    /// Дикшионари договоров
    /// </summary>
    public class ContractDictionaryListViewModel : NaletDictionaryListViewModel
    {
        /// <summary>
        /// Default edit-mode texts. Subscribe swaps them for view-mode texts when editing is hidden
        /// for the current branch.
        /// </summary>
        private string editorText = "Редактировать";
        private string editorToolTip = "Редактировать лесничества";

        /// <summary>
        /// Список договоров
        /// </summary>
        private List<Dogovor> dogovorList;

        /// <summary>
        /// Список договоров
        /// </summary>
        public List<Dogovor> DogovorList
        {
            get { return dogovorList; }
        }

        /// <summary>
        /// Отфильтрованный список договоров
        /// </summary>
        private List<Dogovor> dogovorFilteredList;

        /// <summary>
        /// Отфильтрованный список договоров
        /// </summary>
        public List<Dogovor> DogovorFilteredList
        {
            get { return dogovorFilteredList; }
        }

        /// <summary>
        /// Backing field for IsExpanded. ExpandingItems clears it and GetDetailData sets it again
        /// once the detail load finishes.
        /// </summary>
        private bool isExpanded;

        /// <summary>
        /// признак развернутости списка
        /// </summary>
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    RaisePropertyChanged("IsExpanded");
                }
            }
        }

        private ICommand expandingItemsCommand;

        /// <summary>
        /// Команда разворачивания элементов
        /// </summary>
        public ICommand ExpandingItemsCommand
        {
            get
            {
                if (expandingItemsCommand == null)
                {
                    expandingItemsCommand = new RelayCommand(ExpandingItems);
                }
                return expandingItemsCommand;
            }
        }

        /// <summary>
        /// Lazily created command that opens the generic "Dogovor" editor rather than the
        /// DogovorDictionaryCard page used by EditInternal.
        /// </summary>
        private ICommand editCommand2;

        public ICommand EditCommand2
        {
            get
            {
                if (editCommand2 == null)
                {
                    editCommand2 = new RelayCommand(Edit2);
                }
                return editCommand2;
            }
        }

        private void Edit2()
        {
            // Only the first selected contract is edited. With nothing selected, the method
            // returns without opening anything.
            var selectedItem = SelectedItems.Cast<Dogovor>().FirstOrDefault();

            if (selectedItem == null)
            {
                return;
            }

            // The editor gets UpdateData under the "updateData" key, so it can trigger a reload of
            // this list after saving.
            var parameters = new Dictionary<string, object> { { "updateData", new Action(UpdateData) } };
            RC.GetUnsafe<IEditorManager>().OpenEditor("Dogovor", EditorKind.EDITOR, selectedItem.id, CardEditMode.Update, parameters, null, true, null);
        }

        /// <summary>
        /// Признак загрузки детальных данных договоров
        /// </summary>
        private bool isGetAllDetails;

        /// <summary>
        /// Список ID договоров
        /// </summary>
        private List<string> dogovorIdList;

        public ContractDictionaryListViewModel()
        {
            // In the designer no services are resolved and no data is loaded.
            if (IsInDesignMode)
            {
                return;
            }

            // Runs before the first load, so the editor visibility and texts are already decided
            // when the list appears.
            Subscribe();

            UpdateData();
        }

        /// <summary>
        /// Подписка событий
        /// </summary>
        private void Subscribe()
        {
            try
            {
                IPriravoAssociation association = RC.GetUnsafe<IPriravoAssociation>();
                // Editing is hidden for a mobile association whose branch type is not
                // AriendaOtdelenija, or whenever IsAoVisibility returns true.
                if ((association.BranchType != PriravoBranchType.AriendaOtdelenija && association.IsMobile) || IsAoVisibility())
                {
                    // The backing fields are written directly, so no property-changed events are
                    // raised here.
                    editorButtonsVisibility = Visibility.Collapsed;
                    editorText = "Просмотр";
                    editorToolTip = "Просмотр лесничества";
                }
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.MessageBox.Show(uiEx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Видимость кнопок редактирования
        /// </summary>
        private Visibility editorButtonsVisibility = Visibility.Visible;

        /// <summary>
        /// Видимость кнопок редактирования
        /// </summary>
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


        /// <summary>
        /// Удаление записей в списке
        /// </summary>
        protected override void DeleteInternal()
        {
            try
            {
                if (SelectedItems == null || SelectedItems.Count == 0)
                {
                    return;
                }

                // The context is requested again for each save below, while SaveObjectEnd is
                // always called on this instance.
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Не удалось получить ClientContext");
                }

                List<VS> vsDelList = new List<VS>();
                List<Dogovor> dogDelList = new List<Dogovor>();

                // The selected items and their VS collections are read and marked on the
                // dispatcher thread. The overlay is shown there as well, before any saving starts.
                Dispatcher.Invoke(new Action(() =>
                {
                    WaitContainerVisibility = Visibility.Visible;

                    foreach (Dogovor dogovor in SelectedItems.Cast<Dogovor>().ToList())
                    {
                        // The contract is fetched again from the context by id, and the returned
                        // entity is marked deleted, not the list item. If no row matches, dog is
                        // null and the resulting exception is reported by the general catch below.
                        Dogovor dog = context.GetList<Dogovor>(q => q.Where(x => x.id == dogovor.id)).FirstOrDefault();
                        dogDelList.Add(dog.MarkAsDeleted());

                        // When the contract's VS collection is empty, for example because details
                        // were never expanded, its VS rows are queried from the context by
                        // id_Dogovor. Without this step, they would not be marked deleted along
                        // with the contract.
                        if (dogovor.VS.Count == 0)
                        {
                            List<VS> vsList = context.GetList<VS>(q => q.Where(x => x.id_Dogovor == dogovor.id)).ToList();
                            if (vsList.Count > 0)
                            {
                                vsList.ForEach(x => x.MarkAsDeleted());
                                vsDelList.AddRange(vsList);
                            }
                        }
                        else
                        {
                            // Goes from the last index down, which keeps each remaining index
                            // valid even if marking removes the entry from the collection.
                            for (int i = dogovor.VS.Count - 1; i >= 0; i--)
                            {
                                vsDelList.Add(dogovor.VS[i].MarkAsDeleted());
                            }
                        }
                    }
                }));

                // The VS rows refer to contracts through id_Dogovor, so they are saved as deleted
                // before the contracts. Each save blocks on its wait handle before SaveObjectEnd
                // completes it.
                if (vsDelList.Count > 0)
                {
                    IAsyncResult result = RC.GetContext<YasenOldEntities>().SaveObjectBegin(vsDelList, null, null);
                    result.AsyncWaitHandle.WaitOne();
                    context.SaveObjectEnd(result);
                }

                if (dogDelList.Count > 0)
                {
                    IAsyncResult result = RC.GetContext<YasenOldEntities>().SaveObjectBegin(dogDelList, null, null);
                    result.AsyncWaitHandle.WaitOne();
                    context.SaveObjectEnd(result);
                }

                // Reloads the list on a background task, which also drops the deleted contracts
                // from the filter.
                UpdateData();
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.MessageBox.Show(uiEx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
            finally
            {
                // Runs even when the method returns early with no selection, so the overlay is
                // always cleared.
                WaitContainerVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Holds "Все" followed by the distinct contract years, newest first. It is rebuilt on
        /// every reload.
        /// </summary>
        public List<string> YearDictionary { get; private set; }

        private string selectedYear;

        public string SelectedYear
        {
            get { return selectedYear; }
            set
            {
                // Every assignment refilters, even the same value. SetSelectedYear relies on this
                // to apply the current year to a freshly loaded list.
                selectedYear = value;
                RaisePropertyChanged("SelectedYear");

                // "Все" shows the whole list, and null falls back to the current calendar year.
                // Any other value is parsed as a year, so a string that is not a number throws
                // here.
                if (selectedYear != "Все")
                {
                    if (selectedYear != null)
                    {
                        dogovorFilteredList = DogovorList.Where(x => x.dDate.Year == short.Parse(selectedYear)).ToList();
                    }
                    else
                    {
                        dogovorFilteredList = DogovorList.Where(x => x.dDate.Year == DateTime.Now.Year).ToList();
                    }
                }
                else
                {
                    dogovorFilteredList = DogovorList;
                }

                // The selection is reset to the first contract of the filtered list, or to an
                // empty list when nothing matches.
                SelectedItems = dogovorFilteredList.Take(1).ToList();
                RaisePropertyChanged("DogovorFilteredList");
            }
        }

        /// <summary>
        /// Добавление записей в список
        /// </summary>

        protected override void AddInternal()
        {
            try
            {
                DogovorDictionaryCard contractDict = new DogovorDictionaryCard();
                // A null contract with Insert mode opens an empty card. UpdateData is passed so
                // the list reloads after the card saves.
                contractDict.Initialize(new Tuple<Dogovor, Action, CardEditMode>(null, UpdateData, CardEditMode.Insert));

                RC.Get<IUIPageManager>().Open(contractDict, false);
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.MessageBox.Show(uiEx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Редактирование записи списка
        /// </summary>
        protected override void EditInternal()
        {
            IUIPage currentPage;
            var selectedItem = SelectedItems.Cast<Dogovor>().FirstOrDefault();

            if (selectedItem == null)
            {
                return;
            }

            // If a page for this contract is already open, it is brought to the front instead of
            // opening a second card.
            currentPage = RC.Get<IUIPageManager>().Find(null, selectedItem);

            if (currentPage != null)
            {
                currentPage.Activate();
                return;
            }

            try
            {
                DogovorDictionaryCard contractDict = new DogovorDictionaryCard();
                // The selected contract is passed with Update mode, and UpdateData as the reload
                // callback.
                contractDict.Initialize(new Tuple<Dogovor, Action, CardEditMode>(selectedItem, UpdateData, CardEditMode.Update));

                RC.Get<IUIPageManager>().Open(contractDict, false);
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.MessageBox.Show(uiEx.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// Запуск загрузки детальных данных договоров
        /// </summary>
        private void ExpandingItems()
        {
            // Clearing the flag first lets the view collapse while the details load. GetDetailData
            // sets it again when the load ends.
            IsExpanded = false;

            WaitContainerVisibility = Visibility.Visible;
            // The queries run off the UI thread, and the overlay stays visible until
            // GetDetailData's finally block clears it.
            Task.Factory.StartNew(GetDetailData);
        }

        /// <summary>
        /// Загрузка детальных данных договоров
        /// </summary>
        private void GetDetailData()
        {
            try
            {
                if (!isGetAllDetails)
                {
                    IClientContext context = RC.GetContext<YasenOldEntities>();

                    // One query fetches the VS rows, with their Marka, for all loaded contracts.
                    // They are then distributed to each contract by id_Dogovor, replacing whatever
                    // the collection held before.
                    IList<VS> vsList = context.GetList<VS>(d => d.Include("Marka").Where(x => dogovorIdList.Contains(x.id_Dogovor)));
                    foreach (Dogovor dogovor in DogovorList)
                    {
                        dogovor.VS.Clear();
                        vsList.Where(x => x.id_Dogovor == dogovor.id).ToList().ForEach(x => dogovor.VS.Add(x));
                    }

                    // Cost rows are loaded the same way, with Marka and Vrem, and matched on
                    // DogovorId.
                    IList<VSCostByType> vsCostByTypeList = context.GetList<VSCostByType>(d => d.Include("Marka").Include("Vrem").Where(x => dogovorIdList.Contains(x.DogovorId)));
                    DogovorList.ForEach(d =>
                        {
                            d.VSCostByType.Clear();
                            vsCostByTypeList.Where(x => x.DogovorId == d.id).ToList().ForEach(x => d.VSCostByType.Add(x));
                        });
                }
            }
            catch (UIException ex)
            {
                ModalMessageBox.MessageBox.Show(ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (TorsalinException ex)
            {
                ModalMessageBox.MessageBox.Show(ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                ModalMessageBox.MessageBox.Show("Ошибка при отображении списка договоров. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // The flag is set even when loading failed, so another expand does not retry until
                // the next reload resets it.
                isGetAllDetails = true;
                IsExpanded = true;
                WaitContainerVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Обновление списка договоров
        /// </summary>
        private void UpdateData()
        {
            // Used both after edits, as the callback handed to cards and editors, and at
            // construction. The overlay is shown before the background refresh starts.
            WaitContainerVisibility = Visibility.Visible;
            Task.Factory.StartNew(RefreshInternal);
        }

        /// <summary>
        /// Обновление списка договоров
        /// </summary>
        protected override void RefreshInternal()
        {
            try
            {
                IClientContext context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
                }

                // Loads all contracts with their Podr and blocks this background thread until the
                // query completes.
                IAsyncResult contractResult =
                    context.GetListBegin<Dogovor>(q => q.Include("Podr"), null, null);

                contractResult.AsyncWaitHandle.WaitOne();

                dogovorList = context.GetListEnd<Dogovor>(contractResult).ToList();
                // The id list is refreshed together with the contracts, so later detail loads
                // query only contracts that exist now.
                dogovorIdList = dogovorList.Select(x => x.id).ToList();

                // New contract objects carry no loaded details yet, so the next expand has to
                // fetch them.
                isGetAllDetails = false;

                RaisePropertyChanged("DogovorList");

                // The year list must be rebuilt before SetSelectedYear, which reads it to choose a
                // default year.
                UpdateYearDictionary();
                SetSelectedYear();
            }
            catch (UIException uiEx)
            {
                ModalMessageBox.MessageBox.Show(uiEx.UIMessage, "Ошибка получения списка договоров.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                ModalMessageBox.MessageBox.Show("Ошибка при отображении списка договоров. Подробности для программиста в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<ILog>().Error(ex, true);
            }
            finally
            {
                WaitContainerVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Обновить словарь выпадающего списка фильтра по годам
        /// </summary>
        private void UpdateYearDictionary()
        {
            // "Все" is always the first entry, so the list never has fewer than one item.
            YearDictionary = new List<string> { "Все" };

            // Years are distinct and sorted descending. For contracts dated 2019, 2021 and 2021,
            // the list becomes "Все", "2021", "2019".
            foreach (int year in DogovorList.Select(x => x.dDate.Year).Distinct().OrderByDescending(x => x))
            {
                YearDictionary.Add(year.ToString());
            }

            RaisePropertyChanged("YearDictionary");
        }

        /// <summary>
        /// Задать выбранный год
        /// </summary>
        private void SetSelectedYear()
        {
            // On the first load the newest year is chosen, at index 1, or "Все" when there are no
            // contracts. With the list "Все", "2021", "2019", the choice is "2021".
            if (SelectedYear == null && YearDictionary.Count > 0)
            {
                SelectedYear = YearDictionary.Count == 1 ? YearDictionary.First() : YearDictionary[1];
                RaisePropertyChanged("SelectedYear");
            }
            else
            {
                // Later reloads keep the user's choice and reassign it only to rerun the filter on
                // the new list.
                SelectedYear = SelectedYear;
            }
        }
    }
}
