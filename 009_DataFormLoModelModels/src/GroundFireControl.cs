/*
 * Holds an Institution string and a set of figures, each numeric value paired with a Note string
 * of the same base name, all serialized as XML attributes. Counts and hours are int, and the
 * Square values are decimal. The constructor empties every string so each Note attribute is
 * written even when blank. The numbers need no setup, since 0 is already their default.
 */
namespace Data.FormLo.Model.Models
{
    public class GroundFireControl
    {
        /// <summary>
        /// A string property not set here stays null, and XmlSerializer then leaves its attribute
        /// out of the output entirely. Any new Note or text property needs a line in this list to
        /// keep the attribute present.
        /// </summary>
        public GroundFireControl()
        {
            Institution = string.Empty;
            SquareNote = string.Empty;
            GroundTransportCountNote = string.Empty;
            GroundTransportHourNote = string.Empty;
            WaterTransportCountNote = string.Empty;
            WaterTransportHourNote = string.Empty;
            DetectedNote = string.Empty;
            WorkNote = string.Empty;
            LiquidatedCountNote = string.Empty;
            LiquidatedSquareNote = string.Empty;
            LiquidatedSelfCountNote = string.Empty;
            LiquidatedSelfSquareNote = string.Empty;
            LiquidatedOutsideCountNote = string.Empty;
            LiquidatedOutsideSquareNote = string.Empty;   
        }
        #region Properties

        [System.Xml.Serialization.XmlAttribute("Institution")]
        public string Institution { get; set; }

        /// <summary>
        /// Square and the Liquidated Square values below are decimal, so fractions such as 0.75
        /// survive. They are read and written in invariant form with a dot separator.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Square")]
        public decimal Square { get; set; }

        [System.Xml.Serialization.XmlAttribute("SquareNote")]
        public string SquareNote { get; set; }

        /// <summary>
        /// Counts and hours are int, so an attribute holding a fraction such as "2.5", or a number
        /// beyond int range, makes deserialization of the whole document fail rather than round.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("GroundTransportCount")]
        public int GroundTransportCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("GroundTransportCountNote")]
        public string GroundTransportCountNote { get; set; }

        [System.Xml.Serialization.XmlAttribute("GroundTransportHour")]
        public int GroundTransportHour { get; set; }

        [System.Xml.Serialization.XmlAttribute("GroundTransportHourNote")]
        public string GroundTransportHourNote { get; set; }

        [System.Xml.Serialization.XmlAttribute("WaterTransportCount")]
        public int WaterTransportCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("WaterTransportCountNote")]
        public string WaterTransportCountNote { get; set; }

        [System.Xml.Serialization.XmlAttribute("WaterTransportHour")]
        public int WaterTransportHour { get; set; }

        [System.Xml.Serialization.XmlAttribute("WaterTransportHourNote")]
        public string WaterTransportHourNote { get; set; }

        [System.Xml.Serialization.XmlAttribute("Detected")]
        public int Detected { get; set; }

        [System.Xml.Serialization.XmlAttribute("DetectedNote")]
        public string DetectedNote { get; set; }
        [System.Xml.Serialization.XmlAttribute("Work")]
        public int Work { get; set; }

        [System.Xml.Serialization.XmlAttribute("WorkNote")]
        public string WorkNote { get; set; }

        /// <summary>
        /// The Liquidated figures come as a total, a Self value and an Outside value, each with a
        /// count and a Square. No code here ties the total to the other two: 5 Self and 3 Outside
        /// leave LiquidatedCount at whatever was set, not necessarily 8.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("LiquidatedCount")]
        public int LiquidatedCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("LiquidatedCountNote")]
        public string LiquidatedCountNote { get; set; }

        [System.Xml.Serialization.XmlAttribute("LiquidatedSquare")]
        public decimal LiquidatedSquare { get; set; }

        [System.Xml.Serialization.XmlAttribute("LiquidatedSquareNote")]
        public string LiquidatedSquareNote { get; set; }

        [System.Xml.Serialization.XmlAttribute("LiquidatedSelfCount")]
        public int LiquidatedSelfCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("LiquidatedSelfCountNote")]
        public string LiquidatedSelfCountNote { get; set; }

        [System.Xml.Serialization.XmlAttribute("LiquidatedSelfSquare")]
        public decimal LiquidatedSelfSquare { get; set; }

        [System.Xml.Serialization.XmlAttribute("LiquidatedSelfSquareNote")]
        public string LiquidatedSelfSquareNote { get; set; }

        [System.Xml.Serialization.XmlAttribute("LiquidatedOutsideCount")]
        public int LiquidatedOutsideCount { get; set; }

        [System.Xml.Serialization.XmlAttribute("LiquidatedOutsideCountNote")]
        public string LiquidatedOutsideCountNote { get; set; }

        [System.Xml.Serialization.XmlAttribute("LiquidatedOutsideSquare")]
        public decimal LiquidatedOutsideSquare { get; set; }

        [System.Xml.Serialization.XmlAttribute("LiquidatedOutsideSquareNote")]
        public string LiquidatedOutsideSquareNote { get; set; }

       

        #endregion
    }

}
