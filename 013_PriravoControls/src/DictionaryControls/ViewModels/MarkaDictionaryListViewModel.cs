/*
 * Lists aircraft marks (Marka) with their AircraftKind for the dictionary view and carries out the
 * refresh, add, edit and delete actions of the base list view model. The constructor first decides
 * from the branch settings whether editing is offered, then starts a background load. Add and edit
 * open a MarkaDictionaryCard page, initialized with the mark (or null), GetData as a reload
 * callback and the edit mode, so the card can refresh this list. Delete marks the chosen
 * non-federal marks and their flight pay rates as deleted, saves rates before marks, then reloads.
 * Errors are shown in a message box, and unrecognized ones are also logged.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.DictionaryControls.ViewModels.NaletDictionaries;
using Priravo.Controls.DictionaryControls.Views;

using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    /// <summary>
    /// Представляет модель представления для представления <see cref="MarkaDictionaryListView"/>.
    /// Отвечает за загрузку и удаление моделей данных.
    /// </summary>
    public class MarkaDictionaryListViewModel : NaletDictionaryListViewModel
    {
        /// <summary>
        /// Backing list for MarkaList, replaced as a whole by RefreshInternal; it stays null until
        /// the first load finishes.
        /// </summary>
        private List<Marka> markaList;
        /// <summary>
        /// Button caption. Subscribe switches it and the tooltip to view-only text when editing is
        /// not offered, before any data is loaded.
        /// </summary>
        private string editorText = "Редактировать";
        private string editorToolTip = "Редактировать";

        private MarkaDictionaryCard cardContent;
        /// <summary>
        /// Starts as Visible, the enum's zero value, unless Subscribe collapses it.
        /// </summary>
        private Visibility editorButtonsVisibility;

        #region Properties
        public MarkaDictionaryCard CardContent
        {
            get { return cardContent; }
            set
            {
                if (cardContent != value)
                {
                    cardContent = value;
                    RaisePropertyChanged("CardContent");
                }
            }
        }

        /// <summary>
        /// Has no setter, so RefreshInternal announces a new list by raising MarkaList after it
        /// swaps the field.
        /// </summary>
        public List<Marka> MarkaList { get { return markaList; } }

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

        /// <summary>
        /// Computed on every read and never announced. It returns the enum name as a string:
        /// Visible for a center association or for the login "IAS", otherwise Collapsed.
        /// EditInternal applies the same rule.
        /// </summary>
        public string VisibilityOfEditButtons
        {
            get
            {
                var user = RC.Get<IUser>();

                return RC.GetUnsafe<IPriravoAssociation>().IsCenter || user.Login == "IAS"
                    ? Visibility.Visible.ToString()
                    : Visibility.Collapsed.ToString();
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

        #region Constructors

        /// <summary>
        /// In design mode nothing is subscribed or loaded. Otherwise the editor state is set before
        /// GetData starts the background load.
        /// </summary>
        public MarkaDictionaryListViewModel()
        {
            if (IsInDesignMode)
                return;

            Subscribe();

            GetData();
        }

        /// <summary>
        /// Подписывается на события.
        /// </summary>
        private void Subscribe()
        {
            try
            {
                var priravo = RC.GetUnsafe<IPriravoAssociation>();
                // A mobile branch that is not Base, or IsAoVisibility() returning true, gives
                // view-only mode. The fields are written directly, so no PropertyChanged is
                // raised; this relies on the call coming from the constructor.
                if (((priravo.BranchType != PriravoBranchType.Base) && (priravo.IsMobile))
                    || IsAoVisibility())
                {
                    editorButtonsVisibility = Visibility.Collapsed;
                    editorText = "Просмотр";
                    editorToolTip = "Просмотр";
                }
            }
            catch (UIException uex)
            {
                MessageBox.Show(uex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Нераспознанная ошибка. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        #endregion

        /// <summary>
        /// Builds the deletion lists on the UI thread, then saves rates and marks in two separate
        /// server calls. It waits on each call in turn and reloads afterwards.
        /// </summary>
        protected override void DeleteInternal()
        {
            try
            {
                // With nothing selected it returns before showing the wait indicator; the finally
                // still collapses it.
                if ((SelectedItems == null) || (SelectedItems.Count == 0))
                    return;

                var context = RC.GetContext<YasenOldEntities>();

                // Списки объектов для передачи их в отдельных запросах к серверу
                var snDelList = new List<StavkaNalet>();
                var mrkDelList = new List<Marka>();

                // Dispatcher.Invoke waits for the delegate, so both lists are complete before the
                // saves below start.
                Dispatcher.Invoke(() => // выполнение действия в потоке с GUI
                    {
                        WaitContainerVisibility = Visibility.Visible;

                        // The selection is copied to a list before the loop walks it.
                        foreach (var item in SelectedItems.Cast<Marka>().ToList())
                        {
                            // Поиск по ID без Include
                            var marka = context.GetList<Marka>(q => q.Where(w => !w.IsFederal && w.id_marka == item.id_marka))
                                          .FirstOrDefault();
                            // Federal marks, and ids the query no longer finds, give null and are
                            // skipped, so neither they nor their rates are deleted.
                            if (marka != null)
                            {
                                // Помечаем Марку как удаленную
                                mrkDelList.Add(marka.MarkAsDeleted());

                                // Если Ставки не были загружены заранее - загружаем их принудительно с сервера 
                                if (item.StavkaNalet.Count == 0)
                                {
                                    // Выборка Ставок оплаты летной работы Марки для удаления
                                    snDelList.AddRange(context.GetList<StavkaNalet>(q => q.Where(x => x.id_marka == item.id_marka))
                                                       .ToList());
                                    // ForEach walks the whole accumulated snDelList, including
                                    // rates collected for earlier marks, not only the ones just
                                    // loaded.
                                    if (snDelList.Count > 0)
                                        // Помечаем Ставки оплаты летной работы как удаленные
                                        snDelList.ForEach(x => x.MarkAsDeleted());
                                }
                                else // отбираем у Марки все Ставки и помечаем на удаление
                                {
                                    // Walks from the last index down, so the remaining indexes
                                    // stay valid if marking a rate removes it from the collection.
                                    for (var t = item.StavkaNalet.Count - 1; t >= 0; t--)
                                        snDelList.Add(item.StavkaNalet[t].MarkAsDeleted());
                                }
                            }
                        }
                    });

                // Rates refer to a mark by id_marka, so they are saved first, in their own call,
                // before the marks.
                if (snDelList.Any())
                {
                    // The Begin call is followed by a block on its wait handle and then the End
                    // call, which makes the save synchronous on this thread.
                    var result = RC.GetContext<YasenOldEntities>().SaveObjectBegin(snDelList, null, null);
                    result.AsyncWaitHandle.WaitOne();
                    context.SaveObjectEnd(result);
                }
                if (mrkDelList.Any())
                {
                    var result = RC.GetContext<YasenOldEntities>().SaveObjectBegin(mrkDelList, null, null);
                    result.AsyncWaitHandle.WaitOne();
                    context.SaveObjectEnd(result);
                }

                // Reloads only after both saves. GetData shows the indicator again and refreshes
                // on a background task.
                GetData();
            }
            catch (UIException uex)
            {
                MessageBox.Show(uex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(ex, true);
            }
            finally
            {
                // Hides the indicator on every path, the early return included.
                WaitContainerVisibility = Visibility.Collapsed;
            }
        }

        protected override void AddInternal()
        {
            try
            {
                // Создаем карточку (страницу)
                var content = new MarkaDictionaryCard();
                // A null mark with Insert mode creates a new record. GetData is passed so the card
                // can reload this list.
                content.Initialize(Tuple.Create<Marka, Action, CardEditMode>(null, GetData, CardEditMode.Insert));
                // Открываем карточку
                RC.Get<IUIPageManager>().Open(content, false);
            }
            catch (UIException uex)
            {
                MessageBox.Show(uex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        protected override void EditInternal()
        {
            var user = RC.Get<IUser>();

            // Users who are neither at a center nor logged in as "IAS" get no card at all,
            // whatever EditorText shows.
            if (!(RC.GetUnsafe<IPriravoAssociation>().IsCenter || user.Login == "IAS"))
                return;

            // Only the first selected mark is edited.
            var jsonMarka = SelectedItems.Cast<Marka>().FirstOrDefault();
            if (jsonMarka == null)
                return;

            // Проверяем есть ли карточка на Маркой в списке
            var oldUIPage = RC.Get<IUIPageManager>().Find((string)null, jsonMarka);
            if (oldUIPage != null)
            {
                oldUIPage.Activate();
                return;
            }

            try
            {
                // Создаем карточку (страницу)
                var content = new MarkaDictionaryCard();
                content.Initialize(
                    Tuple.Create(SelectedItems.Cast<Marka>().FirstOrDefault(), (Action)GetData, CardEditMode.Update));
                // Открываем карточку
                RC.Get<IUIPageManager>().Open(content, false);
            }
            catch (UIException uex)
            {
                MessageBox.Show(uex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Нераспознанная ошибка. Подробности для программиста в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(ex, true);
            }
        }

        #region Methods

        /// <summary>
        /// Shows the indicator on the calling thread, then runs RefreshInternal on a thread-pool
        /// task, whose finally hides it again. The constructor, DeleteInternal and the cards'
        /// callback all reload through here.
        /// </summary>
        private void GetData()
        {
            WaitContainerVisibility = Visibility.Visible;
            Task.Factory.StartNew(RefreshInternal);
        }

        #endregion

        protected override void RefreshInternal()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();

                // Loads every Marka, federal ones included, with AircraftKind eagerly loaded, and
                // replaces the list as a whole.
                markaList = context.GetList<Marka>(q => q.Include("AircraftKind")).ToList();
                RaisePropertyChanged("MarkaList");
            }
            catch (UIException uex)
            {
                MessageBox.Show(uex.UIMessage, "Ошибка получения списка типов воздушных судов.",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении списка типов воздушных судов. Подробности для программиста в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                RC.Get<ILog>().Error(ex, true);
            }
            finally
            {
                // Hides the indicator after success or failure.
                WaitContainerVisibility = Visibility.Collapsed;
            }
        }
    }
}
