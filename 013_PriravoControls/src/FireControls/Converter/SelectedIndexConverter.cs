/*
 * Forces the selected index to 0 when the item source in slot [0] holds exactly one item, and
 * otherwise passes through the index from slot [1]. An unset index stays unset. A null or
 * non-enumerable source leaves the index unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    public class SelectedIndexConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[1] == DependencyProperty.UnsetValue)
                return DependencyProperty.UnsetValue;

            int index = System.Convert.ToInt32(values[1]);

            if (values[0] == null)
                return index;

            var ie = values[0] as System.Collections.IEnumerable;

            if (ie == null)
                return index;

            int count = 0;
            // Counting stops after two items, which is enough to tell one item from many. With
            // three items the count ends at 2, and the stored index is kept.
            foreach (var item in ie)
            {
                if (count > 1)
                    break;

                count++;
            }

            if (count == 1)
                return 0;

            return index;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
