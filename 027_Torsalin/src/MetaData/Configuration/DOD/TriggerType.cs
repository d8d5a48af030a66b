using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration.DOD
{
    /// <summary>
    /// Тип триггера
    /// </summary>
    [DataContract]
    public enum TriggerType
    {
        /// <summary>
        /// Перед сохранением объекта
        /// </summary>
        [EnumMember]
        BeforeSave = 0,
        /// <summary>
        /// После сохранения объекта
        /// </summary>
        [EnumMember]
        AfterSave = 1,
        /// <summary>
        /// Перед валидацией объекта
        /// </summary>
        [EnumMember]
        BeforeValidate = 2,
        /// <summary>
        /// После валидации объекта
        /// </summary>
        [EnumMember]
        AfterValidate = 3
    }
}
