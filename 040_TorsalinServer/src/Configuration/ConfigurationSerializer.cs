using System;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace Torsalin.Server.Configuration
{
    /// <summary>
    /// Reads a configuration object from a section: each writable public property takes the
    /// attribute, or else the child element, of the same name.
    /// </summary>
    public static class ConfigurationSerializer
    {
        public static T Deserialize<T>(XmlElement section) where T : new()
        {
            T result = new T();
            foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                XmlNode node = (XmlNode)section.GetAttributeNode(property.Name) ?? section[property.Name];
                if (node != null && property.CanWrite)
                    property.SetValue(result, Convert.ChangeType(node.InnerText.Trim(), property.PropertyType, CultureInfo.InvariantCulture), null);
            }
            return result;
        }
    }
}
