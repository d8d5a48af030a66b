using System;

namespace Torsalin.Common.Collections
{
    /// <summary>
    ///     Атрибут для задания удобочитаемых имен значениям перечислимого типа.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EnumDisplayNameAttribute : Attribute
    {
        /// <summary>
        ///     Конструктор.
        /// </summary>
        /// <param name="displayName">Удобочитаемое имя.</param>
        public EnumDisplayNameAttribute(string displayName)
        {
            // Stored as given, null included. The attribute targets fields only, which is how enum
            // members are declared, and allows one per member.
            this.DisplayName = displayName;
        }

        /// <summary>
        ///     Возвращает удобочитаемое имя.
        /// </summary>
        public string DisplayName { get; set; }
    }
}
