/*
 * Maps a SendStatus value to one of three icons packed in the Priravo.Controls assembly, for use
 * in one-way bindings. Each icon is built lazily on first use and then shared by all instances of
 * the converter. Statuses other than the three mapped, and values that are not SendStatus, give
 * null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Priravo.Common.Model;

namespace Priravo.Controls
{
    public class SendStatusToImageConverter : IValueConverter
    {
        #region Statics

        /// <summary>
        /// Lazy in its default mode builds each image once, even if several threads ask at the same
        /// time, and only when a status first needs it.
        /// </summary>
        private static readonly Lazy<BitmapImage> sentImage = new Lazy<BitmapImage>(() =>

        {
            var result = new BitmapImage();
            result.BeginInit();
            result.UriSource = new Uri("pack://application:,,,/Priravo.Controls;component/Images/arrow_up_green.ico", UriKind.Absolute);
            result.EndInit();
            return result;
        });

        private static readonly Lazy<BitmapImage> recievedImage = new Lazy<BitmapImage>(() =>
        {
            var result = new BitmapImage();
            result.BeginInit();
            result.UriSource = new Uri("pack://application:,,,/Priravo.Controls;component/Images/arrow_down_blue1.png", UriKind.Absolute);
            result.EndInit();
            return result;
        });

        private static readonly Lazy<BitmapImage> progressImage = new Lazy<BitmapImage>(() =>
        {
            var result = new BitmapImage();
            result.BeginInit();
            result.UriSource = new Uri("pack://application:,,,/Priravo.Controls;component/Images/refresh.ico", UriKind.Absolute);
            result.EndInit();
            return result;
        });

        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value also fails this test, so an unset binding shows no image.
            if (!(value is SendStatus))
                return null;

            // InProgress means work still under way: the progress icon.
            switch ((SendStatus)value)
            {
                case SendStatus.InProgress:
                    return progressImage.Value;
                case SendStatus.Recieved:
                    return recievedImage.Value;
                case SendStatus.Sent:
                    return sentImage.Value;

                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion back is not supported; a two-way binding through this converter throws
            // when the target pushes a value.
            throw new NotSupportedException();
        }
    }
}
