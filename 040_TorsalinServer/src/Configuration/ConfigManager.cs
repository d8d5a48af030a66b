/*
 * Scans a services folder for configuration files that match a mask and gives each file to the
 * first registered loader that accepts it. Files that no loader accepts wait in a second list
 * until RegisterLoader brings one that does. configList and waitingConfigList are shared by every
 * method: a loaded file sits in configList, and a file from Load that no loader accepted sits in
 * both lists. UnregisterLoader moves that loader's files back to waiting, and Unload releases
 * every file and clears both lists. InitServerConfig runs Load and collects the ServiceConfig
 * lists of the loaded files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Torsalin.Common.Logging;
using Torsalin.Server.Management;

namespace Torsalin.Server.Configuration
{
    /// <summary>
    /// Config manager class
    /// </summary>
    public class ConfigManager : IConfigManager
    {
        #region Private fields
        private IServer server;
        private string servicesFolder;
        private string servicesConfigMask;
        /// <summary>
        /// Loaders in registration order; InstallConfig gives a file to the first one whose CanLoad
        /// accepts it.
        /// </summary>
        private List<IConfigLoader> configLoaders;
        /// <summary>
        /// Files found by Load plus files installed later through RegisterLoader; Save, Unload and
        /// InitServerConfig walk this list.
        /// </summary>
        private List<IConfigFile> configList;
        /// <summary>
        /// Files no registered loader could take when they were installed, or files
        /// UnregisterLoader took back from their loader.
        /// </summary>
        private List<IConfigFile> waitingConfigList;
        /// <summary>
        /// Makes Load scan the folder only once; only Unload resets it.
        /// </summary>
        private bool loaded;
        #endregion

        /// <summary>
        /// Creates new instance of class ConfigManager
        /// </summary>
        /// <param name="server">Hosting server</param>
        /// <param name="servicesFolder">Path to services folder</param>
        /// <param name="servicesConfigMask">Configuration file mask, e.g. "*.*.config"</param>
        public ConfigManager(IServer server, string servicesFolder, string servicesConfigMask)
        {
            this.server = server;
            this.servicesFolder = servicesFolder;
            this.servicesConfigMask = servicesConfigMask;
            this.configList = new List<IConfigFile>();
            this.waitingConfigList = new List<IConfigFile>();
            this.configLoaders = new List<IConfigLoader>();
            // Unload does not detach this handler, so it keeps answering resolve requests after
            // the manager is unloaded.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            this.loaded = false;
        }

        #region Private methods
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string name = args.Name;
            Assembly assembly = null;
            // Cuts the version, culture and key parts after the first comma, leaving the simple
            // name.
            if (args.Name.Contains(","))
            {
                name = name.Substring(0, name.IndexOf(','));
            }
            if (name.Contains("."))
            {
                assembly = FindAssembly(name);
                if (assembly == null)
                {
                    // Drops only the last dotted segment once; "A.B.C" falls back to "A.B", never
                    // to "A".
                    name = name.Substring(0, name.LastIndexOf('.'));
                    assembly = FindAssembly(name);
                }
            }
            else
            {
                assembly = FindAssembly(name);
            }
            return assembly;
        }

        /// <summary>
        /// Compares simple names ignoring case. The first match in GetAssemblies order wins;
        /// nothing is loaded from disk.
        /// </summary>
        private Assembly FindAssembly(string name)
        {
            Assembly assembly = null;
            AppDomain domain = AppDomain.CurrentDomain;
            foreach (Assembly asm in domain.GetAssemblies())
            {
                if (String.Equals(asm.GetName().Name, name, StringComparison.InvariantCultureIgnoreCase))
                {
                    assembly = asm; 
                    break;
                }
            }
            return assembly;
        }

        /// <summary>
        /// Orders service configs by a primary and a secondary key. For "X.Y.Echo" the keys are
        /// "X.Y.Echo" and "Echo". For a short class name "Echo" in service "Main", they are the
        /// file name and "Main (Echo)".
        /// </summary>
        private static int CompareServicesNames(object x, object y)
        {
            // If either argument is null the result stays -1, even when both are null.
            int result = -1;
            if (x != null && y != null)
            {
                string sx, cx, sy, cy;
                string a, b;
                string[] pa, pb;
                IConfigFile cfile;
                ServiceConfig config;
                a = ((ServiceConfig)x).ClassName;
                b = ((ServiceConfig)y).ClassName;
                pa = a.Split('.');
                pb = b.Split('.');
                // Class names with fewer than three dotted parts fall back to the file name, since
                // the class name alone is too short to group by.
                if (pa.Length < 3)
                {
                    config = (ServiceConfig)x;
                    cfile = config.ConfigFile;
                    sx = cfile.Name;
                    cx = String.Format("{0} ({1})", config.Name, a);
                }
                else
                {
                    sx = a;
                    cx = pa[pa.Length - 1];
                }
                if (pb.Length < 3)
                {
                    config = (ServiceConfig)y;
                    cfile = config.ConfigFile;
                    sy = cfile.Name;
                    cy = String.Format("{0} ({1})", config.Name, b);
                }
                else
                {
                    sy = b;
                    cy = pb[pb.Length - 1];
                }
                result = String.Compare(sx, sy, StringComparison.InvariantCulture);
                if (result == 0)
                {
                    result = String.Compare(cx, cy, StringComparison.InvariantCulture);
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same secondary key as CompareServicesNames. The primary key is the config file
        /// name, with the empty-string rule for files that are not loaded.
        /// </summary>
        private static int CompareServicesDirs(object x, object y)
        {
            int result = -1;
            if (x != null && y != null)
            {
                string sx, cx, sy, cy;
                string a, b;
                string[] pa, pb;
                IConfigFile cfile;
                ServiceConfig config;
                a = ((ServiceConfig)x).ClassName;
                b = ((ServiceConfig)y).ClassName;
                pa = a.Split('.');
                pb = b.Split('.');
                cfile = ((ServiceConfig)x).ConfigFile;
                // Only loaded files contribute their name. Others sort as an empty string and so
                // come before named files.
                sx = cfile.State == ConfigFileState.Loaded ? cfile.Name : String.Empty;
                if (pa.Length < 3)
                {
                    config = (ServiceConfig)x;
                    cx = String.Format("{0} ({1})", config.Name, a);
                }
                else
                {
                    cx = pa[pa.Length - 1];
                }
                cfile = ((ServiceConfig)y).ConfigFile;
                sy = cfile.State == ConfigFileState.Loaded ? cfile.Name : String.Empty;
                if (pb.Length < 3)
                {
                    config = (ServiceConfig)y;
                    cy = String.Format("{0} ({1})", config.Name, b);
                }
                else
                {
                    cy = pb[pb.Length - 1];
                }
                result = String.Compare(sx, sy, StringComparison.InvariantCulture);
                if (result == 0)
                {
                    result = String.Compare(cx, cy, StringComparison.InvariantCulture);
                }
            }
            return result;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Loads all config files (services) in specified folder using registered loaders.
        /// </summary>
        public void Load()
        {
            string[] configFiles;
            ConfigFile config;

            // Repeated calls do nothing until Unload clears the flag.
            if (!loaded)
            {
                DirectoryInfo di = new DirectoryInfo(servicesFolder);
                // A missing folder adds no files, yet the manager is still marked loaded below.
                if (di.Exists)
                {
                    // Every file of the mask in the folder tree holds one service's instances,
                    // e.g. "Services/Echo/Echo.Service.config".
                    configFiles = Directory.GetFiles(servicesFolder, servicesConfigMask, SearchOption.AllDirectories);
                    foreach (string cfile in configFiles)
                    {
                        int instances = 0;
                        string name = new FileInfo(cfile).Name;
                        // Names shorter than five characters are skipped and logged with zero
                        // instances.
                        if (name.Length >= 5)
                        {
                            // The mask is a file mask; as a regex it is matched against the file
                            // name only.
                            Regex regex = new Regex("^" + Regex.Escape(servicesConfigMask).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
                            // The loop holds just this one path, so each file adds at most one
                            // config. With mask "*.*.config" the pattern is "^.*\..*\.config$".
                            foreach (string file in new[] { cfile })
                            {
                                if (regex.IsMatch(Path.GetFileName(file)))
                                {
                                    config = new ConfigFile(file);
                                    // Added before InstallConfig; the IndexOf check there keeps it
                                    // from being added twice.
                                    configList.Add(config);
                                    InstallConfig(config);
                                    ++instances;
                                }
                            }
                        }
                        Logger.Inform("{0}Service instances found: {1}", string.IsNullOrWhiteSpace(name) ? "*Invalid service name!* " : "", instances);
                    }
                }
                // The list is sorted after all files are installed, so the sort order does not
                // affect install order.
                // The list holds config files, not service configs: order them by file name.
                configList.Sort((x, y) => String.Compare(x.Name, y.Name, StringComparison.InvariantCulture));
                // Set even when the folder was missing or empty.
                loaded = true;
                Logger.Inform("Attempting to load services from: '{0}'", servicesFolder);
            }
        }
        /// <summary>
        /// Saves all installed configurations to config files in services folder.
        /// </summary>
        public void Save()
        {
            foreach (ConfigFile config in configList)
            {
                // Skips files that have no data or no loader, such as waiting files and files
                // whose data UninstallConfig cleared.
                if (config.ConfigData != null && config.ConfigLoader != null)
                {
                    config.ConfigLoader.Save(config);
                }
            }
        }
        /// <summary>
        /// Unloads all installed configurations.
        /// </summary>
        public void Unload()
        {
            foreach (ConfigFile config in configList)
            {
                // Passing true makes UninstallConfig call Save for the whole list before it
                // releases this file.
                UninstallConfig(config, true);
            }
            // Loaders stay registered, so the next Load rescans the folder and pairs files with
            // them again.
            configList.Clear();
            waitingConfigList.Clear();
            loaded = false;
        }
        /// <summary>
        /// Registers config file loader.
        /// </summary>
        /// <param name="configLoader">IConfigLoader which should be registered.</param>
        public void RegisterLoader(IConfigLoader configLoader)
        {
            configLoaders.Add(configLoader);
            // FindAll returns a separate list, because InstallConfig removes entries from
            // waitingConfigList and changing it while enumerating would throw. The predicate
            // checks every loader, not just the new one.
            List<IConfigFile> configs = waitingConfigList.FindAll(FindConfigLoader);
            foreach (ConfigFile config in configs)
            {
                InstallConfig(config);
            }
        }
        /// <summary>
        /// Unregisters config file loader.
        /// </summary>
        /// <param name="configLoader">IConfigLoader which should be unregistered.</param>
        public void UnregisterLoader(IConfigLoader configLoader)
        {
            // Removed first so that the loader search in UninstallConfig cannot pick this loader
            // again.
            configLoaders.Remove(configLoader);
            // A copy, because the loop removes entries from configList.
            List<IConfigFile> configs = configList.FindAll(c => c.ConfigLoader == configLoader);
            foreach (ConfigFile config in configs)
            {
                // Passing false skips Save, so the data is dropped without being written back.
                UninstallConfig(config, false);
                configList.Remove(config);
                waitingConfigList.Add(config);
            }
            // Keeps the waiting list ordered by file name, as Load does for configList.
            waitingConfigList.Sort((x, y) => String.Compare(x.Name, y.Name, StringComparison.InvariantCulture));
        }

        /// <summary>
        /// Loads the service configs of the services folder and hands their services to the
        /// server config.
        /// </summary>
        public void InitServerConfig(ServerConfig config)
        {
            // Does nothing after the first call, so the existing lists are reused.
            Load();
            List<ServiceConfig> services = new List<ServiceConfig>();
            foreach (IConfigFile file in configList)
            {
                // Only loaded files whose data is a list of ServiceConfig contribute. Their order
                // follows configList, which Load sorted by file name.
                if (file.State == ConfigFileState.Loaded && file.ConfigData is IList<ServiceConfig>)
                {
                    services.AddRange((IList<ServiceConfig>)file.ConfigData);
                }
            }
            // Replaces any services the server config already held.
            config.Services = services;
        }
        #endregion

        #region Private methods
        private void InstallConfig(IConfigFile config)
        {
            // The break below makes the first accepting loader win over later ones.
            foreach (IConfigLoader loader in configLoaders)
            {
                if (loader.CanLoad(config))
                {
                    config.ConfigLoader = loader;
                    if (configList.IndexOf(config) == -1)
                    {
                        configList.Add(config);
                    }
                    waitingConfigList.Remove(config);
                    // The state is set before the loader reads the file. If it throws, the file
                    // stays Loaded and is not queued.
                    config.State = ConfigFileState.Loaded;
                    config.ConfigLoader.Load(config);
                    break;
                }
            }
            // A file no loader accepted is queued once; the IndexOf check prevents duplicates.
            if (config.State != ConfigFileState.Loaded && waitingConfigList.IndexOf(config) == -1)
            {
                waitingConfigList.Add(config);
            }
        }
        private void UninstallConfig(IConfigFile config, bool doSaveConfig)
        {
            if (doSaveConfig)
            {
                Save();
            }
            // Only loaded files are handed to their loader's Unload. Waiting files have nothing to
            // release.
            if (config.State == ConfigFileState.Loaded)
            {
                config.ConfigLoader.Unload(config);
            }
            config.State = ConfigFileState.Unloaded;
            config.ConfigData = null;
            // There is no break, so the last accepting loader is recorded. If none accepts, the
            // state stays Unloaded and the old loader reference remains. The caller, not this
            // method, puts the file in the waiting list.
            foreach (IConfigLoader loader in configLoaders)
            {
                if (loader.CanLoad(config))
                {
                    config.ConfigLoader = loader;
                    config.State = ConfigFileState.WaitingLoader;
                }
            }
        }
        /// <summary>
        /// Predicate for RegisterLoader: true when any registered loader accepts the file.
        /// </summary>
        private bool FindConfigLoader(IConfigFile config)
        {
            foreach (IConfigLoader loader in configLoaders)
            {
                if (loader.CanLoad(config))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
