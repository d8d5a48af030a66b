/*
 * Internal disposable audit contract with start/stop, entity-change updates and a
 * configuration-use toggle.
 */
using System;
using Torsalin.Common.Querying;

namespace Torsalin.Server.Services.Processing.Audit {
    interface IAuditCenter : IDisposable {
        void Start();
        void Stop();
        void Update(EntityStateEntry entry);
        bool UseAuditConfiguration { get; set; }
    }
}
