/*
 * Root of the FormLo1R1 element: a region, a reporting period given by the DateBegin and DateEnd
 * elements, and the Fire list. The constructor creates each of these non-null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    [XmlRoot("FormLo1R1")]
    public class FireFormLo
    {
        public FireFormLo()
        {
            Region = new Region();
            DateBegin = new DailyReportDate();
            DateEnd = new DailyReportDate();
            Fires = new List<Fire>();
        }

        public Region Region { get; set; }

        [XmlElement("DateBegin")]
        public DailyReportDate DateBegin { get; set; }

        [XmlElement("DateEnd")]
        public DailyReportDate DateEnd { get; set; }

        public List<Fire> Fires { get; set; }
    }
}
