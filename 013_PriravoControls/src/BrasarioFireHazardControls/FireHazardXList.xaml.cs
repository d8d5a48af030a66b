/*
 * Shows a grid list page whose view model comes from the XAML resources rather than being created
 * in code. Cell double-clicks and the end of a date range edit are passed to that view model's
 * commands.
 */
using System.Windows;
using System.Windows.Input;
using Priravo.Common.Iva;
using Priravo.Controls.BrasarioFireHazardControls.ViewModel;
using Torsalin.GenUI.Controls;

namespace Priravo.Controls.BrasarioFireHazardControls
{
    /// <summary>
    /// Логика взаимодействия для FireHazardXList.xaml
    /// </summary>
    public partial class FireHazardXList : UIPageContent
    {
        private FireHazardListViewModel viewModel;

        public FireHazardXList()
        {
            InitializeComponent();

            ViewModelHelper.SwallowBeginEditKeys(ctrGrid);

            // Must follow InitializeComponent, because the "viewModel" resource is declared in the
            // XAML. FindResource throws if the resource is absent.
            viewModel = (FireHazardListViewModel)FindResource("viewModel");
        }

        public override string GetPageTitle()
        {
            return "Пожароопасные объекты и ситуации";
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ICommand command = viewModel.DataGridDoubleClickCommand;
            // When the command is disabled, a double-click does nothing.
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private void DateRangeExtendedControl_OnFinished(object sender, RoutedEventArgs e)
        {
            // Reloads the list once the date range selection is finished.
            viewModel.RefreshCommand.Execute(null);
        }
    }
}
