using System;
using System.ServiceModel;
using System.Data.Objects;
using Torsalin.Common.DataBase;
using Torsalin.Common.Logging;
using Torsalin.Common.Types;
using Torsalin.Common.WCF;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Context;
using Torsalin.Server.Services.Processing;
using Priravo.Server.Linking.Interfaces;
using Data.Galretia.Model.Old;
using Data.Linking.Model.Old;
using Priravo.Server.Linking.Services;
using Priravo.Server.Linking.ParsersAndMaterializers;
using Torsalin.Server;
using System.ServiceModel.Syndication;

namespace Priravo.Server.Linking
{
    public class LinkingServicePublisher : ServiceBasis, IDisposable
    {
        #region Поля-члены и Свойства управления

        /// <summary>
        /// Объект для логирования.
        /// </summary>
        private Logger _log;

        /// <summary>
        /// Менеджер управления сервисами WCF Connect.
        /// </summary>
        private ServiceHostManager _hostManager = null;

        /// <summary>
        /// Сервис магистрали для взаимодействия с клиентом.
        /// </summary>
        private LinkingService wcfLinking = null;

        /// <summary>
        /// It is created in StartService and disposed only in Dispose, not in StopService.
        /// </summary>
        private UIDataMessageWorker uiDMworker = null;
   
        
        /// <summary>
        /// Имя регистратора производственного контекста сервера магистрали.
        /// </summary>
        public string ServiceHostName { get; set; }

        /// <summary>
        /// Имя регистратора привязки сервера магистрали.
        /// </summary>
        public String BindingName { get; set; }

        /// <summary>
        /// Имя регистратора поведения сервера магистрали.
        /// </summary>
        public String BehaviorName { get; set; }

        /// <summary>
        /// Имя конечной точки сервера магистрали.
        /// </summary>
        public String AddressName { get; set; }
        
        /// <summary>
        /// Имя контекста работы с базой данных ЯСЕНЬ.
        /// </summary>
        public String YasenContextName { get; set; }
        
        /// <summary>
        /// Имя службы обработки информации.
        /// </summary>
        public String YasenProcessingCenterName { get; set; }

        /// <summary>
        /// Имя контекста работы с базой данных сервера магистрали.
        /// </summary>
        public String LinkingContextName { get; set; }

        /// <summary>
        /// Использовать временный вызов данных с ЯСНЬ по схеме 3.3.7(да/нет)
        /// </summary>
        public string OldTempDataMethod { get; set; }


        #endregion





        #region Конструкторы
        public LinkingServicePublisher()
        {
            // The value is parsed with bool.Parse at start, so anything other than "true" or
            // "false" (any case) makes StartService throw FormatException.
            OldTempDataMethod = "true";
        }
        #endregion

        #region Реализация ServiceBasis

        /// <summary>
        /// Инициализировать сервис.
        /// </summary>
        protected override void InitializeService()
        {
            _log = new Logger(this.GetType().Name);
        }

        private LinkingEntities CreateContext()
        {
            return RC.Get<IContextDataService>(LinkingContextName).EfContextFactory.GetContext<LinkingEntities>();
        }

        private YasenOldEntities CreateDataContext()
        {
            return RC.Get<IContextDataService>(YasenContextName).EfContextFactory.GetContext<YasenOldEntities>();
        }


        /// <summary>
        /// Операция выполняемая при явном запуске сервиса.
        /// </summary>
        protected override void StartService()
        {
            try
            {
                if (!RC.IsRegistered<IProcessingCenter>(YasenProcessingCenterName))
                    throw new ArgumentNullException(string.Format("Сервис обработки данных '{0}' не найден.",YasenProcessingCenterName));

                // This fails fast if the processing center named by YasenProcessingCenterName is
                // not registered, before any helper is registered.
                uiDMworker = new UIDataMessageWorker(RC.Get<IProcessingCenter>(YasenProcessingCenterName));
                RC.Register<Yasen.Server.Linking.Interfaces.IUIDataMessageWorker>(uiDMworker);
                #region Регистрация сервисов
                /// Сервис работ с маршрутной информацией абонентов, хранимой в контексте магистрали
                RC.Register<IRoutingInfoProvider>(new RoutingInfoProvider(this.LinkingContextName));

                /// Сервис работ с информацией о подключении, хранимой в контексте магистрали
                RC.Register<IAbonentChannelManager>(new AbonentChannelManager(this.LinkingContextName));

                /// Хранитель типов объектов данных ЯСЕНЬ
                RC.Register<IRawMessageKnownTypeHelper>(new YasenServicesKnownTypes());

                /// Сервис материализации данных ЯСЕНЬ
                RC.Register<DumperMaterializer>(new YasenMaterializer(YasenContextName));

                /// Сервис исходящего уведомления и синхронизации данных ЯСЕНЬ
                wcfLinking = new LinkingService(this.LinkingContextName, this.YasenContextName);

                /// Разборщик входящих данных ЯСЕНЬ
                RC.Register<IDataParserAndNotifier>(new YasenDataParser(this.LinkingContextName, YasenContextName, bool.Parse(OldTempDataMethod)));

                /// Переправщик сообщений сервера магистрали
                RC.Register<ILinkingService>(wcfLinking);

                #endregion

                // The manager registered under ServiceHostName is fetched; an exception is thrown
                // when none is registered.
                if (RC.IsRegistered<IServiceHostManager>(this.ServiceHostName))
                {
                    _hostManager = (ServiceHostManager)RC.Get<IServiceHostManager>(this.ServiceHostName);
                }
                else
                {
                    throw new ArgumentNullException(string.Format("Менеджер подключений '{0}' не найден.", ServiceHostName));
                }
                // The endpoint is published last, so clients can only reach the service after
                // every helper is in place.
                _hostManager.PublishEndpoint(typeof(ILinkingService), wcfLinking,
                    this.BindingName, this.BehaviorName, this.AddressName);

            }
            catch (Exception e)
            {
                _log.Error(e.Message, 0, true);
                // The error is logged and rethrown, so the host sees the failure. Helpers
                // registered before the failure stay registered until StopService.
                throw;
            }
        }


        private void callback(IAsyncResult result)
        {
        }


        /// <summary>
        /// Операция выполняемая при явном остановке сервиса.
        /// </summary>
        protected override void StopService()
        {
            // Each helper is unregistered so a later StartService can register fresh instances
            // against the same RC.
            RC.Unregister<IRoutingInfoProvider>();
            RC.Unregister<IAbonentChannelManager>();
            RC.Unregister<IRawMessageKnownTypeHelper>();
            RC.Unregister<ILinkingService>();
            RC.Unregister<IDataParserAndNotifier>();
            RC.Unregister<DumperMaterializer>();

            RC.Unregister<Yasen.Server.Linking.Interfaces.IUIDataMessageWorker>();
            if (_hostManager != null)
            {
                // Closing the endpoint before disposing the service stops new calls from reaching
                // a disposed instance.
                _hostManager.CloseEndpoint(AddressName);
                _hostManager = null;
            }
            if (wcfLinking != null)
            {
                wcfLinking.Dispose();
                wcfLinking = null;
            }
        }

        /// <summary>
        /// Операция выполняемая при утрате сервисом работоспособности.
        /// </summary>
        protected override void UnInitializeService()
        {
            _log.Dispose();
        }

        #endregion

        #region Реализация IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The isdisposing flag is not checked, and calling this after StopService disposes nothing
        /// extra because wcfLinking is already null. _log is disposed here as well as in
        /// UnInitializeService.
        /// </summary>
        protected virtual void Dispose(bool isdisposing)
        {
            if (_log != null) _log.Dispose();

            if (wcfLinking != null) wcfLinking.Dispose();
            if (uiDMworker != null) uiDMworker.Dispose();
        }

        #endregion
    }
}
