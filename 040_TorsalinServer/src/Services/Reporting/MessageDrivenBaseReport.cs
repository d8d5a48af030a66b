/*
 * Abstract base for report tasks that run as message-driven tasks. For each request,
 * ProcessRequest reads the report description, takes the path, Excel, Word and statistic managers
 * from RC, and builds Values and an empty ReportWrapper. It then calls the subclass's
 * GenerateReport between two audit events. It returns the filled Report, or a WarningInfo carrying
 * only the exception message. Whatever the outcome, the finally block releases the managers and
 * Values, and subclasses read parameters through the two GetValue helpers while GenerateReport
 * runs.
 */
using System;
using System.Collections.Generic;

using Torsalin.Common;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Interfaces;
using Torsalin.Common.Reporting;
using Torsalin.Environment;
using Torsalin.Common.Management;
using Torsalin.Interfaces.Statistic;
using Torsalin.Server.Services.Processing.MessageDriven;
using Torsalin.ReferenceCollector;


namespace Torsalin.Server.Services.Reporting
{
    public abstract class MessageDrivenBaseReport : MessageDrivenTask
    {
        protected IPathManager PathManager { get; private set; }

        protected IExcelManager ExcelManager { get; private set; }

        protected IWordManager WordManager { get; private set; }

        protected Dictionary<String, Object> Values { get; private set; }

        protected ReportWrapper Report { get; private set; }

        protected IStatistic Statistic { get; private set; }

        protected MessageDrivenBaseReport()
        {
        }

        protected override Object ProcessRequest(Object request)
        {
            try
            {
                // A request that is not a ReportRequest throws here, and the catch below turns
                // that into a WarningInfo.
                ReportDescription reportDescription = ((ReportRequest)request).ReportDescription;

                using (BaseUnitOfWork baseUnitOfWork = new BaseUnitOfWork())
                {
                    // The managers and the parameters live for this request only (see finally).
                    this.PathManager = RC.GetUnsafe<IPathManager>();
                    // Falling back to a new ExcelManager keeps this property non-null during
                    // GenerateReport; the other managers stay null when RC yields null.
                    this.ExcelManager = RC.GetUnsafe<IExcelManager>() ?? new ExcelManager();
                    this.WordManager = RC.GetUnsafe<IWordManager>();
                    this.Statistic = RC.GetUnsafe<IStatistic>();
                    // A null parameter set becomes an empty dictionary, so the GetValue helpers
                    // report a missing key instead of failing on null.
                    this.Values = reportDescription.Parameters ?? new Dictionary<String, Object>();
                    this.Report = new ReportWrapper() { FileName = reportDescription.Name };

                    this.writeAudit("Начало формирования отчета");
                    DateTime start = DateTime.Now;

                    // The task fills Report (file name, extension, body) from Values.
                    this.GenerateReport();

                    // The elapsed time is sent in whole milliseconds: for example, 1.5 s becomes
                    // 1500.
                    this.writeAudit("Отчет сформирован", DateTime.Now - start);
                }
                return this.Report;
            }
            catch (Exception ex)
            {
                return new WarningInfo(ex.Message);
            }
            finally
            {
                // Only one manager is terminated per request; WordManager is terminated only when
                // ExcelManager is null at this point, which happens only if an exception came
                // before it was assigned.
                if (this.ExcelManager != null)
                {
                    this.ExcelManager.Terminate();
                    this.ExcelManager = null;
                }
                else if (this.WordManager != null)
                {
                    this.WordManager.Terminate();
                    this.WordManager = null;
                }
                this.Values = null;

                // This audit runs before Statistic is cleared, because writeAudit sends nothing
                // once Statistic is null.
                this.writeAudit("Завершение формирования отчета");

                this.PathManager = null;
                this.Statistic = null;
            }
        }

        public abstract void GenerateReport();

        /// <summary>
        /// The cast is a direct unboxing cast: a boxed int stored under "Count" read as
        /// GetValueCheck&lt;long&gt;("Count") throws InvalidCastException, and a stored null read
        /// as a value type throws too.
        /// </summary>
        protected T GetValueCheck<T>(String key)
        {
            if (!this.Values.ContainsKey(key))
            {
                throw new Exception(String.Format("Параметр с именем [{0}] не указан", key));
            }

            T result = (T)this.Values[key];

            return result;
        }

        /// <summary>
        /// Because `as` yields null for both a stored null and a wrong type, both cases raise the
        /// same exception, so this never returns null.
        /// </summary>
        protected T GetValueCheckType<T>(String key)
            where T : class
        {
            if (!this.Values.ContainsKey(key))
            {
                throw new Exception(String.Format("Параметр с именем [{0}] не указан", key));
            }

            T result = this.Values[key] as T;

            if (result == null)
            {
                throw new Exception(String.Format("Тип параметра с именем [{0}] не найден", key));
            }

            return result;
        }

        /// <summary>
        /// Sends nothing when there is no statistic manager or its processing centre name is blank;
        /// every event is marked successful, including the closing one after a failure.
        /// </summary>
        private void writeAudit(String remark, TimeSpan? duration = null)
        {
            if (this.Statistic != null && !String.IsNullOrWhiteSpace(this.Statistic.ProcessingCenterName))
            {
                StatisticEvent statisticEvent = new StatisticEvent()
                   {
                       Timestamp = DateTime.Now,
                       Action = "Формирование отчета в теневом центре",
                       IsSuccess = true,
                       Remark = remark,
                       Duration = duration.HasValue ? (Int64)duration.Value.TotalMilliseconds : default(Int64?),
                   };

                this.Statistic.SendStatistic(statisticEvent);
            }
        }
    }
}
