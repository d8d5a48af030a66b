/*
 * Holds the offense figures of a report as a flat set of XML attributes named after their
 * properties. Counts are int, while each Cost value and the six figures from TortAction on are
 * decimal. No constructor is declared, so every figure starts at zero, which is also what an
 * absent attribute deserializes to. Nothing here computes one figure from another; each value
 * round-trips exactly as set.
 */
namespace Data.FormLo.Model.Models
{
    public class Offense
    {
        #region Properties

        [System.Xml.Serialization.XmlAttribute("Raid")]
        public int Raid { get; set; }

        [System.Xml.Serialization.XmlAttribute("Violation")]
        public int Violation { get; set; }

        /// <summary>
        /// AdminTotalCount is stored, not computed. With 2 citizen, 1 official and 1 juridic
        /// counts, it still holds whatever was set, which need not be 4.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("AdminTotalCount")]
        public int AdminTotalCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("AdminCitizenCount")]
        public int AdminCitizenCount { get; set; }

        /// <summary>
        /// Each Admin count is followed by a matching decimal Cost. The two are written as separate
        /// attributes and can be set independently of each other.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("AdminCitizenCost")]
        public decimal AdminCitizenCost { get; set; }

        [System.Xml.Serialization.XmlAttribute("AdminOfficialCount")]
        public int AdminOfficialCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("AdminOfficialCost")]
        public decimal AdminOfficialCost { get; set; }

        [System.Xml.Serialization.XmlAttribute("AdminJuridicCount")]
        public int AdminJuridicCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("AdminJuridicCost")]
        public decimal AdminJuridicCost { get; set; }

        /// <summary>
        /// Part1 to Part4 form a separate set of four count and cost pairs. This class draws no
        /// link between them and the citizen, official and juridic pairs above.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("AdminPart1Count")]
        public int AdminPart1Count { get; set; }

        [System.Xml.Serialization.XmlAttribute("AdminPart1Cost")]
        public decimal AdminPart1Cost { get; set; }

        [System.Xml.Serialization.XmlAttribute("AdminPart2Count")]
        public int AdminPart2Count { get; set; }

        [System.Xml.Serialization.XmlAttribute("AdminPart2Cost")]
        public decimal AdminPart2Cost { get; set; }

        [System.Xml.Serialization.XmlAttribute("AdminPart3Count")]
        public int AdminPart3Count { get; set; }

        [System.Xml.Serialization.XmlAttribute("AdminPart3Cost")]
        public decimal AdminPart3Cost { get; set; }

        [System.Xml.Serialization.XmlAttribute("AdminPart4Count")]
        public int AdminPart4Count { get; set; }

        [System.Xml.Serialization.XmlAttribute("AdminPart4Cost")]
        public decimal AdminPart4Cost { get; set; }

        /// <summary>
        /// The Compet and Inquiry groups below are int-only and share a shape: material, criminal
        /// case, two part counts, punished persons, deny, appeal and appeal result. The Compet part
        /// counts are Part3 and Part4, while the Inquiry ones are Part1 and Part2.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("CompetMaterial")]
        public int CompetMaterial { get; set; }

        [System.Xml.Serialization.XmlAttribute("CompetCriminalCase")]
        public int CompetCriminalCase { get; set; }

        [System.Xml.Serialization.XmlAttribute("CompetCriminalPart3Count")]
        public int CompetCriminalPart3Count { get; set; }

        [System.Xml.Serialization.XmlAttribute("CompetCriminalPart4Count")]
        public int CompetCriminalPart4Count { get; set; }

        [System.Xml.Serialization.XmlAttribute("CompetPunishPerson")]
        public int CompetPunishPerson { get; set; }

        [System.Xml.Serialization.XmlAttribute("CompetDeny")]
        public int CompetDeny { get; set; }

        [System.Xml.Serialization.XmlAttribute("CompetAppeal")]
        public int CompetAppeal { get; set; }

        [System.Xml.Serialization.XmlAttribute("CompetAppealResult")]
        public int CompetAppealResult { get; set; }

        [System.Xml.Serialization.XmlAttribute("InquiryMaterial")]
        public int InquiryMaterial { get; set; }

        [System.Xml.Serialization.XmlAttribute("InquiryCriminalCase")]
        public int InquiryCriminalCase { get; set; }

        /// <summary>
        /// The attribute name here uses Crim, not Criminal as in the Compet group, so XML producers
        /// and readers must match this exact spelling.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("InquiryCrimPart1Count")]
        public int InquiryCrimPart1Count { get; set; }

        [System.Xml.Serialization.XmlAttribute("InquiryCrimPart2Count")]
        public int InquiryCrimPart2Count { get; set; }

        [System.Xml.Serialization.XmlAttribute("InquiryPunishPerson")]
        public int InquiryPunishPerson { get; set; }

        [System.Xml.Serialization.XmlAttribute("InquiryDeny")]
        public int InquiryDeny { get; set; }

        [System.Xml.Serialization.XmlAttribute("InquiryAppeal")]
        public int InquiryAppeal { get; set; }

        [System.Xml.Serialization.XmlAttribute("InquiryAppealResult")]
        public int InquiryAppealResult { get; set; }

        /// <summary>
        /// From TortAction to the end, every figure is decimal and written in invariant form, such
        /// as 1500.5. A comma decimal separator in the input makes Deserialize throw.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("TortAction")]
        public decimal TortAction { get; set; }

        [System.Xml.Serialization.XmlAttribute("CompensVolunt")]
        public decimal CompensVolunt { get; set; }

        [System.Xml.Serialization.XmlAttribute("CourtDirect")]
        public decimal CourtDirect { get; set; }

        [System.Xml.Serialization.XmlAttribute("CourtDeny")]
        public decimal CourtDeny { get; set; }

        [System.Xml.Serialization.XmlAttribute("CourtOrder")]
        public decimal CourtOrder { get; set; }

        [System.Xml.Serialization.XmlAttribute("CourtDecision")]
        public decimal CourtDecision { get; set; }

        #endregion
    }

}
