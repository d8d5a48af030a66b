/*
 * A WPF value converter that rounds a double to the number of decimal places given as a string
 * parameter, with midpoints rounded away from zero; any other value passes through unchanged, and
 * converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Priravo.Controls.FireForecastControls.Converters
{
    public class DoubleRoundConverter : IValueConverter
    {
        #region Методы

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double doubleValue)
            {
                int roundiness = 0;
                string paramString = parameter as string;
                // A null or non-integer parameter gives zero places, so 2.5 becomes 3 and -2.5
                // becomes -3; Math.Round accepts only 0 to 15 places.
                if (paramString != null && !int.TryParse(paramString, out roundiness))
                {
                    roundiness = 0;
                }
                return Math.Round(doubleValue, roundiness, MidpointRounding.AwayFromZero);
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion Методы
    }
}
