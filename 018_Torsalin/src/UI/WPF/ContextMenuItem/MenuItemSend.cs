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
        /// Runs the base template hookup.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
    }
}
