/*
 * Tells whether a bound int equals the converter parameter, which may be an int or a numeric
 * string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    public class IntegerEquality2BoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int, or the cast throws. For example, value 3 with
            // parameter "3" gives true.
            if (parameter is int)
            {
                return (int)value == (int)parameter ? true : false;
            }
            else if (parameter is string)
            {
                return (int)value == System.Convert.ToInt32((string)parameter) ? true : false;
            }
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
