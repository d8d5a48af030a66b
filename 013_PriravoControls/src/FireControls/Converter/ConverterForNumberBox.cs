/*
 * Replaces the decimal mark in a number's text with the current culture's: both ',' and '.' become
 * the first character of the culture's currency decimal separator. Under a culture whose separator
 * is ',', "3.5" becomes "3,5". Null stays null, and ConvertBack passes values through unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    public class ConverterForNumberBox : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return null;
            string decimalSep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
                      
            value = value.ToString().Replace(',', decimalSep[0]);
            value = value.ToString().Replace('.', decimalSep[0]);

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
