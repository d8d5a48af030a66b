using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.WPF.Behaviors
{
    /// <summary>
    /// Attached behaviour: setting the resource key on a DataGridControl applies that style to the
    /// auto-filter control of every column once the grid loads.
    /// </summary>
    public class XceedAutoFilterControlStyleAllColumns
    {
        /// <summary>Attribute for setting autofiltering style for all columns in the grid control</summary>
        public static readonly DependencyProperty AutoFilterControlStyleProperty = DependencyProperty.RegisterAttached("AutoFilterControlStyleAllColumns", typeof(String), typeof(XceedAutoFilterControlStyleAllColumns), new PropertyMetadata(null, AutoFilterControlStyleChanged));

        /// <summary>Working Object to redefine autofiltering styles after grid loading</summary>
        private static readonly DependencyProperty XceedAutoFilterControlStyleAllColumnsProperty = DependencyProperty.RegisterAttached("XceedAutoFilterControlStyleAllColumns", typeof(XceedAutoFilterControlStyleAllColumns), typeof(XceedAutoFilterControlStyleAllColumns), new UIPropertyMetadata(null));

        /// <summary>Object DataGridControl to attach autofilter style for</summary>
        private Xceed.Wpf.DataGrid.DataGridControl workingGrid;
        /// <summary>Objects AutoFilterControl to attach autofilter style for</summary>
        private List<Xceed.Wpf.DataGrid.ColumnBase> nonCommonColumns;
        /// <summary>Style CommonStyle for autofilter</summary>
        private Style autoFilterStyle;


        #region Getter/Setter of AutoFilterControlStyleProperty
        public static String GetAutoFilterControlStyle(DependencyObject obj)
        {
            return (String)(obj.GetValue(AutoFilterControlStyleProperty));
        }

        public static void SetAutoFilterControlStyle(DependencyObject obj, String value)
        {
            obj.SetValue(AutoFilterControlStyleProperty, value);
        }

        /// <summary>
        /// Event handler for AutoFilterControlStyleProperty changed and applying styles to object
        /// </summary>
        /// <param name="sender">Event native control</param>
        /// <param name="e">Event params</param>
        private static void AutoFilterControlStyleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var current = sender as Xceed.Wpf.DataGrid.DataGridControl;
            // Only DataGridControl senders are handled; on other elements the property has no
            // effect. Clearing the key leaves the earlier style and Loaded handler in place.
            if (current != null && e.NewValue != null)
            {
                (GetXceedAutoFilterControlStyleAllColumns(current) ?? new XceedAutoFilterControlStyleAllColumns()).Attach(current, current.FindResource(GetAutoFilterControlStyle(current)) as Style);
            }
        }
        #endregion

        #region Getter/Setter of XceedAutoFilterControlStyleAllColumnsProperty

        /// <summary>
        /// Get autofilter style to be rebinded
        /// </summary>
        /// <param name="obj">Control to be read autofilter style</param>
        /// <returns>Returns autofilter style</returns>
        private static XceedAutoFilterControlStyleAllColumns GetXceedAutoFilterControlStyleAllColumns(Object obj)
        {
            return (XceedAutoFilterControlStyleAllColumns)((obj as DependencyObject).GetValue(XceedAutoFilterControlStyleAllColumnsProperty));
        }

        /// <summary>
        /// Set autofilter style to be rebinded
        /// </summary>
        /// <param name="obj">Control to be set autofilter style to</param>
        private static void SetXceedAutoFilterControlStyleAllColumns(Object obj, Object value)
        {
            (obj as DependencyObject).SetValue(XceedAutoFilterControlStyleAllColumnsProperty, value);
        }
        #endregion

        /// <summary>
        /// Attach autofilter styles to all column grid controls
        /// </summary>
        /// <param name="grid">Grid control</param>
        /// <param name="commonStyle">Style to be attached</param>
        private void Attach(Xceed.Wpf.DataGrid.DataGridControl grid, Style commonStyle)
        {
            SetXceedAutoFilterControlStyleAllColumns(grid, this);

            // Unhooks Loaded from the previous grid before switching, so a changed key leaves one
            // handler and not two.
            Detach();
            workingGrid = grid;
            autoFilterStyle = commonStyle;

            if (workingGrid != null)
            {
                // Columns, detail columns included, may be incomplete before load, so the styling
                // waits for Loaded; Loaded can fire again after reloading, and the checks below
                // make that repeat harmless.
                workingGrid.Loaded += new RoutedEventHandler(workingGrid_Loaded);
            }
        }

        /// <summary>
        /// Detach current child control from autofilter style rebinding
        /// </summary>
        private void Detach()
        {
            if (workingGrid != null) workingGrid.Loaded -= new RoutedEventHandler(workingGrid_Loaded);
        }

        /// <summary>
        /// Applying autofiltering style on grid control loading
        /// </summary>
        /// <param name="sender">Control sender</param>
        /// <param name="e">Event params</param>
        void workingGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Attach autofiltering style for all grid columns
            foreach (var column in workingGrid.Columns)
            {
                // A column keeps its own style only if it derives from the common style; a missing
                // style or one with another base is replaced.
                if (column.AutoFilterControlStyle == null || !Equals(column.AutoFilterControlStyle.BasedOn, autoFilterStyle))
                    column.AutoFilterControlStyle = autoFilterStyle;
            }

            // Attach autofiltering style for all detail columns
            if (workingGrid.DetailConfigurations != null)
            {
                foreach (var column in workingGrid.DetailConfigurations)
                {
                    // Detail configurations with no column collection are skipped.
                    if (column.Columns == null) continue;
                    if (nonCommonColumns == null) nonCommonColumns = new List<ColumnBase>();
                    foreach (var colum in column.Columns)
                    {
                        if (colum.AutoFilterControlStyle == null || !Equals(colum.AutoFilterControlStyle.BasedOn, autoFilterStyle))
                            colum.AutoFilterControlStyle = autoFilterStyle;
                    }
                }
            }
        }
    }
}
