using System;
using System.ComponentModel;
using System.Linq;

namespace Torsalin.UI.WPF.Converters
{
    /// <summary>
    /// An item of a list of values keyed by T; such items pass the enum converters unchanged.
    /// </summary>
    public interface IItem<T>
    {
    }

    public static class EnumDescriptionExtensions
    {
        /// <summary>
        /// The text of the value's Description attribute, or its name when it has none.
        /// </summary>
        public static string ToDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }
    }

    public partial class EnumValue2ItsDescriptionConverter
    {
        /// <summary>
        /// The value of enumType whose description (or name) is the text of value; null when none
        /// matches or enumType is not an enum.
        /// </summary>
        public static object DecriptionToEnumValue(object value, Type enumType, object parameter = null)
        {
            if (enumType == null || !enumType.IsEnum)
                return null;
            string text = System.Convert.ToString(value);
            return Enum.GetValues(enumType).Cast<Enum>().FirstOrDefault(e => e.ToDescription() == text || e.ToString() == text);
        }
    }
}
