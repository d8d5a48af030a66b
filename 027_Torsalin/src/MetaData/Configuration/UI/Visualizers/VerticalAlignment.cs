using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    /// <summary>
    /// Выравнивание по вертикали
    /// </summary>
    [DataContract]
    public enum VerticalAlignment : short
    {
        /// <summary>
        /// По верхнему краю
        /// </summary>
        [EnumMember]
        Top = 0,
        /// <summary>
        /// По центру
        /// </summary>
        [EnumMember]
        Center = 1,
        /// <summary>
        /// По нижнему краю
        /// </summary>
        [EnumMember]
        Bottom = 2,
        /// <summary>
        /// На всю вертикаль
        /// </summary>
        [EnumMember]
        Stretch = 3
    }
}
