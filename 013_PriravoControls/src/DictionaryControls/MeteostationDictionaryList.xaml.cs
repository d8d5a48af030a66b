/*
 * A list page for meteostations with a year filter and an import action, whose cell double-clicks
 * go to the command of the "viewModel" resource. BeginDate and EndDate map the view model's
 * SelectedYear string to 1 January and 31 December of that year, and setting either one writes
 * only the year back. The import button builds a download request for that range from the
 * registered association settings and sends it as a message through the data context, reporting
 * failures in a message box.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Priravo.Controls.DictionaryControls.ViewModels;
using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.GenUI.Controls;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;
using Torsalin.UI.WPF.ModalMessageBox;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.DictionaryControls
{
    public partial class MeteostationDictionaryList: UIPageContent
    {
        public MeteostationDictionaryList()
        {
            InitializeComponent();
        }

        void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var viewModel = (this.FindResource("viewModel") as MeteostationDictionaryListViewModel);

            if (viewModel.DataGridDoubleClickCommand.CanExecute(null))
                viewModel.DataGridDoubleClickCommand.Execute(null);
        }

        public DateTime BeginDate
        {
            get
            {
                // SelectedYear must hold a year number. For example, "2015" gives 1 January 2015
                // here and 31 December 2015 in EndDate. A null string converts to 0, which the
                // DateTime constructor rejects with an exception.
                var year = Convert.ToInt32((this.FindResource("viewModel") as MeteostationDictionaryListViewModel).SelectedYear);
                return new DateTime(year, 1, 1);
            }
            set
            {
                (this.FindResource("viewModel") as MeteostationDictionaryListViewModel).SelectedYear = value.Year.ToString();

            }
        }

        public DateTime EndDate
        {
            get
            {
                var year = Convert.ToInt32((this.FindResource("viewModel") as MeteostationDictionaryListViewModel).SelectedYear);
                return new DateTime(year, 12, 31);
            }
            set
            {
                (this.FindResource("viewModel") as MeteostationDictionaryListViewModel).SelectedYear = value.Year.ToString();
            }
        }

        private void ctrImportBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The error text is cleared first so that a message from an earlier attempt does
                // not stay on screen.
                ErrorBox.Text = String.Empty;
                if (BeginDate.Year != EndDate.Year)
                {
                    this.ErrorBox.Text = "Даты должны быть заданы в одном годовом интервале.";
                    return;
                }

                // The subject codes and system type of the request come from the registered
                // IPriravoAssociation.
                var assosiation = RC.Get<IPriravoAssociation>();
                var request = new IsdmDownloadRequest()
                {
                    DateFrom = BeginDate.Date,
                    DateTo = EndDate.Date,
                    SubjectsCodes = assosiation.SubjectCode,
                    SystemType = assosiation.BranchType,
                    IsMeteostationsData = true
                };

                RC.GetContext<YasenOldEntities>()
                    .SendMessage(
                        "MessageDrivenProcessingCenter.Yasen",
                        "ImportISDMDataControl",
                        "IsdmDownloadRequest",
                        request);
            }
            catch (UIException UIEx)
            {
                // A UI exception carries a user-facing message, which is shown here. Any other
                // exception is logged first and then shown with a generic text.
                Torsalin.UI.WPF.ModalMessageBox
                    .MessageBox.Show("Ошибка при импорте данных из ИСДМ-Рослесхоз:\n\n" + UIEx.UIMessage, "Ошибка",
                        MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception exc)
            {
                RC.Get<ILog>().Error(exc, true);
                Torsalin.UI.WPF.ModalMessageBox
                    .MessageBox.Show("Неизвестная ошибка при импорте данных из ИСДМ-Рослесхоз", "Ошибка",
                        MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
