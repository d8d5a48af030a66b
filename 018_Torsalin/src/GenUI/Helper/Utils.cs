using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Torsalin.GenUI.Helper
{
    /// <summary>
    /// Image helpers of the image resolver.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The image scaled to the given width and height.
        /// </summary>
        public static ImageSource ResizeImage(BitmapImage image, int width, int height)
        {
            var scaled = new TransformedBitmap(image, new ScaleTransform(width / (double)image.PixelWidth, height / (double)image.PixelHeight));
            scaled.Freeze();
            return scaled;
        }
    }
}
