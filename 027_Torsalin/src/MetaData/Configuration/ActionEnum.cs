using System.Runtime.Serialization;


namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// Перечень возможных действий над элементами интерфейса
    /// </summary>
    [DataContract]
    public enum ActionEnum
    {
        /// <summary>
        /// Отключен
        /// </summary>
        [EnumMember]
        Disabled = 0,

        /// <summary>
        /// Скрыт
        /// </summary>
        [EnumMember]
        Hide = 1
    }
}
