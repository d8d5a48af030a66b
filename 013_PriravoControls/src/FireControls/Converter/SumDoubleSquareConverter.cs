/*
 * Adds bound areas for display. The parameter "FormatAll" sums slots [0], [1] and [2], and
 * "FormatLes" sums only [0] and [1]. Null or unset slots count as 0, and any other parameter
 * yields 0. For example, 1.5, 2 and 0.5 give 4 with "FormatAll" and 3.5 with "FormatLes".
 * ConvertBack returns null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    public class SumDoubleSquareConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double res = 0;
            double doubleOne = 0, doubleTwo = 0, doubleThree = 0;

            if (values[0] != null && values[0] != DependencyProperty.UnsetValue)
                doubleOne = System.Convert.ToDouble(values[0]);

            if (values[1] != null && values[1] != DependencyProperty.UnsetValue)
                doubleTwo = System.Convert.ToDouble(values[1]);

            // The parameter is cast to string, so a non-string parameter throws here.
            switch ((string)parameter)
            {
                case "FormatAll":
                    if (values[2] != null && values[2] != DependencyProperty.UnsetValue)
                        doubleThree = System.Convert.ToDouble(values[2]);
                    res = doubleOne + doubleTwo + doubleThree;
                    break;
                case "FormatLes":
                    res = doubleOne + doubleTwo;
                    break;
            }
            return res;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
