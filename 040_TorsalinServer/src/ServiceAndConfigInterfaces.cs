using System;
using System.Collections;
using System.Collections.Generic;

namespace Torsalin.Server
{
    #region Interface IService

    // Интерфейс определяет класс сервиса
    public interface IService
    {
        /// <summary>
        /// Lifecycle order: Initialize, Start, ServerStartedCallback,
        /// ServerAllAsincServicesStartedCallback; then PrepareStopCallback, Stop, UnInitialize.
        /// </summary>
        void Initialize();                      // Функция инициализации сервиса
        void Start();                           // Функция старта сервиса
        void ServerStartedCallback();           // Вызовется после запуска сервера
        void ServerAllAsincServicesStartedCallback();   // Вызовется после запуска всех сервисов (чтобы код, использующий асинхронный запуск смог выполниться)
        void PrepareStopCallback();             // Вызовется перед остановкой сервера. Всем сервисам будет передана команда "PrepareStop" перед командой "Stop". Для того, чтобы сервисы успели завершить свою работу, прежде чем будут остановлены сервисы, от которых они зависят.
        void Stop();                            // Функция остановки сервиса
        void UnInitialize();                    // Выгружает сервис из памяти

        // Имя сервиса
        string Name { get; set; }
        // Описание сервиса
        string Description { get; }

        // Состояние сервиса
        ServiceState State { get; }

        // Отвечает за конфигурирование сервиса
        Torsalin.Server.Configuration.IServiceManager ServiceManager { get; set; }

        // Конфигурация сервиса
        Torsalin.Server.Configuration.ServiceConfig ServiceConfig { get; set; }

        // Сервер, в котором работает сервис
        IServer Server { get; set; }

        // Сохраняет состояние сервиса перед остановкой сервера
        string SaveState();

        // Восстанавливает состояние сервиса после запуска
        void RestoreState();
    }
    #endregion
}

namespace Torsalin.Server.Configuration
{
    #region Interface IServiceManager

    // Интерфейс определяет класс отвечающий за запуск, остановку сервисов    
    public interface IServiceManager
    {
        // Добавляет сервис
        void Add(ServiceConfig config);

        // Удаляет сервис
        void Remove(ServiceConfig config);

        // Стартует все сервисы
        void Start();

        // Подготавливает сервисы к остановке
        void PrepareStop();

        // Останавливает все сервисы
        void Stop();

        /// <summary>
        /// When weakUpDependedService is true, services that depend on this one are started as
        /// well.
        /// </summary>
        void Start(string serviceName, Boolean weakUpDependedService);

        // Стартует сервис
        void Start(ServiceConfig config);

        /// <summary>
        /// mainThread tells whether the check runs on the main thread.
        /// </summary>
        void CheckServicesState(Boolean mainThread);

        /// <summary>
        /// Notifies services that server start-up has finished.
        /// </summary>
        void ServerStarted();

        // Останавливает сервис
        void Stop(string serviceName);

        //Останавливает сервис
        void Stop(ServiceConfig config);

        /// <summary>
        /// Writes the named service's current settings back to its configuration.
        /// </summary>
        void SaveServiceConfig(string serviceName);

        /// <summary>
        /// Applies the configuration values to the target object's members.
        /// </summary>
        void Configure(ServiceConfig config, object target);

        /// <summary>
        /// Applies the service's configuration to it; called by the service while it initializes.
        /// </summary>
        void InitializeService(IService service);

        /// <summary>
        /// An asynchronous service signals the start of its start-up here and must later call
        /// EndStartAsynchronousService with the same name.
        /// </summary>
        void BeginStartAsynchronousService(string serviceName);

        /// <summary>
        /// processed reports whether the asynchronous start-up succeeded.
        /// </summary>
        void EndStartAsynchronousService(string serviceName, Boolean processed);

        void CriticalServiceError(Torsalin.Server.Exceptions.CriticalServerException exception);

        // Добавляет сервисы конфигурации сервера и запускает их по порядку
        void LoadServices(IList<ServiceConfig> services);

        // Запускает таймер перезапуска сервисов
        void StartTimeRestart(DateTime from);

        // Запускает таймер оптимизации БД
        void StartTimeOptimize(DateTime from);

        // Список сервисов
        Hashtable Services { get; }

        /// <summary>
        /// Services whose start has been deferred.
        /// </summary>
        ArrayList SuspendedServices { get; }
    }
    #endregion

    #region Interface IExtraConfigurator
    // Синхронизирует параметры конфигурации с переменными target
    public interface IExtraConfigurator
    {
        // Конфигурирует класс
        void ConfigureExtraConfig(object target, System.Xml.XmlElement data);
        // Пересохраняет параметры если object сконфигурирован
        void SaveExtraConfig(object target, System.Xml.XmlElement data);
    }
    #endregion

    #region Interface IConfigManager

    // Интерфейс определяет класс отвечающий за загрузку, сохранение и выгрузку конфигурации
    public interface IConfigManager
    {
        // Загружает конфигурацию
        void Load();

        // Сохраняет конфигурацию
        void Save();

        // Выгружает конфигурацию
        void Unload();

        // Регистрирует загрузчик конфигурации
        void RegisterLoader(IConfigLoader configLoader);

        // Удаляет регистрацию загрузчика конфигурации
        void UnregisterLoader(IConfigLoader configLoader);

        // Инициализирует конфигурацию сервера: загружает конфигурации сервисов
        void InitServerConfig(ServerConfig config);
    }

    #endregion

    #region Interface IConfigLoader

    // Интерфейс определяет класс загручщика конфигурации
    public interface IConfigLoader
    {
        /// <summary>
        /// A loader is asked with CanLoad before Load is called for a file.
        /// </summary>
        bool CanLoad(IConfigFile config);

        void Load(IConfigFile config);
        void Unload(IConfigFile config);
        void Save(IConfigFile config);
    }

    #endregion

    #region Interface IConfigFile

    // State конфигурации
    public enum ConfigFileState
    {
        Loaded,         // конфиг-файл успешно загружен.
        Unloaded,       // конфиг-файл успешно выгружен.
        /// <summary>
        /// The file stays in this state until a registered loader takes it.
        /// </summary>
        WaitingLoader,  // Загрузка текущего файла определена, но IConfigLoader еще не обработал запрос.
        Failed          // конфиг-файл загружен с ошибкой.
    }

    // Интерфейс определяет объект конфигурации
    public interface IConfigFile
    {
        // Имя
        string Name { get; set; }
        // Данные конфигурации
        Object ConfigData { get; set; }
        // Загручщик конфигурации
        IConfigLoader ConfigLoader { get; set; }
        // State конфигурации
        ConfigFileState State { get; set; }
    }

    #endregion

    #region Interface IServerConfig
    // Интерфейс класса обертки для конфигурации сервера
    public interface IServerConfig
    {
        // Имя
        string Name { get; }
        // Параметры конфигурации
        System.Collections.IDictionary Parameters { get; }

        // Получает конфигурационные параметры записи в соотетствии с ключом
        string this[string key] { get; }
    }
    #endregion
}
