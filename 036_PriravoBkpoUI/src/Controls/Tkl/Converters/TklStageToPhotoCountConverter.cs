using System;
using System.Windows.Data;
using System.Windows;

namespace Priravo.Bkpo.UI.Controls.Tkl.Converters
{
    /// <summary>
    /// Value converter that always returns null in both directions; bound targets receive null
    /// regardless of the stage value.
    /// </summary>
    public class TklStageToPhotoCountConverter : IValueConverter
    {
        /// <summary>
        /// Преобразует исходное значение в значение, которое отобразится в интерфейсе.
        /// </summary>
        /// <param name="value">Значение, полученное из источника привязки.</param>
        /// <param name="targetType">Тип свойства привязки.</param>
        /// <param name="parameter">Параметр, который следует использовать при преобразовании.</param>
        /// <param name="culture">Информация о языке и региональных параметрах, используемая при преобразовании.</param>
        public object Convert ( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // Returns null for every input, so the bound property gets null rather than a count.
            return null;
        }

        /// <summary>
        /// Преобразует данные из целевого типа привязки в исходный тип привязки.
        /// Не применяется.
        /// </summary>
        public object ConvertBack ( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // Always null; a two-way binding would write null back to the source.
            return null;
        }
    }
}
