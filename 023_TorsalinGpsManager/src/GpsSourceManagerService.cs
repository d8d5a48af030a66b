/*
 * Hosts GpsSourceManager as a server service. The start step parses the XML configuration into
 * devices, builds the manager, registers it under IGpsSourceManager in RC and with the management
 * server, and starts it when AutoStart is set. The stop step disposes whatever RC holds for
 * IGpsSourceManager and unregisters it. Dispose disposes the manager and logger again, which their
 * own disposed flags turn into no-ops.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Xml;
using Data.Gis.Model.Gps;
using Torsalin.Common.Logging;
using Torsalin.Common.Management;
using Torsalin.Common.Utilities;
using Torsalin.Server;
using Torsalin.ReferenceCollector;

namespace Torsalin.Gps.Manager
{
    /// <summary>
    /// One service instance serves all calls, so there is a single manager and one set of devices
    /// per host.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class GpsSourceManagerService : ServiceBasis, IDisposable
    {
		#region Properties

        private Logger _log;

        /// <summary>
        /// Конфигурация модуля
        /// </summary>
        public XmlElement Configuration { get; set; }

        /// <summary>
        /// When true, StartService starts reading from every configured device right after
        /// registration.
        /// </summary>
        public bool AutoStart { get; set; }
        /// <summary>
        /// Модуль работы с GPS-источником
        /// </summary>
        public GpsSourceManager GpsSourceManager { get; private set; }
        #endregion

        #region Menbers

        /// <summary>
        /// Инициализация модуля
        /// </summary>
        protected override void InitializeService()
        {
            _log = new Logger(GetType().Name);
        }

        /// <summary>
        /// Запуск модуля
        /// </summary>
        protected override void StartService()
        {
            try
            {
                // A configuration error, or a device that fails to configure, throws here before
                // anything is registered.
                GpsSourceManager = new GpsSourceManager(new GpsSourceManagerConfigurator().ParseConfiguration(Configuration));
                RC.Register<IGpsSourceManager>(GpsSourceManager);
                // Exposes the manager to the management server under this fixed name, so its
                // Manageable members can be called remotely.
                RC.Get<IManagementServer>().RegisterManageableObject("GpsSourceManagerInstance", GpsSourceManager);
                if (this.AutoStart)
                {
                    GpsSourceManager.Start();
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, 0, true);
                // After logging, the exception is rethrown so the host sees the failed start.
                throw;
            }
        }

        /// <summary>
        /// Останов модуля
        /// </summary>
        protected override void StopService()
        {
            try
            {
                // The manager is found through RC, not through the property. The property keeps
                // its reference, and the later Dispose of this service disposes it again, which
                // its _disposed flag turns into a no-op.
                if (RC.IsRegistered<IGpsSourceManager>())
                {
                    ((IDisposable)RC.Get<IGpsSourceManager>()).Dispose();
                    RC.Unregister<IGpsSourceManager>();
                }
            }
            catch (Exception ex)
            {
                // Stop errors are logged and swallowed, so shutdown continues.
                _log.Error(ex.Message, 0, true);
            }
        }

        /// <summary>
        /// Освобождение ресурсов, занятых модулем
        /// </summary>
        protected override void UnInitializeService()
        {
            _log.Dispose();
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed;

        /// <summary>
        /// Disposes the manager and the logger if present, then nulls both. The _disposed flag
        /// makes repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (GpsSourceManager != null)
                    {
                        GpsSourceManager.Dispose();
                    }
                    if (_log != null)
                    {
                        _log.Dispose();
                    }
                }
                GpsSourceManager = null;
                _log = null;
                _disposed = true;
            }
        }

        #endregion
    }
}
