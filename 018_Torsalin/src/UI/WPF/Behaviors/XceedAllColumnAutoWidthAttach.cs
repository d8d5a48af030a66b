/*
 * Keeps the columns of an Xceed DataGridControl re-measured whenever the grid loads or its data
 * changes, switched on by the boolean attached property IsAutoWidthAll. Changing that property
 * finds or creates one helper instance per grid, stores it in a private attached property, and
 * then attaches or detaches that instance's event handlers. Load, items-source and binding events
 * set a pending flag and call updateLayout, which re-applies every column width. LayoutUpdated
 * also calls updateLayout but changes nothing unless the flag is set. TargetUpdated is acted on
 * only while _lockTargetUpdate is false, which is its starting value, and after any completed
 * update it is true.
 */
using System;
using System.Windows;
using Xceed.Wpf.DataGrid;
using System.Windows.Threading;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Behaviors
{
    /// <summary>
    /// Прикрепляемое свойство для адаптации ширины колонок Xceed
    /// </summary>
    public class XceedAllColumnAutoWidthAttach
    {
        #region XceedAllColumnAutoWidthAttach
        /// <summary>
        /// Reads the per-grid helper instance; it is null until the getter or the change callback
        /// stores one.
        /// </summary>
        private static XceedAllColumnAutoWidthAttach GetXceedAllColumnAutoWidthAttach(object obj)
        {
            return (XceedAllColumnAutoWidthAttach)((DependencyObject)obj).GetValue(XceedAllColumnAutoWidthAttachProperty);
        }

        private static void SetXceedAllColumnAutoWidthAttach(object obj, Object value)
        {
            ((DependencyObject)obj).SetValue(XceedAllColumnAutoWidthAttachProperty, value);
        }

        /// <summary>
        /// If the attached XceedAllColumnAutoWidthAttach instance is not set, create a new one and set it as the attached property. Always returns true.
        /// </summary>
        public static bool GetIsAutoWidthAll(DataGridControl obj)
        {
            // Creates the helper lazily and returns true regardless of the stored IsAutoWidthAll
            // value.
            XceedAllColumnAutoWidthAttach lineAttach = GetXceedAllColumnAutoWidthAttach(obj);

            if (lineAttach == null)
            {
                lineAttach = new XceedAllColumnAutoWidthAttach();

                SetXceedAllColumnAutoWidthAttach(obj, lineAttach);
            }

            return true;
        }

        public static void SetIsAutoWidthAll(DataGridControl obj, bool value)
        {
        }

        private static void IsAutoWidthAllChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The same find-or-create step as the getter, so the first change on a grid gets its
            // own instance.
            DataGridControl tableGrid = sender as DataGridControl;

            XceedAllColumnAutoWidthAttach lineAttach = GetXceedAllColumnAutoWidthAttach(tableGrid);

            if (lineAttach == null)
            {
                lineAttach = new XceedAllColumnAutoWidthAttach();

                SetXceedAllColumnAutoWidthAttach(tableGrid, lineAttach);
            }

            // True hooks the grid's events and false unhooks them, so the property value decides
            // whether updates run.
            Boolean newValue = (Boolean)e.NewValue;
            if (newValue)
                lineAttach.Attach(tableGrid);
            else
                lineAttach.Detach();
        }

        /// <summary>
        /// Remembers the grid so that Detach and updateLayout work on the same control the handlers
        /// were hooked to.
        /// </summary>
        private void Attach(DataGridControl grid)
        {
            this._tableGrid = grid;

            grid.Loaded += new RoutedEventHandler(_tableGrid_Loaded);

            grid.ItemsSourceChangeCompleted += new EventHandler(_tableGrid_ItemsSourceChangeCompleted);

            grid.SourceUpdated += new EventHandler<DataTransferEventArgs>(_tableGrid_SourceUpdated);

            grid.TargetUpdated += new EventHandler<DataTransferEventArgs>(_tableGrid_TargetUpdated);
            grid.LayoutUpdated += new EventHandler(_tableGrid_LayoutUpdated);
        }

        /// <summary>
        /// Requires an earlier Attach, because _tableGrid is only assigned there.
        /// </summary>
        private void Detach()
        {
            // Every handler hooked in Attach is unsubscribed here.
            this._tableGrid.Loaded -= new RoutedEventHandler(_tableGrid_Loaded);
            this._tableGrid.ItemsSourceChangeCompleted -= new EventHandler(_tableGrid_ItemsSourceChangeCompleted);
            this._tableGrid.SourceUpdated -= new EventHandler<DataTransferEventArgs>(_tableGrid_SourceUpdated);
            this._tableGrid.TargetUpdated -= new EventHandler<DataTransferEventArgs>(_tableGrid_TargetUpdated);
            this._tableGrid.LayoutUpdated -= new EventHandler(_tableGrid_LayoutUpdated);
        }

        private void updateLayout()
        {
            // Acts only when an event has asked for it, so the frequent LayoutUpdated calls cost
            // nothing otherwise.
            if (this._isNeedUpdateColumns)
            {
                this._lockTargetUpdate = false;

                foreach (ColumnBase column in _tableGrid.Columns)
                {
                    // Setting the width to 1 and then back forces a real change, so restoring the
                    // original value makes the grid recompute the column. For example, a "*"
                    // column goes to 1 and then back to "*". Assigning "*" directly to itself
                    // would change nothing.
                    ColumnWidth colWidth = column.Width;
                    column.Width = 1;
                    column.Width = colWidth;
                }
                this._isNeedUpdateColumns = false;

                // Blocks until an empty Normal-priority delegate runs on this thread's dispatcher,
                // which gives already queued work at that priority a chance to process first.
                Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Normal,
  (ThreadStart)delegate { ; });

                // From now on TargetUpdated events are ignored, so binding refreshes caused by the
                // width changes do not start another pass.
                this._lockTargetUpdate = true;
            }
        }

        private void _tableGrid_Loaded(object sender, RoutedEventArgs e)
        {
            this._isNeedUpdateColumns = true;

            this.updateLayout();
        }

        private void _tableGrid_ItemsSourceChangeCompleted(object sender, EventArgs e)
        {
            this._isNeedUpdateColumns = true;

            this.updateLayout();
        }

        private void _tableGrid_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            this._isNeedUpdateColumns = true;

            this.updateLayout();
        }

        private void _tableGrid_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            // Before the first completed update the lock is false, so early binding updates still
            // request a pass.
            if (!this._lockTargetUpdate)
            {
                this._isNeedUpdateColumns = true;

                this.updateLayout();
            }
        }

        private void _tableGrid_LayoutUpdated(object sender, EventArgs e)
        {
            this.updateLayout();
        }
        #endregion

        #region


        /// <summary>
        /// Статическое присоединяемое свойство
        /// </summary>
        private static readonly DependencyProperty XceedAllColumnAutoWidthAttachProperty = DependencyProperty.RegisterAttached("XceedAllColumnAutoWidthAttach", typeof(XceedAllColumnAutoWidthAttach), typeof(XceedAllColumnAutoWidthAttach), new UIPropertyMetadata(null));

        /// <summary>
        /// Публичное прикрепляемое свойство, которое привязано к элементу DataGridControl (параметр)
        /// </summary>
        public static readonly DependencyProperty IsAutoWidthAllProperty = DependencyProperty.RegisterAttached("IsAutoWidthAll", typeof(bool), typeof(XceedAllColumnAutoWidthAttach), new PropertyMetadata(false, IsAutoWidthAllChanged));
        #endregion
        #region Private fields
        /// <summary>
        /// The one grid this instance serves; it is set by Attach.
        /// </summary>
        private DataGridControl _tableGrid;
        /// <summary>
        /// Pending request that updateLayout clears after re-applying widths.
        /// </summary>
        private bool _isNeedUpdateColumns;

        /// <summary>
        /// When true, TargetUpdated does not request a column update.
        /// </summary>
        private bool _lockTargetUpdate;

        #endregion
    }
}
