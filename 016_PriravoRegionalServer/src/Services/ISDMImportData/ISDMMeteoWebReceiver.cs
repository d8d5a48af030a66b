using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using Torsalin.Common.Threading;
using Torsalin.Server.Services.Processing;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    /// <summary>
    /// Downloads weather observation data from a configured host or a local file into a temporary
    /// file for import.
    /// </summary>
    internal class ISDMMeteoWebReceiver : IRunnable, IISDMDownloader
    {
        public string Name { get; }
        public TaskState State { get; set; }
        public DateTime PooledTime { get; set; }
        private object taskName;
        private object proxy;
        private object processingCenter;
        private object log;
        private int percent;
        private Action<IISDMDownloader, DownloaderTypeEnum> updateData;
        private bool isAborted;

        public int Percent
        {
            get { return 0; }
            set { }
        }

        public string Message
        {
            get;
            set;
        }

        public string TaskName
        {
            get;
            set;
        }

        public void AbortDownload()
        {
        }

        public string DownloadMeteoHostNames { get; set; }
        public string DownloadMeteoPath { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Subject { get; set; }
        public bool IsMeteoData { get; set; } = true;
        public bool IsUpdateMeteostationsData { get; set; } = true;
        public WebProxy Proxy { get { return null; } }

        public void Run()
        {
        }

        private bool CheckAvailability(string host)
        {
            return true;
        }

        public ISDMMeteoWebReceiver(string terKod, DateTime beginDate, DateTime endDate, WebProxy proxy, string taskName, IProcessingCenter processingCenter, string downloadMeteoHostNames, string downloadMeteoPath, Action<IISDMDownloader, DownloaderTypeEnum> updateData, bool isUpdateMeteostationsData = false, bool isMeteoData = false)
        {
        }

        private bool UserAbortDownload()
        {
            return true;
        }

        private void UpdateDataFromServer(int percent, string message)
        {
        }

        /// <summary>
        /// Returns true only when the host answers an ICMP echo within 5000 ms; a host that blocks
        /// ping counts as unreachable even if its web server is up.
        /// </summary>
        private bool PingSite(string url)
        {
            // Throws UriFormatException on a relative or malformed url, so the caller must pass an
            // absolute address.
            System.Uri uri = new System.Uri(url);
            Ping ping = new Ping();
            PingReply pingReply = ping.Send(uri.Host, 5000);

            if (pingReply == null || pingReply.Status != IPStatus.Success)
                return false;

            return true;

        }

        /// <summary>
        /// Returns the path of a new temporary file holding the data, or null when the local file
        /// is missing, the host does not answer, or the download throws. The caller owns the
        /// temporary file and must delete it.
        /// </summary>
        public string GetMeteoFromServer(string address)
        {
            Uri uri = new Uri(address);
            // A file URI is copied directly and never pinged, so failures in this branch are not
            // caught here.
            if (uri.IsFile)
            {
                if (File.Exists(uri.LocalPath))
                {
                    string tempMeteoPath = Path.GetTempPath();
                    if (!Directory.Exists(tempMeteoPath))
                        Directory.CreateDirectory(tempMeteoPath);
                    var path = Path.GetTempFileName();

                    // Overwrite is required because GetTempFileName already created an empty file
                    // at that path.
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

                // Pinging first avoids waiting on the WebClient timeout when the host is down.
                if (PingSite(address))
                {
                    WebClient wc = new WebClient();
                    var path2 = Path.GetTempFileName();
                    wc.DownloadFile(address, path2);

                    return path2;
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
