/*
 * Turns a bound declination into a decimal rounded to one place for display; null stays null,
 * unparsable text shows as 0, and ConvertBack always returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.GisControls.RouteControls.Converters
{
    public class MagneticDeclinationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            decimal declination;
            if (!decimal.TryParse(value.ToString(), out declination))
            {
                declination = 0;
            }

            // Halves round away from zero: 12.35 gives 12.4 and -12.35 gives -12.4.
            return Math.Round(declination, 1, MidpointRounding.AwayFromZero);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}//end of namespace
