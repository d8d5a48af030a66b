/*
 * Every lifecycle override only calls the ServiceBasis implementation, so the service adds no
 * behaviour of its own and, unlike the Excel service, registers nothing in RC.
 */
using Torsalin.Common;
using Torsalin.Common.Logging;
using Torsalin.Common.Reporting;
using Torsalin.Server.Management;

namespace Torsalin.Server.Services.Reporting
{
    /// <summary>
    /// Реализует серверную службу для работы с шаблонами отчетов
    /// </summary>    
    public class WordManagerService : ServiceBasis
    {
        protected override void InitializeService()
        {
            base.InitializeService();
        }

        protected override void StartService()
        {
            base.StartService();
        }

        protected override void StopService()
        {
            base.StopService();
        }

        protected override void UnInitializeService()
        {
            base.UnInitializeService();
        }
    }
}
