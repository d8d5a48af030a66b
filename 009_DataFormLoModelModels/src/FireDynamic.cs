using System;
using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    /// <summary>
    /// One day's state of a fire: areas, teams, resources and any localization or liquidation
    /// times.
    /// </summary>
    public class FireDynamic
    {
        /// <summary>
        /// Codes start empty so their attributes are still written.
        /// </summary>
        public FireDynamic()
        {
            FireStateCode = string.Empty;
            NotLandingReasonCode = string.Empty;
        }

        // Дата динамики лесного пожара
        [XmlIgnore]
        public DateTime FireDynamicDate { get; set; }

        /// <summary>
        /// Date only, while LocalizationDate and LiquidationDate keep the time. MinValue is written
        /// as empty.
        /// </summary>
        [XmlAttribute("FireDynamicDate")]
        public string FireDynamicDateAsText
        {
            // The time of day is dropped, so several entries on the same day write the same text.
            get => FireDynamicDate != DateTime.MinValue ? FireDynamicDate.ToString("yyyy-MM-dd") : string.Empty;
            // Empty text gives MinValue. Malformed text throws FormatException.
            set => FireDynamicDate = !string.IsNullOrEmpty(value) ? DateTime.Parse(value) : DateTime.MinValue;
        }

        // Состояние лесного пожара
        [XmlAttribute("FireStateCode")]
        public string FireStateCode { get; set; }

        // Общая площадь
        [XmlAttribute("TotalArea")]
        public decimal TotalArea { get; set; }

        /// <summary>
        /// Decimal area, written as 0 when not filled.
        /// </summary>
        [XmlAttribute("ForestArea")]
        public decimal ForestArea { get; set; }

        /// <summary>
        /// Decimal area, written as 0 when not filled.
        /// </summary>
        [XmlAttribute("CoverArea")]
        public decimal CoverArea { get; set; }

        // Верховой
        [XmlAttribute("CrownArea")]
        public decimal CrownArea { get; set; }

        // Низовый
        [XmlAttribute("GroundArea")]
        public decimal GroundArea { get; set; }

        // Подземный
        [XmlAttribute("UndergroundArea")]
        public decimal UndergroundArea { get; set; }

        // В рамках аренды
        [XmlAttribute("LeaseArea")]
        public decimal LeaseArea { get; set; }

        // Количество пожарных команд и групп: наземных
        [XmlAttribute("GroundTeam")]
        public int GroundTeam { get; set; }

        // Количество пожарных команд и групп: авиационных
        [XmlAttribute("AviaTeam")]
        public int AviaTeam { get; set; }

        // Количество пожарных команд и групп: охранных
        [XmlAttribute("ProtectTeam")]
        public int ProtectTeam { get; set; }

        // Количество пожарных команд и групп: арендаторов леса
        [XmlAttribute("UseForestTeam")]
        public int UseForestTeam { get; set; }

        // Количество пожарных команд и групп: прочих
        [XmlAttribute("OtherTeam")]
        public int OtherTeam { get; set; }

        // Количество привлеченных межрегиональных сил и средств - наземных
        [XmlAttribute("GroundInterregionTeam")]
        public int GroundInterregionTeam { get; set; }

        // Количество привлеченных межрегиональных сил и средств - авиационных
        [XmlAttribute("AviaInterregionTeam")]
        public int AviaInterregionTeam { get; set; }

        // Количество привлеченных межрегиональных сил и средств - охранных
        [XmlAttribute("ProtectInterregionTeam")]
        public int ProtectInterregionTeam { get; set; }

        // Количество привлеченных межрегиональных сил и средств - прочих
        [XmlAttribute("OtherInterregionTeam")]
        public int OtherInterregionTeam { get; set; }

        // Ресурсы - тракторы
        [XmlAttribute("TractorResource")]
        public int TractorResource { get; set; }

        // Ресурсы - вездеходы
        [XmlAttribute("LandroverResource")]
        public int LandroverResource { get; set; }

        // Ресурсы - пожарные автомобили
        [XmlAttribute("FireResource")]
        public int FireResource { get; set; }

        // Ресурсы - прочие
        [XmlAttribute("OtherResource")]
        public int OtherResource { get; set; }

        // Количество человек, совершивших прыжки
        [XmlAttribute("JumpCount")]
        public int JumpCount { get; set; }

        // Количество человек, применивших спуск по канату
        [XmlAttribute("DescentCount")]
        public int DescentCount { get; set; }

        // Причины несадки
        [XmlAttribute("NotLandingReasonCode")]
        public string NotLandingReasonCode { get; set; }

        // Дата и время локализации
        [XmlIgnore]
        public DateTime LocalizationDate { get; set; }

        /// <summary>
        /// Written with the time of day. An empty attribute means the fire has not been localized,
        /// since MinValue is written as empty.
        /// </summary>
        [XmlAttribute("LocalizationDate")]
        public string LocalizationDateAsText
        {
            // The format keeps seconds and no offset, so the DateTime's Kind is not recorded.
            get => LocalizationDate != DateTime.MinValue ? LocalizationDate.ToString("yyyy-MM-ddTHH:mm:ss") : string.Empty;
            // Empty text gives MinValue. Malformed text throws FormatException.
            set => LocalizationDate = !string.IsNullOrEmpty(value) ? DateTime.Parse(value) : DateTime.MinValue;
        }

        // Дата и время ликвидации
        [XmlIgnore]
        public DateTime LiquidationDate { get; set; }

        /// <summary>
        /// An empty attribute means the fire has not been liquidated.
        /// </summary>
        [XmlAttribute("LiquidationDate")]
        public string LiquidationDateAsText
        {
            // Same date-and-time format as LocalizationDateAsText.
            get => LiquidationDate != DateTime.MinValue ? LiquidationDate.ToString("yyyy-MM-ddTHH:mm:ss") : string.Empty;
            // Empty text gives MinValue. Malformed text throws FormatException.
            set => LiquidationDate = !string.IsNullOrEmpty(value) ? DateTime.Parse(value) : DateTime.MinValue;
        }
    }
}
