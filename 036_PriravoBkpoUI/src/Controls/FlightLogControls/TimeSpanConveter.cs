/*
 * One-way binding converter that formats a TimeSpan as HH:MM:SS with two-digit fields.
 */
using System;
using System.Windows.Data;

namespace Priravo.Bkpo.UI.Controls.FlightLogControls
{
    public class TimeSpanConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the Hours part is used, so whole days are dropped: 1 day 2 h 3 min 4 s shows as
            // "02:03:04". A value that is not a TimeSpan throws an InvalidCastException.
            return string.Format("{0:D2}:{1:D2}:{2:D2}", ((TimeSpan)value).Hours, ((TimeSpan)value).Minutes, ((TimeSpan)value).Seconds);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
