/*
 * EmergencySituationFormLo is the root of the FormLo1R2 element. It holds a region, a daily date,
 * one FireHazardRegion and a list of FireHazardDistrict rows, and its constructor creates each of
 * them so none is null. EmergencySituation is the row type that both hazard classes list. Its two
 * document dates are hidden from XmlSerializer and exchanged through text properties that turn
 * DateTime.MinValue into an empty attribute.
 */
using System;
using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    [XmlRoot("FormLo1R2")]
    public class EmergencySituationFormLo
    {
        public EmergencySituationFormLo()
        {
            Region = new Region();
            Date = new DailyReportDate();
            FireHazardRegion = new FireHazardRegion();
            FireHazardDistricts = new System.Collections.Generic.List<FireHazardDistrict>();
        }

        public Region Region { get; set; }

        [XmlElement("Date")]
        public DailyReportDate Date { get; set; }

        public FireHazardRegion FireHazardRegion { get; set; }

        public System.Collections.Generic.List<FireHazardDistrict> FireHazardDistricts { get; set; }
    }

    public class EmergencySituation
    {
        public EmergencySituation()
        {
            EmergencySituationCode = string.Empty;
            EnablingDocument = string.Empty;
            DisablingDocument = string.Empty;
        }

        // Государственный класс чрезвычайной ситуации
        [XmlAttribute("EmergencySituationCode")]
        public string EmergencySituationCode { get; set; }

        // Документ о введении в действие ЧС - наименование
        [XmlAttribute("EnablingDocument")]
        public string EnablingDocument { get; set; }

        /// <summary>
        /// Excluded from XML; EnablingDateAsText below is what gets written and read.
        /// </summary>
        [XmlIgnore]
        public DateTime EnablingDate { get; set; }

        // Документ о введении в действие ЧС - дата
        [XmlAttribute("EnablingDate")]
        public string EnablingDateAsText
        {
            // Only the date part is written, so a time of day on EnablingDate is lost on a round
            // trip. An unset EnablingDate, being MinValue, gives an empty attribute.
            get => EnablingDate != DateTime.MinValue ? EnablingDate.ToString("yyyy-MM-dd") : string.Empty;
            // Null or empty text resets the date to MinValue. Other text goes through
            // DateTime.Parse with the current culture, and text it cannot read aborts
            // deserialization.
            set => EnablingDate = !string.IsNullOrEmpty(value) ? DateTime.Parse(value) : DateTime.MinValue;
        }

        // Документ об отмене ЧС - наименование
        [XmlAttribute("DisablingDocument")]
        public string DisablingDocument { get; set; }

        [XmlIgnore]
        public DateTime DisablingDate { get; set; }

        // Документ об отмене ЧС - дата
        [XmlAttribute("DisablingDate")]
        public string DisablingDateAsText
        {
            // Same mapping as EnablingDateAsText, applied to DisablingDate, with the same loss of
            // any time of day.
            get => DisablingDate != DateTime.MinValue ? DisablingDate.ToString("yyyy-MM-dd") : string.Empty;
            set => DisablingDate = !string.IsNullOrEmpty(value) ? DateTime.Parse(value) : DateTime.MinValue;
        }
    }
}
