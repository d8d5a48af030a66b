using Torsalin.Common;
using Torsalin.Common.Logging;
using Torsalin.Common.Reporting;
using Torsalin.Server.Management;
using Torsalin.ReferenceCollector;

namespace Torsalin.Server.Services.Reporting
{
    /// <summary>
    /// Реализует серверную службу для работы с шаблонами отчетов
    /// </summary>    
    public class ExcelManagerService : ServiceBasis
    {
        /// <summary>
        /// Service for report templates: registers the Excel manager (IExcelManager) that the
        /// server's reports take from RC while the service is initialized.
        /// </summary>
        protected override void InitializeService()
        {
            RC.Register<IExcelManager>(new ExcelManager());
        }

        protected override void StartService()
        {
        }

        protected override void StopService()
        {
        }

        protected override void UnInitializeService()
        {
            RC.Unregister<IExcelManager>();
        }
    }
}
