/*
 * Builds a DataGrid's context menu on demand from the buttons of named toolbars in the enclosing
 * InfoPageElement's toolbar tray, turning each visible button into a menu item that triggers that
 * button through UI automation. The opening and closing handlers are wired either by attaching the
 * behavior to a grid or by setting one of the two attached properties. The opening handler creates
 * and fills the menu, and the closing handler clears it, so every opening rebuilds the items from
 * the toolbars' current state.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using ContextMenu = System.Windows.Controls.ContextMenu;

namespace Torsalin.UI.WPF.Behaviors
{

    public sealed class DataGridContextMenuBehavior : Behavior<DataGrid>
    {
        #region Constants

        /// <summary>
        /// FindParent compares the exact runtime type, so an element of a type derived from
        /// InfoPageElement is not treated as a page.
        /// </summary>
        public static readonly Type PageType = typeof(InfoPageElement);

        #endregion Constants

        #region Attached properties

        /// <summary>
        /// Authorized tool bar attached property which will be displayed in the context menu.
        /// </summary>
        public static readonly DependencyProperty ToolBarPropery = DependencyProperty.RegisterAttached("ToolBar", typeof(ToolBar), typeof(DataGridContextMenuBehavior), new System.Windows.UIPropertyMetadata(OnToolBarChanged));

        public static ToolBar GetToolBar(DataGrid obj)
        {
            return (ToolBar)obj.GetValue(ToolBarPropery);
        }

        public static void SetToolBar(DataGrid obj, ToolBar value)
        {
            obj.SetValue(ToolBarPropery, value);
        }

        public static readonly DependencyProperty ToolBarNamesPropery = DependencyProperty.RegisterAttached("ToolBarNames", typeof(string), typeof(DataGridContextMenuBehavior), new System.Windows.UIPropertyMetadata(OnToolBarChanged));

        public static string GetToolBarNames(DataGrid obj)
        {
            return (string)obj.GetValue(ToolBarNamesPropery);
        }

        public static void SetToolBarNames(DataGrid obj, string value)
        {
            obj.SetValue(ToolBarNamesPropery, value);
        }

        private static void OnToolBarChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = d as DataGrid;
            if (dataGrid == null)
                return;

            // Removing the handlers before adding them keeps repeated changes to either property
            // from subscribing the same handler to one grid more than once.
            dataGrid.ContextMenuOpening -= DataGrid_ContextMenuOpening;
            dataGrid.ContextMenuClosing -= DataGrid_ContextMenuClosing;
            dataGrid.ContextMenuOpening += DataGrid_ContextMenuOpening;
            dataGrid.ContextMenuClosing += DataGrid_ContextMenuClosing;
        }

        #endregion Attached properties

        #region Overridden methods

        protected override void OnAttached()
        {
            base.OnAttached();

            //for datagrid.
            this.AssociatedObject.ContextMenuOpening += DataGrid_ContextMenuOpening;
            this.AssociatedObject.ContextMenuClosing += DataGrid_ContextMenuClosing;

        }

        #endregion Overridden methods

        #region Helper

        /// <summary>
        /// Called when the context menu is being closed.
        /// </summary>
        private static void DataGrid_ContextMenuClosing(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid == null || dataGrid.ContextMenu == null)
                return;

            // Clearing the menu works with the null check in the opening handler: the next opening
            // finds no menu and rebuilds it, picking up buttons whose visibility or enabled state
            // has changed since.
            var pageElement = DataGridContextMenuBehavior.FindParent((DependencyObject)e.OriginalSource, PageType) as InfoPageElement;
            if (pageElement != null)
                dataGrid.ContextMenu = null;
        }

        /// <summary>
        /// Called when the context menu is being opened.
        /// Decides what to do.
        /// </summary>
        private static void DataGrid_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid == null)
                return;

            var pageElement = FindParent((DependencyObject)e.OriginalSource, PageType) as InfoPageElement;
            if (pageElement == null)
                return;

            // A menu that is already present is left as it is, with nothing added. The new menu is
            // assigned before the names are checked, so a grid with empty ToolBarNames gets an
            // empty menu.
            if (dataGrid.ContextMenu == null)
                dataGrid.ContextMenu = new ContextMenu();
            else
                return;

            var toolBarNames = GetToolBarNames(dataGrid);
            if (string.IsNullOrEmpty(toolBarNames))
                return;

            // For example, "Edit;;Print" splits into "Edit" and "Print". Entries are not trimmed,
            // so " Print" would not match a toolbar named "Print".
            var tbNames = toolBarNames.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            // Toolbars are taken in the tray's order, not in the order of the names.
            var toolBarList = pageElement.ToolBarTray.ToolBars.OfType<ToolBar>().Where(x => tbNames.Contains(x.Name));
            foreach (var toolBar in toolBarList)
            {
                foreach (var toolItem in toolBar.Items.OfType<FrameworkElement>())
                {
                    if (toolItem is Separator)
                        continue;

                    var button = toolItem as Button;
                    // Only Button instances that are fully visible are mirrored; hidden or
                    // collapsed buttons and other item types are skipped.
                    if (button == null || button.Visibility != Visibility.Visible)
                        continue;

                    // The header falls back to string content when there is no tooltip, so an
                    // image-only button without a tooltip gets no header. IsEnabled is read once,
                    // when the menu opens.
                    var menuItem = new MenuItem()
                    {
                        Header = button.ToolTip ?? (button.Content as string),
                        HorizontalContentAlignment = HorizontalAlignment.Left,
                        IsEnabled = button.IsEnabled
                    };

                    var image = button.Content as Image;
                    if (image != null)
                        menuItem.Icon = new Image() { Source = image.Source, Width = 16, Height = 16 };

                    // Invoking through the automation peer acts like a real click on the button
                    // rather than copying its Click handlers or Command into the menu item.
                    var peer = UIElementAutomationPeer.CreatePeerForElement(button);
                    var invokeProvider = peer == null ? null : peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                    if (invokeProvider != null)
                        menuItem.Click += (s, args) =>
                        {
                            // The button's state is checked again at click time because it may
                            // have changed after the menu was built.
                            if (button.IsEnabled)
                                invokeProvider.Invoke();
                        };

                    // Items are appended per toolbar, in each toolbar's item order.
                    dataGrid.ContextMenu.Items.Add(menuItem);
                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Finds a parent of a given item on the visual tree.
        /// </summary>
        /// <param name="child">A direct or indirect child of the
        /// queried item.</param>
        /// <param name="desiredParentType">The type of the queried item.</param>
        /// <returns>The first parent item that matches the submitted
        /// type. If not matching item can be found, a null
        /// reference is being returned.</returns>
        private static object FindParent(object child, Type desiredParentType)
        {
            // The search starts at the child's parent, so the child itself is never returned;
            // reaching the root yields null.
            var parentObject = VisualTreeHelper.GetParent(child as DependencyObject);

            if (parentObject == null)
                return null;

            var parent = parentObject as FrameworkElement;
            // The type must match exactly, which is why PageType must be the concrete page type.
            if (parent != null && parent.GetType() == desiredParentType)
                return parent;
            else
                return FindParent(parentObject, desiredParentType);
        }

        #endregion

    }
}
