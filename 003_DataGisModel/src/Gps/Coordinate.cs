using System.Runtime.Serialization;

namespace Data.Gis.Model.Gps
{
    /// <summary>
    /// Географические координаты в градусах (широта и долгота)
    /// </summary>
    [DataContract]
    public class Coordinate
    {
        /// <summary>
        /// Возвращает или задает широту
        /// </summary>
        [DataMember]
        public double Latitude { get; set; }

        /// <summary>
        /// Возвращает или задает долготу
        /// </summary>
        [DataMember]
        public double Longitude { get; set; }
    }
}
