/*
 * Reads and writes the nested service entries of a message-driven processing center configuration.
 * Loading turns each child element of the wrapper element into its own configuration object set up
 * for MessageDrivenProcessingCenterService. Saving writes those objects back under a newly
 * prepended wrapper element.
 */
using System.Xml;
using Torsalin.Common;
using Torsalin.Common.Configuration;
using Torsalin.Common.Management;
using Torsalin.Common.Querying;
using Torsalin.Server.Configuration;

namespace Torsalin.Server.Services.Processing.MessageDriven
{
    public class MessageDrivenProcessingCenterServiceConfigurator : IExtraServiceConfigurator, IExtraConfigurator
    {
        /// <summary>
        /// Expects data's first child to be the wrapper element; if it is not an element,
        /// extraConfiguration is null and the loop below throws.
        /// </summary>
        public void ConfigureExtraConfig(object target, XmlElement data)
        {
            var serviceConfigurationEx = (MessageDrivenProcessingCenterServiceConfigurationEx)target;
            var extraConfiguration = data.FirstChild as XmlElement;

            foreach (XmlElement serviceConfiguration in extraConfiguration)
            {
                // Each entry gets the outer configuration through its constructor, then is filled
                // from its own element.
                var messageDrivenProcessingCenterServiceConfigurationEx = new MessageDrivenProcessingCenterServiceConfigurationEx(serviceConfigurationEx);
                messageDrivenProcessingCenterServiceConfigurationEx.ConfigureFromConfig(typeof(MessageDrivenProcessingCenterService), serviceConfiguration);
                serviceConfigurationEx.Services.Add(messageDrivenProcessingCenterServiceConfigurationEx);
            }
        }

        public void SaveExtraConfig(object target, XmlElement data)
        {
            var serviceConfigurationEx = (MessageDrivenProcessingCenterServiceConfigurationEx)target;
            var xmlDoc = data.OwnerDocument;
            // PrependChild puts the new wrapper first, which matches ConfigureExtraConfig reading
            // data.FirstChild.
            var extraConfiguration = data.PrependChild(xmlDoc.CreateElement(Constants.ExtraConfigurationTag));

            foreach (MessageDrivenProcessingCenterServiceConfigurationEx messageDrivenProcessingCenterService in serviceConfigurationEx.Services)
            {
                messageDrivenProcessingCenterService.SaveToXml(extraConfiguration);
            }
        }
    }
}
