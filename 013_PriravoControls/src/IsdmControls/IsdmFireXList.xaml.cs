/*
 * Lists ISDM fire records in a grid bound to an IsdmListViewModel and lets the user request an
 * import of ISDM data for a chosen period. Grid selection is copied into the view model, and
 * finishing the date range refreshes it. BeginDate and EndDate read and write the view model held
 * as the "viewModel" resource. The import button validates the period, builds an
 * IsdmDownloadRequest from the current association and sends it as a message through the client
 * context, with errors shown in a modal box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.IsdmControls.ViewModel;
using Priravo.Controls.Model;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;

using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.WPF.Controls;
using Torsalin.GenUI.Controls;
using ModalMessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.IsdmControls
{
    /// <summary>
    /// Список ФИРИКС
    /// </summary>
    public partial class IsdmFireXList
    {
        #region Конструкторы

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public IsdmFireXList()
        {
            InitializeComponent();
            
            ViewModelHelper.SwallowBeginEditKeys(dgwGrid);

            IPriravoAssociation association = RC.Get<IPriravoAssociation>();
            // Branches of type Рослесхоз have the import panel collapsed; without an association
            // the panel stays visible.
            if (association != null && association.BranchType == PriravoBranchType.Рослесхоз)
            {
                ImportPanel.Visibility = Visibility.Collapsed;
            }
        }

        #endregion Конструкторы

        #region Обработчики событий

        /// <summary>
        /// Обработчик события выбора записи
        /// </summary>
        private void DataGridControlSelectionChanged(object sender, Xceed.Wpf.DataGrid.DataGridSelectionChangedEventArgs e)
        {
            var viewModel = (dgwGrid.DataContext as IsdmListViewModel );

            if (viewModel != null)
            {
                // The view model is reached through the grid's DataContext; when that is not an
                // IsdmListViewModel, the selection is not passed on.
                viewModel.SelectedItems = dgwGrid.SelectedItems;
            }
        }
        #endregion Обработчики событий

        private void DateRangeExtendedControl_OnFinished(object sender, RoutedEventArgs e)
        {
            var viewModel = (dgwGrid.DataContext as IsdmListViewModel);

            if (viewModel != null)
            {
                viewModel.RefreshCommand.Execute(null);
            }
        }

        #region Свойства

        /// <summary>
        /// Дата начала периода
        /// </summary>
        public DateTime BeginDate
        {
            // Each access looks up the "viewModel" resource and casts it, so a missing resource or
            // a different type throws.
            get { return ((IsdmListViewModel) FindResource("viewModel")).BeginDate; }
            set { ((IsdmListViewModel) FindResource("viewModel")).BeginDate = value; }
        }

        /// <summary>
        /// Дата конца периода
        /// </summary>
        public DateTime EndDate
        {
            get { return ((IsdmListViewModel)FindResource("viewModel")).EndDate; }
            set { ((IsdmListViewModel)FindResource("viewModel")).EndDate = value; }
        }

        #endregion Свойства

        #region Обработка событий

        /// <summary>
        /// Контроллер событий [Нажатие кнопки Импорт]
        /// </summary>
        private void ctrImportBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The error text is cleared first so that a message from an earlier attempt does
                // not linger after a valid request.
                ErrorBox.Text = "";
                // Both dates must fall in the same year, since the detail check below compares
                // day-of-year numbers.
                if (BeginDate.Year != EndDate.Year)
                {
                    ErrorBox.Text = "Даты должны быть заданы в одном годовом интервале.";
                    return;
                }
                // For a detailed import the day-of-year difference may be at most 7: 1 to 8
                // January gives 7 and passes, while 1 to 9 January gives 8 and is rejected.
                if (checkBoxInDetail.IsChecked == true && EndDate.DayOfYear - BeginDate.DayOfYear > 7)
                {
                    ErrorBox.Text = "Для импорта детальной информации о пожарах выберите период времени не более недели.";
                    return;
                }
                var conn = RC.Get<IPriravoAssociation>();
                // IsFireData is always set, and detail data is requested only when the check box
                // is ticked.
                var requestParams = new IsdmDownloadRequest
                {
                    DateFrom = BeginDate.Date,
                    DateTo = EndDate.Date,
                    SubjectsCodes = conn.SubjectCode,
                    SystemType = conn.BranchType,
                    IsFireData = true,
                    IsFireDetailData = checkBoxInDetail.IsChecked == true
                };

                //Отправляем сообщение на закачку данных ИСДМ-Рослесхоз
                var request = (RC.GetContext<Data.Galretia.Model.Old.YasenOldEntities>() as IClientContext);
                request.SendMessage("MessageDrivenProcessingCenter.Yasen", "ImportISDMDataControl", @"IsdmDownloadRequest",
                    requestParams);
            }
            catch (UIException uex)
            {
                // A UIException shows its UIMessage to the user; any other exception is logged and
                // replaced with a general message.
                ModalMessageBox.Show("Ошибка при импорте данных из ИСДМ-Рослесхоз:\n\n" + uex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex);
                ModalMessageBox.Show("Неизвестная ошибка при импорте данных из ИСДМ-Рослесхоз", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion Обработка событий
    }
}
