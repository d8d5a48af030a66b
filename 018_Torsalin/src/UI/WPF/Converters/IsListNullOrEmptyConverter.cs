using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    public class IsListNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True for a null or empty list, false for one with items; a non-null value must
            // implement IList.
            return value == null || ((IList)value).Count == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
