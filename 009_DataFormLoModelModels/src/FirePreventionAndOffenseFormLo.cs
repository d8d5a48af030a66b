/*
 * Gathers one report under the root element FormLo2: a region, a month, and two blocks of figures.
 * The constructor creates every child, so each child element is written even before anything is
 * set. Deserialization also starts from these empty children.
 */
namespace Data.FormLo.Model.Models
{
    [System.Xml.Serialization.XmlRoot("FormLo2")]
    public class FirePreventionAndOffenseFormLo
    {
        public FirePreventionAndOffenseFormLo()
        {
            Region = new Region();
            Date = new MonthlyReportDate();
            FirePreventions = new FirePrevention();
            Offenses = new Offense();
        }

        public Region Region { get; set; }

        /// <summary>
        /// YYYY-MM
        /// </summary>
        [System.Xml.Serialization.XmlElement("Date")]
        public MonthlyReportDate Date { get; set; }

        /// <summary>
        /// With no XmlElement attribute, the element takes the property name, so it is written as
        /// FirePreventions, and Offenses below likewise keeps its plural name.
        /// </summary>
        public FirePrevention FirePreventions { get; set; }

        public Offense Offenses { get; set; }
    }
}
