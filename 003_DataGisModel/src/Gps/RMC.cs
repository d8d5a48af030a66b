using System;
using System.Runtime.Serialization;

namespace Data.Gis.Model.Gps
{
    /// <summary>
    /// Класс описывает состояние напрявление движения
    /// </summary>
    [DataContract]
    public class RMC
    {
        /// <summary>
        /// Возвращает или задает состояние 
        /// </summary>
        [DataMember]
        public StatusEnum Status { get; set; }
        /// <summary>
        /// Возвращает или задает текущие координаты
        /// </summary>
        [DataMember]
        public Coordinate Position { get; set; }

        /// <summary>
        /// Возвращает или задает скорость, выраженная в узлах
        /// </summary>
        [DataMember]
        public double Speed { get; set; }

        /// <summary>
        /// Возвращает или задает путевой угол истинный
        /// </summary>
        [DataMember]
        public double Course { get; set; }

        /// <summary>
        /// Возвращает или задает магнитное скольжение (от магнитного к истинному +, -)
        /// </summary>
        [DataMember]
        public double MagneticVariation { get; set; }

        /// <summary>
        /// Возвращает или задает время фиксации
        /// </summary>
        [DataMember]
        public DateTime TimeOfFix { get; set; }
    }
}
