/*
 * Hosts the route segment grid and copies the grid's selection into RouteSegmentListViewModel on
 * every change, so the view model sees the selected rows; nothing is copied when the DataContext
 * is another type.
 */
using System.Windows;
using Priravo.Controls.GisControls.RouteControls.ViewModel;
using Xceed.Wpf.DataGrid;
using Torsalin.GenUI.Controls;

namespace Priravo.Controls.GisControls.RouteControls
{
    public partial class RouteSegmentList : UIPageContent
    {
        public RouteSegmentList()
        {
            this.InitializeComponent();
        }
        private void DataGridControlSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            RouteSegmentListViewModel viewModel = dgwGrid.DataContext as RouteSegmentListViewModel;
            if (viewModel != null) viewModel.SelectedItems = dgwGrid.SelectedItems;
        }
    }//end of class
}//end of namespace
