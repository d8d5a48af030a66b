using System.Xml;

using Torsalin.Server.Configuration;

namespace Torsalin.Server.Services.Context
{
    /// <summary>
    /// Both hooks are empty, so extra configuration is neither applied nor saved for the root
    /// context.
    /// </summary>
    public class RootContextConfigurator : IExtraServiceConfigurator, IExtraConfigurator
    {

        #region IExtraConfigurator Members

        public void ConfigureExtraConfig(object target, XmlElement data)
        {
        }

        public void SaveExtraConfig(object target, XmlElement data)
        {
        }
        #endregion
    }
}
