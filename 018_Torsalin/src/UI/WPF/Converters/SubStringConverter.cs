using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    /// <summary>
    /// Get substring from <see langword="string"/> to show in tooltip
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class SubStringConverter : IValueConverter
    {
        /// <summary>
        /// Get substring from <see langword="string"/>.
        /// </summary>
        /// <param name="value">Value in <see langword="string"/> format.</param>
        /// <param name="targetType">Type of conversion.</param>
        /// <param name="parameter"></param>
        /// <param name="culture">Type of culture.</param>
        /// <returns>The converted value in <see langword="string"/>.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string throws on this cast.
            if ((string)value is null)
            {
                return string.Empty;
            }
            else if (((string)value).Length < 55)
            {
                return string.Empty;
            }
            else 
            {
                // Returns everything from index 55 on; a string of exactly 55 characters gives an
                // empty string.
                return ((string)value).Substring(55);
            }
        }

        /// <summary>
        /// Convert back substring string.
        /// </summary>
        /// <param name="value">Value in <see langword="string"/> format.</param>
        /// <param name="targetType">Type of conversion.</param>
        /// <param name="parameter"></param>
        /// <param name="culture">Type of culture.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is not supported and always returns an empty string.
            return string.Empty;
        }
    }
}
