/*
 * Code-behind for a route point grid page. When the Xceed grid's selection changes, it hands the
 * grid's SelectedItems to the RoutePointListViewModel bound as the grid's DataContext, so the view
 * model works with what the user has picked.
 */
using System.Linq.Expressions;
using Torsalin.GenUI.Controls;

using Torsalin;
using Torsalin.ReferenceCollector;
using Torsalin.Common.Querying;
using Priravo.Client.Logic;

using Data.Galretia.Model.Old;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.Interfaces.Security;
using Priravo.Controls.GisControls.RouteControls.ViewModel;

using Xceed.Wpf.DataGrid;

namespace Priravo.Controls.GisControls.RouteControls
{
    public partial class RoutePointList : UIPageContent
    {
        public RoutePointList()
        {
            InitializeComponent();
        }

        private void DataGridControlSelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            // The as-cast gives null when the grid is unbound or bound to some other type, and
            // then the selection is not passed on.
            var routePointViewModel = dgwGrid.DataContext as RoutePointListViewModel;
            if (routePointViewModel != null)
                routePointViewModel.SelectedItems = dgwGrid.SelectedItems;
        }
    }
}
