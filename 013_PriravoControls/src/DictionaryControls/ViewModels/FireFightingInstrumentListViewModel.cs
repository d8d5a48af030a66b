/*
 * Loads active Sr records, with their FireFightingResource, into a grid of
 * FireFightingInstrumentViewModel rows and opens a FireFightingInstrumentDictionaryCard for the
 * selected row. Outside the designer the constructor runs RefreshCommand. RefreshInternal stores
 * SrList and the bound list, EditCanExecute reuses SrList, and EditInternal works from
 * SelectedItem. Load failures are reported in a message box rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Priravo.Client.ViewModel;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class FireFightingInstrumentListViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        #region Свойства

        private List<FireFightingInstrumentViewModel> fireFightingInstrumentList;
        /// <summary>
        /// Kept apart from the bound list so EditCanExecute can build its own wrappers; it is
        /// replaced only after a query succeeds.
        /// </summary>
        private List<Sr> SrList;

        private FireFightingInstrumentDictionaryCard cardContent;
        public FireFightingInstrumentDictionaryCard CardContent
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

        public List<FireFightingInstrumentViewModel> FireFightingInstrumentList
        {
            get { return fireFightingInstrumentList; }
            set
            {
                fireFightingInstrumentList = value;
                RaisePropertyChanged("FireFightingInstrumentList");
            }
        }

        private int selectedIndex;
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // A cleared grid selection (-1) never overwrites the stored index, and assigning
                // the same index raises no notification.
                if (value != -1 && selectedIndex != value)
                {
                    selectedIndex = value;
                    RaisePropertyChanged("SelectedIndex");
                }
            }
        }

        private FireFightingInstrumentViewModel selectedItem;
        public FireFightingInstrumentViewModel SelectedItem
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

        public FireFightingInstrumentListViewModel()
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
            var cardContent = new FireFightingInstrumentDictionaryCard();
            var currRow = SelectedItem;
            // Without a selected row, nothing opens and the edit does nothing.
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
                    // A missing context becomes a UIException so its user text reaches the first
                    // catch below.
                    throw new UIException("Не удалось получить ClientContext. Невозможно получить данные.");
                }               

                // Unlike the other list models, this query is synchronous. Include requests the
                // FireFightingResource navigation with each Sr, and rows with act equal to 0 are
                // dropped.
                SrList = context.GetList<Sr>(t => t.Include("FireFightingResource").Where(w => w.act != 0)).ToList();
                FireFightingInstrumentList = SrList.Select(x => new FireFightingInstrumentViewModel(x)).ToList();
                // Repeats the notification the setter already raised.
                RaisePropertyChanged("FireFightingInstrumentList");                
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения списка средств тушения.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                // Unexpected failures show a generic message and go to the logger, and the bound
                // list keeps its previous rows.
                MessageBox.Show("Ошибка при отображении списка средств тушения. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);

                RC.Get<ILog>().Error(ex, true);
            }
        }

        protected override bool EditCanExecute()
        {
            // Every loaded row, not the current selection, becomes SelectedItems, so edit is
            // enabled whenever SrList has rows. A null or empty SrList leaves SelectedItems
            // untouched, and its earlier value decides.
            if (SrList != null && SrList.Any())
                SelectedItems = SrList.Select(x => new FireFightingInstrumentViewModel(x)).ToList();

            return SelectedItems != null && SelectedItems.Count > 0;
        }
        #endregion
    }
}
