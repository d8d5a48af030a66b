/*
 * Implements the extra configuration interfaces for the logging service with empty methods.
 * Applying or saving its XML element therefore changes nothing.
 */
using System.Xml;
using Torsalin.Common.Logging;
using Torsalin.Server.Configuration;
using Torsalin.Server.Services.FileManagement;

namespace Torsalin.Server.Services.Logging
{
	public class LoggingServiceConfigurator : IExtraServiceConfigurator, IExtraConfigurator
	{

		public void ConfigureExtraConfig(object target, XmlElement data)
		{
		}

		public void SaveExtraConfig(object target, XmlElement data)
		{
		}

		public LoggingServiceConfigurator()
		{
		}
	}
}
