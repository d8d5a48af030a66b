/*
 * Root object written as the FormLo1R3 XML element: a region, a daily report date and a list of
 * AircraftWork rows, all created by the constructor so an empty form still serializes fully.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    [XmlRoot("FormLo1R3")]
    public class AircraftWorkFormLo
    {
        public AircraftWorkFormLo()
        {
            Region = new Region();
            Date = new DailyReportDate();
            AircraftWorks = new List<AircraftWork>();
        }

        public Region Region { get; set; }

        [XmlElement("Date")]
        public DailyReportDate Date { get; set; }

        public List<AircraftWork> AircraftWorks { get; set; }
    }
}
