using System.Linq;
using System.Xml.Linq;

namespace Torsalin.Common
{
    public static class XElementExtension
    {
        /// <summary>
        /// A copy of the element with every element and attribute name stripped of its namespace
        /// and the namespace declarations dropped.
        /// </summary>
        public static XElement RemoveAllNamespaces(this XElement element)
        {
            return new XElement(element.Name.LocalName,
                element.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => new XAttribute(a.Name.LocalName, a.Value)),
                element.Nodes().Select(n => n is XElement ? RemoveAllNamespaces((XElement)n) : n));
        }
    }
}
