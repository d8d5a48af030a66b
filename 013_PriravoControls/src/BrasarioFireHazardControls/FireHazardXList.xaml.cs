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

            // Clears the grid-wide BeginEdit gestures so a double-click on a cell opens the object
            // instead of starting an inline edit; this affects every Xceed grid in the process.
            Xceed.Wpf.DataGrid.DataGridCommands.BeginEdit.InputGestures.Clear();

            // Uses the same instance declared in the XAML resources, which is also the grid's
            // DataContext.
            viewModel = (FireHazardListViewModel)FindResource("viewModel");
        }

        public override string GetPageTitle()
        {
            return "Пожароопасные объекты и ситуации";
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ICommand command = viewModel.DataGridDoubleClickCommand;
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        /// <summary>
        /// Reloads the list each time the date range selection is finished.
        /// </summary>
        private void DateRangeExtendedControl_OnFinished(object sender, RoutedEventArgs e)
        {
            viewModel.RefreshCommand.Execute(null);
        }
    }
}
