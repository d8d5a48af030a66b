using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torsalin.Server.Configuration
{
    /// <summary>
    /// Класс конфигурации сервера.
    /// </summary>
    public class ServerConfig : IServerConfig
    {
        /// <summary>
        /// Имя сервера.
        /// </summary>
        private string name;

        /// <summary>
        /// Параметры.
        /// </summary>
        private IDictionary parameters;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ServerConfig()
        {
        }
        
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="name">Имя сервера.</param>
        /// <param name="parameters">Параметры.</param>
        public ServerConfig(string name, IDictionary parameters)
        {
            this.name = name;
            // Keeps the caller's dictionary itself, so later changes the caller makes to it show
            // through Parameters and the indexer.
            this.parameters = parameters;
        }

        /// <summary>
        /// Имя сервера.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Параметры.
        /// </summary>
        public IDictionary Parameters
        {
            // Hands out the stored dictionary, so callers can add or remove entries and change
            // what the indexer returns.
            get { return parameters; }
        }

        /// <summary>
        /// Конфигурации сервисов; заполняет менеджер конфигурации.
        /// </summary>
        public IList<ServiceConfig> Services { get; set; }

        /// <summary>
        /// Управление энергоресурсами (параметр PowerManagement).
        /// </summary>
        public PowerManagementConfig PowerManagement
        {
            get { return new PowerManagementConfig { IsEnabled = String.Equals(this["PowerManagement"], "true", StringComparison.OrdinalIgnoreCase) }; }
        }

        /// <summary>
        /// Порт удаленного доступа (параметр RemoteAccessPort); null, если не задан.
        /// </summary>
        public int? RemoteAccessPort
        {
            get
            {
                int port;
                return int.TryParse(this["RemoteAccessPort"], out port) ? port : (int?)null;
            }
        }

        /// <summary>
        /// Настройки управления энергоресурсами.
        /// </summary>
        public class PowerManagementConfig
        {
            public bool IsEnabled { get; set; }
        }

        /// <summary>
        /// Получение свойства по ключу.
        /// </summary>
        /// <param name="key">Ключ.</param>
        /// <returns>Свойство.</returns>
        public string this[string key]
        {
            get
            {
                // Missing keys give null rather than throwing. A value that is not a string makes
                // the cast throw InvalidCastException. After the parameterless constructor the
                // dictionary is null, so any lookup throws NullReferenceException.
                return parameters.Contains(key) ? (string)parameters[key] : null;
            }
        }
    }
}
