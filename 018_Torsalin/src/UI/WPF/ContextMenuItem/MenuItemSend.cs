using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.WPF.ContextMenuItem
{
    public class MenuItemSend : System.Windows.Controls.MenuItem
    {
        static MenuItemSend()
        {

        }
        /// <summary>
        /// Overridden with an empty body, so the base template hookup is skipped.
        /// </summary>
        public override void OnApplyTemplate()
        {
        }
    }
}
