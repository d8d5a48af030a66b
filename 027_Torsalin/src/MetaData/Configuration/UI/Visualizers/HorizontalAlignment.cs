using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    /// <summary>
    /// Выравнивание по горизонтали
    /// </summary>
    [DataContract]
    public enum HorizontalAlignment : short
    {
        /// <summary>
        /// По левому краю
        /// </summary>
        [EnumMember]
        Left = 0,
        /// <summary>
        /// По центру
        /// </summary>
        [EnumMember]
        Center = 1,
        /// <summary>
        /// По правому краю
        /// </summary>
        [EnumMember]
        Right = 2,

        /// <summary>
        /// По всей строке
        /// </summary>
        [EnumMember]
        Stretch = 3
    }
}
