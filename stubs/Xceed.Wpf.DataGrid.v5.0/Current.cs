// Stands in for Xceed.Wpf.DataGrid v5.0: the grid's current-item event, deferred operations, its contexts'
// parents (master row and grid), group levels and their expanded state, and the Excel (xlsx) export.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Xceed.Wpf.DataGrid
{
    public class DataGridCurrentChangedEventArgs : EventArgs
    {
        public DataGridCurrentChangedEventArgs(object oldCurrent, object newCurrent) { this.OldCurrent = oldCurrent; this.NewCurrent = newCurrent; }

        public object OldCurrent { get; }

        public object NewCurrent { get; }
    }

    /// <summary>The expanded state of one group level: expands or collapses the group headers (WPF Expanders) of that level.</summary>
    public class GroupConfiguration
    {
        private readonly DataGridControl grid;
        private readonly int level;
        private bool isExpanded = true;

        internal GroupConfiguration(DataGridControl grid, int level) { this.grid = grid; this.level = level; }

        public bool IsExpanded
        {
            get => this.isExpanded;
            set
            {
                this.isExpanded = value;
                foreach (var item in FindAll<GroupItem>(this.grid).Where(g => Depth(g) == this.level))
                    foreach (var expander in FindAll<Expander>(item).Take(1))
                        expander.IsExpanded = value;
            }
        }

        private static int Depth(DependencyObject element)
        {
            int depth = -1;
            for (var parent = element; parent != null && !(parent is DataGridControl); parent = VisualTreeHelper.GetParent(parent))
                if (parent is GroupItem) depth++;
            return depth;
        }

        internal static IEnumerable<T> FindAll<T>(DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T t) yield return t;
                foreach (var inner in FindAll<T>(child)) yield return inner;
            }
        }
    }

    public partial class DataRow
    {
        /// <summary>The item the row shows.</summary>
        public object Value => this.Item;

        /// <summary>The row's cells, found by their column's field name.</summary>
        public CellCollection Cells => new CellCollection(this);
    }

    /// <summary>The cells of a row by field name (WPF's DataGridCell, with its Background and Foreground).</summary>
    public class CellCollection
    {
        private readonly DataRow row;

        public CellCollection(DataRow row) { this.row = row; }

        /// <summary>The cell of the column with this field name; null when the row has no such (realised) cell.</summary>
        public System.Windows.Controls.DataGridCell this[string fieldName]
        {
            get
            {
                var grid = System.Windows.Controls.ItemsControl.ItemsControlFromItemContainer(this.row) as DataGridControl;
                var column = grid?.Columns[fieldName];
                return column == null ? null : column.Inner.GetCellContent(this.row)?.Parent as System.Windows.Controls.DataGridCell;
            }
        }
    }

    public partial class DataGridContext
    {
        public DataGridControl OwnerDataGridControl => this.DataGridControl;

        /// <summary>The master row whose details hold this context's grid; null for the root grid.</summary>
        public DataRow ParentDataRow => FindParent<DataRow>(VisualTreeHelper.GetParent(this.DataGridControl));

        /// <summary>The context of the grid that holds this one in its details; null for the root grid.</summary>
        public DataGridContext ParentContext
        {
            get
            {
                var parentGrid = FindParent<DataGridControl>(VisualTreeHelper.GetParent(this.DataGridControl));
                return parentGrid == null ? null : new DataGridContext(parentGrid);
            }
        }

        /// <summary>Shows or hides the details of every row of this context's grid and of the detail grids under it that lie in the given grid.</summary>
        public void ExpandSubDetails(DataGridControl dataGridControl, bool isExpand)
        {
            foreach (var grid in new[] { this.DataGridControl }.Concat(GroupConfiguration.FindAll<DataGridControl>(this.DataGridControl)))
                foreach (var row in GroupConfiguration.FindAll<DataGridRow>(grid).Where(r => FindParent<DataGridControl>(VisualTreeHelper.GetParent(r)) == grid))
                    row.DetailsVisibility = isExpand ? Visibility.Visible : Visibility.Collapsed;
        }

        private static T FindParent<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null && !(element is T)) element = VisualTreeHelper.GetParent(element);
            return element as T;
        }
    }

    public partial class DataGridControl
    {
        /// <summary>The items selected in this grid and in the detail grids under it.</summary>
        public System.Collections.IList GlobalSelectedItems
        {
            get
            {
                var items = new System.Collections.ArrayList(this.SelectedItems);
                foreach (var grid in GroupConfiguration.FindAll<DataGridControl>(this))
                    foreach (var item in grid.SelectedItems)
                        if (!items.Contains(item)) items.Add(item);
                return items;
            }
        }

        /// <summary>Raised when the current item changes.</summary>
        public event EventHandler<DataGridCurrentChangedEventArgs> CurrentChanged;

        private object lastCurrent;

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (Equals(this.lastCurrent, this.CurrentItem)) return;
            var old = this.lastCurrent;
            this.lastCurrent = this.CurrentItem;
            this.CurrentChanged?.Invoke(this, new DataGridCurrentChangedEventArgs(old, this.CurrentItem));
        }

        /// <summary>Runs the action after the grid has handled what is queued (at DataBind priority).</summary>
        public void DispatchOperation(Action action) => this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, action);

        /// <summary>The contexts at the grid's top level: its own.</summary>
        public IEnumerable<DataGridContext> GetRootLevelContexts() => new[] { this.CurrentContext };

        /// <summary>The grid's group levels (its view's group descriptions), outermost first.</summary>
        public IEnumerable<System.ComponentModel.GroupDescription> ToGroupLevelDescriptionsFlat() => this.Items.GroupDescriptions.ToList();

        /// <summary>The expanded state of the group level the description stands for.</summary>
        public GroupConfiguration GetDetailConfiguration(System.ComponentModel.GroupDescription groupDescription) =>
            new GroupConfiguration(this, this.Items.GroupDescriptions.IndexOf(groupDescription));

        /// <summary>Writes the visible columns and the items into one sheet of an xlsx workbook (inline strings).</summary>
        public void ExportToExcel(string fileName, XlsxExportSettings settings)
        {
            var columns = this.Columns.Where(c => c.Visible && !string.IsNullOrEmpty(c.FieldName)).OrderBy(c => c.Inner.DisplayIndex).ToList();
            var rows = new List<IEnumerable<object>> { columns.Select(c => c.Title) };
            foreach (var item in this.Items)
                rows.Add(columns.Select(c => item?.GetType().GetProperty(c.FieldName)?.GetValue(item, null)));
            var sheet = new StringBuilder("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            foreach (var row in rows)
                sheet.Append("<row>").Append(string.Concat(row.Select(v => "<c t=\"inlineStr\"><is><t>" + SecurityElement.Escape(Convert.ToString(v)) + "</t></is></c>"))).Append("</row>");
            sheet.Append("</sheetData></worksheet>");
            const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/";
            using (var package = Package.Open(fileName, FileMode.Create))
            {
                var book = package.CreatePart(new Uri("/xl/workbook.xml", UriKind.Relative), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml");
                package.CreateRelationship(book.Uri, TargetMode.Internal, rel + "officeDocument");
                var sheetPart = package.CreatePart(new Uri("/xl/worksheets/sheet1.xml", UriKind.Relative), "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml");
                var sheetRel = book.CreateRelationship(new Uri("worksheets/sheet1.xml", UriKind.Relative), TargetMode.Internal, rel + "worksheet");
                Write(book, "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + rel.TrimEnd('/') + "\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"" + sheetRel.Id + "\"/></sheets></workbook>");
                Write(sheetPart, sheet.ToString());
            }
        }

        private static void Write(PackagePart part, string xml)
        {
            using (var writer = new StreamWriter(part.GetStream(FileMode.Create), new UTF8Encoding(false)))
                writer.Write(xml);
        }
    }

    public enum DataGridExportDetailConfiguration { None, AllDetailsInSameSheet, AllDetailsInSeparateSheets }

    public enum DataGridExportSummaryOptions { None, AllSummaries }

    /// <summary>Options of the Excel export (the stand-in writes plain values and keeps these for the caller).</summary>
    public class XlsxExportSettings
    {
        public int StartExportFormattingRow { get; set; }

        public int StartExportFormattingCell { get; set; }

        public bool ApplyStylesOnExport { get; set; }

        public bool FitColumnsWidth { get; set; }

        public bool IgnoreGroupStyles { get; set; }

        public DataGridExportDetailConfiguration DetailConfiguration { get; set; }

        public DataGridExportSummaryOptions SummaryExportOptions { get; set; }
    }
}
