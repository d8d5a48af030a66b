/*
 * Wraps a single Code attribute. It is set to empty at construction, so an unset region still
 * writes an empty Code rather than omitting it.
 */
namespace Data.FormLo.Model.Models
{
    public class Region
    {
        public Region()
        {
            Code = string.Empty;
        }

        #region Properties

        [System.Xml.Serialization.XmlAttribute("Code")]
        public string Code { get; set; }

        #endregion
    }

}
