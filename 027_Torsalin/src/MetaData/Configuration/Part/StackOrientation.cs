using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration.Part
{
    /// <summary>
    /// Направление укладки
    /// </summary>
    [DataContract]
    public enum StackOrientation
    {
        /// <summary>
        /// Вертикально
        /// </summary>
        [EnumMember]
        Vertical = 0,

        /// <summary>
        /// По строкам
        /// </summary>
        [EnumMember]
        Wrap = 1
    }
}
