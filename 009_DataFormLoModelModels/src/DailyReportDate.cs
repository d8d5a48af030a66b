/*
 * Carries a report date as a yyyy-MM-dd Value attribute; any time of day is dropped, and
 * DateTime.MinValue maps to an empty attribute and back.
 */
using System;
using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    public class DailyReportDate
    {
        [XmlIgnore]
        public DateTime Date { get; set; }

        [XmlAttribute("Value")]
        public string DateValue
        {
            get => Date != DateTime.MinValue ? Date.ToString("yyyy-MM-dd") : string.Empty;
            set => Date = !string.IsNullOrEmpty(value) ? DateTime.Parse(value) : DateTime.MinValue;
        }
    }
}
