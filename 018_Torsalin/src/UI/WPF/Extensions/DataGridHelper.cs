/*
 * Extension methods that return the row and cell containers of a WPF DataGrid, which may not exist
 * yet while the grid virtualizes off-screen items. Each lookup first asks the item container
 * generator. If that gives null, it scrolls the target into view, which generates the container,
 * and asks once more. GetCell by indexes goes from GetRow to the row's cells presenter, found in
 * its visual tree, and then to the cell. Any step still missing after its retry yields null.
 */
#region Include Directives

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Xceed.Wpf.DataGrid;

#endregion

namespace Torsalin.UI.WPF.Extensions
{
    #region Class DataGridHelper

    public static class DataGridHelper
    {
        #region Methods

        #region Public

        public static DataGridCell GetCell(this System.Windows.Controls.DataGrid dataGrid1, DataGridRow row, int column)
        {
            return null;
        }

        public static DataGridCell GetCell(this System.Windows.Controls.DataGrid grid, int row, int column)
        {
            DataGridRow rowContainer = grid.GetRow(row);
            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = Torsalin.UI.WPF.Helpers.TreeHelper.GetVisualChild<DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                {
                    // A generated row may not have applied its template yet. Scrolling it into
                    // view lays it out, and the row is fetched again before the presenter is
                    // searched a second time.
                    grid.ScrollIntoView(rowContainer);
                    rowContainer = grid.GetRow(row);
                    presenter = Torsalin.UI.WPF.Helpers.TreeHelper.GetVisualChild<DataGridCellsPresenter>(rowContainer);
                }
                if (presenter == null)
                    return null;

                DataGridCell cell;
                cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                if (cell == null)
                {
                    // Cells are virtualized per column too, so this scroll also targets the column
                    // with the same index to get the cell generated.
                    grid.ScrollIntoView(rowContainer, grid?.Columns?[column]);
                    cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                }
                return cell;
            }

            return null;
        }

        public static DataGridRow GetRow(this System.Windows.Controls.DataGrid grid, int index)
        {
            DataGridRow row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // Pending layout is applied first, then the grid scrolls to the item at that index
                // so its row gets generated.
                grid.UpdateLayout();
                grid.ScrollIntoView(grid.Items[index]);
                row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        public static DataGridRow GetSelectedRow(this System.Windows.Controls.DataGrid grid)
        {
            // Unlike GetRow, this does not scroll. It returns null when the selected row has no
            // generated container.
            return (DataGridRow)grid.ItemContainerGenerator.ContainerFromItem(grid.SelectedItem);
        }

        #endregion

        #endregion
    }

    #endregion
}
