// Stands in for Xceed.Wpf.DataGrid v5.0 (Xceed DataGrid for WPF): the grid hands on to WPF's own
// DataGrid; detail descriptions give the detail rows of a parent item.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/datagrid", "Xceed.Wpf.DataGrid")]

namespace Xceed.Wpf.DataGrid
{
    public class DataGridControl : System.Windows.Controls.DataGrid
    {
        /// <summary>Raised after a new ItemsSource has been taken in.</summary>
        public event EventHandler ItemsSourceChangeCompleted;

        public static readonly DependencyProperty AutoFilterControlStyleProperty = DependencyProperty.Register("AutoFilterControlStyle", typeof(Style), typeof(DataGridControl));

        public Style AutoFilterControlStyle { get => (Style)this.GetValue(AutoFilterControlStyleProperty); set => this.SetValue(AutoFilterControlStyleProperty, value); }

        public Collection<DataGridDetailDescription> DetailDescriptions { get; } = new Collection<DataGridDetailDescription>();

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            this.ItemsSourceChangeCompleted?.Invoke(this, EventArgs.Empty);
        }
    }

    public class DataGridCollectionViewBase : System.Windows.Data.ListCollectionView
    {
        public DataGridCollectionViewBase(IList list) : base(list) { }
    }

    public class DataGridCollectionView : DataGridCollectionViewBase
    {
        public DataGridCollectionView(IList list) : base(list) { }
    }

    /// <summary>Describes the detail rows shown under a parent item.</summary>
    public abstract class DataGridDetailDescription : DependencyObject
    {
        public string RelationName { get; set; }

        public string Title { get; set; }

        public SortDescriptionCollection SortDescriptions { get; } = new SortDescriptionCollection();

        public IEnumerable GetDetails(DataGridCollectionViewBase parentCollectionView, object parentItem) => this.GetDetailsForParentItem(parentCollectionView, parentItem);

        protected abstract IEnumerable GetDetailsForParentItem(DataGridCollectionViewBase parentCollectionView, object parentItem);
    }

    public class DataGridSelectionChangedEventArgs : RoutedEventArgs
    {
        public DataGridSelectionChangedEventArgs(IList addedItems, IList removedItems) { this.AddedItems = addedItems; this.RemovedItems = removedItems; }

        public IList AddedItems { get; }

        public IList RemovedItems { get; }
    }
}
