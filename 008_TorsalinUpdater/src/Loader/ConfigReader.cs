/*
 * Reads a custom configuration section into a List<string> holding the first attribute value of
 * each child node that has attributes. Whitespace, text and comment nodes carry no attributes and
 * are skipped. A failure on one node is logged and the remaining nodes are still read.
 */
using System.Xml;
using System.Configuration;
using System.Collections.Generic;
using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Logging;

namespace Torsalin.Updater.Loader
{
    internal class ConfigReader : IConfigurationSectionHandler
    {
        #region IConfigurationSectionHandler Members

        public object Create(object parent, object configContext, XmlNode section)
        {
            List<string> t = new List<string>();
            foreach (XmlNode node in section.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Whitespace && node.Attributes != null && node.Attributes.Count > 0)
                {
                    try
                    {
                        t.Add(node.Attributes[0].Value);
                    }
                    catch (System.Exception ex)
                    {
                        RC.Get<ILog>().Error(ex, true);
                    }
                }
            }
            return t;
        }

        #endregion
    }
}
