using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    /// <summary>
    /// Свойство видимости компонентов UI.
    /// если дата не задана в запросе (поле DateTime) - компоненты не видны.
    /// </summary>
    public class VisibilityDateTimeFieldConverter : IValueConverter
    {
        /// <summary>
        /// Any non-null value shows the element, including the default DateTime, because only null
        /// is treated as "no date".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility visibity = Visibility.Collapsed;

            if (value != null)
            {
                visibity = Visibility.Visible;
            }

            return visibity;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
