/*
 * Defines a menu item type that inherits all behavior from the WPF MenuItem and adds none.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Torsalin.UI.WPF.ContextMenuItem
{
    public class MenuItemShowOnMap : System.Windows.Controls.MenuItem
    {
        static MenuItemShowOnMap()
        {

        }
    }
}
