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
            DataContext = Resources["viewModel"];
            // Keys matching the BeginEdit gestures are swallowed on this grid only, so they do not
            // start an edit here while other grids keep them.
            ctrGrid.PreviewKeyDown += (s, e) =>
            {
                foreach (InputGesture gesture in DataGridCommands.BeginEdit.InputGestures)
                    if (gesture.Matches(ctrGrid, e)) { e.Handled = true; return; }
            };
        }

        private void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Uses the same view model instance that the constructor set as DataContext.
            RelayCommand cmd = ((TempFiresListViewModel) FindResource("viewModel")).DataGridDoubleClickCommand;
            // The command is run only when it allows it, such as when a row is chosen.
            if (cmd.CanExecute(null))
            {
                cmd.Execute(null);
            }

        }
    }
}
