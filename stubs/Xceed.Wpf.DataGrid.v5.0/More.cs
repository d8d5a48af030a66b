// Stands in for Xceed.Wpf.DataGrid v5.0: detail configurations, the collection view source with its
// edit events, group descriptions, the grid's commands, cell editors, views, saved user settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/datagrid", "Xceed.Wpf.DataGrid.Views")]

namespace Xceed.Wpf.DataGrid
{
    public delegate void DataGridSelectionChangedEventHandler(object sender, DataGridSelectionChangedEventArgs e);

    /// <summary>Details of an entity: the collection in the parent's property named RelationName.</summary>
    public class EntityDetailDescription : DataGridDetailDescription
    {
        protected override IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem)
        {
            PropertyInfo property = parentItem?.GetType().GetProperty(this.RelationName ?? string.Empty);
            return property?.GetValue(parentItem, null) as IEnumerable;
        }
    }

    /// <summary>Columns shown for the detail rows.</summary>
    public class DetailConfiguration : DependencyObject
    {
        public ColumnCollection Columns { get; } = new ColumnCollection(new ObservableCollection<System.Windows.Controls.DataGridColumn>());

        public string RelationName { get; set; }
    }

    public static class DataGridCommands
    {
        /// <summary>WPF DataGrid's own begin-edit command (its gestures include F2).</summary>
        public static RoutedCommand BeginEdit => System.Windows.Controls.DataGrid.BeginEditCommand;
    }

    public class DataGridItemCancelEventArgs : DataGridItemEventArgs
    {
        public DataGridItemCancelEventArgs(object item) : base(item) { }

        public bool Cancel { get; set; }
    }

    /// <summary>A collection view source whose edits (raised by the grid showing it) are reported.</summary>
    public class DataGridCollectionViewSource : CollectionViewSource
    {
        public event EventHandler<DataGridItemEventArgs> EditBegun;

        public event EventHandler<DataGridItemCancelEventArgs> CommittingEdit;

        internal void RaiseEditBegun(object item) => this.EditBegun?.Invoke(this, new DataGridItemEventArgs(item));

        internal bool RaiseCommittingEdit(object item)
        {
            var args = new DataGridItemCancelEventArgs(item);
            this.CommittingEdit?.Invoke(this, args);
            return !args.Cancel;
        }
    }

    public class DataGridGroupDescription : PropertyGroupDescription
    {
        public DataGridGroupDescription() { }

        public DataGridGroupDescription(string propertyName) : base(propertyName) { }

        public IComparer SortComparer { get; set; }
    }

    /// <summary>Edits a cell through its EditTemplate.</summary>
    public class CellEditor : DependencyObject
    {
        public DataTemplate EditTemplate { get; set; }
    }

    /// <summary>Binds an editor to the edited item.</summary>
    public class CellEditorBinding : Binding
    {
        public CellEditorBinding() { this.Mode = BindingMode.TwoWay; }
    }

    [Flags]
    public enum UserSettings { None = 0, ColumnWidths = 1, ColumnVisibilities = 2, ColumnPositions = 4, FixedColumnCount = 8, GroupDescriptions = 16, SortDescriptions = 32, All = 63 }

    public partial class DataGridControl
    {
        public ObservableCollection<DetailConfiguration> DetailConfigurations { get; } = new ObservableCollection<DetailConfiguration>();

        public bool ShowInsertionRow { get => this.CanUserAddRows; set => this.CanUserAddRows = value; }

        /// <summary>Whether the grid offers a button that shows its search panel.</summary>
        public bool ShowSearchPanelVisibilityButton { get; set; }

        public static new readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Direct, typeof(DataGridSelectionChangedEventHandler), typeof(DataGridControl));

        /// <summary>Raised with the added and removed items after the selection changed.</summary>
        public new event DataGridSelectionChangedEventHandler SelectionChanged { add => this.AddHandler(SelectionChangedEvent, value); remove => this.RemoveHandler(SelectionChangedEvent, value); }

        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            this.RaiseEvent(new DataGridSelectionChangedEventArgs(e.AddedItems, e.RemovedItems) { RoutedEvent = SelectionChangedEvent });
        }

        public Views.ViewBase View { get; set; }

        /// <summary>Writes the columns' widths, visibility and order into the repository.</summary>
        public void SaveUserSettings(Settings.SettingsRepository settings, UserSettings userSettings)
        {
            settings.Columns = this.Columns.Select(c => new Settings.ColumnSettings
            {
                FieldName = c.FieldName,
                Width = c.Width.DisplayValue,
                Visible = c.Visible,
                Position = c.Inner.DisplayIndex
            }).ToList();
        }

        /// <summary>Applies the saved columns' settings that userSettings names.</summary>
        public void LoadUserSettings(Settings.SettingsRepository settings, UserSettings userSettings)
        {
            foreach (var saved in settings?.Columns ?? new List<Settings.ColumnSettings>())
            {
                var column = this.Columns[saved.FieldName];
                if (column == null) continue;
                if ((userSettings & UserSettings.ColumnWidths) != 0 && saved.Width > 0) column.Width = new System.Windows.Controls.DataGridLength(saved.Width);
                if ((userSettings & UserSettings.ColumnVisibilities) != 0) column.Visible = saved.Visible;
                if ((userSettings & UserSettings.ColumnPositions) != 0 && saved.Position >= 0 && saved.Position < this.Columns.Count) column.Inner.DisplayIndex = saved.Position;
            }
        }

        protected override void OnBeginningEdit(System.Windows.Controls.DataGridBeginningEditEventArgs e)
        {
            base.OnBeginningEdit(e);
            (this.FindSource())?.RaiseEditBegun(e.Row.Item);
        }

        protected override void OnRowEditEnding(System.Windows.Controls.DataGridRowEditEndingEventArgs e)
        {
            base.OnRowEditEnding(e);
            var source = this.FindSource();
            if (e.EditAction == System.Windows.Controls.DataGridEditAction.Commit && source != null && !source.RaiseCommittingEdit(e.Row.Item))
                e.Cancel = true;
        }

        private DataGridCollectionViewSource FindSource() =>
            BindingOperations.GetBinding(this, ItemsSourceProperty)?.Source as DataGridCollectionViewSource;
    }

    /// <summary>A column's width: WPF's DataGridLength, to and from which it converts.</summary>
    public struct ColumnWidth
    {
        private readonly System.Windows.Controls.DataGridLength length;

        public ColumnWidth(double value) { this.length = new System.Windows.Controls.DataGridLength(value); }

        private ColumnWidth(System.Windows.Controls.DataGridLength length) { this.length = length; }

        public double Value => this.length.Value;

        public static implicit operator ColumnWidth(System.Windows.Controls.DataGridLength length) => new ColumnWidth(length);

        public static implicit operator System.Windows.Controls.DataGridLength(ColumnWidth width) => width.length;

        public static implicit operator ColumnWidth(double value) => new ColumnWidth(value);
    }
}

namespace Xceed.Wpf.DataGrid.Views
{
    /// <summary>How the grid lays out its rows; WPF's grid always shows a table.</summary>
    public abstract class ViewBase : DependencyObject { }

    public class TableView : ViewBase { }

    public class TableflowView : TableView { }
}

namespace Xceed.Wpf.DataGrid.Settings
{
    /// <summary>Saved settings of a grid (XML-serializable).</summary>
    public class SettingsRepository
    {
        public List<ColumnSettings> Columns { get; set; } = new List<ColumnSettings>();
    }

    public class ColumnSettings
    {
        public string FieldName { get; set; }

        public double Width { get; set; }

        public bool Visible { get; set; } = true;

        public int Position { get; set; } = -1;
    }
}

namespace Xceed.Wpf.DataGrid.FilterCriteria
{
    /// <summary>A condition an item must meet to be shown.</summary>
    public abstract class FilterCriterion
    {
        public abstract bool IsMatch(object value);
    }
}

namespace Xceed.Wpf.DataGrid.Converters
{
    /// <summary>Shows a value through the converter's culture format.</summary>
    public class StringFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            parameter is string format ? string.Format(culture, format, value) : System.Convert.ToString(value, culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => DependencyProperty.UnsetValue;
    }
}

namespace Xceed.Wpf.DataGrid.Common
{
    /// <summary>Orders objects by their IComparable, nulls first.</summary>
    public class ObjectComparer : IComparer
    {
        public int Compare(object x, object y) => Comparer.Default.Compare(x, y);
    }
}
