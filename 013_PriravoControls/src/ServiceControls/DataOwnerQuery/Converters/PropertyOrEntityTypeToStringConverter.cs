/*
 * Two-way WPF value converter between a few fixed internal identifiers and their display captions.
 * The converter parameter picks the table: "property" for query property names, "entity" for
 * entity type names.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Priravo.Controls.ServiceControls.DataOwnerQuery.Converters
{
    public class PropertyOrEntityTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && parameter != null)
            {
                // Both value and parameter are compared through "as string", so a non-string value
                // or parameter matches no entry.
                if (parameter as string == "property")
                {
                    if (value as string == "cod_leshoz")
                        return "Лесничество";
                    else if (value as string == "alo_bzo")
                        return "Авиаотделение";
                }

                else if (parameter as string == "entity")
                {
                    if (value as string == "Fires")
                        return "Пожары";
                }
            }
            // Any value with no matching entry, including one with a null or unknown parameter, is
            // passed through unchanged, so the raw identifier is shown.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && parameter != null)
            {
                if (parameter as string == "property")
                {
                    if (value as string == "Лесничество")
                        return "cod_leshoz";
                    else if (value as string == "Авиаотделение")
                        return "alo_bzo";
                }
                else if (parameter as string == "entity")
                {
                    if (value as string == "Пожары")
                        return "Fires";
                }
            }
            // Unlike Convert, any caption not in the tables maps back to null instead of being
            // passed through.
            return null;
        }
    }
}
