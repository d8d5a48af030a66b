using System;
using System.Runtime.Serialization;

namespace Data.Gis.Model.Gps
{
    /// <summary>
    /// Класс описывает состояние спутника GPS
    /// </summary>
    [DataContract]
    public class Satellite: ICloneable
    {
        /// <summary>
        /// Возвращает или задает псевдослучайный шумовой код спутника
        /// </summary>
        [DataMember]
        public String PRN;
        /// <summary>
        /// Возвращает или задает высоту над горизонтом (в градусах)
        /// </summary>
        [DataMember]
        public byte Elevation;
        /// <summary>
        /// Возвращает или задает азимут (направление к спутнику в заданной точке)
        /// </summary>
        [DataMember]
        public Int16 Azimuth;
        /// <summary>
        /// Возвращает или задает качество сигнала от спутника
        /// </summary>
        [DataMember]
        public byte SNR;

        /// <summary>
        /// Every field is a value type or an immutable string. The copy therefore shares no mutable
        /// state with the original.
        /// </summary>
        public object Clone()
        {
            return new Satellite {Azimuth = Azimuth, Elevation = Elevation, PRN = PRN, SNR = SNR};
        }
    }
}
