using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Torsalin.Common.Extensions
{
    public static class XElementStringExtension
    {
        /// <summary>
        /// The element's text as ToString gives it, but characters XML forbids (control characters in
        /// message bodies) are written instead of throwing; XmlSerializationHelper.ParseNoCheckCharacters reads it back.
        /// </summary>
        public static string ToStringNoCheckCharacters(this XElement element)
        {
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true, CheckCharacters = false };
            using (var stringWriter = new StringWriter())
            {
                using (var writer = XmlWriter.Create(stringWriter, settings))
                    element.Save(writer);
                return stringWriter.ToString();
            }
        }
    }
}
