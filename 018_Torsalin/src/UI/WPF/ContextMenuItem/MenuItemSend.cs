/*
 * Declares a plain WPF MenuItem subclass with an empty static constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.ContextMenuItem
{
    public class MenuItemSend : System.Windows.Controls.MenuItem
    {
        static MenuItemSend()
        {

        }
    }
}
