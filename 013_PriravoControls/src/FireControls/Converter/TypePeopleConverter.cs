using System;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    /// <summary>
    /// Убирает пробелы из строки.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class TypePeopleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null when the value is null or not a string.
            return (value as string)?.Replace(" ", null);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
