/*
 * Chooses between two bound values for a decimal field according to a boolean switch. With the
 * parameter "In" it returns display text: slot [0] when slot [2] is false, slot [1] when it is
 * true, and "0" when the chosen value is null. With "Out" it returns slot [0] when slot [1] is
 * true and slot [2] otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Data.Galretia.Model.Old;


namespace Priravo.Controls.FireControls.Converter
{
    public class ConverterForDecimalField : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string valueParametr = parameter.ToString();

            if (valueParametr == "In")
            {
                // Slot [2] must hold a boolean, or the cast throws.
                if ((bool)values[2] == false)
                {
                    if (values[0] != null) return values[0].ToString();
                    else return "0";
                }
                else return values[1] != null ? values[1].ToString() : "0";
            }
            if (valueParametr == "Out")
            {
                if ((bool)values[1] == true) return values[0];
                else return values[2];
            }
            return null;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // For "In", the edited text is converted to decimal for the first source. Any
            // parameter other than "In" or "Out" gives null.
            if (parameter.ToString() == "In") return new object[] { System.Convert.ToDecimal(value), null };
            if (parameter.ToString() == "Out") return new object[] { value, null };
            return null;
        }
    }
}
