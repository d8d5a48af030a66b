/*
 * Loads every Pokrov record into a grid of GroundCoverViewModel rows and opens a
 * GroundCoverDictionaryCard for the selected row. The constructor runs RefreshCommand unless in
 * the designer. RefreshInternal stores PokrovList and GroundCoverList, EditCanExecute derives
 * SelectedItems from PokrovList, and EditInternal shows the card for SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Data.Galretia.Model.Old;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;

using Priravo.Client.ViewModel;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class GroundCoverListViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        #region Свойства

        private List<GroundCoverViewModel> groundCoverList;
        /// <summary>
        /// Null until the first successful load; a failed refresh leaves the earlier records in
        /// place.
        /// </summary>
        private List<Pokrov> PokrovList;

        private GroundCoverDictionaryCard cardContent;
        public GroundCoverDictionaryCard CardContent
        {
            get { return cardContent; }
            set
            {
                // Uses reference comparison: reassigning the current card is silent, while each
                // new card from EditInternal notifies.
                if (cardContent != value)
                {
                    cardContent = value;
                    RaisePropertyChanged("CardContent");
                }
            }
        }

        public List<GroundCoverViewModel> GroundCoverList
        {
            get { return groundCoverList; }
            set
            {
                groundCoverList = value;
                RaisePropertyChanged("GroundCoverList");
            }
        }

        private int selectedIndex;
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // For example, with index 3 selected, clearing the selection to -1 is dropped and
                // SelectedIndex still reads 3.
                if (value != -1 && selectedIndex != value)
                {
                    selectedIndex = value;
                    RaisePropertyChanged("SelectedIndex");
                }
            }
        }

        private GroundCoverViewModel selectedItem;
        public GroundCoverViewModel SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        #endregion

        #region Конструкторы

        public GroundCoverListViewModel()
        {
            SelectedIndex = 0;

            // Не выполнять код в режиме дизайнера окон
            if (IsInDesignMode)
                return;

            RefreshCommand.Execute(null);
        }
        #endregion

        #region Методы

        protected override void EditInternal()
        {
            var cardContent = new GroundCoverDictionaryCard();
            var currRow = SelectedItem;
            // The card is created before this check; with no selection it is dropped and the
            // container is not shown.
            if (currRow == null)
            {
                return;
            }
            cardContent.Initialize(currRow);
            CardContent = cardContent;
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


                // The identity query pc => pc applies no act filter, so every row is requested;
                // the call blocks on the wait handle before the result is read.
                var task = context.GetListBegin<Pokrov>(pc => pc, null, null);
                task.AsyncWaitHandle.WaitOne();
                PokrovList = context.GetListEnd<Pokrov>(task).ToList();

                GroundCoverList = PokrovList.Select(x => new GroundCoverViewModel(x)).ToList();
                // A second notification for the same property, after the setter's own.
                RaisePropertyChanged("GroundCoverList");
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения списка типов напочвенного покрова.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении списка типов напочвенного покрова. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);

                // Only this branch logs; a UIException is shown to the user without logging.
                RC.Get<ILog>().Error(ex, true);
            }
        }

        protected override bool EditCanExecute()
        {
            // Rebuilds SelectedItems from all loaded records each time, so the check is true
            // whenever PokrovList is non-empty. With none loaded, it falls back to whatever
            // SelectedItems already held.
            if (PokrovList != null && PokrovList.Any())
                SelectedItems = PokrovList.Select(x => new GroundCoverViewModel(x)).ToList();

            return SelectedItems != null && SelectedItems.Count > 0;
        }
        #endregion
    }
}
