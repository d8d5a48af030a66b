using System.Runtime.Serialization;

namespace Torsalin.MetaData.Configuration
{
    /// <summary>
    /// Тип конвертера
    /// </summary>
    [DataContract]
    public enum ConverterEnum
    {
        /// <summary>
        /// Длина
        /// </summary>
        [EnumMember]
        Length = 0,

        /// <summary>
        /// Численное значение
        /// </summary>
        [EnumMember]
        Value = 1,

        /// <summary>
        /// Без типа
        /// </summary>
        [EnumMember]
        None = 2,
    }
}
