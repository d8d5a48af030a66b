using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    public class MinusConverter : IMultiValueConverter
    {
        /// <summary>
        /// Subtracts every later value from the first, e.g. 100, 30, 20 gives 50.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a boxed decimal, such as an unset value, counts as 0; an empty
            // array throws on values[0].
            decimal total = values[0] is Decimal ? ((Decimal) values[0]) : 0;
            for(int i = 1; i < values.Length; i++)
            {
                if (values[i] is Decimal)
                    total = total - ((Decimal)values[i]);
            }
            return total;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
