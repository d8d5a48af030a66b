namespace Torsalin.Server
{
    using System;
    using System.Collections.Generic;
    using Torsalin.Common.Logging;
    using Torsalin.Common.Management;
    using Torsalin.Server.Configuration;
    
    /// <summary>
    /// Базовая реализация сервиса.
    /// Объект данного класса создается при загрузке сервиса.
    /// Основной цикл работы сервис (основная задача) может выполняться как в одном потоке с остальными сервисами,
    /// так и в отдельном потоке [AsynchronousServiceBasis]
    /// </summary>
    [Manageable]
    public abstract class ServiceBasis : MarshalByRefObject, global::Torsalin.Server.IService, IServiceSociable, IRegistrationListener
    {
        private string name;
        private string description;
        private ServiceState state = ServiceState.Stopped;
        protected IManagementServer managementServer;
        protected internal IServiceManager serviceManager;
        protected ServiceConfig serviceConfig;
        private Logger log;

        #region Объявление методов, реализующих жизненный цыкл сервиса.

        // Инициализацпия сервиса приложения
        protected abstract void InitializeService();

        // Выполнить нужные действия по завершению инициализации сервера
        protected abstract void StartService();

        // Остановить сервис
        protected abstract void StopService();

        // Деинициализация сервиса
        protected abstract void UnInitializeService();
        #endregion
        protected ServiceBasis()
        {
        }

        /// <summary>
        /// WCF-хосты сервиса: открываются при запуске сервиса и закрываются при его остановке.
        /// </summary>
        protected List<System.ServiceModel.ServiceHost> ServiceHosts
        {
            get { return this.serviceHosts; }
        }

        private readonly List<System.ServiceModel.ServiceHost> serviceHosts = new List<System.ServiceModel.ServiceHost>();

        public IServiceManager ServiceManager
        {
            get { return this.serviceManager; }
            set { this.serviceManager = value; }
        }

        /// <summary>
        /// Вызывается для инициализации сервиса.
        /// </summary>
        public void Initialize()
        {
            // Any failure leaves the state at UnInitialized and is rethrown to the caller.
            try
            {
                // Установить состояние сервиса
                this.State = ServiceState.UnInitialized;

                // Инициализация сервиса предполагает получение его конфигурации из
                // интерфейса IServiceManager и ее обработку в методе InitializeService
                this.ServiceManager.InitializeService(this);
                // This runs after ServiceManager.InitializeService(this), so the configuration is
                // already supplied when the derived class processes it. ServiceManager must be set
                // before Initialize, or the previous line throws and the state becomes
                // UnInitialized.
                this.InitializeService();

                // После выполнения этой операции сервис будет ожидать перевода его в режим работы
                this.State = ServiceState.Initialized;
            }
            catch (Exception)
            {
                this.State = ServiceState.UnInitialized;
                throw;
            }
        }

        /// <summary>
        ///  Вызывается для перевода в рабочий режим
        /// </summary>
        public virtual void Start()
        {
            // Started is set only after StartService returns without an exception. On failure the
            // state stays Stopped and the exception is rethrown.
            try
            {
                // Установить состояние сервиса
                this.State = ServiceState.Starting;

                // Инициализация работы сервиса может не требоваться
                this.StartService();

                // WCF-хосты сервиса открываются после его запуска
                foreach (System.ServiceModel.ServiceHost host in this.ServiceHosts)
                    if (host.State == System.ServiceModel.CommunicationState.Created)
                        host.Open();
            }
            catch (Exception)
            {
                this.State = ServiceState.Stopped;
                throw;
            }

            this.State = ServiceState.Started;
        }

        /// <summary>
        /// The callbacks only forward to virtual hooks whose default bodies are empty. Derived
        /// classes override only the stages they need.
        /// </summary>
        public void ServerStartedCallback()
        {
            // Инициализация работы сервиса может не требоваться. Поэтому по умолчанию заглушка здесь.
            this.ServerStarted();
        }

        public void ServerAllAsincServicesStartedCallback()
        {
            this.ServerAllAsincServicesStarted();
        }

        public void PrepareStopCallback()
        {
            this.PrepareStop();
        }

        /// <summary>
        /// Вызывается для прекращения работы сервиса
        /// </summary>
        public virtual void Stop()
        {
            // StopService runs only from Started. From any other state, such as Initialized or
            // a failed start, the service goes directly to Stopped without calling it.
            if (this.State.Equals(ServiceState.Started))
            {
                try
                {
                    // Установить состояние сервиса
                    this.State = ServiceState.Stopped;
                    foreach (System.ServiceModel.ServiceHost host in this.ServiceHosts)
                        if (host.State == System.ServiceModel.CommunicationState.Opened)
                            host.Close();
                    this.StopService();
                }
                catch (Exception)
                {
                    this.State = ServiceState.Started;
                    throw;
                }
            }

            // This is reached only when StopService did not throw. A failed stop stays at
            // Started.
            this.State = ServiceState.Stopped;
        }

        /// <summary>
        /// Выгружает сервис из памяти
        /// </summary>
        public void UnInitialize()
        {
            // UnInitialized is set before UnInitializeService runs. ServiceManager is cleared only
            // afterwards, so the derived class can still use it during deinitialization. If
            // UnInitializeService throws, the reference is kept.
            this.State = ServiceState.UnInitialized;
            this.UnInitializeService();
            this.ServiceManager = null;
        }

        public ServiceConfig ServiceConfig
        {
            get { return this.serviceConfig; }
            set { this.serviceConfig = value; }
        }

        /// <summary>
        /// Сервер, в котором работает сервис.
        /// </summary>
        public IServer Server { get; set; }

        /// <summary>
        /// Сообщает, что этап жизненного цикла сервиса завершён; ошибка этапа передаётся
        /// вызвавшему его менеджеру сервисов.
        /// </summary>
        protected void RaiseInitiateCompleted(Exception error = null)
        {
            if (error != null) throw error;
        }

        protected void RaiseStartServiceCompleted(Exception error = null)
        {
            if (error != null) throw error;
        }

        protected void RaiseStopServiceCompleted(Exception error = null)
        {
            if (error != null) throw error;
        }

        protected void RaiseUnInitiateCompleted(Exception error = null)
        {
            if (error != null) throw error;
        }

        /// <summary>
        /// Marks a service that is not to run (disabled or stopped on error) as stopped.
        /// </summary>
        [Manageable(false)]
        public void Failed()
        {
            this.State = ServiceState.Stopped;
        }

        /// <summary>
        /// The state a service keeps across a server restart; the base keeps none.
        /// </summary>
        public virtual string SaveState()
        {
            return string.Empty;
        }

        /// <summary>
        /// Restores the state saved by SaveState; the base has none to restore.
        /// </summary>
        public virtual void RestoreState()
        {
        }

        /// <summary>
        /// Stores passed object reference and name in fields for subsequent use.
        /// Method is called in IManagementServer.addNode just after node is successwully added to the tree.
        /// </summary>
        /// <param name="managementServer">reference to an implementation of the remote server interface that
        /// handles discovery and RMI invocation</param>
        /// <param name="name">name of an object, to be used within the management structure</param>
        [Manageable(false)]
        public void OnRegister(IManagementServer managementServer, string name)
        {
            this.managementServer = managementServer;
            // The name comes from the management tree, which replaces any name set earlier.
            this.Name = name;
        }

        /// <summary>
        /// Releases reference to the remote server, so that it can be garbage-collected.
        /// Method is called in IManagementServer.removeNode just before node is removed from the tree.
        /// </summary>
        [Manageable(false)]
        public void OnUnregister()
        {
            // Name is kept after unregistering; only the server reference is dropped.
            this.managementServer = null;
        }

        /// <summary>
        /// Возвращает или задает значение, идентифицирующее сервис.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Возвращает или задает значение, описывающее назначение сервиса.
        /// </summary>
        public string Description
        {
            get { return this.description; }
            protected set { this.description = value; }
        }

        /// <summary>
        /// Возвращает или задает значение, определяющее состояние сервиса.
        /// </summary>
        public ServiceState State
        {
            get { return this.state; }
            // Only derived classes can change the state. The lifecycle methods above set every
            // transition.
            protected set { this.state = value; }
        }

        /// <summary>
        /// Возвращает или задает уровень журналирования сервиса (элемент LogLevel его конфигурации).
        /// </summary>
        public LoggingLevel LogLevel { get; set; }

        /// <summary>
        /// The service's own configuration section, set by its extra config of class
        /// ConfigurationContext; null when the service has none.
        /// </summary>
        protected internal Torsalin.Server.Configuration.ConfigurationContext ConfigurationContext { get; set; }

        /// <summary>
        /// Status of the work the service runs in the background.
        /// </summary>
        public ServiceStatus Status { get; protected set; }

        protected void SetStatus(ServiceStatus status)
        {
            this.Status = status;
        }

        // Выполнить нужные действия по завершению инициализации сервера
        protected virtual void ServerStarted()
        {
        }

        protected virtual void ServerAllAsincServicesStarted()
        {
        }

        protected virtual void PrepareStop()
        {
        }

        /// <summary>
        /// The base returns a single element, the current state. Overrides can add more entries.
        /// </summary>
        public virtual List<object> GetState()
        {
            return new List<object> { this.State };
        }
    }
}
