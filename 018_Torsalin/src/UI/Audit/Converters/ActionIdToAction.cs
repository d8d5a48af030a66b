/*
 * Passes an audit action code through unchanged when its text parses as an integer defined in
 * UserAction.UserActionEnum, and otherwise wraps it in braces; ConvertBack returns its input.
 */
using Torsalin.UI.Audit.Model;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Torsalin.UI.Audit.Converters
{
    public class ActionIdToAction : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return value;

            if (int.TryParse(value.ToString(), out var id))
            {
                if (Enum.IsDefined(typeof(UserAction.UserActionEnum), id))
                    return value;
            }
            // Codes outside the enum's 0 to 8 range and non-numeric text are marked: 42 becomes
            // "{42}", "abc" becomes "{abc}".
            return "{" + value + "}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
