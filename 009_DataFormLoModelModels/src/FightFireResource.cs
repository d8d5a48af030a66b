/*
 * FightFireResource groups FireFightingFormation rows under one resource kind code.
 * FightFireResourceFormLo is the FormLo1R4 root carrying a region, a daily date and a list of
 * these groups. Both constructors create their lists and nested objects so an unfilled form
 * serializes without null members.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    public class FightFireResource
    {
        public FightFireResource()
        {
            FightFireResourceKindCode = string.Empty;
            FireFightingFormations = new List<FireFightingFormation>();
        }

        // Тип сил и средств
        [XmlAttribute("FightFireResourceKindCode")]
        public string FightFireResourceKindCode { get; set; }

        /// <summary>
        /// Serialized as a FireFightingFormations element wrapping one FireFightingFormation
        /// element per item; an empty list still writes the empty wrapper.
        /// </summary>
        public List<FireFightingFormation> FireFightingFormations { get; set; }
    }

    [XmlRoot("FormLo1R4")]
    public class FightFireResourceFormLo
    {
        public FightFireResourceFormLo()
        {
            Region = new Region();
            Date = new DailyReportDate();
            FightFireResources = new List<FightFireResource>();
        }

        public Region Region { get; set; }

        [XmlElement("Date")]
        public DailyReportDate Date { get; set; }

        public List<FightFireResource> FightFireResources { get; set; }
    }
}
