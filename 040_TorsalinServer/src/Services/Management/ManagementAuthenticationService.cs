using System;
using System.Linq.Expressions;

using Torsalin.Common;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Common.WCF;
using Torsalin.ReferenceCollector;

using Torsalin.Enums;

using Torsalin.Server.Exceptions;
using Torsalin.Server.Services.Permission;
using Torsalin.Interfaces.Environment;

namespace Torsalin.Server.Services.Management {
    /// <summary>
    /// Менеджмент сервис
    /// </summary>
    public class ManagementAuthenticationService : ServiceBasis, IDisposable {
        private bool _disposed;
        private Logger log;
        private ManagementAuthorisation baseAuthorisation;
        private ManagementAuthentication baseAuthentication;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public ManagementAuthenticationService() {
        }

        /// <summary>
        /// Имя сервиса-хоста WCF (ServiceHostManager), через который публикуется вход
        /// </summary>
        public string ServiceHostName { get; set; }

        public string BindingName { get; set; }

        public string BehaviorName { get; set; }

        /// <summary>
        /// Адрес входа менеджмента, который открывает клиент: WcfAuthenticationManagement
        /// </summary>
        public string AddressName { get; set; }

        private ServiceHostManager hostManager;

        /// <summary>
        /// Finds the host manager and makes the authentication; the sessions of the users who sign
        /// in are kept in the IUserSession of RC (a new one when none is registered yet).
        /// </summary>
        protected override void InitializeService() {
            log = LogManager.GetLogger(this.GetType().FullName);
            hostManager = (ServiceHostManager)RC.Get<IServiceHostManager>(ServiceHostName);
            baseAuthentication = new ManagementAuthentication();

            if (RC.Get<IUserSession>() == null) {
                RC.Register<IUserSession>(new UserSession());
            }
        }

        protected override void StartService() {
            hostManager.PublishEndpoint(typeof(IWcfAuthentication), new WCFManagementAuthentication(baseAuthentication, RC.Get<IUserSession>()), BindingName, BehaviorName, AddressName);
            log.Info("Management authentication published at " + AddressName);
        }

        protected override void StopService() {
            hostManager.CloseEndpoint(AddressName);
        }

        protected override void UnInitializeService() {
            hostManager = null;
        }

        #region IDisposable Members
        /// <summary>
        /// Dispose releases nothing and does not set _disposed, so it can be called any number of
        /// times with no effect.
        /// </summary>
        public void Dispose() {
        }

        /// <summary>
        /// Dispose pattern (см. http://msdn.microsoft.com/en-us/library/dispose-pattern.aspx)
        /// </summary>
        protected virtual void Dispose(bool disposing) {
        }
        #endregion
    }
}
