using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    public class SumArrayValuesConverter : IValueConverter, IMultiValueConverter  
    {

        /// <summary>
        /// Adds the bound values that are boxed decimals, skipping others such as an unset value;
        /// an empty array gives 0.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            decimal total = 0;
            foreach(object val in values)
            {
                if (val is decimal)
                    total += (decimal)val;
            }
            return total;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// The single-value form takes a sequence of decimals, e.g. {1.5, 2.5} gives 4.0.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal total = 0;
            // A value that is not a sequence of decimals, such as null, gives 0.
            foreach (decimal val in value as IEnumerable<decimal> ?? new decimal[0])
            {
                total += val;
            }
            return total;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
