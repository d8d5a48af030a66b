using System.Windows;
using Priravo.Controls.ServiceControls.ViewModel;
using Torsalin.GenUI.Controls;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.ServiceControls
{
    /// <summary>
    /// Interaction logic for QueueList.xaml
    /// </summary>
    public partial class QueueList: UIPageContent
    {
        /// <summary>
        /// Keys matching the BeginEdit gestures are swallowed on this grid only, so the usual edit key
        /// does not open editing here while other Xceed grids keep it.
        /// </summary>
        public QueueList()
        {
            InitializeComponent();
            ViewModelHelper.SwallowBeginEditKeys(dgwGrid);
        }

        /// <summary>
        /// The view model receives the grid's live SelectedItems collection; nothing is pushed when
        /// the DataContext is not a QueueListViewModel.
        /// </summary>
        private void DataGridControlSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {            
            if (gridRoot.DataContext is QueueListViewModel vm)
                vm.SelectedItems = dgwGrid.SelectedItems;
        }

        /// <summary>
        /// Each completed date range choice reloads the queue through the view model's refresh
        /// command.
        /// </summary>
        private void DateRangeExtendedControl_OnFinished(object sender, RoutedEventArgs e)
        {
            if (gridRoot.DataContext is QueueListViewModel vm)
                vm.RefreshCommand.Execute(null);
        }
    }
}
