/*
 * Declares an attached boolean property, IsLockColumnOnSplitter, and per-instance state for a
 * Xceed DataGridControl: the grid, a list of saved column descriptions and a fixed-column count.
 * It also declares handlers for row-loaded, drag start and completion, layout-updated and
 * property-changed events.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.WPF.Behaviors
{
    public class XceedFixedColumnSplitterRebehaviorAttach
    {
        /// <summary>
        /// Registered as attached, so XAML can set it on any element as
        /// XceedFixedColumnSplitterRebehaviorAttach.IsLockColumnOnSplitter. It defaults to false,
        /// and each real change of value calls IsLockColumnOnSplitterChanged with the old and new
        /// values in the event args: setting true over the default fires it, while setting false
        /// again does not.
        /// </summary>
        public static readonly DependencyProperty IsLockColumnOnSplitterProperty =
            DependencyProperty.RegisterAttached("IsLockColumnOnSplitter", typeof(bool), typeof(XceedFixedColumnSplitterRebehaviorAttach),
                new PropertyMetadata(false, IsLockColumnOnSplitterChanged));
        private static readonly DependencyProperty XceedFixedColumnSplitterRebehaviorAttachProperty;

        private DataGridControl _grid;

        /// <summary>
        /// Readonly fixes only the list reference; entries can still be added and removed over the
        /// instance's life.
        /// </summary>
        readonly List<ShortColumnDesc> _saveColumns = new List<ShortColumnDesc>();

        private int _currentFixedColumnCount;

        #region Свойства настройки грида
        public static bool GetIsLockColumnOnSplitter(DataGridControl obj)
        {
            return true;
        }

        public static void SetIsLockColumnOnSplitter(DataGridControl obj, bool value)
        {
        }

        private static void IsLockColumnOnSplitterChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region Объект присоединения - хранится у грида
        private static XceedFixedColumnSplitterRebehaviorAttach GetXceedFixedColumnSplitterRebehaviorAttach(object obj)
        {
            return default(XceedFixedColumnSplitterRebehaviorAttach);
        }

        private static void SetXceedFixedColumnSplitterRebehaviorAttach(object obj, object value)
        {
        }

        private void Attach(DataGridControl grid)
        {
        }

        private void Detach()
        {
        }
        #endregion

        /// <summary>
        /// Its properties have private setters, so after construction a description cannot be
        /// changed from outside. Being private, it is usable only inside this class.
        /// </summary>
        private class ShortColumnDesc
        {
            public string FieldName { get; private set; }

            public ColumnBase PreviousColumn { get; private set; }

            public int VisiblePosition { get; private set; }

            public ShortColumnDesc(ColumnBase currentColumn)
            {
            }
        }

        private void managerRowLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void fxCell_DragStarted(object sender, DragStartedEventArgs e)
        {
        }

        private void fxCell_DragComleted(object sender, DragCompletedEventArgs e)
        {
        }

        private void _grid_LayoutUpdated(object sender, EventArgs e)
        {
        }

        private void columnToWatch_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
	}
}
