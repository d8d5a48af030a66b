using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    // Количество и налет ВС, задействованных на мониторинге и борьбе с лесными пожарами
    public class AircraftWork
    {
        /// <summary>
        /// AircraftCode starts empty so the attribute is written even before a code is assigned.
        /// </summary>
        public AircraftWork()
        {
            AircraftCode = string.Empty;
        }

        // ВС (авиационная техника)
        [XmlAttribute("AircraftCode")]
        public string AircraftCode { get; set; }

        // На мониторинге лесных пожаров - количество, шт
        [XmlAttribute("FireMonitoringAircraftCount")]
        public int FireMonitoringAircraftCount { get; set; }

        // На мониторинге лесных пожаров - налет, час
        [XmlAttribute("FireMonitoringFlight")]
        public int FireMonitoringFlight { get; set; }

        // На борьбе с лесными пожарами - количество, шт
        [XmlAttribute("FightFireAircraftCount")]
        public int FightFireAircraftCount { get; set; }

        // На борьбе с лесными пожарами - налет, час
        [XmlAttribute("FightFireFlight")]
        public int FightFireFlight { get; set; }

        // Готовы к работе - количество, шт
        [XmlAttribute("ReadyAircraftCount")]
        public int ReadyAircraftCount { get; set; }
    }
}
