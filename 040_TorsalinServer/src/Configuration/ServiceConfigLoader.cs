using System.Collections.Generic;
using Torsalin.Server.ObjectManagement;
using System.Xml;
using Torsalin.Server.Plugins;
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
            // Stored as given, with no null check; a null manager is not rejected here.
            this.serviceManager = serviceManager;
        }

        /// <summary>
        /// Проверка возможности загрузки конфигурации.
        /// </summary>
        /// <param name="config">Файл конфигурации.</param>
        /// <returns>Признак возможности загрузки.</returns>
        public bool CanLoad(IConfigFile config)
        {
            // Accepts every configuration file whatever its content, so this loader claims any
            // file it is asked about.
            return true;
        }

        /// <summary>
        /// Загрузка конфигурации.
        /// </summary>
        /// <param name="config">Файл конфигурации.</param>
        public void Load(IConfigFile config)
        {
        }

        /// <summary>
        /// Выгрузка конфигурации.
        /// </summary>
        /// <param name="config">Файл конфигурации.</param>
        public void Unload(IConfigFile config)
        {
        }

        /// <summary>
        /// Сохранение конфигурации.
        /// </summary>
        /// <param name="config">Файл конфигурации.</param>
        public void Save(IConfigFile config)
        {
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
        /// Загрузка конфигураций.
        /// </summary>
        /// <param name="config">Данные конфигов.</param>
        /// <returns>Конфиги сервисов.</returns>
        public static IList<ServiceConfig> LoadServiceConfigs(object config)
        {
            // Callers get null rather than an empty list and must check for it before iterating.
            return null;
        }

        /// <summary>
        /// Восстановление конфига из резервной копии.
        /// </summary>
        /// <param name="fileName">Имя файла конфига.</param>
        private static void RestoreConfigFromBackup(object fileName)
        {
        }

        /// <summary>
        /// Создание резервной копии конфига.
        /// </summary>
        /// <param name="config">Конфиг.</param>
        public static void BackupServiceConfig(object config)
        {
        }

        /// <summary>
        /// Загрузка конфига сервиса из файла конфигурации.
        /// </summary>
        /// <param name="xmlServiceRoot">Xml-элемент конфига сервиса.</param>
        /// <param name="configFile">Файл конфигурации.</param>
        public static ServiceConfig LoadServiceConfig(object xmlServiceRoot, object configFile)
        {
            // Callers get null here and must check for it before using the result.
            return null;
        }

        /// <summary>
        /// Сохранение конфига сервиса в файл конфигурации.
        /// </summary>
        /// <param name="config">Конфиг сервиса.</param>
        /// <param name="path">Путь к файлу конфигурации.</param>
        public static void SaveServiceConfig(object config, object path)
        {
        }
    }
}
