/*
 * Holds the aircraft section of the yearly FormLo3 report, which FightFireWorkFormLo keeps as its
 * AircraftFireControl child, as one flat XML element whose properties are all attributes. Every
 * numeric figure is paired with a free-text attribute of the same name plus "Note", so each number
 * can carry a remark. Counts are int, while Square-type values, Delivered and the patrol
 * frequencies are decimal. The class has no logic beyond defaults: XmlSerializer builds it through
 * the parameterless constructor and then sets only the attributes it finds.
 */
using System.Xml.Serialization;

namespace Data.FormLo.Model.Models
{
    // Тушение крупных лесных пожаров с применением ВС
    public class AircraftFireControl
    {
        /// <summary>
        /// XmlSerializer runs this constructor before reading, so a Note or Institution attribute
        /// missing from the input stays empty rather than null. When writing, an empty string
        /// becomes an empty attribute, while a null one would be left out. Numeric properties need
        /// no setup: they start at 0 and are written as "0".
        /// </summary>
        public AircraftFireControl()
        {
            Institution = string.Empty;
            SquareNote = string.Empty;
            DetectedNote = string.Empty;
            DeliveredNote = string.Empty;
            LiquidatedCountNote = string.Empty;
            LiquidatedSquareNote = string.Empty;
            LiquidatedSelfCountNote = string.Empty;
            LiquidatedSelfSquareNote = string.Empty;
            LiquidatedOutsideCountNote = string.Empty;
            LiquidatedOutsideSquareNote = string.Empty;
            LiquidatedAviaCountNote = string.Empty;
            JumpNote = string.Empty;
            JumpTrainNote = string.Empty;
            DescentNote = string.Empty;
            DescentTrainNote = string.Empty;
            FlightNote = string.Empty;
            PatrolFrequencyNote = string.Empty;
            PatrolFrequencyFactNote = string.Empty;
            AviaPatrolDayNote = string.Empty;
            SpecialTechnicCountNote = string.Empty;
            SpecialTechnicDepartureNote = string.Empty;
            SpecialTechnicFlightNote = string.Empty;
            // Any new Note property needs its own line here. Otherwise it starts as null, and its
            // attribute is skipped when an unchanged object is written.
            DrainNote = string.Empty;
        }

        // Учреждение
        [XmlAttribute("Institution")]
        public string Institution { get; set; }

        // Пройденная площадь
        [XmlAttribute("Square")]
        public decimal Square { get; set; }

        /// <summary>
        /// Decimal attributes use XmlConvert's culture-independent form, so 12.5 is written as
        /// "12.5" whatever the current culture. Input that uses a comma as the decimal separator
        /// fails to read.
        /// </summary>
        [XmlAttribute("SquareNote")]
        public string SquareNote { get; set; }

        // Обнаружено - количество
        [XmlAttribute("Detected")]
        public int Detected { get; set; }

        /// <summary>
        /// Detected is an int, so text such as "3.5", or an empty Detected attribute, makes
        /// deserialization throw instead of falling back to 0.
        /// </summary>
        [XmlAttribute("DetectedNote")]
        public string DetectedNote { get; set; }

        /// <summary>
        /// Delivered is a decimal, unlike the int counts around it, so fractional values are
        /// accepted.
        /// </summary>
        [XmlAttribute("Delivered")]
        public decimal Delivered { get; set; }

        [XmlAttribute("DeliveredNote")]
        public string DeliveredNote { get; set; }

        /// <summary>
        /// LiquidatedCount and LiquidatedSquare are stored as given. Nothing in the class derives
        /// them from the Self, Outside or Avia figures below, or checks that they agree.
        /// </summary>
        [XmlAttribute("LiquidatedCount")]
        public int LiquidatedCount { get; set; }

        [XmlAttribute("LiquidatedCountNote")]
        public string LiquidatedCountNote { get; set; }

        [XmlAttribute("LiquidatedSquare")]
        public decimal LiquidatedSquare { get; set; }

        [XmlAttribute("LiquidatedSquareNote")]
        public string LiquidatedSquareNote { get; set; }

        // Ликвидированно - количество Собственными силами
        [XmlAttribute("LiquidatedSelfCount")]
        public int LiquidatedSelfCount { get; set; }

        [XmlAttribute("LiquidatedSelfCountNote")]
        public string LiquidatedSelfCountNote { get; set; }

        // Ликвидированно - площадь, тыс.га Собственными силами
        [XmlAttribute("LiquidatedSelfSquare")]
        public decimal LiquidatedSelfSquare { get; set; }

        [XmlAttribute("LiquidatedSelfSquareNote")]
        public string LiquidatedSelfSquareNote { get; set; }

        // Ликвидированно - количество Со стороны
        [XmlAttribute("LiquidatedOutsideCount")]
        public int LiquidatedOutsideCount { get; set; }

        [XmlAttribute("LiquidatedOutsideCountNote")]
        public string LiquidatedOutsideCountNote { get; set; }

        // Ликвидированно - площадь, тыс.га Со стороны
        [XmlAttribute("LiquidatedOutsideSquare")]
        public decimal LiquidatedOutsideSquare { get; set; }

        [XmlAttribute("LiquidatedOutsideSquareNote")]
        public string LiquidatedOutsideSquareNote { get; set; }

        /// <summary>
        /// For the aviation case only a count is kept, with no square pair as there is for Self and
        /// Outside.
        /// </summary>
        [XmlAttribute("LiquidatedAviaCount")]
        public int LiquidatedAviaCount { get; set; }

        [XmlAttribute("LiquidatedAviaCountNote")]
        public string LiquidatedAviaCountNote { get; set; }

        /// <summary>
        /// Jump, JumpTrain, Descent and DescentTrain are independent whole-number counts, each with
        /// its own note.
        /// </summary>
        [XmlAttribute("Jump")]
        public int Jump { get; set; }

        [XmlAttribute("JumpNote")]
        public string JumpNote { get; set; }

        [XmlAttribute("JumpTrain")]
        public int JumpTrain { get; set; }

        [XmlAttribute("JumpTrainNote")]
        public string JumpTrainNote { get; set; }

        [XmlAttribute("Descent")]
        public int Descent { get; set; }

        [XmlAttribute("DescentNote")]
        public string DescentNote { get; set; }

        [XmlAttribute("DescentTrain")]
        public int DescentTrain { get; set; }

        [XmlAttribute("DescentTrainNote")]
        public string DescentTrainNote { get; set; }

        [XmlAttribute("Flight")]
        public int Flight { get; set; }

        [XmlAttribute("FlightNote")]
        public string FlightNote { get; set; }

        /// <summary>
        /// PatrolFrequency and PatrolFrequencyFact are independent decimals; no ratio or difference
        /// between them is computed here.
        /// </summary>
        [XmlAttribute("PatrolFrequency")]
        public decimal PatrolFrequency { get; set; }

        [XmlAttribute("PatrolFrequencyNote")]
        public string PatrolFrequencyNote { get; set; }

        [XmlAttribute("PatrolFrequencyFact")]
        public decimal PatrolFrequencyFact { get; set; }

        [XmlAttribute("PatrolFrequencyFactNote")]
        public string PatrolFrequencyFactNote { get; set; }

        [XmlAttribute("AviaPatrolDay")]
        public int AviaPatrolDay { get; set; }

        [XmlAttribute("AviaPatrolDayNote")]
        public string AviaPatrolDayNote { get; set; }

        // Применение ВС - количество
        [XmlAttribute("SpecialTechnicCount")]
        public int SpecialTechnicCount { get; set; }

        [XmlAttribute("SpecialTechnicCountNote")]
        public string SpecialTechnicCountNote { get; set; }

        // Применение ВС - вылеты, кол-во
        [XmlAttribute("SpecialTechnicDeparture")]
        public int SpecialTechnicDeparture { get; set; }

        [XmlAttribute("SpecialTechnicDepartureNote")]
        public string SpecialTechnicDepartureNote { get; set; }

        // Применение ВС - часы налета
        [XmlAttribute("SpecialTechnicFlight")]
        public int SpecialTechnicFlight { get; set; }

        /// <summary>
        /// SpecialTechnicFlight above is an int, so flight hours travel as whole numbers, and text
        /// like "12.5" fails to deserialize.
        /// </summary>
        [XmlAttribute("SpecialTechnicFlightNote")]
        public string SpecialTechnicFlightNote { get; set; }

        [XmlAttribute("Drain")]
        public int Drain { get; set; }

        [XmlAttribute("DrainNote")]
        public string DrainNote { get; set; }
    }
}
