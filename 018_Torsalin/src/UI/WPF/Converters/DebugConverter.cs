/*
 * Prints binding values to the console while passing the value through unchanged both ways. An
 * object-array parameter makes it print each DependencyProperty it holds, read from the bound
 * object; any other parameter prints the value itself.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    public class DebugConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is object[])
            {
                foreach (object param in (object[])parameter)
                {
                    DependencyProperty property = param as DependencyProperty;
                    if (property != null)
                    {
                        // Here the bound value must be a DependencyObject, or the cast throws;
                        // array entries that are not DependencyProperty instances are skipped.
                        object propertyValue = ((DependencyObject)value).GetValue(property);
                        Console.WriteLine("DebugConverter Property: {0} - {1}", property.Name, propertyValue);
                    }
                }
            }
            else
            {
                Console.WriteLine("father: {0}", value);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
