using System;
using System.Linq.Expressions;

using Torsalin.Common;
using Torsalin.Common.Configuration;
using Torsalin.Common.Ex;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;

using Torsalin.Enums;

using Torsalin.Server.Data;
using Torsalin.Server.Exceptions;
using Torsalin.Server.Services.Management.Data;
using Torsalin.Server.Services.Management.AccessTokens;
using Torsalin.Server.Services.Permission;
using Torsalin.Server.Services.Management.Exceptions;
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
        /// Initialisation, start, stop and uninitialisation do no work, so hosting this service
        /// never creates the authorisation or authentication instances held in its fields.
        /// </summary>
        protected override void InitializeService() {
        }

        protected override void StartService() {
        }

        protected override void StopService() {
        }

        protected override void UnInitializeService() {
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
