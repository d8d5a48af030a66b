using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration.Editor
{
    /// <summary>
    /// Вид Editor'а
    /// </summary>
    [DataContract]
    public enum EditorKind
    {
        /// <summary>
        /// Карточка
        /// </summary>
        [EnumMember]
        Card = 0,

        /// <summary>
        /// Таблица
        /// </summary>
        [EnumMember]
        List = 1
    }
}
