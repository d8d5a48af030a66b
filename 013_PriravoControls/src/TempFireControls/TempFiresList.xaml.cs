/*
 * Code-behind for the temporary fires list page. It binds to the view model declared as the
 * "viewModel" resource. A double-click on a cell runs that view model's DataGridDoubleClickCommand
 * when the command allows it.
 */
namespace Priravo.Controls.TempFireControls
{
    using Torsalin.GenUI.Controls;
    using System.Windows.Controls;

    using Torsalin.UI.MVVM;
    using Xceed.Wpf.DataGrid;
    using System.Windows.Input;

    /// <summary>
    /// Логика взаимодействия для TempFiresList.xaml
    /// </summary>
    public partial class TempFiresList : UIPageContent
    {
        public TempFiresList()
        {
            InitializeComponent();
            // The view model comes from the XAML resources, and the double-click handler looks up
            // the same resource, so both use the same instance.
            DataContext = Resources["viewModel"];
            ViewModelHelper.SwallowBeginEditKeys(ctrGrid);
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            RelayCommand cmd = ((TempFiresListViewModel) FindResource("viewModel")).DataGridDoubleClickCommand;
            // The command runs only when CanExecute allows it, so a double-click in a disallowed
            // state does nothing.
            if (cmd.CanExecute(null))
            {
                cmd.Execute(null);
            }

        }
    }
}
