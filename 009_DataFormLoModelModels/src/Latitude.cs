/*
 * Stores a latitude as Degree, Minute and Second integers in three XML attributes. No range is
 * enforced, and fractional seconds cannot be held.
 */
namespace Data.FormLo.Model.Models
{
    public class Latitude
    {
        #region Properties

        [System.Xml.Serialization.XmlAttribute("Degree")]
        public int Degree { get; set; }

        [System.Xml.Serialization.XmlAttribute("Minute")]
        public int Minute { get; set; }

        [System.Xml.Serialization.XmlAttribute("Second")]
        public int Second { get; set; }

        #endregion
    }

}
