/*
 * Implements IExtraServiceConfigurator with both methods empty, so loading or saving extra XML
 * configuration for any target changes nothing and the XmlElement is ignored.
 */
using Torsalin.Common;

using Torsalin.Server.Configuration;

using Torsalin.MetaData.Interfaces;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DOD;
using System.Xml;


namespace Torsalin.Server.Services.DataBase
{
    public class SyncTableServiceConfigurator : IExtraServiceConfigurator
    {
        public void ConfigureExtraConfig(object target, XmlElement data)
        {
        }
        public void SaveExtraConfig(object target, XmlElement data)
        {
        }
    }
}
