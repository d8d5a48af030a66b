/*
 * Carries three string codes as XML attributes. The constructor sets each to empty, so all three
 * attributes are written as empty values when unset instead of being left out, as a null string
 * would be.
 */
namespace Data.FormLo.Model.Models
{
    public class Forestry
    {
        public Forestry()
        {
            ForestOwnerKindCode = string.Empty;
            OivCode = string.Empty;
            LvCode = string.Empty;
        }

        #region Properties

        [System.Xml.Serialization.XmlAttribute("ForestOwnerKindCode")]
        public string ForestOwnerKindCode { get; set; }

        [System.Xml.Serialization.XmlAttribute("OivCode")]
        public string OivCode { get; set; }

        [System.Xml.Serialization.XmlAttribute("LvCode")]
        public string LvCode { get; set; }

        #endregion
    }

}
