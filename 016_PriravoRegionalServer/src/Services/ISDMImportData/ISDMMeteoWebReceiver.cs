/*
 * Downloads meteo data for one subject and date range from one or more configured hosts and paths
 * into temporary files, and reports progress through an optional callback. Run builds an address
 * for each host and path pair, and GetMeteoFromServer fetches that address: it copies a local file
 * URI directly, and it pings a remote host before downloading. Each file that arrives is added to
 * Files, and the callback receives the instance with its updated Percent and Message.
 * AbortDownload or StopDownload sets a flag that Run checks before each pair, so a transfer
 * already under way still finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using Torsalin.Common.Threading;
using Torsalin.Server.Services.Processing;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    internal class ISDMMeteoWebReceiver : IRunnable, IISDMDownloader
    {
        public string Name { get; }
        public TaskState State { get; set; }
        public DateTime PooledTime { get; set; }
        private string taskName;
        private WebProxy proxy;
        private IProcessingCenter processingCenter;
        private Torsalin.Common.Logging.Logger log;
        /// <summary>
        /// Backing value for both Percent and PersentDownload. Run updates it as each file arrives
        /// and sets it to 100 at the end.
        /// </summary>
        private int percent;
        private Action<IISDMDownloader, DownloaderTypeEnum> updateData;
        /// <summary>
        /// Set only by AbortDownload and never cleared, so an aborted instance stays stopped and
        /// IsStopped stays true.
        /// </summary>
        private bool isAborted;

        public int Percent
        {
            get { return percent; }
            set { percent = value; }
        }

        public string Message
        {
            get;
            set;
        }

        public string TaskName
        {
            get { return taskName; }
            set { taskName = value; }
        }

        public void AbortDownload()
        {
            isAborted = true;
        }

        public DownloaderTypeEnum TaskType
        {
            get { return DownloaderTypeEnum.MeteoDownload; }
        }

        public bool IsStopped
        {
            get { return isAborted; }
        }

        public int PersentDownload
        {
            get { return percent; }
        }

        /// <summary>
        /// Stores the message before raising the abort flag, so a later read of Message gives the
        /// stop reason.
        /// </summary>
        public void StopDownload(bool byUser, string message)
        {
            Message = message;
            AbortDownload();
        }

        public string DownloadMeteoHostNames { get; set; }
        public string DownloadMeteoPath { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Subject { get; set; }
        public bool IsMeteoData { get; set; } = true;
        public bool IsUpdateMeteostationsData { get; set; } = true;
        public WebProxy Proxy { get { return proxy; } }

        /// <summary>
        /// Files downloaded by the run (temporary files; the caller owns them).
        /// </summary>
        public List<string> Files { get; } = new List<string>();

        /// <summary>
        /// Downloads the subject's meteo for the period from every host (";" between hosts) and
        /// every path (";" between paths). A path may hold {0} subject, {1} begin and {2} end date,
        /// e.g. "/meteo?ter={0}&amp;from={1:yyyy-MM-dd}&amp;to={2:yyyy-MM-dd}".
        /// </summary>
        public void Run()
        {
            var hosts = (DownloadMeteoHostNames ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            var paths = (DownloadMeteoPath ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            // Missing paths count as one pair per host, so 2 hosts and 3 paths give 6 pairs, and 2
            // hosts with no paths give 2. With no hosts the total is 0, but the loop body never
            // runs, so the later division by total does not happen.
            int done = 0, total = hosts.Length * Math.Max(paths.Length, 1);
            foreach (var host in hosts)
            {
                // A single empty path makes the host root the download address.
                foreach (var path in paths.Length == 0 ? new[] { "" } : paths)
                {
                    if (UserAbortDownload())
                        return;
                    // The counter goes up before the host check, so a skipped or failed pair still
                    // moves progress forward.
                    done++;
                    if (!CheckAvailability(host.Trim()))
                        continue;
                    var address = host.Trim().TrimEnd('/') + "/" + string.Format(path.Trim().TrimStart('/'), Subject, BeginDate, EndDate);
                    var file = GetMeteoFromServer(address);
                    if (file == null)
                    {
                        log.Warning("Метео не загружено: " + address);
                        continue;
                    }
                    Files.Add(file);
                    // Integer division: after the 3rd of 6 pairs this reports 50.
                    UpdateDataFromServer(done * 100 / total, file);
                }
            }
            // Reached only if Run was not aborted. The callback is not invoked for this final 100.
            percent = 100;
        }

        private bool CheckAvailability(string host)
        {
            Uri uri;
            // Only checks that the text parses as an absolute URI. No network access happens here.
            return Uri.TryCreate(host, UriKind.Absolute, out uri);
        }

        /// <summary>
        /// The two optional flags default to false, and assigning them below replaces the property
        /// initializers of true.
        /// </summary>
        public ISDMMeteoWebReceiver(string terKod, DateTime beginDate, DateTime endDate, WebProxy proxy, string taskName, IProcessingCenter processingCenter, string downloadMeteoHostNames, string downloadMeteoPath, Action<IISDMDownloader, DownloaderTypeEnum> updateData, bool isUpdateMeteostationsData = false, bool isMeteoData = false)
        {
            Subject = terKod;
            Name = terKod;
            BeginDate = beginDate;
            EndDate = endDate;
            this.proxy = proxy;
            this.taskName = taskName;
            this.processingCenter = processingCenter;
            DownloadMeteoHostNames = downloadMeteoHostNames;
            DownloadMeteoPath = downloadMeteoPath;
            this.updateData = updateData;
            IsUpdateMeteostationsData = isUpdateMeteostationsData;
            IsMeteoData = isMeteoData;
            log = Torsalin.Common.Logging.Logger.GetLogger("ISDMMeteo Downloader");
        }

        private bool UserAbortDownload()
        {
            return isAborted;
        }

        private void UpdateDataFromServer(int percent, string message)
        {
            this.percent = percent;
            Message = message;
            if (updateData != null)
                updateData(this, DownloaderTypeEnum.MeteoDownload);
        }

        private bool PingSite(string url)
        {
            System.Uri uri = new System.Uri(url);
            Ping ping = new Ping();
            // Pings the host part of the URL with a 5000 ms timeout. Any status other than Success
            // counts as unreachable.
            PingReply pingReply = ping.Send(uri.Host, 5000);

            if (pingReply == null || pingReply.Status != IPStatus.Success)
                return false;

            return true;

        }

        public string GetMeteoFromServer(string address)
        {
            Uri uri = new Uri(address);
            // File URIs skip the ping and the exception handler and are copied straight from disk.
            if (uri.IsFile)
            {
                if (File.Exists(uri.LocalPath))
                {
                    string tempMeteoPath = Path.GetTempPath();
                    if (!Directory.Exists(tempMeteoPath))
                        Directory.CreateDirectory(tempMeteoPath);
                    // GetTempFileName creates an empty file, and Copy with overwrite set to true
                    // replaces its contents.
                    var path = Path.GetTempFileName();

                    File.Copy(uri.LocalPath, path, true);

                    return path;
                }
                else
                {
                    return null;
                }
            }

            try
            {
                string tempMeteoPath = Path.GetTempPath();
                if (!Directory.Exists(tempMeteoPath))
                    Directory.CreateDirectory(tempMeteoPath);

                // A host that does not answer the ping yields null, even if it would serve the
                // address over HTTP.
                if (PingSite(address))
                {
                    WebClient wc = new WebClient();
                    if (proxy != null)
                        wc.Proxy = proxy;
                    var path2 = Path.GetTempFileName();
                    wc.DownloadFile(address, path2);

                    return path2;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Any failure during the ping or the download is reported only as null, which Run
                // logs as a warning and skips.
                return null;
            }
        }
    }
}
