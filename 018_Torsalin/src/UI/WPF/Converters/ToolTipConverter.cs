using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    /// <summary>
    /// Show tooltip only those symbols that not shown in general field.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class ToolTipConverter : IValueConverter
    {
        /// <summary>
        /// Convert <see langword="string"/> with unshown symbols in toltip.
        /// </summary>
        /// <param name="value">Value in <see langword="string"/> format.</param>
        /// <param name="targetType">Type of conversion.</param>
        /// <param name="parameter"></param>
        /// <param name="culture">Type of culture.</param>
        /// <returns>The converted value in string format.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string throws on this cast instead of reaching the null check.
            if ((string)value is null)
            {

                return string.Empty;
            }

            // Prefixes an ellipsis and a tab so the tooltip reads as the continuation of text cut
            // off in the field.
            return $"...\t{(string)value}";
        }

        /// <summary>
        /// Convert back string in toolTip.
        /// </summary>
        /// <param name="value">Value in <see langword="string"/> format.</param>
        /// <param name="targetType">Type of conversion.</param>
        /// <param name="parameter"></param>
        /// <param name="culture">Type of culture.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The tooltip is display only, so converting back always yields an empty string.
            return string.Empty;
        }
    }
}
