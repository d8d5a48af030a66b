/*
 * Binding converter that passes values unchanged to the view and, on the way back, normalizes
 * blank input according to the rule named by the converter parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    /// <summary>
    /// Преобразует null к строкам.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class StringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string. With 'PeopleTehnika', "0" or blank
        /// becomes null. With 'PrSp', blank becomes "0". Any other parameter, or none, returns the
        /// text unchanged. A non-string parameter fails the cast and yields null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string input = System.Convert.ToString(value);
                string type = (string)parameter;

                if (type != null)
                {
                    switch (type)
                    {
                        case "PeopleTehnika":
                            {
                                if (input == "0" || string.IsNullOrEmpty(input))
                                {
                                    input = null;
                                }
                            }

                            break;
                        case "PrSp":
                            {
                                if (string.IsNullOrEmpty(input))
                                {
                                    input = "0";
                                }
                            }

                            break;
                    }
                }

                return input;
            }
            catch
            {
            }

            return null;
        }
    }
}
