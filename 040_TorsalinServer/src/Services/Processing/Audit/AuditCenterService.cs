/*
 * Hosts an AuditCenter as a service. InitializeService looks up the processing center named by
 * ProcessingCenterName in RC and builds the audit center on it, so the name must be set first.
 * Start and Stop are forwarded to the audit center, and UnInitializeService disposes it and drops
 * both references.
 */
using System;
using Torsalin.Common.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Processing.Audit;
namespace Torsalin.Server.Services.Processing.Audit
{
    public class AuditCenterService : ServiceBasis
    {
        private string processingCenterName;
        private bool useAuditConfiguration;
        private IProcessingCenter processingCenter;
        private IAuditCenter auditCenter;         
        private Logger log;
        public AuditCenterService()
        {
        }

        public string ProcessingCenterName
        {
            get { return processingCenterName; }
            set { processingCenterName = value; }
        }
        /// <summary>
        /// Always reads true and ignores assignments; the value is not passed to the AuditCenter.
        /// </summary>
        public bool UseAuditConfiguration
        {
            get { return true; }
            set { }
        }

        protected override void InitializeService()
        {
            // Checking IsRegistered first turns an unknown name into null, which produces the
            // exception naming the missing center.
            IProcessingCenter processingCenter =
                RC.IsRegistered<IProcessingCenter>(this.processingCenterName) ? RC.Get<IProcessingCenter>(this.processingCenterName) : null;
            if (processingCenter == null)
            {
                throw new Exception(
                    "can't find processingCenter with name : " + this.processingCenterName);
            }

            this.processingCenter = processingCenter;

            this.auditCenter = new AuditCenter(this.processingCenter);
        }

        protected override void StartService()
        {
            // The null checks let Start and Stop run without error before initialization or after
            // uninitialization.
            if (this.auditCenter != null) this.auditCenter.Start();
        }

        protected override void StopService()
        {
            if (this.auditCenter != null) this.auditCenter.Stop();
        }

        protected override void UnInitializeService()
        {
            if (this.auditCenter != null)
            {
                this.auditCenter.Dispose();
                this.auditCenter = null;
            }

            this.processingCenter = null;
        }
    }
}
