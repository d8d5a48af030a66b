/*
 * Keeps named data source settings in memory and round-trips them through an XML configuration
 * element. InitializeService parses the DataSourceSetting children of Configuration into the
 * dictionary and then registers the service with RC, where SqlHelper later looks settings up by
 * name. Either SetDataSourceSetting overload adds or replaces an entry at runtime.
 * UnInitializeService swaps the old DataSourceSetting children for the elements GetState builds,
 * and Configuration must be set before initialization for it to be read at all.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Torsalin.Common.Data;
using Torsalin.Common.Logging;
using Torsalin.ReferenceCollector;
namespace Torsalin.Server.Services.Context
{
    public class RootContextService : AsynchronousServiceBasis, IRootContextService
    {
        private Logger _logger;
        private XmlElement bufConfig;
        /// <summary>
        /// Uses the default ordinal, case-sensitive comparer, so "Main" and "main" are separate
        /// entries; setting a name that already exists replaces its entry.
        /// </summary>
        private Dictionary<string, DataSourceSetting> _dataSourceSettings;
        public RootContextService()
        {
            _dataSourceSettings = new Dictionary<string, DataSourceSetting>();
        }
        public XmlElement Configuration
        {
            get
            {
                return bufConfig;
            }
            set
            {
                bufConfig = value;
            }
        }
        protected override void InitializeService()
        {
            // Without a configuration the dictionary starts empty, and every lookup returns null
            // until settings are set in code.
            if (bufConfig != null)
                ParseConfig(bufConfig);
            // The server's services and helpers (SqlHelper) find the settings through RC.
            RC.Register<IRootContextService>(this);
        }
        protected override void StartService()
        {
        }
        private void ParseConfig(XmlElement xmlElement)
        {
            foreach (XmlNode node in xmlElement.ChildNodes)
            {
                // Only direct children named DataSourceSetting are read; comments, text and other
                // elements are skipped.
                if (node.Name != "DataSourceSetting" || node.Attributes == null)
                    continue;

                string name = null;
                var setting = new DataSourceSetting();
                foreach (XmlAttribute item in node.Attributes)
                {
                    switch (item.Name)
                    {
                        case "Name":
                            name = item.Value;
                            break;
                        case "DataSource":
                            setting.DataSource = item.Value;
                            break;
                        case "InitialCatalog":
                            setting.InitialCatalog = item.Value;
                            break;
                        case "UserId":
                            setting.UserID = item.Value;
                            break;
                        case "Password":
                            setting.Password = item.Value;
                            break;
                        case "IntegratedSecurity":
                            bool integratedSecurity;
                            // The value is normalized through bool: "true" or "TRUE" is stored as
                            // "True", while a value such as "yes" fails to parse and leaves
                            // IntegratedSecurity unset.
                            if (bool.TryParse(item.Value, out integratedSecurity))
                                setting.IntegratedSecurity = integratedSecurity.ToString();
                            break;
                        case "Provider":
                            setting.Provider = item.Value;
                            break;
                    }
                }

                // An element without a Name, or with an empty one, is dropped; of two elements
                // with the same Name the later one wins.
                if (!string.IsNullOrEmpty(name))
                    SetDataSourceSetting(name, setting);
            }
        }
        protected override void StopService()
        {
        }
        /// <summary>
        /// The settings, with those set since the start, go back into Configuration, so the service
        /// that the service manager starts again from the same configuration comes up with them.
        /// </summary>
        protected override void UnInitializeService()
        {
            RC.Unregister<IRootContextService>();
            if (bufConfig == null)
                return;
            // ToList copies the matches first, so removing them does not disturb the enumeration.
            foreach (XmlNode node in bufConfig.SelectNodes("DataSourceSetting").Cast<XmlNode>().ToList())
                bufConfig.RemoveChild(node);
            // Each XElement from GetState is turned into an XmlNode of the configuration's own
            // document through its reader, because an XElement cannot be appended to an XmlElement
            // directly.
            foreach (XElement element in GetState())
                bufConfig.AppendChild(bufConfig.OwnerDocument.ReadNode(element.CreateReader()));
        }
        /// <summary>
        /// A null name returns null here instead of reaching the dictionary, which would throw.
        /// </summary>
        public DataSourceSetting GetDataSourceSetting(string name)
        {
            if (name == null)
                return null;
            DataSourceSetting setting;
            return _dataSourceSettings.TryGetValue(name, out setting) ? setting : null;
        }
        public List<string> GetDataSources
        {
            get { return _dataSourceSettings.Keys.ToList(); }
        }
        public void SetDataSourceSetting(string name, string dataSource, string initialCatalog, string userId, string password, bool integratedSecurity, string provider)
        {
            var setting = new DataSourceSetting();
            setting.DataSource = dataSource;
            setting.InitialCatalog = initialCatalog;
            setting.UserID = userId;
            setting.Password = password;
            setting.IntegratedSecurity = integratedSecurity.ToString();
            setting.Provider = provider;
            SetDataSourceSetting(name, setting);
        }
        public void SetDataSourceSetting(string name, DataSourceSetting setting)
        {
            _dataSourceSettings[name] = setting;
        }
        /// <summary>
        /// Emits one DataSourceSetting element per entry with the same attribute names ParseConfig
        /// reads, so the output parses back into equal settings; a null property becomes a null
        /// content item that XElement ignores, leaving that attribute out, while Provider is always
        /// written.
        /// </summary>
        public override List<object> GetState()
        {
            return _dataSourceSettings.Select(x =>
                    new XElement(
                        "DataSourceSetting",
                        new XAttribute("Name", x.Key),
                        x.Value.DataSource == null ? null : new XAttribute("DataSource", x.Value.DataSource),
                        x.Value.InitialCatalog == null ? null : new XAttribute("InitialCatalog", x.Value.InitialCatalog),
                        x.Value.UserID == null ? null : new XAttribute("UserId", x.Value.UserID),
                        x.Value.Password == null ? null : new XAttribute("Password", x.Value.Password),
                        x.Value.IntegratedSecurity == null ? null : new XAttribute("IntegratedSecurity", x.Value.IntegratedSecurity),
                        new XAttribute("Provider", x.Value.Provider)))
                        .Cast<object>()
                        .ToList();
        }
    }
}
