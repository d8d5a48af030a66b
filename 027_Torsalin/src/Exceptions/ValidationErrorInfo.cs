using System.Runtime.Serialization;

namespace Torsalin.Exceptions
{
    /// <summary>
    /// Data contract that describes one failed validation rule: the object that defines the rule,
    /// the property checked, its value as a string, and the message.
    /// </summary>
    [DataContract]
    public class ValidationErrorInfo
    {
        /// <summary>
        /// Имя объекта, в котором определено правило
        /// </summary>
        [DataMember()]
        public string ObjectName { get; set; }

        /// <summary>
        /// Имя проверяемого нативного свойства
        /// </summary>
        [DataMember()]
        public string NativePropertyName { get; set; }

        /// <summary>
        /// Строковое значение проверяемого свойства
        /// </summary>
        [DataMember()]
        public string PropertyValueString { get; set; }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        [DataMember()]
        public string Message { get; set; }        
    }
}
