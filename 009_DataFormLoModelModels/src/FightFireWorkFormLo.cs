/*
 * Root of the FormLo3 element. Unlike the other forms here, it is dated with YearlyReportDate
 * rather than DailyReportDate. It combines single AircraftFireControl, GroundFireControl and
 * FinanceFireControl child elements with a list of AircraftUse rows, all created non-null by the
 * constructor.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    [XmlRoot("FormLo3")]
    public class FightFireWorkFormLo
    {
        public FightFireWorkFormLo()
        {
            Region = new Region();
            Date = new YearlyReportDate();
            AircraftFireControl = new AircraftFireControl();
            GroundFireControl = new GroundFireControl();
            FinanceFireControl = new FinanceFireControl();
            AircraftUses = new List<AircraftUse>();
        }

        public Region Region { get; set; }

        [XmlElement("Date")]
        public YearlyReportDate Date { get; set; }

        public AircraftFireControl AircraftFireControl { get; set; }

        public GroundFireControl GroundFireControl { get; set; }

        public FinanceFireControl FinanceFireControl { get; set; }

        public List<AircraftUse> AircraftUses { get; set; }
    }
}
