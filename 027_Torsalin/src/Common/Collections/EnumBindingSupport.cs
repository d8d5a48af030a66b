using System;
using System.Collections.Generic;
using System.Linq;

namespace Torsalin.Common.Collections
{
    public static class EnumBindingSupport
    {
        /// <summary>
        /// Returns one mapper per value of the given enumeration type for binding.
        /// </summary>
        public static IList<EnumMapper> GetEnumDescriptions(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<object>().Select(value => new EnumMapper(value, enumType.GetDisplayName(value))).ToList();
        }

        /// <summary>
        /// Extension on the enumeration type; returns the display text for a single value.
        /// </summary>
        public static string GetDisplayName(this Type enumType, object enumValue)
        {
            // The text of the member's EnumDisplayName; a member without one shows its name.
            var field = enumType.GetField(Enum.GetName(enumType, enumValue) ?? string.Empty);
            var attribute = field == null ? null : (EnumDisplayNameAttribute)Attribute.GetCustomAttribute(field, typeof(EnumDisplayNameAttribute));
            return attribute != null ? attribute.DisplayName : enumValue.ToString();
        }
    }
}
