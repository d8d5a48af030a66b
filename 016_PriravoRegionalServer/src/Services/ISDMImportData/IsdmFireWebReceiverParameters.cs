using System;
using System.Net;
using Torsalin.Server.Services.Processing;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    //Параметры Web-приемника IsdmRx
    public class IsdmFireWebReceiverParameters
    {
        public string TerKod { get; private set; }
        public DateTime BeginDate { get; private set; }
        public DateTime EndDate { get; private set; }
        public string Login { get; private set; }
        public string Password { get; private set; }
        public WebProxy Proxy { get; private set; }
        public string TaskName { get; private set; }
        public IProcessingCenter ProcessingCenter { get; private set; }
        /// <summary>
        /// Unlike the other values, the host and the two paths have public setters, so they can be
        /// changed after construction.
        /// </summary>
        public string DownloadFiresHostNames { get; set; }
        public string DownloadFiresLoginPath { get; set; }
        public string DownloadFiresPath { get; set; }
        public bool DownloadDetail { get; private set; }
        /// <summary>
        /// Callback that receives a downloader and its downloader type when data is to be updated.
        /// </summary>
        public Action<IISDMDownloader, DownloaderTypeEnum> UpdateData { get; private set; }
        /// <summary>
        /// The receiver names its download by the subject (territory code) it asks for.
        /// </summary>
        public string Subject { get { return TerKod; } }
        /// <summary>
        /// Protocol of the login request; the fire queries themselves are http on port 8080.
        /// </summary>
        public string Protocol { get; set; } = "http";
        /// <summary>
        /// Writes each GET query to the log before it is sent.
        /// </summary>
        public bool ShowGetQueryLog { get; set; }
        /// <summary>
        /// Time to wait for a server answer, in milliseconds.
        /// </summary>
        public int TimeToWaitResponce { get; set; } = 60000;
        /// <summary>
        /// All values are stored as given: nulls are accepted and BeginDate is not checked against
        /// EndDate.
        /// </summary>
        public IsdmFireWebReceiverParameters(string terKod, DateTime beginDate, DateTime endDate, string login,
            string password, WebProxy proxy, string taskName, IProcessingCenter processingCenter,
            string downloadFiresHostNames, string downloadFiresLoginPath, string downloadFiresPath, bool downloadDetail, Action<IISDMDownloader,DownloaderTypeEnum> updateData)
        {
            TerKod = terKod;
            BeginDate = beginDate;
            EndDate = endDate;
            Login = login;
            Password = password;
            Proxy = proxy;
            TaskName = taskName;
            ProcessingCenter = processingCenter;
            DownloadFiresHostNames = downloadFiresHostNames;
            DownloadFiresLoginPath = downloadFiresLoginPath;
            DownloadFiresPath = downloadFiresPath;
            DownloadDetail = downloadDetail;
            UpdateData = updateData;
        }
    }
}
