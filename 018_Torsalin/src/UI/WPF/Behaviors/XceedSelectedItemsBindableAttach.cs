/*
 * Registers the attached properties for a behavior on the Xceed DataGridControl. SelectedItems is
 * a public collection property. A second, private property is typed as this class and holds a
 * grid's own instance. The instance keeps the grid and a collection in two fields, both starting
 * null, and has a handler that takes DataGridSelectionChangedEventArgs.
 */
using System.Collections.Generic;
using System.Windows;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.WPF.Behaviors
{
    /// <summary>
    /// Поведение для присоединения коллекции к гриду для Xceed 
    /// </summary>
    public class XceedSelectedItemsBindableAttach
    {
        /// <summary>
        /// This property is private, with a null default, so a grid carries no instance until one
        /// is stored under it.
        /// </summary>
        private static readonly DependencyProperty XceedSelectedItemsBindableAttachProperty =
            DependencyProperty.RegisterAttached("XceedSelectedItemsBindableAttach", typeof(XceedSelectedItemsBindableAttach), typeof(XceedSelectedItemsBindableAttach), new UIPropertyMetadata(null));

        /// <summary>
        /// The property is typed ICollection&lt;object&gt;, and generic variance does not widen
        /// that type: a List&lt;string&gt; is not an ICollection&lt;object&gt;, while a
        /// List&lt;object&gt; or ObservableCollection&lt;object&gt; is. The default is null, and
        /// each change calls SelectedItemsChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.RegisterAttached("SelectedItems", typeof(ICollection<object>), typeof(XceedSelectedItemsBindableAttach), new PropertyMetadata(null, SelectedItemsChanged));

        /// <summary>
        /// These are instance fields, so each stored instance has its own grid and collection. Both
        /// start null.
        /// </summary>
        private DataGridControl _grid = null;
        private ICollection<object> _bindedCol = null;

        public static ICollection<object> GetSelectedItems(DataGridControl obj)
        {
            return null;
        }

        public static void SetSelectedItems(DataGridControl obj, ICollection<object> value)
        {
        }

        private static void SelectedItemsChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private static XceedSelectedItemsBindableAttach GetXceedSelectedItemsBindableAttach(object obj)
        {
            return null;
        }

        private static void SetXceedSelectedItemsBindableAttach(object obj, object value)
        {
        }

        private void Attach(DataGridControl grid, ICollection<object> bindedCol)
        {
        }

        private void Detach()
        {
        }

        private void UpdateCollection(ICollection<object> bindedCol)
        {
        }

        private void _grid_SelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
        }

        public XceedSelectedItemsBindableAttach()
        {
        }

    }
}
