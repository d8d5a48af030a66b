using System;
using System.Runtime.Serialization;

namespace Priravo.Calculation.Services
{
    /// <summary>
    /// Погодные данные для передачи в службу расчета 
    /// </summary>
    [DataContract]
    public class WeatherData
    {
        /// <summary>
        /// Дата и время
        /// </summary>
        [DataMember]
        public DateTime DateTime { get; set; }

        /// <summary>
        /// True for records loaded for temperature, dewpoint and wind; false for records loaded for
        /// precipitation. Lookups filter on it.
        /// </summary>
        [DataMember]
        public bool Hourly { get; set; }

        /// <summary>
        /// Ид. акватории
        /// </summary>
        [DataMember]
        public string TerritoryId { get; set; }

        /// <summary>
        /// Ид. метеостанции
        /// </summary>
        [DataMember]
        public string MeteostationId { get; set; }

        /// <summary>
        /// Температура воздуха
        /// </summary>
        [DataMember]
        public double Temperature { get; set; }

        /// <summary>
        /// точка росы
        /// </summary>
        [DataMember]
        public double Dewpoint { get; set; }

        /// <summary>
        /// осадки
        /// </summary>
        [DataMember]
        public double Precipitation { get; set; }

        /// <summary>
        /// скорость ветра
        /// </summary>
        [DataMember]
        public double WindSpeed { get; set; }

        /// <summary>
        /// направление ветра
        /// </summary>
        [DataMember]
        public double WindAngle { get; set; }
    }
}
