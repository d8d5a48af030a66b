using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    // Использование ВС в тушении крупных лесных пожаров
    public class AircraftUse
    {
        /// <summary>
        /// AircraftCode starts empty so the attribute is still written when no code is set.
        /// </summary>
        public AircraftUse()
        {
            AircraftCode = string.Empty;
        }

        // ВС (авиационная техника)
        [XmlAttribute("AircraftCode")]
        public string AircraftCode { get; set; }

        // Количество Вылетов выполнено - применение в ОЗ
        [XmlAttribute("OutsideCount")]
        public int OutsideCount { get; set; }

        // Налет выполнено часов - применение в ОЗ
        [XmlAttribute("OutsideFlight")]
        public int OutsideFlight { get; set; }

        // Количество Вылетов выполнено - применение в УЗ
        [XmlAttribute("RemoteCount")]
        public int RemoteCount { get; set; }

        // Налет выполнено часов - применение в УЗ
        [XmlAttribute("RemoteFlight")]
        public int RemoteFlight { get; set; }

        /// <summary>
        /// Decimal cost with no note field. It is written even when zero.
        /// </summary>
        [XmlAttribute("FlightHourAverageCost")]
        public decimal FlightHourAverageCost { get; set; }
    }
}
