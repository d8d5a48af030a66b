/*
 * Packs the Fires record of the DataForFire in slot [0] into a list, followed by slot [1] when
 * that is not null, giving one or two items for a single binding target. A null slot [0] gives
 * null. Anything that is not a DataForFire also gives null, because the cast yields null and the
 * exception that follows is caught. ConvertBack returns null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Collections.Generic;

using Data.Galretia.Model.Old;
using Priravo.Controls.FireControls.Model;

namespace Priravo.Controls.FireControls.Converter
{
    public class ConverterForFieldSquare : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<object> list = new List<object>();

            if (values[0] != null)
            {
                try
                {
                    Fires fires = (values[0] as DataForFire).DataFires;

                    list.Add(fires);

                    if (values[1] != null)
                        list.Add(values[1]);
                    return list;
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
