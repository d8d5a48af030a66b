/*
 * For a Type target, returns the runtime type of an IItem<int> value. Any other value is resolved
 * by DecriptionToEnumValue with the type named by the parameter, and non-Type targets pass the
 * value through.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Torsalin.UI.WPF.Converters
{
    public class OfTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType.Equals(typeof(Type)))
            {
                if (value is IItem<int>)
                {
                    return value.GetType();
                }
                else
                {
                    // Type.GetType returns null for an unknown name and needs an
                    // assembly-qualified name for types outside this assembly and the core
                    // library.
                    Type enumType = Type.GetType(System.Convert.ToString(parameter));
                    return EnumValue2ItsDescriptionConverter.DecriptionToEnumValue(value, enumType);
                }
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
