/*
 * Implements IMultiValueConverter for XAML multi-bindings; Convert returns null for any bound
 * values, and ConvertBack returns null rather than an array of source values.
 */
using System;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Controls.ComboDateRange.Converter
{
    public class ComboDateRangeInnerTooltipTimeConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
