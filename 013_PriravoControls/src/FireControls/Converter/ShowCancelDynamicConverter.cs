/*
 * Decides whether the clear button for a dynamic entry is shown. It is visible only when slot [2]
 * does not mark the entry read-only, slot [3] is not null, and both slot [0], edit permission, and
 * slot [1], delete permission, parse as true. Flags that do not parse count as false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Data.Galretia.Model.Old;

namespace Priravo.Controls.FireControls.Converter
{
    public class ShowCancelDynamicConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isReadOnly;
            // ToString is called directly on slots [0], [1] and [2], so they must not be null.
            if (!bool.TryParse(values[2].ToString(), out isReadOnly))
                isReadOnly = false;

            if (isReadOnly || values[3] == null)
                return Visibility.Collapsed;

            bool canEdit;
            if (!bool.TryParse(values[0].ToString(), out canEdit))
                canEdit = false;

            bool canDelete;
            if (!bool.TryParse(values[1].ToString(), out canDelete))
                canDelete = false;

            if (!canEdit)
                return Visibility.Collapsed;

            // Отображаем кнопку очистки
            return canDelete ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
