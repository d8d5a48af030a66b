using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// Источник исполнителей действий над объектами
    /// </summary>
    [DataContract]
    public enum ExecutorSource
    {
        /// <summary>
        /// Не использовать
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Встроенный метод или сборка
        /// </summary>
        [EnumMember]
        Embedded = 1,

        /// <summary>
        /// Метод исполнителя в COM
        /// </summary>
        [EnumMember]
        Executor = 2,

        /// <summary>
        /// Метод исполнителя в WCF
        /// </summary>
        [EnumMember]
        RC = 3,

        /// <summary>
        /// Метод указанного типа
        /// </summary>
        [EnumMember]
        Type = 4,
    }
}
