using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    /// <summary>
    /// Bound values that are not a Visibility (such as an unset value) are ignored. Hidden counts as not
    /// visible, and an empty array gives Collapsed.
    /// </summary>
    public class AnyVisibilityMultiConverter : IMultiValueConverter
    {
        //visible, if any element will be visible
        public object Convert(object[] values,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo culture)
        {
            return values.OfType<Visibility>().Any(x => x == Visibility.Visible) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only.
            throw new NotSupportedException();
        }
    }
}
