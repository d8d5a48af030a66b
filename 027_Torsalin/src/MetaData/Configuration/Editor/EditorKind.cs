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
        List = 1,

        /// <summary>
        /// Other names the parts open the card under; they are the card itself and are not data
        /// contract members, so the wire and the metadata keep Card.
        /// </summary>
        Default = Card,
        Edit = Card,
        Editor = Card,
        EDITOR = Card
    }
}
