/*
 * Converts a DateTimeRangeType to a bool that is true only for DateRange, and can be written
 * directly in XAML as a markup extension.
 */
using Torsalin.MetaData.Configuration.UI.Enums;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Torsalin.UI.WPF.Converters
{
    [ValueConversion(typeof(DateTimeRangeType), typeof(bool))]
    public class DateRangeTypeToBoolConverter : MarkupExtension, IValueConverter
    {

        #region "Public methods"

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a boxed DateTimeRangeType, including null, makes this cast
            // throw.
            DateTimeRangeType setting = (DateTimeRangeType)value;

            // True only for DateRange (the date interval); every other mode gives false.
            return setting.Equals(DateTimeRangeType.DateRange);
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bool comes back unchanged rather than being turned into an enum value.
            return value;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
        #endregion
    }
}
