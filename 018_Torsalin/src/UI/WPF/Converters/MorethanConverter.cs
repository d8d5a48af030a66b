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
            // decimal, the parameter with the invariant culture, e.g. 5 against "3" gives true.
            if (targetType == typeof(Boolean))
            {
                return System.Convert.ToDecimal(value) > System.Convert.ToDecimal(parameter, CultureInfo.InvariantCulture);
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
