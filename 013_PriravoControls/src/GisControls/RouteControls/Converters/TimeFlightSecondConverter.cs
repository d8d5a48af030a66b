/*
 * Formats a bound duration, read as minutes through TimeSpan.FromMinutes, as hours and minutes;
 * null and unparsable input count as 0, and ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Priravo.Common;

namespace Priravo.Controls.GisControls.RouteControls.Converters
{
    public class TimeFlightSecondConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) { value = 0; }

            double seconds;
            if (!double.TryParse(value.ToString(), out seconds))
            {
                seconds = 0;
            }

            TimeSpan time = TimeSpan.FromMinutes(seconds);

            // Under a day, 90 gives "01:30"; from a day on, the day count is prefixed and the
            // parts are unpadded, so 1500 gives "1д. 1:0".
            if (time.TotalDays < 1)
            {
                return time.ToString(@"hh\:mm");
            }

            return string.Format("{0}д. {1}:{2}", time.Days, time.Hours, time.Minutes);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}//end of namespace
