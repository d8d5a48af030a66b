/*
 * Loads Prich records whose act is not 0, wraps each in a FireReasonViewModel for the grid and
 * opens a FireReasonDictionaryCard to edit the selected one. Unless it is in design mode, the
 * constructor starts the initial load through the refresh command. RefreshInternal blocks on the
 * data request, then stores both the raw Prich list and the wrappers. EditCanExecute enables
 * editing from the raw list, while EditInternal reads SelectedItem to fill the card and show its
 * container.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Priravo.Client;
using Priravo.Client.ViewModel;
using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.UI.WPF.ModalMessageBox;
using Torsalin.UI.MVVM;

using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.DictionaryControls.ViewModels
{
    public class FireReasonListViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        #region Поля

        private List<FireReasonViewModel> fireReasonList;
        /// <summary>
        /// Raw Prich records from the last successful refresh. The list is null before the first
        /// fetch and is read by EditCanExecute.
        /// </summary>
        private List<Prich> PrichList;

        private FireReasonDictionaryCard cardContent;
        private int selectedIndex;
        private FireReasonViewModel selectedItem;

        #endregion Поля

        #region Свойства
        #region Связанные с XAML view контроллера

        public FireReasonDictionaryCard CardContent
        {
            get
            {
                return cardContent;
            }
            set
            {
                // Each card from EditInternal is a new instance, so this check only suppresses
                // re-assigning the same card.
                if (cardContent != value)
                {
                    cardContent = value;
                    RaisePropertyChanged("CardContent");
                }
            }
        }

        public List<FireReasonViewModel> FireReasonList
        {
            get
            {
                return fireReasonList;
            }
            set
            {
                fireReasonList = value;
                this.RaisePropertyChanged("FireReasonList");
            }
        }

        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                // A value of -1, meaning no row is selected, is ignored, which keeps the last real
                // index, and an unchanged value raises nothing.
                if (value != -1 && this.selectedIndex != value)
                {
                    this.selectedIndex = value;
                    this.RaisePropertyChanged("SelectedIndex");
                }
            }
        }
        
        public FireReasonViewModel SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                this.selectedItem = value;
                this.RaisePropertyChanged("SelectedItem");
            }
        }
        #endregion Связанные с XAML view контроллера
        #endregion Свойства

        #region Конструктор

        public FireReasonListViewModel()
            : base()
        {
            // selectedIndex already defaults to 0, so no change notification is raised here.
            this.SelectedIndex = 0;
            // In the designer no data is fetched and FireReasonList stays null.
            if (this.IsInDesignMode) return;

            this.RefreshCommand.Execute(null);
        }

        #endregion Конструктор

        #region Переопределенные методы

        protected override void EditInternal()
        {
            var card = new FireReasonDictionaryCard();

            // The card is filled from SelectedItem, not SelectedItems. If nothing is selected the
            // method returns and the card is never shown.
            var SelectedModel = this.SelectedItem;

            if (SelectedModel == null)
                return;

            card.Initialize(SelectedModel);

            this.CardContent = card;

            this.CardContainerVisibility = System.Windows.Visibility.Visible;
        }

        protected override void RefreshInternal()
        {
            try
            {

                // If no context is available, a UIException is thrown so the first catch can show
                // its UIMessage.
                var context = Torsalin.ReferenceCollector.RC.GetContext<YasenOldEntities>();

                if (context == null)
                    throw new UIException(UIMessage: "Не удалось получить ClientContext. " +
                        "Невозможно получить данные.");

                // Only reasons whose act differs from 0 are requested. For example, a row with act
                // 1 is listed and a row with act 0 is excluded.
                var asyncResult = context.GetListBegin<Prich>(pc => pc.Where(w => w.act != (decimal?)0), null, null);
                // Waits synchronously for the request, so GetListEnd is called only on a completed
                // result.
                asyncResult.AsyncWaitHandle.WaitOne();

                // The fields change only after GetListEnd returns, so a failed refresh keeps the
                // previous list.
                PrichList = context.GetListEnd<Prich>(asyncResult).ToList();

                FireReasonList = PrichList.Select(x => new FireReasonViewModel(x)).ToList();

                this.RaisePropertyChanged("FireReasonList");

            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения списка причин пожаров.",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении списка причин пожаров. Подробности в логе.",
                    "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                // Unexpected exceptions show a generic message and are passed in full to the ILog
                // service.
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
}

        protected override bool EditCanExecute()
        {
            // Whenever records are loaded, SelectedItems is overwritten with wrappers for all of
            // them. For example, 7 loaded reasons give Count 7 and the method returns true. If the
            // list is null or empty, SelectedItems is left as it was.
            if(PrichList != null && PrichList.Any())
                       {
                           this.SelectedItems = this.PrichList.Select(x => new FireReasonViewModel(x)).ToList();
                       }
            return
                this.SelectedItems != null &&
                this.SelectedItems.Count > 0;
        }

        #endregion Переопределенные методы
    }
}
