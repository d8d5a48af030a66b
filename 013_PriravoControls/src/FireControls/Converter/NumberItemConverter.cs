/*
 * Turns a zero-based index into a one-based display number, so 0 shows as 1 and 4 shows as 5. Null
 * and unparseable input give 0.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    public class NumberItemConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return 0;

            int number;
            if (!Int32.TryParse(value.ToString(), out number))
                number = 0;

            // Negative input gives 0 instead of being incremented, so -1 shows as 0.
            if (number < 0)
                number = 0;
            else
                number++;

            return number;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
