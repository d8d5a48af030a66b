/*
 * Shows a value as text: Convert.ToString of the value, or "0" when it is null, and ConvertBack
 * returns null. Convert.ToString uses the current culture, so 2.5 becomes "2,5" where the comma is
 * the decimal separator.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    [ValueConversion(typeof(double), typeof(double))]
    public class SquareConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                string res = System.Convert.ToString(value);
                return res;
            }
            else
            {
                return "0";
            }            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
