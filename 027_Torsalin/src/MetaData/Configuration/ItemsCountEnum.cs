using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// Количество объектов для применения
    /// </summary>
    [DataContract]
    public enum ItemsCountEnum
    {
        /// <summary>
        /// То, что не входит в перечисление
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Один объект
        /// </summary>
        [EnumMember]
        One = 1,

        /// <summary>
        /// Любое множество объектов
        /// </summary>
        [EnumMember]
        Many = 4,

        /// <summary>
        /// Все объекты
        /// </summary>
        [EnumMember]
        All = 100
    }
}
