/*
 * Finds direct child elements by local name, ignoring the XML namespace, so elements match under
 * any prefix; the plural form returns a materialised list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Torsalin.Gis.Tile.Helpers
{
	public static class XElementExtension
	{
		public static XElement ElementByLocalName(this XElement element, string localName)
		{
			return element.Elements().FirstOrDefault(f => f.Name.LocalName == localName);
		}

		public static IEnumerable<XElement> ElementsByLocalName(this XElement element, string localName)
		{
			return element.Elements().Where(f => f.Name.LocalName == localName).ToList();
		}
	}
}
