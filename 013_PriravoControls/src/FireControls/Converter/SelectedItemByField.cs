using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    /// <summary>
    /// Picks from the collection in values[0] the item whose field, named by the parameter and
    /// read from targetType, equals the key in values[1]; no match gives null.
    /// </summary>
    public class SelectedItemByField : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            IEnumerable collection = values[0] as IEnumerable;
            object key = values[1];
            if (collection == null || key == null || key == DependencyProperty.UnsetValue || targetType == null)
            {
                return null;
            }

            PropertyInfo field = targetType.GetProperty(System.Convert.ToString(parameter));
            if (field == null)
            {
                return null;
            }

            foreach (object item in collection)
            {
                object value = item == null ? null : field.GetValue(item, null);
                if (value != null && (Equals(value, key) || value.ToString() == key.ToString()))
                {
                    return item;
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
