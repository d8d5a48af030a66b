/*
 * Reads the Description attribute of an enum value by reflection, finding the public field whose
 * name equals the value's ToString text and returning that attribute's text.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Torsalin.Enums
{
    ///<summary>
    /// Вспомогательный класс Enum
    ///</summary>
    public static class EnumHelper
	{
        ///<summary>
        /// Возвращает описания для перечисления
        ///</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetEnumDescription(object value)
	    {
            // Returns null when the field has no DescriptionAttribute, or when a flags combination
            // or an undefined number yields text that matches no field.
            return (from field in value.GetType().GetFields().Where(f => string.Equals(f.Name, value.ToString()))
                    let attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute))
                    where attribute != null
                    select attribute.Description).FirstOrDefault();
        }
	}
}
