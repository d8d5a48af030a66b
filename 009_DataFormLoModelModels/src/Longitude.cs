/*
 * Has the same shape as Latitude: three integer attributes with no range check. A value like
 * Minute=75 is written and read back unchanged.
 */
namespace Data.FormLo.Model.Models
{
    public class Longitude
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
