/*
 * Applies the extra XML configuration block to a ProcessingCenterService by storing the element as
 * the service's Configuration. Saving leaves the data unchanged.
 */
using Torsalin.Server.Configuration;
using System.Xml;
using System.Windows.Forms;
using Torsalin.Common;

namespace Torsalin.Server.Services.Processing
{
    public class ProcessingServiceConfigurator : IExtraServiceConfigurator, IExtraConfigurator
    {

        #region IExtraConfigurator Members

        public void ConfigureExtraConfig(object target, XmlElement data)
        {
            // The cast throws InvalidCastException if the target is not a ProcessingCenterService.
            var service = ((ProcessingCenterService)target);
            // the extra XML is the centre's configuration
            service.Configuration = data;
        }

        public void SaveExtraConfig(object target, XmlElement data)
        {
            var service = ((ProcessingCenterService)target);
        }

        #endregion
    }
}
