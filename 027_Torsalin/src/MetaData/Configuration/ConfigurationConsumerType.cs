using System.Runtime.Serialization;


namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// Тип конфигурации объекта
    /// </summary>
    [DataContract]
    public enum ConfigurationConsumerType
    {
        /// <summary>
        /// для любого назначения 
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Таблица
        /// </summary>
        [EnumMember]
        Grid = 1,

        /// <summary>
        /// Карточка
        /// </summary>
        [EnumMember]
        Card = 2,

        /// <summary>
        /// Компоновка
        /// </summary>
        [EnumMember]
        Arrangement = 3,

        /// <summary>
        /// Отчет
        /// </summary>
        [EnumMember]
        Report = 4,

        /// <summary>
        /// Редактор
        /// </summary>
        [EnumMember]
        Editor = 5,

        /// <summary>
        /// Подчинитель
        /// </summary>
        [EnumMember]
        Part = 6
    }
}
