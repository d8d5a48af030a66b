using System;

namespace Torsalin.Common.Attributes
{
    /// <summary>
    /// Атрибут для класса и его свойства (аудит)
    /// </summary>
    public class ModelDodAttribute : Attribute
    {
        /// <summary>
        /// Имя поля при подготовке документов (в таблице документов)
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Имя ДОДа. Уникальное в рамках одной модели данных — определяется для класса.
        /// </summary>
        public string DodName { get; set; }

        /// <summary>
        /// Описание поля.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Имя поля-ключа, по которому свойство (например, название) связано с другим объектом
        /// (LeaseholderName — по LeaseholderId).
        /// </summary>
        public string NavigateAttribute { get; set; }

        /// <summary>
        /// All arguments are optional, so a call with no arguments uses this constructor.
        /// sourceProperty is the named form of FieldName: the property the value comes from.
        /// </summary>
        public ModelDodAttribute(string DodName = null, string FieldName = null, string navigateAttribute = null, string sourceProperty = null)
        {
            this.DodName = DodName;
            this.FieldName = FieldName ?? sourceProperty;
            this.NavigateAttribute = navigateAttribute;
        }

        /// <summary>
        /// A call with a single string argument resolves to this constructor and sets only
        /// Description; to set DodName alone, name the parameter.
        /// </summary>
        public ModelDodAttribute(string description)
        {
            this.Description = description;
        }
    }
}
