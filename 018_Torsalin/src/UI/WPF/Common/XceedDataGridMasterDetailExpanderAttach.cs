/*
 * Drives expansion of master-detail rows in an Xceed DataGridControl from two attached properties.
 * Setting MasterType creates a per-grid helper, stored in a private attached property, that keeps
 * the grid and the type and subscribes to LayoutUpdated. IsExpanded changes are applied only once
 * that helper exists, and each layout pass applies the current IsExpanded value again. Applying
 * walks up from the grid's DataGridContext through the owner grids' contexts to the first one
 * whose parent row value is of MasterType, then calls ExpandSubDetails on it.
 */
using System;
using System.Windows;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.WPF.Common
{
    public class XceedDataGridMasterDetailExpanderAttach
    {
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.RegisterAttached("IsExpanded", typeof(bool?), typeof(XceedDataGridMasterDetailExpanderAttach),
            new PropertyMetadata(null, IsExpandedChanged));

        public static readonly DependencyProperty MasterTypeProperty =
            DependencyProperty.RegisterAttached("MasterType", typeof(Type), typeof(XceedDataGridMasterDetailExpanderAttach),
            new PropertyMetadata(null, MasterTypeChanged));

        private static readonly DependencyProperty XceedDataGridMasterDetailExpanderAttachProperty =
            DependencyProperty.RegisterAttached("XceedDataGridMasterDetailExpanderAttach", typeof(XceedDataGridMasterDetailExpanderAttach), typeof(XceedDataGridMasterDetailExpanderAttach), new UIPropertyMetadata((PropertyChangedCallback)null));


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
            var xceedDataGridExpanderAttach = GetXceedDataGridExpanderAttach(obj);
            // If MasterType was never set, there is no helper, so the value is stored but nothing
            // is expanded. When a helper exists, a null new value throws on the cast.
            if (xceedDataGridExpanderAttach != null)
            {
                xceedDataGridExpanderAttach.ApplyExpand((bool)e.NewValue);
            }
        }

        public static Type GetMasterType(DataGridControl obj)
        {
            return (Type)obj.GetValue(MasterTypeProperty);
        }

        public static void SetMasterType(DataGridControl obj, Type value)
        {
            obj.SetValue(MasterTypeProperty, value);
        }

        private static void MasterTypeChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is DataGridControl)) return;
            if (e.Property != MasterTypeProperty) return;

            var obj = sender as DataGridControl;
            var xceedDataGridExpanderAttach = GetXceedDataGridExpanderAttach(obj);
            // Only the first MasterType value is captured, because later changes find the helper
            // and leave its type as it is.
            if (xceedDataGridExpanderAttach == null)
            {
                xceedDataGridExpanderAttach = new XceedDataGridMasterDetailExpanderAttach();
                xceedDataGridExpanderAttach.Attach(obj, (Type)e.NewValue);
                SetXceedDataGridExpanderAttach(obj, xceedDataGridExpanderAttach);
            }
        }

        private static XceedDataGridMasterDetailExpanderAttach GetXceedDataGridExpanderAttach(object obj)
        {
            return (XceedDataGridMasterDetailExpanderAttach)((DependencyObject)obj).GetValue(XceedDataGridMasterDetailExpanderAttachProperty);
        }

        private static void SetXceedDataGridExpanderAttach(object obj, object value)
        {
            ((DependencyObject)obj).SetValue(XceedDataGridMasterDetailExpanderAttachProperty, value);
        }

        private void Attach(DataGridControl obj, Type masterType)
        {
            _gridControl = obj;
            _masterType = masterType;
            _gridControl.LayoutUpdated += _gridControl_LayoutUpdated;
        }

        private void Detach(DataGridControl obj)
        {
            obj.LayoutUpdated -= _gridControl_LayoutUpdated;
        }

        private void ApplyExpand(bool isExpand)
        {
            // The grid's DataContext must be a DataGridContext, because otherwise the search
            // receives null and throws when reading its owner grid.
            _gridControl.DispatchOperation(() =>
            {
                getMasterTypeContext(_gridControl.DataContext as DataGridContext).ExpandSubDetails(_gridControl, isExpand);
            });
        }

        /// <summary>
        /// Example: the grid's context A has owner grid G, whose DataContext is context B. If B's
        /// parent row value is an instance of MasterType, B is returned; otherwise the search
        /// repeats from B. It stops at the first context whose owner grid's DataContext is not a
        /// DataGridContext and returns that context, even if no match was found.
        /// </summary>
        private DataGridContext getMasterTypeContext(DataGridContext dataGridContext)
        {
            if (dataGridContext.OwnerDataGridControl.DataContext is DataGridContext)
            {
                if (((DataGridContext)dataGridContext.OwnerDataGridControl.DataContext).ParentDataRow != null
                    && ((DataGridContext)dataGridContext.OwnerDataGridControl.DataContext).ParentDataRow.Value != null
                    && _masterType.IsAssignableFrom(((DataGridContext)dataGridContext.OwnerDataGridControl.DataContext).ParentDataRow.Value.GetType()))
                {
                    return (DataGridContext)dataGridContext.OwnerDataGridControl.DataContext;
                }
                else
                {
                    return getMasterTypeContext((DataGridContext)dataGridContext.OwnerDataGridControl.DataContext);
                }
            }
            return dataGridContext;
        }

        private DataGridControl _gridControl = null;
        private Type _masterType = null;

        /// <summary>
        /// LayoutUpdated fires after every layout pass, so the expansion is applied again each
        /// time. IsExpanded must be true or false by then, because a null value throws at .Value.
        /// </summary>
        private void _gridControl_LayoutUpdated(object sender, EventArgs e)
        {
            ApplyExpand(GetIsExpanded(_gridControl).Value);
        }
    }
}
