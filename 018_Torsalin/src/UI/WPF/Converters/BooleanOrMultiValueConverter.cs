using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    /// <summary>
    /// Multi-binding OR over booleans: true when any bound value is true, false when the array is
    /// empty.
    /// </summary>
    public class BooleanOrMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only boxed bools count; an unset or null value is treated as false.
            return values.Any(x => { return x is bool && (bool)x; });
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
