/*
 * Sets one expanded-or-collapsed state for all group levels of an Xceed DataGridControl through
 * the attached IsExpanded property. The first change creates a helper, stores it on the grid in a
 * private attached property, and subscribes it to double-clicks. Each change then sets IsExpanded
 * on the detail configuration of every group level, inside the grid's DispatchOperation. A
 * double-click flips the attached value, so the change callback does the work for both markup and
 * mouse.
 */
using System.Windows;
using Xceed.Wpf.DataGrid;
using System.Windows.Input;

namespace Torsalin.UI.WPF.Common
{
    public class XceedDataGridGroupExpanderAttach
    {
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.RegisterAttached("IsExpanded", typeof(bool?), typeof(XceedDataGridGroupExpanderAttach),
            new PropertyMetadata(null, IsExpandedChanged));
    
        /// <summary>
        /// Holds one helper per grid, so later changes reuse it and the double-click handler is
        /// subscribed only once.
        /// </summary>
        private static readonly DependencyProperty XceedDataGridExpanderAttachProperty = 
            DependencyProperty.RegisterAttached("XceedDataGridExpanderAttach", typeof(XceedDataGridGroupExpanderAttach), typeof(XceedDataGridGroupExpanderAttach), new UIPropertyMetadata((PropertyChangedCallback)null));


        public static bool? GetIsExpanded(DataGridControl obj)
        {
            return (bool?)obj.GetValue(IsExpandedProperty);
        }

        public static void SetIsExpanded(DataGridControl obj, bool? value)
        {
            obj.SetValue(IsExpandedProperty, value);
        }

        private static void IsExpandedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is DataGridControl)) return;
            if (e.Property != IsExpandedProperty) return;

            var obj = sender as DataGridControl;
            // A null result means this is the first value set on this grid.
            var xceedDataGridExpanderAttach = GetXceedDataGridExpanderAttach(obj);
            if (xceedDataGridExpanderAttach == null)
            {
                xceedDataGridExpanderAttach = new XceedDataGridGroupExpanderAttach();
                // The first value set wires the double-click handler and is applied as well;
                // later changes are applied at once.
                xceedDataGridExpanderAttach.Attach(obj);
                SetXceedDataGridExpanderAttach(obj, xceedDataGridExpanderAttach);
            }
            // A null new value throws here, the first one too (after wiring), so the property must
            // stay true or false.
            xceedDataGridExpanderAttach.ApplyExpand((bool)e.NewValue);
        }

        private static XceedDataGridGroupExpanderAttach GetXceedDataGridExpanderAttach(object obj)
        {
            return (XceedDataGridGroupExpanderAttach)((DependencyObject)obj).GetValue(XceedDataGridExpanderAttachProperty);
        }

        private static void SetXceedDataGridExpanderAttach(object obj, object value)
        {
            ((DependencyObject)obj).SetValue(XceedDataGridExpanderAttachProperty, value);
        }

        private void Attach(DataGridControl obj)
        {
            _gridControl = obj;
            _gridControl.MouseDoubleClick += _gridControlClicked;
        }

        private void Detach(DataGridControl obj)
        {
            obj.MouseDoubleClick -= _gridControlClicked;
        }

        /// <summary>
        /// The group list is read when the dispatched operation runs, not when ApplyExpand is
        /// called, and the grid's detail configuration for each group level gets the flag.
        /// </summary>
        private void ApplyExpand(bool isExpand)
        {
            _gridControl.DispatchOperation(() =>
            {
                var groups = _gridControl.ToGroupLevelDescriptionsFlat();
                foreach (var groupConfiguration in groups)
                    _gridControl.GetDetailConfiguration(groupConfiguration).IsExpanded = isExpand;
            });
        }

        private DataGridControl _gridControl = null;

        /// <summary>
        /// Example: with IsExpanded false, a double-click sets it to true, and because the value
        /// changed, IsExpandedChanged runs ApplyExpand(true) on every group level.
        /// </summary>
        private void _gridControlClicked(object sender, MouseButtonEventArgs e)
        {
            // Toggles the attached value, whose change callback applies the new state; a null
            // value throws.
            SetIsExpanded(_gridControl, !GetIsExpanded(_gridControl).Value);
        }
    }
}
