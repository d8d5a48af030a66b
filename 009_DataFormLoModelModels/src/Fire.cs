/*
 * Describes one forest fire for the FormLo1R1 form, which FireFormLo keeps in its Fires list.
 * Codes and measurements are XML attributes, while the location objects and the FireDynamic list
 * become child elements. The two DateTime values are hidden from XmlSerializer and travel through
 * text properties with a date-and-time format. Their unset value, DateTime.MinValue, maps to an
 * empty attribute and back.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    public class Fire
    {
        /// <summary>
        /// Every string is set to empty and every nested object and the list are created. A Fire
        /// read from XML that lacks some attributes or elements therefore keeps these defaults
        /// instead of null, and a new Fire writes each child element unless a caller sets one to
        /// null.
        /// </summary>
        public Fire()
        {
            Forestry = new Forestry();
            ForestryDistrict = new ForestryDistrict();
            AirbaseDepartmentCode = string.Empty;
            Settlement = new Settlement();
            DetectionKindCode = string.Empty;
            Latitude = new Latitude();
            Longitude = new Longitude();
            MonitoringZoneKindCode = string.Empty;
            MonitoringZoneRegionKindCode = string.Empty;
            ForestOwnerKindCode = string.Empty;
            SpeciesKindCode = string.Empty;
            CoverKindCode = string.Empty;
            ForestCode = string.Empty;
            BeginFireReasonKindCode = string.Empty;
            FireDynamics = new List<FireDynamic>();
        }

        // Код подразделения авиаохраны
        [XmlAttribute("AirbaseDepartmentCode")]
        public string AirbaseDepartmentCode { get; set; }

        // Крупный пожар
        [XmlAttribute("NumberBigFire")]
        public decimal NumberBigFire { get; set; }

        /// <summary>
        /// NumberBigFire, NumberForestry and NumberIsdm are decimals, so fractional text reads
        /// without error, and each is written even when it is 0.
        /// </summary>
        [XmlAttribute("NumberForestry")]
        public decimal NumberForestry { get; set; }

        [XmlAttribute("NumberIsdm")]
        public decimal NumberIsdm { get; set; }

        // Дата и время обнаружения лесного пожара
        [XmlIgnore]
        public DateTime DetectionDateTime { get; set; }

        /// <summary>
        /// Proxy for DetectionDateTime; XmlSerializer reads and writes this string, not the ignored
        /// DateTime.
        /// </summary>
        [XmlAttribute("DetectionDateTime")]
        public string DetectionDateTimeAsText
        {
            // The T is copied literally between date and time, HH is the 24-hour clock, and
            // seconds are the finest unit kept. For example, 2:05:09 PM is written with time part
            // 14:05:09, while fractions of a second and the DateTime Kind are dropped.
            get => DetectionDateTime != DateTime.MinValue ? DetectionDateTime.ToString("yyyy-MM-ddTHH:mm:ss") : string.Empty;
            // Empty or null text yields MinValue, which the getter turns back into an empty
            // string. Other text goes through DateTime.Parse with the current culture, and a parse
            // failure aborts deserialization.
            set => DetectionDateTime = !string.IsNullOrEmpty(value) ? DateTime.Parse(value) : DateTime.MinValue;
        }

        // Способ обнаружения лесного пожара
        [XmlAttribute("DetectionKindCode")]
        public string DetectionKindCode { get; set; }

        [XmlAttribute("MonitoringZoneKindCode")]
        public string MonitoringZoneKindCode { get; set; }

        [XmlAttribute("MonitoringZoneRegionKindCode")]
        public string MonitoringZoneRegionKindCode { get; set; }

        // Собственник леса
        [XmlAttribute("ForestOwnerKindCode")]
        public string ForestOwnerKindCode { get; set; }

        // Древесная порода
        [XmlAttribute("SpeciesKindCode")]
        public string SpeciesKindCode { get; set; }

        // Тип покрытия
        [XmlAttribute("CoverKindCode")]
        public string CoverKindCode { get; set; }

        [XmlAttribute("ForestCode")]
        public string ForestCode { get; set; }

        // Сила ветра м/с
        [XmlAttribute("WindStrength")]
        public decimal WindStrength { get; set; }

        // Площадь пожара при обнаружении
        [XmlAttribute("DetectionArea")]
        public decimal DetectionArea { get; set; }

        // Причина возникновения пожара
        [XmlAttribute("BeginFireReasonKindCode")]
        public string BeginFireReasonKindCode { get; set; }

        /// <summary>
        /// Ignored by XmlSerializer; FireFightBeginDateTimeAsText below carries its value.
        /// </summary>
        [XmlIgnore]
        public DateTime FireFightBeginDateTime { get; set; }

        // Дата и время начала тушения пожара
        [XmlAttribute("FireFightBeginDateTime")]
        public string FireFightBeginDateTimeAsText
        {
            // Same format and MinValue handling as DetectionDateTimeAsText. Nothing here relates
            // this time to DetectionDateTime.
            get => FireFightBeginDateTime != DateTime.MinValue ? FireFightBeginDateTime.ToString("yyyy-MM-ddTHH:mm:ss") : string.Empty;
            set => FireFightBeginDateTime = !string.IsNullOrEmpty(value) ? DateTime.Parse(value) : DateTime.MinValue;
        }

        // Лесхоз
        public Forestry Forestry { get; set; }

        // Лесничество
        public ForestryDistrict ForestryDistrict { get; set; }

        // Ближайший населенный пункт
        public Settlement Settlement { get; set; }

        // Широта
        public Latitude Latitude { get; set; }

        // Долгота
        public Longitude Longitude { get; set; }

        // Динамика лесного пожара
        public List<FireDynamic> FireDynamics { get; set; }
    }
}
