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
        /// Clearing the BeginEdit gestures, which are static and shared, stops the usual edit key
        /// from opening editing in every Xceed grid in the process, not just this one.
        /// </summary>
        public QueueList()
        {
            InitializeComponent();
            DataGridCommands.BeginEdit.InputGestures.Clear();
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
