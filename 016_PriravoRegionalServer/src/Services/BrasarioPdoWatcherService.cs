/*
 * Schedules a PDO downloader to run on a repeating timer. InitializeService creates the executor
 * and the downloader, and StartService only fills the downloader's request parameters.
 * StartDownloadByTimeTask must be called after that to actually schedule the downloader's
 * ExecuteAction. StopService drops the downloader, so any later scheduling attempt throws.
 */
using Priravo.Regional.Server.Services.Brasario;
using Torsalin.Common.Querying;
using Torsalin.Server;

namespace Priravo.Regional.Server.Services
{
    public class BrasarioPdoWatcherService : ServiceBasis
    {
        private PdoDownloaderByTimer pdoDownloaderByTimer;

        [SettingsProperty(typeof(ExecutorServiceElement), "ProcessingCenterName")]
        public string ProcessingCenterName { get; set; }

        [SettingsProperty(typeof(ExecutorServiceElement), "ExecutorServiceName")]
        public string ExecutorServiceName { get; set; }

        [SettingsProperty(typeof(ExecutorServiceElement), "TimeSec")]
        public int TimerTimeSec { get; set; }

        [SettingsProperty(typeof(ExecutorServiceElement), "IsSendClientAboutUnconfirmed")]
        public bool IsSendClientAboutUnconfirmed { get; set; }


        protected override void InitializeService()
        {
            InnerExecutor = new ScheduledEventExecutor(2);
            pdoDownloaderByTimer = new PdoDownloaderByTimer();
        }

	    protected override void StartService()
	    {
	        // Only prepares request parameters and starts no timer; the null check covers a call
	        // made after StopService has dropped the downloader.
	        pdoDownloaderByTimer?.SetParamsInPdoWebSyncRequestCollection();
        }

        public void StartDownloadByTimeTask()
        {
            // Converts the setting from seconds to milliseconds (30 gives 30000) before scheduling
            // ExecuteAction; a null downloader, as after StopService, throws instead of
            // scheduling.
            if (pdoDownloaderByTimer != null)
                InnerExecutor.Start(InstanceSettings.TimerTimeSec * 1000,
                    pdoDownloaderByTimer.ExecuteAction);
            else
                throw new System.Exception();
        }

        protected override void StopService()
        {
            pdoDownloaderByTimer = null;
        }

        protected override void UnInitializeService()
        {
        }
    }
}
