/*
 * Shows the meteo list page, whose MeteoMasterViewModel lives as the "viewModel" resource rather
 * than as the DataContext. A double-click on a cell opens the meteo card through the view model's
 * command, but only while MeteoAutoVisibility is not Collapsed. BeginDate and EndDate hold no
 * state of their own and forward to that resource. The import command validates the date range and
 * sends an ISDM download request for meteo and forecast data through the data context's messaging.
 * When the import button loads, it reads the adjustment settings, and the import panel is enabled
 * only if MeteoAuto is 0.
 */
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.MeteoControls.ViewModels;

using Torsalin.GenUI.Controls;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;

using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;
using System;
using System.Windows;
using System.Windows.Input;
using MessageBox = Torsalin.UI.WPF.ModalMessageBox.MessageBox;

namespace Priravo.Controls.MeteoControls
{
    public partial class MeteoXList : UIPageContent
    {
        public MeteoXList()
        {
            InitializeComponent();
            // Called after InitializeComponent because ctrDataGrid exists only once the XAML is
            // loaded.
            ViewModelHelper.SwallowBeginEditKeys(ctrDataGrid);
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // FindResource throws if the "viewModel" key is missing, and the cast fails if the
            // resource is another type.
            MeteoMasterViewModel viewModel = (MeteoMasterViewModel)FindResource("viewModel");

            // With MeteoAutoVisibility collapsed, a double-click does nothing.
            if (viewModel.MeteoAutoVisibility == Visibility.Collapsed)
                return;

            var openMeteoCardCommand = viewModel.DataGridDoubleClickCommand;

            if (openMeteoCardCommand.CanExecute(null))
            {
                openMeteoCardCommand.Execute(null);
            }
        }

        /// <summary>
        /// Every get and set performs a fresh resource lookup.
        /// </summary>
        public DateTime BeginDate
        {
            get { return ((MeteoMasterViewModel)this.FindResource("viewModel")).BeginDate; }
            set { ((MeteoMasterViewModel)this.FindResource("viewModel")).BeginDate = value; }
        }

        public DateTime EndDate
        {
            get { return ((MeteoMasterViewModel)this.FindResource("viewModel")).EndDate; }
            set { ((MeteoMasterViewModel)this.FindResource("viewModel")).EndDate = value; }
        }

        private ICommand importCommand;

        /// <summary>
        /// Created lazily on first read, then reused on later reads.
        /// </summary>
        public ICommand ImportCommand
        {
            get
            {
                if (this.importCommand == null)
                {
                    this.importCommand = new RelayCommand(this.ctrImportBtn_Click);
                }
                return this.importCommand;
            }
        }

        /// <summary>
        /// Filled each time the import button's Loaded event fires.
        /// </summary>
        private MeteoAdjustmentModel meteoAdjustmentModel;

        private void ctrImportBtn_Click()
        {
            try
            {
                ErrorBox.Text = "";

                // Only the years are compared, so a range from December to the following January
                // is rejected, and no request is sent.
                if (BeginDate.Year != EndDate.Year)
                {
                    ErrorBox.Text = "Даты должны быть заданы в одном годовом интервале.";
                    return;
                }

                IPriravoAssociation priravoAssociation = Torsalin.ReferenceCollector.RC.Get<IPriravoAssociation>();
                // Times of day are dropped, and the subject code and branch type come from the
                // registered IPriravoAssociation.
                IsdmDownloadRequest isdmDownloadRequest = new IsdmDownloadRequest
                {
                    DateFrom = BeginDate.Date,
                    DateTo = EndDate.Date,
                    SubjectsCodes = priravoAssociation.SubjectCode,
                    SystemType = priravoAssociation.BranchType,
                    IsMeteoData = true,
                    IsMeteoForecastData = true
                };
                // The request's type name is sent as the message type, together with the request
                // object, to the named processing endpoint.
                Torsalin.ReferenceCollector.RC.GetContext<Data.Galretia.Model.Old.YasenOldEntities>().SendMessage(
                    "MessageDrivenProcessingCenter.Yasen",
                    "ImportISDMDataControl",
                    typeof(IsdmDownloadRequest).Name, isdmDownloadRequest);
            }
            catch (Torsalin.Exceptions.UIException ex)
            {
                // A UIException carries a message meant for the user, which is shown as is; any
                // other exception is logged and replaced by a generic message.
                MessageBox.Show("Ошибка при импорте данных из ИСДМ-Рослесхоз:\n\n" + ex.UIMessage,
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                Torsalin.ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                MessageBox.Show("Неизвестная ошибка при импорте данных из ИСДМ-Рослесхоз",
                    "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ImportBtn_OnLoaded(object sender, RoutedEventArgs e)
        {
            meteoAdjustmentModel = new MeteoAdjustmentModel();
            Torsalin.ReferenceCollector.RC.Get<IAdjustmentSaver>().Fill(meteoAdjustmentModel);

            // Only a MeteoAuto value of 0 enables importing; any other value disables the panel.
            this.ImportPanel.IsEnabled = meteoAdjustmentModel.MeteoAuto == 0;
        }
    }
}
