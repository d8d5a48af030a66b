/*
 * Forwards every configuration lookup unchanged to another IGenUIConfigurationManager supplied at
 * construction, so this type can stand wherever that interface is expected. Each of the four
 * methods passes its arguments straight through and returns the inner result as is, with no
 * caching or checks of its own.
 */
using System.Collections.Generic;

using Torsalin.MetaData.Interfaces;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.Common.Querying;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.UI;

namespace Torsalin.Common.Querying
{
    public class ClientConfigurationManager : IGenUIConfigurationManager
    {
        private IGenUIConfigurationManager configurationManager;

        /// <summary>
        /// The argument is stored without a null check, so a null here shows up only as a
        /// NullReferenceException on the first lookup.
        /// </summary>
        public ClientConfigurationManager(IGenUIConfigurationManager configurationManager)
        {
            this.configurationManager = configurationManager;
        }

        public ObjectDefinition GetDOD(string name)
        {
            return configurationManager.GetDOD(name);
        }

        public ViewDefinition GetDODView(string name)
        {
            return configurationManager.GetDODView(name);
        }

        public IConfiguration GetConfiguration(ConfigurationConsumerType consumer, string dodName, string configurationName)
        {
            return configurationManager.GetConfiguration(consumer, dodName, configurationName);
        }

        public List<string> GetDODs()
        {
            return configurationManager.GetDODs();
        }
    }
}
