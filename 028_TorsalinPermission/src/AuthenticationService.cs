/*
 * Hosts the permission service: it holds the connection string, dongle path and cache timeout as
 * settings, and builds the authorisation and authentication helpers from them when the service
 * starts. The host lifecycle calls InitializeService, StartService, StopService and
 * UnInitializeService in turn. StopService detaches the shared logger. UnInitializeService and
 * Dispose both end in Dispose(bool), which runs its body once.
 */
using System;
using Torsalin.Server.Services.Context;
using Data.Permission.Helpers;
using Data.Permission.Services.Context;
using Torsalin.Server;
using Torsalin.Common.Logging;
using Torsalin.Enums;
using Torsalin.Interfaces.Permission;
using Torsalin.Interfaces.Environment;
using Torsalin.Server.Services.Permission;
using Data.Permission.Services;
using Data.Permission.Model;
using Torsalin.Common.Cryptography;

namespace Torsalin.Permission
{
    public class AuthenticationService : ServiceBasis, IAuthenticationService, IDisposable
    {
        private string dataSource = string.Empty;
        private string dongleFilesPath = string.Empty;
        private long cashUpdateTimeout = 60000; //В миллисекундах

        private bool _disposed = false;
        private Logger log;
        private EfContextFactory efContextFactory;

        private BaseAuthorisation baseAuthorisation;
        private BaseAuthentication baseAuthentication;

        public string DataSource
        {
            get { return dataSource; }
            set
            {
                if (null != baseAuthorisation)
                {
                    baseAuthorisation.DongleFilesPath = value;
                }
                dataSource = value;
            }
        }
        public string DonglesPath
        {
            // Setting this after StartService also forwards the path to the live
            // BaseAuthentication, so dongle calls made after that use the new folder.
            get { return dongleFilesPath; }
            set
            {
                if (null != baseAuthentication)
                {
                    baseAuthentication.DonglesPath = value;
                }
                dongleFilesPath = value;
            }
        }
        /// <summary>
        /// StartService reads this once, when it builds BaseAuthorisation, so a later change
        /// reaches only the helpers made at the next start.
        /// </summary>
        public long CashUpdateTimeout
        {
            get { return cashUpdateTimeout; }
            set { cashUpdateTimeout = value; }
        }

        protected override void InitializeService()
        {
            log.Info("InitializeService()");
        }

        protected override void StartService()
        {
            log.Info("StartService()");
            // Each start builds fresh helpers from the current field values, replacing any earlier
            // ones. The data source is copied into BaseAuthentication here, so DataSource must be
            // set before start to reach it.
            efContextFactory = new PermissionEfContextFactory
            {
                ConnectionString = dataSource,
                RequestTimeout = 1
            };

            baseAuthorisation = new BaseAuthorisation(CashUpdateTimeout);
            baseAuthentication = new BaseAuthentication(dataSource) { DonglesPath = dongleFilesPath };
        }

        protected override void StopService()
        {
            log.Info("StopService()");
            try
            {
                // Logger.Disconnect is static. Any exception from it is swallowed, so a logging
                // failure never stops shutdown.
                Logger.Disconnect();
            }
            catch { }
        }

        protected override void UnInitializeService()
        {
            log.Info("UnInitializeService()");
            // Passing false only marks the object as disposed and skips the managed-resource
            // branch, so a later Dispose() call does nothing.
            Dispose(false);
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (log != null)
            {
                log.Info("Stoping AuthenticationService...");
            }
            Dispose(true);
            GC.SuppressFinalize(this);
            if (log != null)
            {
                log.Info("Stoping AuthenticationService complete.");
            }
        }
        
        /// <summary>
        /// Dispose pattern (http://msdn.microsoft.com/ru-ru/library/xtech3x1%28VS.80%29.aspx)
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls harmless: only the first call gets past this check.
            if (!this._disposed)
            {
                if (disposing)
                {
                    // Освобождение управляемых ресурсов
                    if (log != null) log.Info("Освобождаемые ресурсы...");
                }

                this._disposed = true;
            }
        }
        #endregion

        public AuthenticationService()
        {
            // The logger takes the runtime type's full name, so a subclass logs under its own
            // name.
            log = Logger.Create(GetType().FullName);
            log.Info("AuthenticationService()");
        }
    }
}
