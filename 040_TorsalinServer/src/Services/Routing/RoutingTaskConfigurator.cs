/*
 * Applies and saves the RoutingTask XML block for a RoutingTaskManager. ConfigureExtraConfig
 * replaces a null element with an empty RoutingTask element and a null target with a new manager,
 * checks both, then hands the element to the manager's Configuration setter for parsing.
 * SaveExtraConfig does the reverse, putting the manager's rebuilt XML in place of the first child
 * of the given element.
 */
using System;
using System.Xml;
using Torsalin.Server.Configuration;
using System.Net.NetworkInformation;
using Torsalin.Common.Logging;
using Torsalin.Common;


namespace Torsalin.Server.Services.Routing
{
	public class RoutingTaskConfigurator : IExtraServiceConfigurator, IExtraConfigurator
	{
		#region IExtraConfigurator Members

		public void ConfigureExtraConfig(object target, XmlElement data)
		{
			#region Implementation note
			/*
		  <config>
			<key>RoutingTaskManager</key>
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
		  </config>
		*/


			if (data == null)
				data = new XmlDocument().CreateElement("RoutingTask");

			if (target == null)
				target = new RoutingTaskManager();

			if (!(target is RoutingTaskManager))
				throw new NotSupportedException("Target object must be 'Torsalin.Server.Services.Routing.RoutingTaskManager'");

			// The check is on the element itself, so callers must pass the RoutingTask element and
			// not the enclosing config element.
			if (data.Name != "RoutingTask")
				throw new NotSupportedException("Incorrect config format, currently expected content is 'RoutingTask'");

			RoutingTaskManager manager = (RoutingTaskManager)target;
			manager.Configuration = data;
			#endregion
		}

		public void SaveExtraConfig(object target, XmlElement data)
		{
			RoutingTaskManager manager = (RoutingTaskManager)target;
			// The rebuilt element belongs to a separate document, so it is imported into data's
			// owner document before it can replace the child.
			data.ReplaceChild(data.OwnerDocument.ImportNode(manager.Configuration, true), data.FirstChild);
		}

		#endregion
	}
}
