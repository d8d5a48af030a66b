/*
 * Shows meteoscales in a grid, each wrapped in a MeteoscaleViewModel, and edits them through a
 * MeteoscaleDictionaryCard. Construction hides the card and shows a wait indicator. It then loads
 * all meteoscales on a background task, sorted by DateBegin, with the first one selected. Add and
 * edit pass the card the entity, UpdateRecords as the close callback, an edit mode and the host's
 * changeIsDirty delegate. Through the IPersistable members the host can ask for a save, which goes
 * to the open card. Delete marks the selected entities deleted, saves them and removes their rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Priravo.Client.ViewModel;
using Data.Galretia.Client;
using Data.Galretia.Model.Old;
using Torsalin.Exceptions;

using Torsalin.GenUI.Enums;
using Torsalin.ReferenceCollector;
using Torsalin.UI.WPF.ModalMessageBox;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class MeteoscaleDictionaryListViewModel : Torsalin.UI.MVVM.XceedGridViewModelBase<YasenOldEntities>, Torsalin.GenUI.Interfaces.IPersistable
    {
        private List<MeteoscaleViewModel> meteoscaleList;
        private MeteoscaleDictionaryCard cardContent;

        #region IPersistable
        /// <summary>
        /// Always false here; dirty state is reported through changeIsDirty instead: true when a
        /// new card opens, false when a card closes.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// With no card open there is nothing to save, so the call succeeds. Otherwise the result
        /// comes from the card, which must implement IPersistable.
        /// </summary>
        public bool Save()
        {
            if (cardContent == null)
            {
                return true;
            }
            return ((Torsalin.GenUI.Interfaces.IPersistable)cardContent).Save();
        }
        public void Cancel()
        {
        }

        /// <summary>
        /// Set by the host and possibly never set, so each call is guarded against null.
        /// </summary>
        private Action<bool> changeIsDirty;
        public Action<bool> ChangeIsDirty
        {
            set
            {
                changeIsDirty = value;
            }
        }
        #endregion

        #region Public Properties
        public MeteoscaleDictionaryCard CardContent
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

        public List<MeteoscaleViewModel> MeteoscaleList
        {
            get
            {
                return meteoscaleList;
            }
            private set
            {
                // Each assignment copies the items into a new list and raises MeteoscaleList.
                // Because of this, MeteoscaleList = MeteoscaleList republishes in-place changes as
                // a new instance.
                meteoscaleList = new List<MeteoscaleViewModel>();
                meteoscaleList.AddRange(value);
                RaisePropertyChanged("MeteoscaleList");
            }
        }
        #endregion Public Properties

        protected override void DeleteInternal()
        {
            try
            {
                if (SelectedItems == null || SelectedItems.Count == 0)
                    return;

                var context = RC.GetContext<YasenOldEntities>();

                var metscaleList = new List<Meteoscale>();
                var deletedList = new List<MeteoscaleViewModel>();

                // Marks entities deleted on the UI thread, keeping each entity for the save and
                // its wrapper for removal from the grid.
                Dispatcher.Invoke(new Action(() =>
                {
                    foreach (var item in SelectedItems.Cast<MeteoscaleViewModel>())
                    {
                        item.Meteoscale.MarkAsDeleted();
                        metscaleList.Add(item.Meteoscale);
                        deletedList.Add(item);
                    }
                }));

                // The save blocks this thread until it completes. Rows leave the grid only after
                // SaveObjectEnd returns, so a failed save leaves them visible.
                var result = context.SaveObjectBegin(metscaleList, null, null);
                result.AsyncWaitHandle.WaitOne();
                context.SaveObjectEnd(result);

                deletedList.ForEach(x => { MeteoscaleList.Remove(x); });
                MeteoscaleList = MeteoscaleList;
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

        protected override void AddInternal()
        {
            var card = new MeteoscaleDictionaryCard();
            // Insert mode with no entity. Unlike edit, opening a new card also tells the host the
            // view is dirty.
            card.Initialize(new Tuple<Meteoscale, Action<Meteoscale>, CardEditMode, Action<bool>>(null, UpdateRecords, CardEditMode.Insert, changeIsDirty));
            CardContent = card;
            CardContainerVisibility = Visibility.Visible;
            if (changeIsDirty != null)
            {
                changeIsDirty(true);
            }
        }

        protected override void EditInternal()
        {
            var card = new MeteoscaleDictionaryCard();

            var selectedItem = SelectedItems.Cast<MeteoscaleViewModel>().FirstOrDefault();
            if (selectedItem == null)
            {
                return;
            }
            // Update mode on the first selected item's entity; if nothing is selected, no card
            // opens.
            card.Initialize(new Tuple<Meteoscale, Action<Meteoscale>, CardEditMode, Action<bool>>(selectedItem.Meteoscale, UpdateRecords, CardEditMode.Update, changeIsDirty));
            CardContent = card;
            CardContainerVisibility = Visibility.Visible;
        }

        /// <summary>
        ///     Callback процедура, обновляет список метеошкал после закрытия карточки.
        /// </summary>
        /// <param name="meteoscale"></param>
        private void UpdateRecords(Meteoscale meteoscale)
        {
            // A null meteoscale only hides the card and clears the dirty flag. Otherwise the entry
            // with the same MeteoscaleId is replaced, and the new one goes last, not in DateBegin
            // order. Scales dated 2020, 2021 and 2022, after editing 2020, show as 2021, 2022,
            // 2020 until the next load.
            CardContainerVisibility = Visibility.Collapsed;
            if (meteoscale != null)
            {
                var winToRemove = MeteoscaleList.FirstOrDefault(x => x.MeteoscaleId == meteoscale.MeteoscaleId);
                if (winToRemove != null)
                    MeteoscaleList.Remove(winToRemove);
                MeteoscaleList.Add(new MeteoscaleViewModel(meteoscale));
                MeteoscaleList = MeteoscaleList;
            }
            if (changeIsDirty != null)
            {
                // Runs whether or not a meteoscale came back, so closing a card always clears the
                // host's dirty flag.
                changeIsDirty(false);
            }
        }

        protected override void RefreshInternal()
        {
            LoadData();
        }

        private void UpdateData()
        {
            CardContainerVisibility = Visibility.Collapsed;
            WaitContainerVisibility = Visibility.Visible;
            // LoadData catches its own exceptions, and its finally block hides the wait indicator
            // even when loading fails.
            Task.Factory.StartNew(() => LoadData());
        }

        private void LoadData()
        {
            try
            {
                var context = RC.GetContext<YasenOldEntities>();
                // Rows are sorted ascending by DateBegin. Take(1) selects the earliest one, or
                // gives an empty selection when there are no rows.
                MeteoscaleList = context.GetList<Meteoscale>(q => q).Select(x =>
                 {
                     return new MeteoscaleViewModel(x);
                 }).OrderBy(x => { return x.DateBegin; }).ToList();
                SelectedItems = MeteoscaleList.Take(1).ToList();
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения списка метеошкал.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении списка метеошкал. Подробности в логе.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
            finally
            {
                WaitContainerVisibility = Visibility.Collapsed;
            }
        }

        public MeteoscaleDictionaryListViewModel()
        {
            if (IsInDesignMode)
                return;
            // Skipped in the designer; otherwise the first load starts at construction.
            UpdateData();
        }
    }
}
