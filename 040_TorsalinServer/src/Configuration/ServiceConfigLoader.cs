/*
 * Reads service definitions from an XML configuration file, lets the service manager stop and drop
 * them, and writes edited settings back into the same file. Load stores the parsed ServiceConfig
 * list in ConfigData; Unload and Save read it back from there, so they act only after a Load has
 * filled it. ServiceConfigParser does the XML work and keeps a ".bak" copy beside the file: each
 * save copies the file first, and a load that hits malformed XML restores that copy and tries
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Ionic.Zip;

namespace Torsalin.Server.Configuration
{
    /// <summary>
    /// Загрузчик конфигурации служб.
    /// </summary>
    public class ServiceConfigLoader : IConfigLoader
    {
        /// <summary>
        /// Менеджер служб.
        /// </summary>
        private IServiceManager serviceManager;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="serviceManager">Менеджер служб.</param>
        public ServiceConfigLoader(IServiceManager serviceManager)
        {
            this.serviceManager = serviceManager;
        }

        /// <summary>
        /// Проверка возможности загрузки конфигурации.
        /// </summary>
        /// <param name="config">Файл конфигурации.</param>
        /// <returns>Признак возможности загрузки.</returns>
        public bool CanLoad(IConfigFile config)
        {
            // Accepts every file, so this loader claims any configuration offered to it.
            return true;
        }

        /// <summary>
        /// Загрузка конфигурации.
        /// </summary>
        /// <param name="config">Файл конфигурации.</param>
        public void Load(IConfigFile config)
        {
            // The stored list is the one Unload and Save later iterate, so each file keeps the
            // service configs it produced.
            config.ConfigData = ServiceConfigParser.LoadServiceConfigs(config);
        }

        /// <summary>
        /// Выгрузка конфигурации.
        /// </summary>
        /// <param name="config">Файл конфигурации.</param>
        public void Unload(IConfigFile config)
        {
            // Службы файла останавливаются и удаляются из менеджера служб.
            IList<ServiceConfig> configs = config.ConfigData as IList<ServiceConfig>;
            // If ConfigData is null or holds anything other than a ServiceConfig list, the cast
            // yields null and nothing is stopped or removed.
            if (configs != null)
            {
                foreach (ServiceConfig serviceConfig in configs)
                {
                    // Stopping by name comes before removal, so each service is halted while the
                    // manager still knows it.
                    serviceManager.Stop(serviceConfig.Name);
                    serviceManager.Remove(serviceConfig);
                }
            }
        }

        /// <summary>
        /// Сохранение конфигурации.
        /// </summary>
        /// <param name="config">Файл конфигурации.</param>
        public void Save(IConfigFile config)
        {
            IList<ServiceConfig> configs = config.ConfigData as IList<ServiceConfig>;
            if (configs != null)
            {
                foreach (ServiceConfig serviceConfig in configs)
                {
                    // Writes back to config.Name, the same path Load read, one service element at
                    // a time.
                    ServiceConfigParser.SaveServiceConfig(serviceConfig, config.Name);
                }
            }
        }
    }

    /// <summary>
    /// Класс парсинга xml конфигурации службы.
    /// </summary>
    internal class ServiceConfigParser
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        private ServiceConfigParser()
        {
        }

        /// <summary>
        /// Расширение резервной копии конфига.
        /// </summary>
        private const string BackupExtension = ".bak";

        /// <summary>
        /// Загрузка конфигураций: элементы configuration/services/service файла. Файл, который не
        /// читается, восстанавливается из резервной копии.
        /// </summary>
        /// <param name="config">Данные конфигов.</param>
        /// <returns>Конфиги сервисов.</returns>
        public static IList<ServiceConfig> LoadServiceConfigs(object config)
        {
            IConfigFile configFile = (IConfigFile)config;
            XmlDocument document = new XmlDocument();
            try
            {
                // Only XmlException triggers recovery; a missing file or other I/O error
                // propagates to the caller.
                document.Load(configFile.Name);
            }
            catch (XmlException)
            {
                RestoreConfigFromBackup(configFile.Name);
                // With no backup present nothing is copied, so this second Load reads the same
                // broken file and throws again.
                document.Load(configFile.Name);
            }

            List<ServiceConfig> configs = new List<ServiceConfig>();
            // Services are returned in document order; a file without these elements yields an
            // empty list.
            foreach (XmlElement serviceElement in document.SelectNodes("configuration/services/service"))
            {
                configs.Add(LoadServiceConfig(serviceElement, configFile));
            }
            return configs;
        }

        /// <summary>
        /// Восстановление конфига из резервной копии.
        /// </summary>
        /// <param name="fileName">Имя файла конфига.</param>
        private static void RestoreConfigFromBackup(object fileName)
        {
            // For "services.xml" the backup is "services.xml.bak".
            string backup = (string)fileName + BackupExtension;
            if (File.Exists(backup))
            {
                File.Copy(backup, (string)fileName, true);
            }
        }

        /// <summary>
        /// Создание резервной копии конфига.
        /// </summary>
        /// <param name="config">Конфиг.</param>
        public static void BackupServiceConfig(object config)
        {
            IConfigFile configFile = ((ServiceConfig)config).ConfigFile;
            if (configFile != null && File.Exists(configFile.Name))
            {
                // Overwriting means only the most recent pre-save state is kept; nothing is copied
                // if the config has no file or the file is gone.
                File.Copy(configFile.Name, configFile.Name + BackupExtension, true);
            }
        }

        /// <summary>
        /// Загрузка конфига сервиса из файла конфигурации.
        /// </summary>
        /// <param name="xmlServiceRoot">Xml-элемент конфига сервиса.</param>
        /// <param name="configFile">Файл конфигурации.</param>
        public static ServiceConfig LoadServiceConfig(object xmlServiceRoot, object configFile)
        {
            XmlElement root = (XmlElement)xmlServiceRoot;
            Hashtable parameters = new Hashtable();
            foreach (XmlElement parameter in root.SelectNodes("parameter"))
            {
                // GetAttribute returns an empty string for a missing attribute, and a repeated
                // name keeps the last value read.
                parameters[parameter.GetAttribute("name")] = parameter.GetAttribute("value");
            }

            List<string> dependOn = new List<string>();
            foreach (XmlElement depend in root.SelectNodes("depend-on"))
            {
                dependOn.Add(depend.GetAttribute("name"));
            }

            Hashtable extraParameters = new Hashtable();
            foreach (XmlElement extra in root.SelectNodes("extra"))
            {
                // Extras are keyed by name, so duplicates overwrite earlier ones; the whole extra
                // element is handed over as its configuration.
                extraParameters[extra.GetAttribute("name")] = new ServiceConfig.ExtraServiceConfig(
                    extra.GetAttribute("name"), extra.GetAttribute("assembly"), extra.GetAttribute("class"), extra);
            }

            ServiceConfig config = new ServiceConfig(root.GetAttribute("name"), root.GetAttribute("assembly"), root.GetAttribute("class"),
                parameters, dependOn, extraParameters, (IConfigFile)configFile);
            foreach (XmlElement item in root.SelectNodes("schedule"))
            {
                // A schedule carries at most one extra: the first nested extra element, whose
                // first child element, not the extra itself, becomes the configuration passed on.
                XmlElement extra = (XmlElement)item.SelectSingleNode("extra");
                config.Schedules.Add(new ScheduleItem { Type = item.GetAttribute("type"), Action = item.GetAttribute("action"),
                    Value = item.GetAttribute("value"), Schedule = item.GetAttribute("schedule"),
                    ExtraConfig = extra == null ? null : new ServiceConfig.ExtraServiceConfig(extra.GetAttribute("name"),
                        extra.GetAttribute("assembly"), extra.GetAttribute("class"), (XmlElement)extra.SelectSingleNode("*")) });
            }
            return config;
        }

        /// <summary>
        /// Сохранение конфига сервиса в файл конфигурации.
        /// </summary>
        /// <param name="config">Конфиг сервиса.</param>
        /// <param name="path">Путь к файлу конфигурации.</param>
        public static void SaveServiceConfig(object config, object path)
        {
            ServiceConfig serviceConfig = (ServiceConfig)config;
            XmlDocument document = new XmlDocument();
            document.Load((string)path);
            // Looks up the element by OldName so a service renamed in memory is still matched to
            // its entry in the file.
            XmlElement root = (XmlElement)document.SelectSingleNode("configuration/services/service[@name='" + serviceConfig.OldName + "']");
            if (root == null)
            {
                // When no element matches, the method returns before taking a backup or writing
                // anything.
                return;
            }

            // The backup is taken before any change, so the ".bak" file holds the content
            // LoadServiceConfigs falls back to if this save leaves broken XML.
            BackupServiceConfig(serviceConfig);
            root.SetAttribute("name", serviceConfig.Name);
            root.SetAttribute("assembly", serviceConfig.AssemblyName);
            root.SetAttribute("class", serviceConfig.ClassName);
            // Existing parameter elements are dropped so the in-memory dictionary replaces them
            // wholesale; depend-on, extra and schedule children stay untouched.
            foreach (XmlElement parameter in root.SelectNodes("parameter"))
            {
                root.RemoveChild(parameter);
            }
            foreach (DictionaryEntry entry in serviceConfig.Parameters)
            {
                XmlElement parameter = document.CreateElement("parameter");
                parameter.SetAttribute("name", (string)entry.Key);
                // Parameter keys and values are cast to string, so the dictionary must contain
                // only strings.
                parameter.SetAttribute("value", (string)entry.Value);
                root.AppendChild(parameter);
            }
            // Writes the whole document back, preserving every other service element as loaded.
            document.Save((string)path);
        }
    }
}
