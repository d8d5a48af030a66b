/*
 * Routed event arguments that carry the clicked drop-down item, together with the matching handler
 * delegate.
 */
using System.Windows;

namespace Torsalin.UI.WPF.Behaviors
{
    public class DropDownItemClickedEventArgs : RoutedEventArgs
    {
        public DropDownItemClickedEventArgs(object clickedItem)
        {
            ClickedItem = clickedItem;
        }

        public object ClickedItem { get; set; }
    }

    public delegate void DropDownItemClickedHandler(object sender, DropDownItemClickedEventArgs e);
}
