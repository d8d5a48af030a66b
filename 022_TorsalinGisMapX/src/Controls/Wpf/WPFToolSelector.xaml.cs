/*
 * Once its ToolBar loads, hides the template's overflow area, zeroes the main panel border margin,
 * and fills seven buttons with 32-pixel icons resolved through WPFImageResolver from this
 * assembly's Images folder.
 */
namespace Torsalin.Gis.MapX.Controls.Wpf
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Логика взаимодействия для WpfToolSelector.xaml
    /// </summary>
    public partial class WpfToolSelector : UserControl
    {
        public WpfToolSelector()
        {
            this.InitializeComponent();
        }

        private void ToolBar_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ToolBar toolBar = sender as ToolBar;
            // FindName looks up named parts inside the toolbar's control template. The null checks
            // leave a template without those parts unchanged.
            var overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            if (overflowGrid != null)
                overflowGrid.Visibility = Visibility.Collapsed;
            var mainPanelBorder = toolBar.Template.FindName("MainPanelBorder", toolBar) as FrameworkElement;
            if (mainPanelBorder != null)
                mainPanelBorder.Margin = new Thickness(0);

            // An icon missing under this prefix is looked up in the shared UI image folder and
            // then replaced by its stub icon. A lookup that fails completely sets Source to null,
            // which leaves the button without an image.
            var resolver = new WPFImageResolver("/Torsalin.Gis.MapX;component/Images/");
            int sz = 32;
            btnZoomUp.Content = new Image { Source = resolver.Resolve("zoom_in3.ico", sz) };
            btnZoomDown.Content = new Image { Source = resolver.Resolve("zoom_out.ico", sz) };
            btnArrow.Content = new Image { Source = resolver.Resolve("aero_arrow_xl.ico", sz) };
            btnPan.Content = new Image { Source = resolver.Resolve("hand.ico", sz) };
            btnRuler.Content = new Image { Source = resolver.Resolve("rulers.ico", sz) };
            btnInfo.Content = new Image { Source = resolver.Resolve("zoom_in3.ico", sz) };
            btnAction.Content = new Image { Source = resolver.Resolve("zoom_in3.ico", sz) };
        }
    }
}
