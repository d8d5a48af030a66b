/*
 * Code-behind for the navigation bar that switches its layout when the user clicks. One handler
 * trades the satellite counter's visibility against the column span of the coordinate stack.
 * Another switches the control between a compact and an expanded size and resizes the dial to
 * match.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Priravo.Bkpo.UI.Controls.NavigationBar
{
    /// <summary>
    /// Interaction logic for NavigationBarControl.xaml
    /// </summary>
    public partial class NavigationBarControl : UserControl
    {
        public NavigationBarControl()
        {
            // In design mode the constructor returns early, so the children defined in markup are
            // never created in the designer.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            InitializeComponent();
        }

        /// <summary>
        /// Компас остаётся кругом: высота его поля равна ширине
        /// </summary>
        public void UpdateSize()
        {
            KompasControl.Height = KompasControl.Width;
        }

        private void asd_Click(object sender, RoutedEventArgs e)
        {
            // A visible counter is hidden and the coordinate stack widens to two columns;
            // otherwise the counter is shown again and the stack goes back to one column.
            if (SatelliteCounter.Visibility == Visibility.Visible)
            {
                stackCoordinate.SetValue(Grid.ColumnSpanProperty, 2);
                SatelliteCounter.Visibility = Visibility.Hidden;
            }
            else
            {
                stackCoordinate.SetValue(Grid.ColumnSpanProperty, 1);
                SatelliteCounter.Visibility = Visibility.Visible;
            }
        }

        private void DropSpeedCounter_Click(object sender, RoutedEventArgs e)
        {
            var ss = new System.Drawing.Size(105, 55);
            // A height under 100 counts as compact and expands to 300 by 100 with a dial size of
            // 105 by 55. Any other height collapses to 295 by 29.25 with a dial size of 40 by 20.
            if (Height < 100)
            {
                Height = 100;
                Width = 300;
            }
            else
            {
                Height = 29.25;
                Width = 295;
                ss = new System.Drawing.Size(40, 20);
            }
            // The dial height copies the height just set, while its width stays at 160 in both
            // states.
            Dial.Height = Height;
            Dial.Width = 160;
            Dial.Size = ss;
        }
    }
}
