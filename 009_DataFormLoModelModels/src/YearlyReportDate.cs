/*
 * Maps a DateTime to a four-digit yyyy XML attribute, with DateTime.MinValue standing for no
 * value.
 */
using System;

namespace Data.FormLo.Model.Models
{
    public class YearlyReportDate
    {
        #region Properties

        [System.Xml.Serialization.XmlIgnore]
        public DateTime Date { get; set; }

        [System.Xml.Serialization.XmlAttribute("Value")]
        public string DateValue
        {
            get
            {
                return Date != DateTime.MinValue ? Date.ToString("yyyy") : string.Empty;
            }
            set
            {
                // The text is parsed with int.Parse as a bare year and placed on January 1. A
                // longer string such as a yyyy-MM value throws FormatException here rather than
                // being read.
                Date = !string.IsNullOrEmpty(value) ? new DateTime(int.Parse(value), 1, 1) : DateTime.MinValue;
            }
        }

        #endregion
    }

}
