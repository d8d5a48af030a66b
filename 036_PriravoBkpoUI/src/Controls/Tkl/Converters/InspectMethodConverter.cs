using System;
using System.Windows.Data;

namespace Priravo.Bkpo.UI.Controls.Tkl.Converters
{
    /// <summary>
    /// Value converter whose both directions always return null, so any binding that uses it shows
    /// an empty value whatever the source holds.
    /// </summary>
    public class InspectMethodConverter : IValueConverter
    {
        /// <param name="value">Значение.</param>
        /// <param name="targetType">Тип результата.</param>
        /// <param name="parameter">Параметр.</param>
        /// <param name="culture">Регион.</param>
        public object Convert ( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // Returns null for every input, including a null value.
            return null;
        }

        /// <summary>
        /// конвертация в объект не происходит.
        /// </summary>
        /// <param name="value">Значение.</param>
        /// <param name="targetType">Тип результата.</param>
        /// <param name="parameter">Параметр.</param>
        /// <param name="culture">Регион.</param>
        public object ConvertBack ( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // Always null; two-way bindings push null back to the source.
            return null;
        }
    }
}
