/*
 * Turns a bool into the display text "Active" or "Inactive" for one-way WPF bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Controls.Converters
{
    class ActiveInactiveConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
           CultureInfo culture)
        {
            // Anything that is not a bool, null included, falls through and yields null rather
            // than a string.
            if (value is bool)
            {
                if ((bool)value)
                {
                    return "Active";
                }
                else
                {
                    return "Inactive";
                }
            }
            return null;
        }

        /// <summary>
        /// This always returns null, so edits to the text are never turned back into a bool.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return null;
        }


        static ActiveInactiveConverter()
        {
        }
        public ActiveInactiveConverter()
        {
        }
    }
}
