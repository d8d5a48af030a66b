using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    /// <summary>
    /// Format <see langword="string"/> with value in format <see cref="DateTime"/>.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class DateConverter : IValueConverter
    {
        /// <summary>
        /// Convert time in span in string type.
        /// </summary>
        /// <param name="value">Value in <see langword="string"/> format.</param>
        /// <param name="targetType">Type of conversion.</param>
        /// <param name="parameter"></param>
        /// <param name="culture">Type of culture.</param>
        /// <returns>The converted value in string format time.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Year 1 is the default DateTime, so an unset date shows as blank. A non-DateTime
            // value throws here on the cast.
            if (value is null || ((DateTime)value).Year == 1)
            {
                return string.Empty;
            }

            DateTime date = (DateTime)value;
            // Relative text is only used for dates on today's calendar day; any other day shows
            // short date and time in the current culture.
            if (date.ToShortDateString() == DateTime.Now.ToShortDateString())
            {
                DateTime now = DateTime.Now;
                // A date later than now gives a negative span, so it falls into the first branch
                // and shows "just now".
                double sec = (now - date).TotalSeconds;
                // Minutes and hours are rounded, not truncated: 89 minutes gives hour 1, but 90
                // minutes gives hour 2.
                double minutes = Math.Round((now - date).TotalMinutes);
                double hour = Math.Round((now - date).TotalHours);
                if (sec <= 30)
                {
                    return "только что";
                }
                else if (sec < 60)
                {
                    return "менее минуты назад";
                }
                else if (sec < 120)
                {
                    // Between 60 and 120 seconds the rounded minutes can be 1 or 2, for example
                    // 100 seconds rounds to 2.
                    return $"{minutes} минуту назад";
                }
                else if (minutes < 60)
                {
                    return $"{minutes} минут назад";
                }
                else if (hour < 2)
                {
                    return $"{hour} час назад";
                }
                else if (hour < 5)
                {
                    return $"{hour} часа назад";
                }
                else
                {
                    return $"{hour} часов назад";
                }
            }
            else
            {
                return $"{date.ToShortDateString()} {date.ToShortTimeString()}";
            }
        }

        /// <summary>
        /// Convert back.
        /// </summary>
        /// <param name="value">Value in <see langword="string"/> format.</param>
        /// <param name="targetType">Type of conversion.</param>
        /// <param name="parameter"></param>
        /// <param name="culture">Type of culture.</param>
        /// <returns>Always <see langword="null"/>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
