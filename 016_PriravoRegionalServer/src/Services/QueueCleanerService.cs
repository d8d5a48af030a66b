/*
 * Schedules periodic queue cleaning. InitializeService creates the executor and the cleaner, and
 * StartService only fills the cleaner's parameters. StartDownloadByTimeTask must be called
 * afterwards to run the cleaner's ExecuteAction on a timer whose period is set in days.
 * StopService drops the cleaner, after which a scheduling attempt only writes a trace line.
 */
using Torsalin.Server;
using Priravo.Regional.Server.Services.Tasks;

namespace Priravo.Regional.Server.Services
{
    public class QueueCleanerService: ServiceBasis 
	{
        private CleanerQueueByTimer _cleanerQueueByTimer;

        [SettingsProperty(typeof(ExecutorServiceElement), "ProcessingCenterName")]
        public string ProcessingCenterName { get; set; }

        [SettingsProperty(typeof(ExecutorServiceElement), "ExecutorServiceName")]
        public string ExecutorServiceName { get; set; }

        [SettingsProperty(typeof(ExecutorServiceElement), "TimerTimeDays")]
        public int TimerTimeDays { get; set; }

        [SettingsProperty(typeof(ExecutorServiceElement), "MaxAgeDays")]
        public int MaxAgeDays { get; set; }

        protected override void InitializeService()
        {
            InnerExecutor = new ScheduledEventExecutor(2);
            _cleanerQueueByTimer = new CleanerQueueByTimer();
        }

	    protected override void StartService()
	    {
            _cleanerQueueByTimer?.SetParamsInQueueCleanerInfoCollection();
	    }

        public void StartDownloadByTimeTask()
        {
            // Days become milliseconds by multiplying by 24, 60, 60 and 1000, so 1 day gives
            // 86,400,000 ms; in int arithmetic 25 days or more exceeds Int32.MaxValue. With no
            // cleaner, nothing is scheduled and no exception is raised.
            if (_cleanerQueueByTimer != null)
                InnerExecutor.Start(InstanceSettings.TimerTimeDays * 24 * 60 * 60 * 1000,
                    _cleanerQueueByTimer.ExecuteAction);
            else
            { 
                System.Diagnostics.Trace.WriteLine("Очистка очередей по таймеру не выполнена");
            }
        }
        protected override void StopService()
        {
            System.Diagnostics.Trace.WriteLine("QueueCleaner - StopService");
            _cleanerQueueByTimer = null;
        }

        protected override void UnInitializeService()
        {
        }
    }
}
