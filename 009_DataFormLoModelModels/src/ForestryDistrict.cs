/*
 * Holds ForestOwnerKindCode and LvCode as XML attributes. Both start empty, so an unset code is
 * written as an empty attribute rather than dropped from the element.
 */
namespace Data.FormLo.Model.Models
{
    public class ForestryDistrict
    {
        public ForestryDistrict()
        {
            ForestOwnerKindCode = string.Empty;
            LvCode = string.Empty;
        }

        #region Properties

        [System.Xml.Serialization.XmlAttribute("ForestOwnerKindCode")]
        public string ForestOwnerKindCode { get; set; }

        [System.Xml.Serialization.XmlAttribute("LvCode")]
        public string LvCode { get; set; }

        #endregion
    }

}
