using System;
using System.Globalization;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    public class IIFConverter : IMultiValueConverter
    {
        /// <summary>
        /// Acts as an inline if: values[1] is returned when values[0] is a boxed true, values[2]
        /// otherwise, also for an unset or null values[0].
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // At least three values are required, or indexing throws.
            return values[0] is Boolean && (Boolean)values[0] == true ? values[1] : values[2];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
