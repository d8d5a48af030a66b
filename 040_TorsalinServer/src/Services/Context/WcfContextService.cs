namespace Torsalin.Server.Services.Context
{
    using System;

    using Torsalin.Common;
    using Torsalin.Common.Logging;
    using Torsalin.Common.Querying;
    using Torsalin.Common.WCF;
    using Torsalin.ReferenceCollector;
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
            // The WCF host service named ServiceHostName publishes the service; the processing
            // center is resolved by the configured name and answers its calls.
            log = Logger.GetLogger(GetType().Name);
            hostManager = (ServiceHostManager)RC.Get<IServiceHostManager>(serviceHostName);
            processingCenter = RC.Get<IProcessingCenter>(processingCenterName);
            wcfContextDataService = new WcfContextDataService(processingCenter);
        }

        /// <summary>
        /// Запуск сервиса
        /// </summary>
        protected override void StartService()
        {
            hostManager.PublishEndpoint(typeof(IWcfContextDataService), wcfContextDataService, bindingName, behaviorName, addressName);
        }

        /// <summary>
        /// Остановка сервиса
        /// </summary>
        protected override void StopService()
        {
            hostManager.CloseEndpoint(addressName);
        }

        /// <summary>
        /// Освобождение ресурсов сервиса
        /// </summary>
        protected override void UnInitializeService()
        {
            hostManager = null;
            wcfContextDataService = null;
        }
    }
}
