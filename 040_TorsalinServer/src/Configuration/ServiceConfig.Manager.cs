using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torsalin.Server.Configuration
{
    /// <summary>
    /// What ServiceManager reads of a service config, taken from its class, parameters,
    /// dependencies and extra configs.
    /// </summary>
    public partial class ServiceConfig
    {
        /// <summary>
        /// Name of a service's own config file in its folder under the services folder.
        /// </summary>
        public const string CONFIG_FILE_STATIC_NAME = "service.config";

        /// <summary>
        /// Parameters the service manager reads itself; the others are set on the service.
        /// </summary>
        private static readonly string[] managerParameters = { "Enable", "StartDependedSync" };

        /// <summary>
        /// Loads the first service of the config file at path.
        /// </summary>
        public ServiceConfig(string path)
            : this(ServiceConfigParser.LoadServiceConfigs(new ConfigFile(path))[0])
        {
            this.FILE_LOCATION_PATH = path;
        }

        /// <summary>
        /// Path of the file the config was loaded from by path.
        /// </summary>
        public string FILE_LOCATION_PATH { get; private set; }

        /// <summary>
        /// Type name of the service: class and assembly.
        /// </summary>
        public string Type
        {
            get { return String.IsNullOrEmpty(assemblyName) ? className : className + ", " + assemblyName; }
        }

        /// <summary>
        /// Whether the service runs (parameter Enable, true when absent).
        /// </summary>
        public bool Enable
        {
            get { return !String.Equals(parameters["Enable"] as string, "false", StringComparison.OrdinalIgnoreCase); }
            set { parameters["Enable"] = value ? "true" : "false"; }
        }

        /// <summary>
        /// Whether the services it depends on are started first (parameter StartDependedSync).
        /// </summary>
        public bool StartDependedSync
        {
            get { return String.Equals(parameters["StartDependedSync"] as string, "true", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Names of the services it depends on, separated by ';'.
        /// </summary>
        public string Depend
        {
            get { return String.Join(";", dependOn); }
        }

        /// <summary>
        /// The parameters set on the service by name.
        /// </summary>
        public IList<property> Properties
        {
            get
            {
                return parameters.Keys.Cast<string>().Where(k => !managerParameters.Contains(k))
                    .Select(k => new property { NAME = k, VALUE = (string)parameters[k] }).ToList();
            }
        }

        /// <summary>
        /// Name of a parameter whose value is kept here instead of being set on the service.
        /// </summary>
        public string Sava { get; set; }

        private IList<IScheduleItem> schedules = new List<IScheduleItem>();

        /// <summary>
        /// Scheduled items of the service (elements schedule).
        /// </summary>
        public IList<IScheduleItem> Schedules
        {
            get { return schedules; }
            set { schedules = value; }
        }

        /// <summary>
        /// The first extra config of the service, or null.
        /// </summary>
        public ExtraServiceConfig Extra
        {
            get { return extraParameters.Values.Cast<ExtraServiceConfig>().FirstOrDefault(); }
        }

        /// <summary>
        /// Writes the config back to its file.
        /// </summary>
        public void Save()
        {
            ServiceConfigParser.SaveServiceConfig(this, configFile.Name);
        }

        public override string ToString()
        {
            return String.Format("{0} ({1})", name, Type);
        }

        public partial class ExtraServiceConfig
        {
            /// <summary>
            /// A config file of its own that replaces the service's config (attribute config-path).
            /// </summary>
            public string ConfigPath
            {
                get { return data == null ? null : data.GetAttribute("config-path"); }
            }

            /// <summary>
            /// Configurator when a configurator class is named, else Invalid.
            /// </summary>
            public ExtraConfigType GetConfigType()
            {
                return String.IsNullOrEmpty(parserClassName) ? ExtraConfigType.Invalid : ExtraConfigType.Configurator;
            }
        }
    }

    /// <summary>
    /// A scheduled item of a service config: its type, action, value (a type name), schedule
    /// string and extra config.
    /// </summary>
    public interface IScheduleItem
    {
        string Type { get; }
        string Action { get; }
        string Value { get; }
        string Schedule { get; }
        ServiceConfig.ExtraServiceConfig ExtraConfig { get; }
    }

    internal class ScheduleItem : IScheduleItem
    {
        public string Type { get; set; }
        public string Action { get; set; }
        public string Value { get; set; }
        public string Schedule { get; set; }
        public ServiceConfig.ExtraServiceConfig ExtraConfig { get; set; }
    }

    /// <summary>
    /// Kind of a service's extra config.
    /// </summary>
    public enum ExtraConfigType
    {
        Invalid,
        Configurator
    }

    /// <summary>
    /// A service parameter as set on the service: member name and value.
    /// </summary>
    public class property
    {
        public string NAME;
        public string VALUE;
    }

    // Синхронизирует дополнительные параметры конфигурации сервиса с объектом сервиса
    public interface IExtraServiceConfigurator
    {
        // Конфигурирует объект
        void ConfigureExtraConfig(object target, System.Xml.XmlElement data);
        // Пересохраняет параметры
        void SaveExtraConfig(object target, System.Xml.XmlElement data);
    }
}
