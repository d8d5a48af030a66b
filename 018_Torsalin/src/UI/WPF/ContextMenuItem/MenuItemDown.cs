/*
 * Declares a WPF MenuItem subclass whose only member is an empty static constructor.
 */
using System.Windows;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Torsalin.UI.WPF.ContextMenuItem
{
    public class MenuItemDown : System.Windows.Controls.MenuItem
    {
        static MenuItemDown()
        {
        }
    }
}
