/*
 * Loads Pstate records with kod above 10, wraps each in a FireStateViewModel for the grid and
 * opens a FailureReasonDictionaryCard to edit the selected one. Outside design mode, the
 * constructor starts a load through the refresh command. RefreshInternal fetches through the
 * YasenOldEntities context and keeps both the raw records and the wrappers. EditCanExecute uses
 * the raw records to decide whether editing is allowed. EditInternal builds a card from
 * SelectedItem and makes the card container visible.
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
    public class FailureReasonListViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        #region Поля

        private List<FireStateViewModel> failureReasonList;
        /// <summary>
        /// Raw records from the last successful refresh. EditCanExecute rebuilds SelectedItems from
        /// this list, and it stays null until a fetch completes.
        /// </summary>
        private List<Pstate> PstateList;

        private FailureReasonDictionaryCard cardContent;
        private int selectedIndex;
        private FireStateViewModel selectedItem;

        #endregion Поля

        #region Свойства
        #region Связанные с XAML view контроллера

        public FailureReasonDictionaryCard CardContent
        {
            get
            {
                return cardContent;
            }
            set
            {
                // EditInternal always passes a newly created card, so every edit raises the
                // notification.
                if (cardContent != value)
                {
                    cardContent = value;
                    RaisePropertyChanged("CardContent");
                }
            }
        }

        public List<FireStateViewModel> FailureReasonList
        {
            get
            {
                return failureReasonList;
            }
            set
            {
                failureReasonList = value;
                this.RaisePropertyChanged("FailureReasonList");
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
                // A value of -1 (no selection) is ignored so the last valid index is kept, and
                // setting the same index again raises nothing.
                if (value != -1 && this.selectedIndex != value)
                {
                    this.selectedIndex = value;
                    this.RaisePropertyChanged("SelectedIndex");
                }
            }
        }
        
        public FireStateViewModel SelectedItem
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

        public FailureReasonListViewModel()
            : base()
        {
            // The field already holds 0, so this assignment raises no notification.
            this.SelectedIndex = 0;
            // In the designer no data context is queried, so the list stays null.
            if (this.IsInDesignMode) return;

            this.RefreshCommand.Execute(null);
        }

        #endregion Конструктор

        #region Переопределенные методы

        protected override void EditInternal()
        {
            var card = new FailureReasonDictionaryCard();

            // Only the single SelectedItem is used. With nothing selected the method returns early
            // and the card created above is discarded.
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

                // A null context is turned into a UIException so that its UIMessage reaches the
                // user through the first catch.
                var context = Torsalin.ReferenceCollector.RC.GetContext<YasenOldEntities>();

                if (context == null)
                    throw new UIException(UIMessage: "Не удалось получить ClientContext. " +
                        "Невозможно получить данные.");

                // Failure reasons are the Pstate rows with kod above 10. For example, kod 12
                // appears here while kod 5 appears in FireStateListViewModel, and kod exactly 10
                // matches neither list.
                var asyncResult = context.GetListBegin<Pstate>(pc => pc.Where(p => p.kod > 10), null, null);
                // Blocks the calling thread until the request completes, so GetListEnd below
                // receives a finished result.
                asyncResult.AsyncWaitHandle.WaitOne();

                // Both lists are replaced only after the fetch succeeds, so a failure leaves the
                // previously loaded data in place.
                PstateList = context.GetListEnd<Pstate>(asyncResult).ToList();

                FailureReasonList = PstateList.Select(x => new FireStateViewModel(x)).ToList();

                this.RaisePropertyChanged("FailureReasonList");

            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения списка причин неосмотра пожаров.",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении списка причин неосмотра пожаров. Подробности в логе.",
                    "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                // Any other exception gets a generic message, and the full exception is passed to
                // the ILog service.
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
}

        protected override bool EditCanExecute()
        {
            // When records are loaded, SelectedItems is replaced with wrappers for every record.
            // For example, 4 loaded rows give Count 4, so the method returns true whatever the
            // grid selection is. With no records, the previous SelectedItems decides the result.
            if(PstateList != null && PstateList.Any())
                       {
                           this.SelectedItems = this.PstateList.Select(x => new FireStateViewModel(x)).ToList();
                       }
            return
                this.SelectedItems != null &&
                this.SelectedItems.Count > 0;
        }

        #endregion Переопределенные методы
    }
}
