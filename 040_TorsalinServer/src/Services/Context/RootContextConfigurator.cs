using System.Xml;

using Torsalin.Server.Configuration;

namespace Torsalin.Server.Services.Context
{
    /// <summary>
    /// The extra XML (its "DataSourceSetting" elements) is the root context's configuration; it is
    /// not saved.
    /// </summary>
    public class RootContextConfigurator : IExtraServiceConfigurator, IExtraConfigurator
    {

        #region IExtraConfigurator Members

        public void ConfigureExtraConfig(object target, XmlElement data)
        {
            ((RootContextService)target).Configuration = data;
        }

        public void SaveExtraConfig(object target, XmlElement data)
        {
        }
        #endregion
    }
}
