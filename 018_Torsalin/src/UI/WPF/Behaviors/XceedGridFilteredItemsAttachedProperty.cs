/*
 * Registers the attached properties for a behavior on the Xceed DataGridControl. FilteredItems is
 * a public property that holds any IEnumerable. A second, private property is typed as this class
 * and gives each grid a slot for its own instance. The instance keeps its grid in a field, and one
 * handler has the signature of a collection-changed handler, taking
 * NotifyCollectionChangedEventArgs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.WPF.Behaviors
{
    public class XceedGridFilteredItemsAttachedProperty
    {
        /// <summary>
        /// This property is private, with a null default, so a grid carries no instance until one
        /// is stored under it.
        /// </summary>
        private static readonly DependencyProperty XceedGridFilteredItemsAttachedPropertyProperty =
            DependencyProperty.RegisterAttached("XceedGridFilteredItemsAttachedProperty", typeof(XceedGridFilteredItemsAttachedProperty), typeof(XceedGridFilteredItemsAttachedProperty), new UIPropertyMetadata(null));

        /// <summary>
        /// Because it is typed IEnumerable, any sequence fits. The default is null, and each change
        /// of the value calls FilteredItemsChanged, whose event args carry the old and new
        /// sequences.
        /// </summary>
        public static readonly DependencyProperty FilteredItemsProperty =
            DependencyProperty.RegisterAttached("FilteredItems", typeof(IEnumerable), typeof(XceedGridFilteredItemsAttachedProperty), new PropertyMetadata(null, FilteredItemsChanged));

        /// <summary>
        /// This is an instance field, so two grids need two instances, each kept in its own grid's
        /// slot.
        /// </summary>
        private DataGridControl currentcontrol;

        public static IEnumerable GetFilteredItems(DataGridControl obj)
        {
            return null;
        }

        public static void SetFilteredItems(DataGridControl obj, IEnumerable value)
        {
        }

        private static void FilteredItemsChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private static XceedGridFilteredItemsAttachedProperty GetXceedGridFilteredItemsAttachedProperty(object obj)
        {
            return null;
        }

        private static void SetXceedGridFilteredItemsAttachedProperty(object obj, object value)
        {
        }

        private void Attach(DataGridControl control, IEnumerable parm)
        {
        }

        private void notifyCollectionChanged_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        private void Detach()
        {
        }

        public XceedGridFilteredItemsAttachedProperty()
        {
        }

    }
}
