/*
 * Converts enum values to text through a display-name lookup on the enum type, and leaves every
 * other conversion to the standard enum converter.
 */
using System;
using System.ComponentModel;

namespace Torsalin.Common.Collections
{
    public class EnumTypeConverter : EnumConverter
    {
        public EnumTypeConverter(Type type) : base(type)
        {
        }

        #region TypeConverter Overrides

        /// <summary>Convert to <see cref="T:System.String"/></summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Only values that IsValid accepts as members of the enum, going to a string, take the
            // display name. Anything else falls back to the base conversion.
            if (destinationType == typeof(string) && IsValid(value))
                return GetDisplayName(value);

            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion

        private string GetDisplayName(object enumValue)
        {
            return EnumType.GetDisplayName(enumValue);
        }

    }
}
