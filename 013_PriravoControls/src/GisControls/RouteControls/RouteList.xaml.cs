/*
 * Code-behind for a route grid page. When the Xceed grid's selection changes, it hands the grid's
 * SelectedItems to the RouteListViewModel bound as the grid's DataContext, so the view model works
 * with what the user has picked.
 */
using Torsalin.GenUI.Controls;

using Torsalin;
using Torsalin.ReferenceCollector;
using Torsalin.Common.Querying;
using System.Linq.Expressions;
using Priravo.Client.Logic;
using Priravo.Common.Model;
using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.Interfaces.Security;
using Priravo.Controls.GisControls.RouteControls.ViewModel;
using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.GisControls.RouteControls
{
    public partial class RouteList : UIPageContent
    {
        public RouteList()
        {
            InitializeComponent();
        }

        private void DataGridControlSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            // The as-cast gives null when the grid is unbound or bound to some other type, and
            // then the selection is not passed on.
            var routeListViewModel = dgwGrid.DataContext as RouteListViewModel;
            if (routeListViewModel != null)
                routeListViewModel.SelectedItems = dgwGrid.SelectedItems;
        }
    }
}
