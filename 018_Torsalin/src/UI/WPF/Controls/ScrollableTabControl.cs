using System.Windows.Controls;
using System.Windows.Media;

namespace Torsalin.UI.WPF.Controls
{
    /// <summary>
    /// Tab control whose tab headers scroll, so that many open pages stay reachable.
    /// </summary>
    public class ScrollableTabControl : TabControl
    {
        /// <summary>
        /// Scrolls the tab headers to the last tab.
        /// </summary>
        public void ScrollToEnd()
        {
            this.ApplyTemplate();
            FindScrollViewer(this)?.ScrollToRightEnd();
        }

        private static ScrollViewer FindScrollViewer(System.Windows.DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var found = child as ScrollViewer ?? FindScrollViewer(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
