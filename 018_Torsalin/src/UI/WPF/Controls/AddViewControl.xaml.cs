/*
 * Code-behind for a user control that mirrors an outer Xceed DataGridControl into its own inner
 * grid, newGrid, and drives group expansion and the clearing of grouping. Once the control has
 * loaded, each change of the DataGridControl property makes ControlLoaded copy the outer grid's
 * items source and group level descriptions into newGrid. When newGrid loads, each of its group
 * configurations goes through ExandGroup, and handlers are attached so later configuration changes
 * repeat that pass and a finished items-source change resets countSubscribers. Setting IsExpanded
 * to true runs ExandGroup over the outer grid's configurations, and ClearAllFilters clears the
 * outer grid's grouping and then raises the ClearFilters routed event.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Xceed.Wpf.DataGrid;

namespace Torsalin.UI.WPF.Controls
{
    /// <summary>
    /// Interaction logic for AddViewControl.xaml
    /// </summary>
    public partial class AddViewControl : UserControl
    {
        #region Private members

        private bool isChecked = false;
        /// <summary>
        /// Reset to zero by ClearAllFilters, by newGrid_Loaded before its expansion pass, and
        /// whenever newGrid finishes an items-source change.
        /// </summary>
        private int countSubscribers = 0;

        private System.Windows.Input.ICommand selectAllCommand;
        private System.Windows.Input.ICommand expandAllCommand;
        private System.Windows.Input.ICommand clearAllFiltersCommand;

        /// <summary>
        /// Direct routing means the event is raised and handled only on this control instance; it
        /// does not bubble or tunnel through the element tree.
        /// </summary>
        public static readonly RoutedEvent ExpandingItemsEvent = EventManager.RegisterRoutedEvent("ExpandingItems",
            RoutingStrategy.Direct, typeof (RoutedEventHandler), typeof (AddViewControl));

        /// <summary>
        /// Raised by ClearAllFilters after the outer grid's grouping is cleared, and raised even
        /// when no outer grid is set.
        /// </summary>
        public static readonly RoutedEvent ClearFiltersEvent = EventManager.RegisterRoutedEvent(
            name: "ClearFilters", routingStrategy: RoutingStrategy.Direct, handlerType: typeof (RoutedEventHandler),
            ownerType: typeof (AddViewControl));

        /// <summary>
        /// Holds the outer grid that ControlLoaded copies from and that Expand and ClearAllFilters
        /// act on; its change callback re-copies only once the control is loaded.
        /// </summary>
        private static readonly DependencyProperty DataGridControlProperty = DependencyProperty.Register(
            name: "DataGridControl", propertyType: typeof (DataGridControl), ownerType: typeof (AddViewControl),
            typeMetadata: new UIPropertyMetadata(defaultValue: null, propertyChangedCallback: OnDataGridControlChanged));

        public static readonly DependencyProperty DisplayCountTextProperty = DependencyProperty.Register(
            name: "DisplayCountText", propertyType: typeof (string), ownerType: typeof (AddViewControl),
            typeMetadata: new UIPropertyMetadata(defaultValue: string.Empty));

        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            name: "IsExpanded", propertyType: typeof (bool), ownerType: typeof (AddViewControl),
            typeMetadata: new UIPropertyMetadata(defaultValue: false, propertyChangedCallback: OnIsExpandedChanged));

        /// <summary>
        /// Registered without a change callback, so setting it runs no code in this class; it
        /// defaults to true.
        /// </summary>
        public static readonly DependencyProperty IsShowCommonExpanderProperty = DependencyProperty.Register(
            name: "IsShowCommonExpander", propertyType: typeof (bool), ownerType: typeof (AddViewControl),
            typeMetadata: new PropertyMetadata(defaultValue: true));

        public event RoutedEventHandler ExpandingItems
        {
            add { AddHandler(routedEvent: ExpandingItemsEvent, handler: value); }
            remove { RemoveHandler(routedEvent: ExpandingItemsEvent, handler: value); }
        }

        public event RoutedEventHandler ClearFilters
        {
            add { AddHandler(routedEvent: ClearFiltersEvent, handler: value); }
            remove { RemoveHandler(routedEvent: ClearFiltersEvent, handler: value); }
        }

        #endregion

        #region Dependency properies

        #region DataGridControl

        private DataGridControl DataGridControl
        {
            get { return (DataGridControl) GetValue(dp: DataGridControlProperty); }
            set { SetValue(dp: DataGridControlProperty, value: value); }
        }

        private static void OnDataGridControlChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((AddViewControl) obj).OnDataGridControlChanged(args: args);
        }

        /// <summary>
        /// Before the control is loaded the new value is only stored. Once it is loaded the copy
        /// runs at once, so switching grids replaces newGrid's source and grouping. A null value
        /// skips the copy and leaves newGrid as it was.
        /// </summary>
        private void OnDataGridControlChanged(DependencyPropertyChangedEventArgs args)
        {
            if(this.IsLoaded)
            {
                ControlLoaded();
            }
        }

        #endregion

        #region DisplayCountText

        public string DisplayCountText
        {
            get { return (string) GetValue(dp: DisplayCountTextProperty); }
            set { SetValue(dp: DisplayCountTextProperty, value: value); }
        }

        #endregion

        #region IsExpanded

        public bool IsExpanded
        {
            get { return (bool) GetValue(dp: IsExpandedProperty); }
            set { SetValue(dp: IsExpandedProperty, value: value); }
        }

        private static void OnIsExpandedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ((AddViewControl) obj).OnIsExpandedChanged(args: args);
        }

        private void OnIsExpandedChanged(DependencyPropertyChangedEventArgs args)
        {
            if(args.OldValue == args.NewValue)
            {
                return;
            }

            // Only a change to true does anything: setting IsExpanded back to false collapses
            // nothing. Expansion goes through ExpandAll, so the AllowSelect check still applies.
            if((bool) args.NewValue == true)
            {
                ExpandAll();
            }
        }

        #endregion

        #region IsShowCommonExpander

        public bool IsShowCommonExpander
        {
            get { return (bool) GetValue(dp: IsShowCommonExpanderProperty); }
            set { SetValue(dp: IsShowCommonExpanderProperty, value: value); }
        }

        #endregion

        #endregion

        #region Constructor

        public AddViewControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Commands

        public System.Windows.Input.ICommand SelectAllCommand
        {
            get { return selectAllCommand; ; }
        }

        public System.Windows.Input.ICommand ExpandAllCommand
        {
            get { return expandAllCommand; }
        }

        public System.Windows.Input.ICommand ClearAllFiltersCommand
        {
            get { return clearAllFiltersCommand; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Acts only when AllowSelect passes. The toggle ends up checked only if isChecked is true
        /// and the button is visible, so isChecked true with a Collapsed button gives false.
        /// </summary>
        private void SelectAll()
        {
            if(AllowSelect())
            {
                ctrExpandBtn.IsChecked = isChecked && ctrExpandBtn.Visibility == Visibility.Visible;
            }
        }

        private void ExpandAll()
        {
            if(AllowSelect())
            {
                Expand();
            }
        }

        /// <summary>
        /// Walks the outer grid's group configurations, not newGrid's, and passes each one to
        /// ExandGroup; with no outer grid set, nothing happens.
        /// </summary>
        private void Expand()
        {
            DataGridControl grid = DataGridControl;

            if(grid == null)
            {
                return;
            }

            foreach(var item in grid.GroupConfigurations)
            {
                ExandGroup(grid: grid, item: item);
            }
        }

        private void ExpandInnerGroups(DataGridControl grid, System.Windows.Data.CollectionViewGroup item)
        {
            grid.ExpandGroupLevel(level: (grid.GroupLevelDescriptions.Count - 1), recurse: true);
        }

        private void ClearAllFilters()
        {
            DataGridControl grid = DataGridControl;

            if(grid != null)
            {
                // Only the outer grid's grouping is cleared here; the event raised next lets
                // handlers on this control react to it.
                grid.ClearGrouping();
            }
            RoutedEventArgs newEventArgs = new RoutedEventArgs(routedEvent: AddViewControl.ClearFiltersEvent);
            RaiseEvent(e: newEventArgs);
            // The counter is reset after the event, so handlers run while it still holds its
            // previous value.
            countSubscribers = 0;
        }

        private void ControlLoaded()
        {
            if(DataGridControl != null)
            {
                // Assigning the same items source makes newGrid show the outer grid's data.
                newGrid.ItemsSource = DataGridControl.ItemsSource;

                // Cleared before copying so that repeated calls, such as one after each
                // DataGridControl change, do not stack duplicates; copying two levels twice still
                // leaves two.
                newGrid.GroupLevelDescriptions.Clear();
                foreach(var item in DataGridControl.GroupLevelDescriptions)
                {
                    newGrid.GroupLevelDescriptions.Add(item: item);
                }

                // Runs last, after the source and the grouping are in place.
                newGrid.ResizeColumnsInCells();
            }
        }

        private ToggleButton GetExpandButton()
        {
            var pres = VisualTreeHelper.GetChild(reference: this, childIndex: 0);
            return (ToggleButton) VisualTreeHelper.GetChild(reference: pres, childIndex: 0);
        }

        private void newGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if(newGrid != null)
            {
                if(newGrid.GroupConfigurations != null)
                {
                    // The counter restarts before the expansion pass over newGrid's existing
                    // configurations.
                    countSubscribers = 0;
                    foreach(var item in newGrid.GroupConfigurations)
                    {
                        // The sender is cast to a grid; if it is not a DataGridControl, null is
                        // passed to ExandGroup.
                        var grid = sender as DataGridControl;
                        ExandGroup(grid: grid, item: item);
                    }

                    // Any later addition, removal or reset of configurations reruns the full pass
                    // in GroupDescriptions_CollectionChanged.
                    newGrid.GroupConfigurations.CollectionChanged += GroupDescriptions_CollectionChanged;

                    // When newGrid finishes switching items sources, countSubscribers goes back to
                    // zero.
                    newGrid.ItemsSourceChangeCompleted += grid_ItemsSourceChangeCompleted;
                }
            }
        }

        private void grid_ItemsSourceChangeCompleted(object sender, EventArgs e)
        {
            countSubscribers = 0;
        }

        /// <summary>
        /// Any change kind re-runs ExandGroup over every current configuration, not just the added
        /// ones.
        /// </summary>
        private void GroupDescriptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach(var item in newGrid.GroupConfigurations)
            {
                // The sender is the configuration collection, not a grid, so the inner grid is
                // used.
                var grid = newGrid;
                ExandGroup(grid: grid, item: item);
            }
        }

        #endregion
    }
}
