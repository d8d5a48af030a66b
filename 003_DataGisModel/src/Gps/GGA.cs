using System;
using System.Runtime.Serialization;


namespace Data.Gis.Model.Gps
{
    /// <summary>
    /// Класс хранит данные полученные из сообщения GGA 
    /// </summary>
    [DataContract]
    public class GGA
    {
        /// <summary>
        /// Возвращает или задает время определения местоположения
        /// </summary>
        [DataMember]
        public DateTime TimeOfFix { get; set; }

        /// <summary>
        /// Возвращает или задает географические координаты
        /// </summary>
        [DataMember]
        public Coordinate Position { get; set; }

        /// <summary>
        /// Возвращает или задает качеству фиксации (недействительность, действительность, действительность в дифференциальном режиме)
        /// </summary>
        [DataMember]
        public FixQualityEnum FixQuality { get; set; }

        /// <summary>
        /// Возвращает или задает количество используемых спутников
        /// </summary>
        [DataMember]
        public byte NoOfSats { get; set; }
        /// <summary>
        /// Возвращает или задает высоту относительно среднего уровня моря
        /// </summary>
        [DataMember]
        public double Altitude { get; set; }

        /// <summary>
        /// Возвращает или задает единицу измерения альтитуды (обычно это метры "M")
        /// </summary>
        [DataMember]
        public char AltitudeUnits { get; set; }

        /// <summary>
        /// Возвращает или задает gDOP 
        /// </summary>
        [DataMember]
        public double Dilution { get; set; }

        /// <summary>
        /// Возвращает или задает высоту относительно эллипсоида WGS-84
        /// </summary>
        [DataMember]
        public double HeightOfGeoid { get; set; }

        /// <summary>
        /// Возвращает или задает возраст дифференциальных данных
        /// </summary>
        [DataMember]
        public int DGPSUpdate { get; set; }

        /// <summary>
        /// Возвращает или задает информацию о базовой станции
        /// </summary>
        [DataMember]
        public string DGPSStationID { get; set; }
    }
}
