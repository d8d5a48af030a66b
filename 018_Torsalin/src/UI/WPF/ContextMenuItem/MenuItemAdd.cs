/*
 * Context menu item styled through a dynamic resource reference, so a change to that resource
 * restyles it.
 */
namespace Torsalin.UI.WPF.ContextMenuItem {
    using System.Windows;
    using System.Windows.Controls;

    public class MenuItemAdd : MenuItem {
        public MenuItemAdd() {
            this.SetResourceReference(StyleProperty, "TorsalinMenuItemAddStyleKey");
        }
    }
}
