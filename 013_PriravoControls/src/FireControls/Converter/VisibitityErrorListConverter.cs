/*
 * Converter that shows an error area only when there is something to show: a non-empty string or a
 * non-empty List<string>.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Priravo.Controls.FireControls.Converter
{
    /// <summary>
    /// Отображает область ошибок
    /// </summary>
    public class VisibitityErrorListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility visibity = Visibility.Collapsed;

            if (value != null)
            {
                // Matched by the short type name. Null values, empty values, and any value that is
                // neither a string nor a List<string> stay collapsed.
                if (value.GetType().Name == "String")
                {
                    if (!string.IsNullOrEmpty(System.Convert.ToString(value)))
                    {
                        visibity = Visibility.Visible;
                    }
                }
                else
                {
                    List<string> list = value as List<string>;
                    if (list != null && list.Count != 0)
                    {
                        visibity = Visibility.Visible;
                    }
                }
            }

            return visibity;
        }

        /// <summary>
        /// One-way: the visibility is never converted back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
