/*
 * Describes a settlement by Oktmo and Name strings plus decimal Azimuth and Distance, all as XML
 * attributes. The strings start empty so their attributes are written even when unset, while the
 * decimals default to 0.
 */
namespace Data.FormLo.Model.Models
{
    public class Settlement
    {
        public Settlement()
        {
            Oktmo = string.Empty;
            Name = string.Empty;
        }
        #region Properties

        [System.Xml.Serialization.XmlAttribute("Oktmo")]
        public string Oktmo { get; set; }

        [System.Xml.Serialization.XmlAttribute("Azimuth")]
        public decimal Azimuth { get; set; }

        [System.Xml.Serialization.XmlAttribute("Distance")]
        public decimal Distance { get; set; }

        [System.Xml.Serialization.XmlAttribute("Name")]
        public string Name { get; set; }

        #endregion
    }

}
