/*
 * Loads active Spob records into a grid of DetectionMethodViewModel rows and opens a
 * DetectionMethodDictionaryCard for the selected row. The constructor runs RefreshCommand outside
 * the designer. RefreshInternal fills SpobList and the bound list, EditCanExecute reads SpobList,
 * and EditInternal reads SelectedItem.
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
    public class DetectionMethodListViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        #region Свойства

        private List<DetectionMethodViewModel> detectionMethodList;
        /// <summary>
        /// Records from the last successful load. It is null until a load completes, and it stays
        /// unchanged when a later load throws, because it is assigned only after the query returns.
        /// </summary>
        private List<Spob> SpobList;

        private DetectionMethodDictionaryCard cardContent;
        public DetectionMethodDictionaryCard CardContent
        {
            get { return cardContent; }
            set
            {
                // Notifies only when a different instance is assigned; EditInternal always builds
                // a new card, so every edit notifies.
                if (cardContent != value)
                {
                    cardContent = value;
                    RaisePropertyChanged("CardContent");
                }
            }
        }

        public List<DetectionMethodViewModel> DetectionMethodList
        {
            get { return detectionMethodList; }
            set
            {
                detectionMethodList = value;
                RaisePropertyChanged("DetectionMethodList");
            }
        }

        private int selectedIndex;
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // The value -1, which WPF uses for a cleared selection, is ignored, so the last
                // real index is kept. The constructor's 0 matches the field's default and raises
                // nothing.
                if (value != -1 && selectedIndex != value)
                {
                    selectedIndex = value;
                    RaisePropertyChanged("SelectedIndex");
                }
            }
        }

        private DetectionMethodViewModel selectedItem;
        public DetectionMethodViewModel SelectedItem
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

        public DetectionMethodListViewModel()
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
            var cardContent = new DetectionMethodDictionaryCard();
            // With no selected row, the freshly built card is discarded, and CardContent and the
            // container visibility stay as they were.
            var currRow = SelectedItem;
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


                // Requests only rows whose act is not 0, then blocks on the wait handle so the
                // result is complete before GetListEnd is called.
                var task = context.GetListBegin<Spob>(pc => pc.Where(w => w.act != 0), null, null);
                task.AsyncWaitHandle.WaitOne();
                SpobList = context.GetListEnd<Spob>(task).ToList();

                DetectionMethodList = SpobList.Select(x => new DetectionMethodViewModel(x)).ToList();
                // The setter has already notified, so this raises the same property a second time.
                RaisePropertyChanged("DetectionMethodList");
            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения списка способов обнаружения пожаров.", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении списка способов обнаружения пожаров. Подробности в логе.", "Ошибка",
                    MessageBoxButton.OK, MessageBoxImage.Error);

                RC.Get<ILog>().Error(ex, true);
            }
        }

        protected override bool EditCanExecute()
        {
            // SelectedItems is replaced with wrappers for every loaded row rather than the grid
            // selection, so the result is true whenever the last load returned rows. When SpobList
            // is null or empty, SelectedItems keeps its earlier value.
            if (SpobList != null && SpobList.Any())
                SelectedItems = SpobList.Select(x => new DetectionMethodViewModel(x)).ToList();

            return SelectedItems != null && SelectedItems.Count > 0;
        }
        #endregion
    }
}
