using System.Xml;

namespace Torsalin.Server.Configuration
{
    /// <summary>
    /// The configuration section of a service that reads its settings itself: named as the class
    /// of the service's extra config, it takes the extra element as the service's current section.
    /// </summary>
    public class ConfigurationContext : IExtraServiceConfigurator, IExtraConfigurator
    {
        public XmlElement CurrentSection { get; private set; }

        public void ConfigureExtraConfig(object target, XmlElement data)
        {
            CurrentSection = data;
            ((ServiceBasis)target).ConfigurationContext = this;
        }

        /// <summary>
        /// The section is read only.
        /// </summary>
        public void SaveExtraConfig(object target, XmlElement data)
        {
        }
    }
}
