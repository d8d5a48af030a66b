/*
 * Hosts the updater as a server service. Initialization creates the logger, registers a
 * configurator built from the Configuration XML, and registers the service itself in RC. Start
 * publishes an Updater endpoint through the host manager named by ServiceHostName, and stop closes
 * that endpoint and disposes the updater. Configuration must be set before InitializeService,
 * because the configurator parses it only once.
 */
using System;
using System.Xml;
using Torsalin.Common.Logging;
using Torsalin.Common.WCF;
using Torsalin.ReferenceCollector;
using Torsalin.Server;

namespace Torsalin.Updater.Service
{
    public class UpdaterService : ServiceBasis, IDisposable
    {
        public UpdaterService()
        {
            Description = "Сервиc обновлений";
        }
        #region [Public Property]
        /// <summary>
        /// Наименование хоста
        /// </summary>
        public string ServiceHostName { get; set; }

        /// <summary>
        /// Роль для подключений
        /// </summary>
        public string NeedUserRole { get; set; }

        public string SchedulerServiceName { get; set; }
        /// <summary>
        /// Нужно ли обновляться
        /// </summary>
        public bool UseSelfUpdate { get; set; }

        public string BindingName { get; set; }

        public string BehaviorName { get; set; }

        public string AddressName { get; set; }

        public XmlElement Configuration { get; set; }
        #endregion
        #region [Initialize]

        protected override void InitializeService()
        {
            // An empty role falls back to "1" and is copied into the configurator.
            if (string.IsNullOrEmpty(NeedUserRole))
            {
                NeedUserRole = "1";
            }
            // StartService and StopService log through this field, so they depend on
            // InitializeService having run first.
            _log = new Logger(GetType().Name);
            // This registration is what UpdaterManual later fetches with
            // RC.Get<IUpdaterConfigurator>().
            RC.Register<IUpdaterConfigurator>(new UpdaterConfigurator(Configuration, _log) {NeedUserRole = NeedUserRole});
            RC.Register<UpdaterService>(this);
        }
        #endregion
        #region [Start|Stop]

        protected override void StartService()
        {
            try
            {
                // The manager is looked up by name. A registered manager of another type fails the
                // cast and throws.
                _hostManager = (ServiceHostManager) RC.Get<IServiceHostManager>(ServiceHostName);
                if (_hostManager == null)
                {
                    throw new ArgumentNullException(string.Format("Менеджер подключений '{0}' не найден.",
                                                                  ServiceHostName));
                }
                _updater = new Updater();
                // AddressName names the published endpoint, and StopService closes the endpoint by
                // that same name.
                _hostManager.PublishEndpoint(typeof (IUpdater), _updater, BindingName, BehaviorName, AddressName);
            }
            catch (Exception exp)
            {
                // Only the message is logged before rethrowing, so the caller still sees the start
                // failure.
                _log.Error(exp.Message);
                throw;
            }
        }

        protected override void StopService()
        {
            try
            {
                if (_hostManager != null)
                {
                    _hostManager.CloseEndpoint(AddressName);
                }

                // The updater is disposed and cleared after its endpoint is closed.
                if (_updater != null)
                {
                    _updater.Dispose();
                    _updater = null;
                }
            }
            catch (Exception exp)
            {
                _log.Error(exp.Message);
                throw;
            }
        }
        #endregion
        #region [Propert| members]
        private Logger _log;

        private ServiceHostManager _hostManager;

        private Updater _updater;
        #endregion

        /// <summary>
        /// Releases the logger created in InitializeService.
        /// </summary>
        protected override void UnInitializeService()
        {
            // освобождение ресурсов
            _log.Dispose();
        }

        #region [IDisposable members ]

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        ~UpdaterService()
        {
            Dispose(false);
        }

        /// <summary>
        /// Managed members are released only on explicit disposal, and each is nulled so a second
        /// call skips it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {

                //освобождаем управляемые ресурсы
                if (_log != null)
                {
                    _log.Dispose();
                    _log = null;
                }
                if (_updater != null)
                {
                    _updater.Dispose();
                    _updater = null;
                }

            }
        }
        #endregion
    }
}
