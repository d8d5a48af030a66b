using System;
using System.Collections.Generic;
using Torsalin.Common.Logging;
using Torsalin.Common.Processing;
using Torsalin.Common.Querying;


namespace Torsalin.Server.Services.Processing.Audit
{
    /// <summary>
    /// Audit component for one processing center, listening for context changes to stored records.
    /// </summary>
    class AuditCenter : IContextListener, IAuditCenter, IDisposable
    {
        private bool isCreated = false;
        private List<AuditFilter> auditConfigurationList;
        private IProcessingCenter processingCenter;
        private Logger log;
        private object userInfo;
        private IDisposable subscription;
        private bool disposed;
        private readonly List<AuditFilter> auditFilters = new List<AuditFilter>();

        public AuditCenter(IProcessingCenter processingCenter)
        {
            this.processingCenter = processingCenter;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The disposed flag makes repeated calls do nothing; only the subscription is released.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (subscription != null)
                {
                    subscription.Dispose();
                    subscription = null;
                }
                disposed = true;
            }
        }

        public void Start()
        {
        }

        public void Stop() { }

        public void Update(EntityStateEntry entry)
        {
        }

        /// <summary>
        /// Always true; the setter discards its value.
        /// </summary>
        public bool UseAuditConfiguration
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        private void Subscribe()
        {
        }

        private void UnSubscribe()
        {
        }

        /// <summary>
        /// The filter is optional and defaults to null; this currently always returns null.
        /// </summary>
        private object PrepareAuditObject(EntityStateEntry entry, AuditFilter auditFilter = null)
        {
            return null;
        }
    }
}
