namespace Priravo.Controls.UI {

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// Chain of converters: each one converts the result of the previous one.
    /// </summary>
    public class ValueConverterGroup : List<IValueConverter>, IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            foreach (var converter in this)
                value = converter.Convert(value, targetType, parameter, culture);
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            for (int i = Count - 1; i >= 0; i--)
                value = this[i].ConvertBack(value, targetType, parameter, culture);
            return value;
        }
    }

    /// <summary>
    /// Inverts a boolean (0/1 count as false/true).
    /// </summary>
    public class BoolInvertConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return !System.Convert.ToBoolean(value ?? false);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return !System.Convert.ToBoolean(value ?? false);
        }
    }

    /// <summary>
    /// Colour of a send item from "nothing to send" (the result of IsListNullOrEmptyConverter):
    /// true greys the item as disabled, false keeps the normal text colour.
    /// </summary>
    public class Bool2EnabledColorConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return System.Convert.ToBoolean(value ?? false) ? Brushes.Gray : Brushes.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return null;
        }
    }
}
