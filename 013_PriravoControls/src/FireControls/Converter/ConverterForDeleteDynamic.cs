/*
 * Decides whether a Dinamika entry may be deleted. The result is true only when slot [1] allows it
 * and slot [0] is a list of more than one Dinamika, so a list with a single entry yields false.
 * Any exception during the check also gives false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.Generic;

using Data.Galretia.Model.Old;

namespace Priravo.Controls.FireControls.Converter
{
    public class ConverterForDeleteDynamic : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            try
            {
                bool isread;

                // An unset binding in slot [1] blocks deletion, but a value that is set and does
                // not parse as a boolean allows it.
                if (values[1] == DependencyProperty.UnsetValue)
                    isread = false;
                else
                {
                    if (!bool.TryParse(values[1].ToString(), out isread))
                        isread = true;
                }

                if (isread == false)
                    return false;

                if (values[0] == null)
                    return false;

                var list = values[0] as IList<Dinamika>;

                if (list == null)
                    return false;

                // A null value, a value that is not a list and a single-entry list all give false.
                // A Count of 2 gives true.
                if (list.Count > 1)
                    return true;

                return false;
            }
            catch
            {
                return false;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
