// Stands in for Xceed.Wpf.DataGrid v5.0: the grid's contexts that hold selected items
// (DataGridControl.SelectedContexts, CurrentContext), expanded details, a column's VisiblePosition and the Export namespace (CSV export of a grid's items).
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Xceed.Wpf.DataGrid
{
    /// <summary>The items of one grid (the master grid or a grid shown in its details) with their selection.</summary>
    public partial class DataGridContext
    {
        public DataGridContext(DataGridControl dataGridControl) { this.DataGridControl = dataGridControl; }

        public DataGridControl DataGridControl { get; }

        public IList SelectedItems => this.DataGridControl.SelectedItems;

        public System.Windows.Controls.ItemCollection Items => this.DataGridControl.Items;

        public object CurrentItem { get => this.DataGridControl.CurrentItem; set => this.DataGridControl.CurrentItem = value; }

        /// <summary>The contexts of the grids shown in the expanded details of this context's rows.</summary>
        public IEnumerable<DataGridContext> GetChildContexts() =>
            GroupConfiguration.FindAll<DataGridControl>(this.DataGridControl).Where(g => FindParent<DataGridControl>(VisualTreeHelper.GetParent(g)) == this.DataGridControl).Select(g => new DataGridContext(g));
    }

    public partial class DataGridControl
    {
        /// <summary>The context of this grid's own items.</summary>
        public DataGridContext CurrentContext => new DataGridContext(this);

        /// <summary>Whether the details of the item's row are shown.</summary>
        public bool AreDetailsExpanded(object dataItem) =>
            this.ItemContainerGenerator.ContainerFromItem(dataItem) is System.Windows.Controls.DataGridRow row && row.DetailsVisibility == Visibility.Visible;

        /// <summary>Shows the details of the item's row.</summary>
        public void ExpandDetails(object dataItem)
        {
            if (this.ItemContainerGenerator.ContainerFromItem(dataItem) is System.Windows.Controls.DataGridRow row)
                row.DetailsVisibility = Visibility.Visible;
        }

        /// <summary>The contexts (this grid and the grids inside its rows) in which items are selected.</summary>
        public ReadOnlyCollection<DataGridContext> SelectedContexts
        {
            get
            {
                var contexts = new List<DataGridContext>();
                Collect(this, contexts);
                return contexts.AsReadOnly();
            }
        }

        private static void Collect(DependencyObject parent, List<DataGridContext> contexts)
        {
            if (parent is DataGridControl grid && grid.SelectedItems.Count > 0)
                contexts.Add(new DataGridContext(grid));
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                Collect(VisualTreeHelper.GetChild(parent, i), contexts);
        }
    }
}

namespace Xceed.Wpf.DataGrid
{
    public partial class ColumnBase
    {
        /// <summary>The column's place on screen (its WPF DisplayIndex).</summary>
        public int VisiblePosition { get => this.Inner.DisplayIndex; set => this.Inner.DisplayIndex = value; }
    }
}

namespace Xceed.Wpf.DataGrid.Export
{
    /// <summary>Writes the grid's items, one line each, with the visible columns' values separated by Separator.</summary>
    public class CsvExporter
    {
        public CsvExporter(DataGridControl dataGridControl) { this.DataGridControl = dataGridControl; }

        public DataGridControl DataGridControl { get; }

        public char Separator { get; set; } = ';';

        public bool IncludeColumnHeaders { get; set; } = true;

        public void Export(Stream stream)
        {
            var columns = this.DataGridControl.Columns.Where(c => c.Visible && !string.IsNullOrEmpty(c.FieldName)).ToList();
            var writer = new StreamWriter(stream);
            if (this.IncludeColumnHeaders)
                writer.WriteLine(string.Join(this.Separator.ToString(), columns.Select(c => c.Title)));
            foreach (var item in this.DataGridControl.Items)
                writer.WriteLine(string.Join(this.Separator.ToString(), columns.Select(c => item?.GetType().GetProperty(c.FieldName)?.GetValue(item, null))));
            writer.Flush();
        }
    }
}
