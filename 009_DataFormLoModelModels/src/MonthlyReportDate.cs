/*
 * Maps a DateTime to a yyyy-MM XML attribute and back, treating DateTime.MinValue as the empty
 * value.
 */
using System;

namespace Data.FormLo.Model.Models
{
    public class MonthlyReportDate
    {
        [System.Xml.Serialization.XmlIgnore]
        public DateTime Date { get; set; }

        [System.Xml.Serialization.XmlAttribute("Value")]
        public string DateValue
        {
            get
            {
                return (Date != DateTime.MinValue) ? Date.ToString("yyyy-MM") : string.Empty;
            }
            set
            {
                // Reading yields the first day of the month, since the text carries no day. An
                // empty or missing value restores MinValue, which the getter writes as empty
                // again.
                Date = !string.IsNullOrEmpty(value) ? DateTime.Parse(value) : DateTime.MinValue;
            }
        }
    }
}
