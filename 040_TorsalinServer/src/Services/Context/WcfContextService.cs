namespace Torsalin.Server.Services.Context
{
    using System;

    using Torsalin.Common;
    using Torsalin.Common.Logging;
    using Torsalin.Common.Querying;
    using Torsalin.Common.ServiceContracts;
    using Torsalin.Common.WCF;
    using Torsalin.Server.Services.Processing;

    /// <summary>
    /// Класс сервиса управления контекстом данных
    /// </summary>
    public class WcfContextService : ServiceBasis
    {
        private string serviceHostName;
        private string bindingName;
        private string behaviorName;
        private string addressName;
        private string processingCenterName;
        private Logger log;
        private ServiceHostManager hostManager;
        private WcfContextDataService wcfContextDataService;
        private IProcessingCenter processingCenter;
        /// <summary>
        /// Тип контекста, загружаемого в данный момент
        /// </summary>
        public static Type nowLoadingContextType;

        /// <summary>
        /// Конструктор
        /// </summary>
        public WcfContextService()
        {
        }

        /// <summary>
        /// Имя хоста сервиса
        /// </summary>
        public string ServiceHostName
        {
            get { return serviceHostName; }
            set { serviceHostName = value; }
        }

        /// <summary>
        /// Имя привязки
        /// </summary>
        public string BindingName
        {
            get { return bindingName; }
            set { bindingName = value; }
        }

        /// <summary>
        /// Имя поведения
        /// </summary>
        public string BehaviorName
        {
            get { return behaviorName; }
            set { behaviorName = value; }
        }

        /// <summary>
        /// Имя адреса
        /// </summary>
        public string AddressName
        {
            get { return addressName; }
            set { addressName = value; }
        }

        /// <summary>
        /// Имя центра обработки
        /// </summary>
        public string ProcessingCenterName
        {
            get { return processingCenterName; }
            set { processingCenterName = value; }
        }

        /// <summary>
        /// Инициализация сервиса
        /// </summary>
        protected override void InitializeService()
        {
            // Configuration is read before the binding is looked up, since GetBinding relies on
            // the configuration that was read.
            log = Logger.GetLogger(GetType().Name);
            hostManager = new ServiceHostManager(this);
            hostManager.ReadConfiguration();
            wcfContextDataService = new WcfContextDataService();

            // The processing center is resolved by the configured name, and the Start, Stop and
            // UnInitialize calls rely on it.
            processingCenter = ServiceActivator.GetService<IProcessingCenter>(processingCenterName);
            var wc = hostManager.GetBinding(bindingName);
            hostManager.Add<IContextDataService>(wc, wcfContextDataService);
        }

        /// <summary>
        /// Запуск сервиса
        /// </summary>
        protected override void StartService()
        {
            // Host start runs as queued work, so this method returns before the hosts are open.
            processingCenter.EnqueueWork(hostManager.StartHosts);
        }

        /// <summary>
        /// Остановка сервиса
        /// </summary>
        protected override void StopService()
        {
            // Stopping is queued as well, so the hosts may still be running after this call
            // returns.
            processingCenter.EnqueueWork(hostManager.StopHosts);
        }

        /// <summary>
        /// Освобождение ресурсов сервиса
        /// </summary>
        protected override void UnInitializeService()
        {
            // Clearing is queued after any start or stop already queued, if the center processes
            // work in order.
            processingCenter.EnqueueWork(state => hostManager.Clear());
        }
    }
}
