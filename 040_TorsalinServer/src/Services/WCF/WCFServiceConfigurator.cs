using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml;
using System.Xml.Serialization;
using Torsalin.Common.Configuration;
using Torsalin.Server.Configuration;

namespace Torsalin.Server.Services.WCF
{
    /// <summary>
    /// Handles the saving and loading of the WCFService Configuration.
    /// </summary>
    public partial class WCFServiceConfigurator : IExtraServiceConfigurator, IExtraConfigurator
    {
        #region IExtraServiceConfigurator Members

        /// <summary>
        /// Configure extra features for the service.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="data"></param>
        public void ConfigureExtraConfig(object target, XmlElement data)
        {
            // Throws InvalidCastException unless target is a ServiceInstance whose Service is a
            // WCFService.
            WCFService wcf = (WCFService)((ServiceInstance)target).Service;
            // A fresh configuration is deserialized from data on each call; nothing is cached
            // between calls.
            WCFConfiguration configuration =
                ConfigurationSerializer.Deserialize<WCFConfiguration>(data);

            // Every setter works on the same service and configuration object, in this fixed
            // order.
            SetWebHttpBinding(wcf, configuration);
            SetHttpBinding(wcf, configuration);
            SetPipeEndPoint(wcf, configuration);

            SetBasicEndPoint(wcf, configuration);
            SetMexAddress(wcf, configuration);

            SetRESTfulEndPoint(wcf, configuration);
            SetProviderEndpoint(wcf, configuration);
        }

        /// <summary>
        /// Saves extra features for the service.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="data"></param>
        public void SaveExtraConfig(object target, XmlElement data)
        {
            // No action. The extra configuration is saved in the Base Service Configurator.
        }
        #endregion
    }
}
