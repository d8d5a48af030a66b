using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace Torsalin.Common.Helpers
{
    /// <summary>
    /// Extra configuration of a service as child elements: &lt;LogLevel&gt;Info&lt;/LogLevel&gt;.
    /// </summary>
    public static class XmlNodeExtension
    {
        /// <summary>
        /// Child element names and texts as a dictionary (a later element of the same name wins);
        /// null for no element.
        /// </summary>
        public static Dictionary<TKey, TValue> ParseAsDictionary<TKey, TValue>(this XmlElement element)
        {
            if (element == null)
                return null;
            var result = new Dictionary<TKey, TValue>();
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                    continue;
                result[ConvertText<TKey>(node.Name)] = ConvertText<TValue>(node.InnerText);
            }
            return result;
        }

        /// <summary>
        /// The child element of that name under parent, created in the document and appended when
        /// there is none.
        /// </summary>
        public static XmlElement CreateSubNode(this XmlDocument document, XmlElement parent, string name)
        {
            XmlElement node = parent[name];
            if (node == null)
            {
                node = document.CreateElement(name);
                parent.AppendChild(node);
            }
            return node;
        }

        private static T ConvertText<T>(string text)
        {
            if (typeof(T) == typeof(string))
                return (T)(object)text;
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text);
        }
    }
}
