/*
 * Converts DateTime values to local time for display and returns anything else unchanged;
 * ConvertBack applies no reverse shift.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Torsalin.UI.Audit.Converters
{
    public class DateFromUtcToLocal : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is DateTime date)
            {
                // ToLocalTime treats a value of Unspecified kind as UTC and returns a value of
                // Local kind as it is.
                return date.ToLocalTime();
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
