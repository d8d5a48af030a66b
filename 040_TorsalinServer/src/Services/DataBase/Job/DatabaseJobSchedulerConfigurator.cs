/*
 * Moves settings between an XML element and a DatabaseJobSchedulerService. ConfigureExtraConfig
 * reads keyed values and the Configuration child into the service's properties. SaveExtraConfig
 * writes only the service's log level back, as a LogLevel child. Both methods leave targets of any
 * other type unchanged.
 */
using Torsalin.Server.Configuration;
using Torsalin.Common;
using System.Xml;
using Torsalin.Common.Helpers;

using System.Data.Common;
using Torsalin.Common.Logging;
using Torsalin.Common.Scheduling;
using Torsalin.Common.Data;       
using Torsalin.Server.Services.DataBase.Job;
    
namespace Torsalin.Server.Services.DataBase.Job
{
    /// <summary>
    /// Configures the <see cref="DatabaseJobSchedulerService"/> instance.
    /// </summary>
    public class DatabaseJobSchedulerConfigurator : IExtraServiceConfigurator, IExtraConfigurator
    {

        /// <summary>
        /// Configures the specified <see cref="DatabaseJobSchedulerService"/>.
        /// </summary>
        /// <param name="target">The service instance.</param>
        /// <param name="data">The configuration data.</param>
        public void ConfigureExtraConfig(object target, XmlElement data)
        {
            // A null dictionary ends configuration before the Configuration child is read, so no
            // job list reaches the service.
            var configurations = data.ParseAsDictionary<string, string>();
            if (configurations == null)
            {
                return;
            }
     

            var service = target as DatabaseJobSchedulerService;

            if( service != null )
            {
                // Each key is optional; a missing one keeps the service's current value rather
                // than clearing it.
                if(configurations.ContainsKey("SchedulerServiceName"))
                service.SchedulerServiceName = configurations["SchedulerServiceName"];
                if (configurations.ContainsKey("DataSource"))
                service.DataSource = configurations["DataSource"];
                if (configurations.ContainsKey("LogLevel"))
                    service.LogLevel = Torsalin.Server.Configuration.ConfigurationHelpers.ToLogLevel(configurations["LogLevel"]);
                // The jobs element (one child per job) becomes the service's Configuration.
                if (data["Configuration"] != null)
                    service.Configuration = System.Xml.Linq.XElement.Parse(data["Configuration"].OuterXml);
            }
        }

        public void SaveExtraConfig(object target, XmlElement data)
        {
            var service = target as DatabaseJobSchedulerService;
            if (service == null)
            {
                return;
            }

            // The document that owns data is needed to create the LogLevel node beneath it.
            var doc = data.OwnerDocument;
         
            //Save logLevel
            var node = doc.CreateSubNode(data, "LogLevel");
            // Only LogLevel is saved; the scheduler name, data source and job configuration are
            // not written back.
            node.InnerText = service.LogLevel.ToString();
        }

    }
}
