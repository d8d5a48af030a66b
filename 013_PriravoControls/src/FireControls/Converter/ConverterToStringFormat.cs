/*
 * Shows a value as its text, with "0" for null. On the way back it converts the value with
 * Convert.ChangeType to the first generic type argument of the target type, such as decimal for
 * decimal?. For a non-generic target type it returns null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

using Data.Galretia.Model.Old;
using Priravo.Controls.FireControls.Model;

namespace Priravo.Controls.FireControls.Converter
{
    public class ConverterToStringFormat : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
                return value.ToString();
            return "0";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType.IsGenericType)
            {
                var targetArgs = targetType.GetGenericArguments();
                return System.Convert.ChangeType(value, targetArgs[0]);
            }
            return null;
        }
    }
}
