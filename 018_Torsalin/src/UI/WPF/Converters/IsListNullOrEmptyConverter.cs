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
            // Returns 1 for a list with items and 0 for a null or empty one; a non-null value must
            // implement IList.
            return (value == null || ((IList)value).Count == 0) ? 0 : 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
