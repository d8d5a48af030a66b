/*
 * Declares three WPF value converters for use in bindings. As written, Convert and ConvertBack of
 * each return null whatever the value, target type, parameter or culture, so a binding through any
 * of them gets null in both directions.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Torsalin.UI.WPF.Controls.Converters
{
    /// <summary>
    /// Neither method reads any of its arguments; the result is null for every input.
    /// </summary>
    class IsVisibleToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

    class TabControlContentSeparatorThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }


    class TabControlToolPanelVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
