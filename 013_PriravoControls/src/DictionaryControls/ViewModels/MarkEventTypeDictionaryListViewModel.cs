/*
 * Shows the dictionary of mark event types as a grid and keeps the list behind it in step with
 * adds, edits and deletes. Outside the designer, construction runs RefreshCommand, and
 * RefreshInternal fills markList with every MarkEventType from the YasenOldEntities context. Add
 * and edit open a MarkEventTypeDictionaryCard and hand it UpdateRecords as its callback. That
 * callback swaps the returned mark into the list. Delete re-reads the selected marks from the
 * context, marks them deleted, saves them and drops them from the list.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Data.Galretia.Model.Old;
using Torsalin.Exceptions;

using Torsalin.ReferenceCollector;
using Torsalin.UI.WPF.ModalMessageBox;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class MarkEventTypeDictionaryListViewModel : Torsalin.UI.MVVM.XceedGridViewModelBase<YasenOldEntities>
    {
        /// <summary>
        /// Backing list for MarkList; after each change it is replaced with a fresh instance and
        /// MarkList is raised again.
        /// </summary>
        private List<MarkEventType> markList;
        private MarkEventTypeDictionaryCard cardContent;
        #region Public Properties
        public MarkEventTypeDictionaryCard CardContent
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
                    RaisePropertyChanged("CardContent");
                }
            }
        }

        public List<MarkEventType> MarkList
        {
            get
            {
                return markList;
            }
        }
        #endregion Public Properties

        public MarkEventTypeDictionaryListViewModel()
        {
            if (IsInDesignMode)
                return;
            // Loads the list when the view model is built; skipped in the designer so no context
            // is needed there.
            RefreshCommand.Execute(null);
        }
        /// <summary>
        /// Deletes the selected marks. Errors are shown to the user: a UIException with its own
        /// message, any other exception with a general message and a log entry.
        /// </summary>
        protected override void DeleteInternal()
        {
            try
            {
                // With no selection, nothing is fetched or saved.
                if (SelectedItems == null || SelectedItems.Count == 0)
                    return;
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Не удалось получить ClientContext");
                }
                // The grid rows are used only for their MarkId values. For example, two selected
                // rows give two ids, and the context is queried again for exactly those entities,
                // which are then deleted and saved.
                var markGuidList = SelectedItems.Cast<MarkEventType>().Select(x => { return x.MarkId; }).ToList();
                var selectedMarkList = context.GetList<MarkEventType>(q => q.Where(x => markGuidList.Contains(x.MarkId)))
                    .ToList();


                // Each entity is marked and its row removed inside Dispatcher.Invoke, so the
                // change to the bound list runs on the UI thread.
                selectedMarkList.ForEach(x => { Dispatcher.Invoke(new Action(() =>
                    {x.MarkAsDeleted();
                        MarkList.RemoveAll(m => m.MarkId == x.MarkId);
                    })); });
                // Begin, wait on the handle, then End makes the save block this thread until it
                // completes.
                var result = context.SaveObjectBegin(selectedMarkList, null, null);
                result.AsyncWaitHandle.WaitOne();
                context.SaveObjectEnd(result);
                // A new list instance is raised, so the bound grid sees a changed source.
                markList = new List<MarkEventType>(markList);
                RaisePropertyChanged("MarkList");
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка при удалении.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Нераспознанная ошибка при удалении. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }

        }

        /// <summary>
        ///     Callback процедура, обновляет список меток после закрытия карточки.
        /// </summary>
        /// <param name="mark"></param>
        private void UpdateRecords(MarkEventType mark)
        {
            // Hides the card, then replaces the entry with the same MarkId or appends a new one.
            // Either way the mark ends up last: editing B in [A, B, C] gives [A, C, B].
            CardContainerVisibility = Visibility.Collapsed;
            var winToRemove = MarkList.FirstOrDefault(x => x.MarkId == mark.MarkId);
            if (winToRemove != null)
                MarkList.Remove(winToRemove);
            MarkList.Add(mark);
            markList = new List<MarkEventType>(markList);
            RaisePropertyChanged("MarkList");
        }

        /// <summary>
        /// Opens an empty card: null as the mark, with UpdateRecords as the callback the card
        /// receives.
        /// </summary>
        protected override void AddInternal()
        {
            var card = new MarkEventTypeDictionaryCard();

            card.Initialize(new Tuple<MarkEventType, Action<MarkEventType>>(null, UpdateRecords));
            CardContent = card;
            CardContainerVisibility = Visibility.Visible;
        }

        protected override void EditInternal()
        {
            // Only the first selected mark is edited; with no MarkEventType selected, no card
            // opens.
            var mark = SelectedItems.OfType<MarkEventType>().FirstOrDefault();
            if (mark == null)
            {
                return;
            }
            var card = new MarkEventTypeDictionaryCard();
            card.Initialize(new Tuple<MarkEventType, Action<MarkEventType>>(mark, UpdateRecords));
            CardContent = card;
            CardContainerVisibility = Visibility.Visible;
        }

        protected override void RefreshInternal()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                if (context == null)
                {
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
                }
                // The query q => q applies no filter, so every MarkEventType is loaded; markList
                // is replaced wholesale rather than merged.
                var result = context.GetListBegin<MarkEventType>(q => q); //Асинхронный вызов
                result.AsyncWaitHandle.WaitOne();
                markList = context.GetListEnd<MarkEventType>(result).ToList();
                RaisePropertyChanged("MarkList");
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения списка меток.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении списка меток. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
        }
    }
}
