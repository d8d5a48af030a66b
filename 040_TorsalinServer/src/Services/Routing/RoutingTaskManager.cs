/*
 * Holds the list of routing points and converts it to and from RoutingTask XML. The setter parses
 * each complete row under addresses into a RoutingPoint and marks the manager as configured. The
 * getter then builds a fresh document with one row per point, writing each type as its integer
 * value, so that output can be read back by the same setter.
 */
using System;
using System.Xml;
using Torsalin.Common.Logging;
using Torsalin.Server.Management;
using Torsalin.Server.Configuration;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace Torsalin.Server.Services.Routing
{
	public class RoutingTaskManager
	{
		/// <summary>
		/// Gates the getter: until a non-null value has been set, Configuration returns null.
		/// </summary>
		internal bool isConfigured = false;
		private List<RoutingPoint> points = new List<RoutingPoint>();

		public List<RoutingPoint> Points
		{
			get { return points; }
		}

		/// <summary>
		/// Returns null for an absent attribute instead of the empty string that GetAttribute
		/// gives.
		/// </summary>
		private static string GetAttributeValue(XmlElement data, string attributeName)
		{
			if (data.HasAttribute(attributeName))
				return data.GetAttribute(attributeName);
			else
				return null;
		}

		public XmlElement Configuration
		{
			get
			{
				if (isConfigured)
				{
					XmlDocument document = new XmlDocument();
					XmlElement result = document.CreateElement("RoutingTask");
					XmlElement addresses = document.CreateElement("addresses");
					result.AppendChild(addresses);

					foreach (RoutingPoint point in points)
					{
						XmlElement row = document.CreateElement("row");
						row.AppendChild(XmlHelper.AppendChild("name", point.Name, document));
						row.AppendChild(XmlHelper.AppendChild("address", point.Address, document));
						// Written as the enum's integer, matching the integer conversion used when
						// parsing.
						row.AppendChild(XmlHelper.AppendChild("type", ((int)point.Type).ToString(), document));

						addresses.AppendChild(row);
					}

					return result;
				}

				return null;
			}
			set
			{
				// A null value leaves the existing points and flag unchanged.
				if (value != null) // if value == null just ignore it
				{
					// Points are cleared first, so each new value replaces the previous list.
					isConfigured = false;
					points.Clear();

					#region Datastructure sample

					/*
<RoutingTask>
  <addresses>
	<row>
	  <name>www.google.com</name>
	  <address>www.google.com</address>
	  <type>2</type>
	</row>

	<row>
	  <name>localhost</name>
	  <address>localhost</address>
	  <type>1</type>
	</row>
  </addresses>
</RoutingTask>
					*/
					#endregion

					XmlElement data = value;
					// A path relative to value, so it matches wherever the RoutingTask element
					// sits in its document.
					XmlElement addresses = (XmlElement)XmlHelper.GetNode(data, "addresses", XmlNodeType.Element);

					// With no addresses element the list stays empty, yet the manager is still
					// marked configured.
					if (addresses != null)
					{
						foreach (XmlElement row in XmlHelper.GetNodeList(addresses, "row", XmlNodeType.Element))
						{
							XmlElement name = (XmlElement)XmlHelper.GetNode(row, "name", XmlNodeType.Element);
							XmlElement address = (XmlElement)XmlHelper.GetNode(row, "address", XmlNodeType.Element);
							XmlElement type = (XmlElement)XmlHelper.GetNode(row, "type", XmlNodeType.Element);

							// Rows missing any of name, address or type, or with any of them
							// empty, are skipped without notice.
							if ((name != null) && (address != null) && (type != null))
							{
								if ((name.InnerText != string.Empty)
									&& (address.InnerText != string.Empty)
									&& (type.InnerText != string.Empty)
									)
								{
									points.Add(new RoutingPoint(name.InnerText, address.InnerText, (RoutingPointType)ConvertHelper.ToInt32(type.InnerText)));
								}
							}
						}
					}

					// Set even when no rows were valid, so the getter then returns a RoutingTask
					// with an empty addresses element.
					isConfigured = true;
				}
			}
		}
	}
}
