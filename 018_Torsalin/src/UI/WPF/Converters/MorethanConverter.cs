using System;
using System.Globalization;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    public class MoreThanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a bool target gets a comparison; both value and parameter are converted to
            // decimal, e.g. 5 against "3" gives true.
            if (targetType == typeof(Boolean))
            {
                return System.Convert.ToDecimal(value) > System.Convert.ToDecimal(parameter);
            }
            // Other target types receive the value unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
