/*
 * Formats an hours:minutes string with the hour padded to two digits, falling back to 00:00 when
 * there is nothing to format.
 */
using System;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    public class HoursMinutesToHhMmConverter : IValueConverter
    {
        public object Convert(object value,
                         Type TargetType,
                         object parameter,
                         System.Globalization.CultureInfo culture)
        {
            // Null, "0", an empty string, or any text without a colon all give "00:00".
            if (value == null || value.ToString() == "0" || value.ToString() == "" || value.ToString().IndexOf(":") == -1)
            {
                return "00:00";
            }
            else
            {
                // Only the hour is padded: "7:30" gives "07:30", while "12:5" stays "12:5". Text
                // after a second colon is dropped, and a non-numeric hour makes Parse throw.
                int hour = Int32.Parse(value.ToString().Split(':')[0]);
                string minute = value.ToString().Split(':')[1];
                return hour.ToString("00") + ":" + minute;
            }
        }

        public object ConvertBack(object value,
                                  Type TargetType,
                                  object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            // The display string is passed back as is.
            return value;
        }
    }
}
