using System;
using System.Collections.Generic;

namespace Torsalin.Common.Collections
{
    public static class EnumBindingSupport
    {
        /// <summary>
        /// Meant to return one mapper per value of the given enumeration type for binding.
        /// </summary>
        public static IList<EnumMapper> GetEnumDescriptions(Type enumType)
        {
            return null;
        }

        /// <summary>
        /// Extension on the enumeration type; returns the display text for a single value.
        /// </summary>
        public static string GetDisplayName(this Type enumType, object enumValue)
        {
            return null;
        }
    }
}
