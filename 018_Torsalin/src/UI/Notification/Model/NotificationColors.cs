/*
 * Keeps one fixed palette for notification severity levels (info, warning, important, critical),
 * with colors in both System.Drawing and WPF form and slots for WPF images. The static constructor
 * sets the color values once, and read-only static properties expose them. Callers pick the
 * property that matches their UI layer. The two color sets are stored separately.
 */
using System.Drawing;
using System.Windows.Media.Imaging;

namespace Torsalin.UI.Notification.Model
{
    public class NotificationColors
    {
        #region STATIC_COLOR_TEMPLATE
        /// <summary>
        /// Backing fields have no setters, so only the static constructor below writes them.
        /// </summary>
        private static Color _infoColor;
        public static Color InfoColor { get { return _infoColor; } }

        private static Color _warningColor;
        public static Color WarningColor { get { return _warningColor; } }

        private static Color _importantColor;
        public static Color ImportantColor { get { return _importantColor; } }

        private static Color _criticalColor;
        public static Color CriticalColor { get { return _criticalColor; } }

        #endregion

        #region STATIC_WPF_COLOR_TEMPLATE
        private static System.Windows.Media.Color _infoColorWpf;
        public static System.Windows.Media.Color InfoColorWpf { get { return _infoColorWpf; } }

        private static System.Windows.Media.Color _warningColorWpf;
        public static System.Windows.Media.Color WarningColorWpf { get { return _warningColorWpf; } }

        private static System.Windows.Media.Color _importantColorWpf;
        public static System.Windows.Media.Color ImportantColorWpf { get { return _importantColorWpf; } }

        private static System.Windows.Media.Color _criticalColorWpf;
        public static System.Windows.Media.Color CriticalColorWpf { get { return _criticalColorWpf; } }

        #endregion

        #region STATIC_IMAGES_WPF
        private static BitmapImage _infoImageWpf;
        public static BitmapImage InfoImageWpf { get { return _infoImageWpf; } }

        private static BitmapImage _warningImageWpf;
        public static BitmapImage WarningImageWpf { get { return _warningImageWpf; } }

        private static BitmapImage _importantImageWpf;
        public static BitmapImage ImportantImageWpf { get { return _importantImageWpf; } }

        private static BitmapImage _criticalImageWpf;
        public static BitmapImage CriticalImageWpf { get { return _criticalImageWpf; } }

        #endregion

        #region STATIC_CONSTRUCTOR
        /// <summary>
        /// The runtime runs this once, before any static property of the class is first read, so
        /// callers never see unset colors.
        /// </summary>
        static NotificationColors()
        {
            _infoColor = Color.Gainsboro;

            _warningColor = Color.Goldenrod;

            _importantColor = Color.Orange;

            _criticalColor = Color.IndianRed;


            // FromRgb builds fully opaque colors (alpha 255). These values are written apart from
            // the System.Drawing ones above, so changing one palette leaves the other unchanged.
            _infoColorWpf = System.Windows.Media.Color.FromRgb(220, 220, 220);

            _warningColorWpf = System.Windows.Media.Color.FromRgb(218, 165, 32);

            _importantColorWpf = System.Windows.Media.Color.FromRgb(255, 130, 71);

            _criticalColorWpf = System.Windows.Media.Color.FromRgb(205, 92, 92);

        }
        #endregion

    }
}
