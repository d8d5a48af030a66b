using System;
using System.Globalization;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    public class IIFConverter : IMultiValueConverter
    {
        /// <summary>
        /// Acts as an inline if: values[0] must be a bool; values[1] is returned when it is true,
        /// values[2] otherwise.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // At least three values are required, or indexing throws.
            return (Boolean)values[0] == true ? values[1] : values[2];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
