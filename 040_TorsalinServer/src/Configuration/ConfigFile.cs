using Torsalin.Server.Configuration;

namespace Torsalin.Server.Configuration
{
    /// <summary>
    /// This class represents configuration file.
    /// </summary>
    public class ConfigFile : IConfigFile
    {
        // private fields
        private string name;
        /// <summary>
        /// A new file starts with no data and no loader, in the WaitingLoader state. ConfigManager
        /// sets all three when a loader accepts the file.
        /// </summary>
        private object configData = null;
        private IConfigLoader configLoader = null;
        private ConfigFileState state = ConfigFileState.WaitingLoader;

        /// <summary>
        /// Creates new instance of class ConfigFile
        /// </summary>
        /// <param name="name">Configuration file name.</param>
        public ConfigFile(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Gets name of configuration file.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Gets configuration file content.
        /// </summary>
        public object ConfigData
        {
            get { return configData; }
            set { configData = value; }
        }
        /// <summary>
        /// Gets configuration file loader (if file is loaded), null otherwise.
        /// </summary>
        public IConfigLoader ConfigLoader
        {
            // ConfigManager replaces this on install, and on uninstall with every loader whose
            // Check accepts the file. It is not cleared when no loader accepts it.
            get { return configLoader; }
            set { configLoader = value; }
        }
        /// <summary>
        /// Gets configuration file state.
        /// </summary>
        public ConfigFileState State
        {
            get { return state; }
            set { state = value; }
        }
    }
}
