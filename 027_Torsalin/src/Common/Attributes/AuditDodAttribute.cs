using System;

namespace Torsalin.Common.Attributes
{
    /// <summary>
    /// Атрибут для класса, которые соответствует тому или иному ДОДу (аудит).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AuditDodAttribute : Attribute
    {
        /// <summary>
        /// Имя ДОДа. Уникальное в рамках одной модели данных.
        /// </summary>
        public string DodName { get; private set; }

        /// <summary>
        /// The name should be unique within one data model; a class may carry only one such marker.
        /// </summary>
        public AuditDodAttribute(string dodName)
        {
            this.DodName = dodName;
        }
    }
}
