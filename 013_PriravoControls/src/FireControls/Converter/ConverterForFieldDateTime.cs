/*
 * Shows and edits a date-time field that can draw from one of two sources. The parameter "InTime"
 * produces text in the pattern "dd.MM.yy HH:mm", taking slot [0] when slot [2] is false and slot
 * [1] when it is true. "OutTime" returns slot [0] or slot [2] as a raw value, depending on slot
 * [1]. When slot [3] is Collapsed, the result is null text or DateTime.MinValue, and MinValue
 * stands for "no date" in both directions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Data.Galretia.Model.Old;
namespace Priravo.Controls.FireControls.Converter
{
    public class ConverterForFieldDateTime : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string valueParametr = parameter.ToString();
            if (valueParametr == "InTime")
            {
                if ((Visibility)values[3] == Visibility.Collapsed) return null;
                if ((bool)values[2] == false) return FormatDate(values[0]);
                else return FormatDate(values[1]);
            }
            if (valueParametr == "OutTime")
            {
                if ((Visibility)values[3] == Visibility.Collapsed) return DateTime.MinValue;
                if ((bool)values[1] == true) return values[0];
                else return values[2];
            }
            return null;

        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter.ToString() == "InTime")
            {
                // Blank text becomes DateTime.MinValue, and MinValue is written back as null. Any
                // other text must parse as a date, or Convert.ToDateTime throws.
                var dateTime = (value is string && string.IsNullOrWhiteSpace((string)value)) ? DateTime.MinValue : System.Convert.ToDateTime(value);
                return new object[] { (dateTime == DateTime.MinValue) ? null : (object)dateTime, null };
            }
            if (parameter.ToString() == "OutTime")
                return new object[] { value == null ? DateTime.MinValue : value, null };
            return null;
        }

        private static string FormatDate(object source)
        {
            var date = System.Convert.ToDateTime(source);
            // A null source also converts to DateTime.MinValue, so it shows as an empty string.
            return date == DateTime.MinValue ? string.Empty : date.ToString("dd.MM.yy HH:mm");
        }
    }
}
