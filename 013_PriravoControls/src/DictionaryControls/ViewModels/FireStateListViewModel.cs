/*
 * Loads Pstate records with kod below 10 as fire states, wraps each in a FireStateViewModel for
 * the grid and opens a FireStateDictionaryCard to edit the selected one. Except in design mode,
 * the constructor starts a load through the refresh command. RefreshInternal waits for the data
 * request and then keeps the raw Pstate list together with the wrappers. EditCanExecute derives
 * its answer from the raw list, and EditInternal fills the card from SelectedItem before showing
 * the card container.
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
    public class FireStateListViewModel : XceedGridViewModelBase<YasenOldEntities>
    {
        #region Поля

        private List<FireStateViewModel> fireStateList;
        /// <summary>
        /// Raw Pstate records from the last successful refresh. The field is null until the first
        /// fetch completes and is used by EditCanExecute.
        /// </summary>
        private List<Pstate> PstateList;

        private FireStateDictionaryCard cardContent;
        private int selectedIndex;
        private FireStateViewModel selectedItem;

        #endregion Поля

        #region Свойства
        #region Связанные с XAML view контроллера

        public FireStateDictionaryCard CardContent
        {
            get
            {
                return cardContent;
            }
            set
            {
                // Because EditInternal always creates a new card, every edit passes this check and
                // notifies the view.
                if (cardContent != value)
                {
                    cardContent = value;
                    RaisePropertyChanged("CardContent");
                }
            }
        }

        public List<FireStateViewModel> FireStateList
        {
            get
            {
                return fireStateList;
            }
            set
            {
                fireStateList = value;
                this.RaisePropertyChanged("FireStateList");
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
                // A value of -1 (no selection) is dropped so the previous index survives, and a
                // repeated value raises no notification.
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

        public FireStateListViewModel()
            : base()
        {
            // The field already holds 0, so this assignment does not notify.
            this.SelectedIndex = 0;
            // The designer skips data access, so FireStateList remains null there.
            if (this.IsInDesignMode) return;

            this.RefreshCommand.Execute(null);
        }

        #endregion Конструктор

        #region Переопределенные методы

        protected override void EditInternal()
        {
            var card = new FireStateDictionaryCard();

            // Editing follows the single SelectedItem. A null selection makes the method return,
            // and the card created above goes unused.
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

                // A missing context becomes a UIException, whose UIMessage is shown by the first
                // catch.
                var context = Torsalin.ReferenceCollector.RC.GetContext<YasenOldEntities>();

                if (context == null)
                    throw new UIException(UIMessage: "Не удалось получить ClientContext. " +
                        "Невозможно получить данные.");

                // Fire states are the Pstate rows with kod below 10. For example, kod 3 is listed
                // here, kod 15 goes to FailureReasonListViewModel, and kod 10 matches neither.
                var asyncResult = context.GetListBegin<Pstate>(pc => pc.Where(p => p.kod < 10), null, null);
                // Blocks until the request finishes, so GetListEnd receives a completed result.
                asyncResult.AsyncWaitHandle.WaitOne();

                // Both lists are assigned only after a successful fetch, so an error keeps the old
                // data.
                PstateList = context.GetListEnd<Pstate>(asyncResult).ToList();

                FireStateList = PstateList.Select(x => new FireStateViewModel(x)).ToList();

                this.RaisePropertyChanged("FireStateList");

            }
            catch (UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Ошибка получения списка состояний пожара.",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при отображении списка состояний пожара. Подробности в логе.",
                    "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                // Other exceptions show a generic message and are passed in full to the ILog
                // service.
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex, true);
            }
}

        protected override bool EditCanExecute()
        {
            // With records loaded, SelectedItems becomes wrappers for every record. For example, 6
            // states give Count 6, so the method returns true regardless of the grid selection.
            // Otherwise the existing SelectedItems decides the result.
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
