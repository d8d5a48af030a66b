/*
 * Downloads fire records from a web monitoring server and passes them on to a callback. The
 * constructor copies its settings from a parameter object, raises the response timeout to at least
 * 1000, and builds a task name from the current clock. Run looks up the usable addresses, fetches
 * fires through them, and calls updateData only when the fetch returns at least one record. Any
 * exception from these steps is logged, not rethrown. Percent, Message and the date range are
 * public, so the callback and callers can read them.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Torsalin.Common.Logging;
using Torsalin.Common.Threading;
using Torsalin.Server.Services.Processing;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    /// <summary>
    ///     Загрузчик пожаров с сервера ИСДМ Вэб
    /// </summary>
    public partial class ISDMFireWebReceiver : IRunnable, IISDMDownloader
    {
        private readonly string login;
        private string password;
        private string terKod;
        private readonly WebProxy proxy;
        private string prot;
        private readonly bool showQr;
        private readonly int timeToWaitResponce;
        private string taskName;
        private readonly Logger log;
        private int percent;
        private readonly IProcessingCenter processingCenter;
        private readonly Action<IISDMDownloader, DownloaderTypeEnum> updateData;
        private bool isAborted;

        public int Percent
        {
            get { return percent; }
            set { percent = value; }
        }

        public string Message { get; set; }

        public string TaskName
        {
            get { return taskName; }
            set { taskName = value; }
        }

        /// <summary>
        /// Only sets isAborted, and nothing in this class clears it, so one call affects the rest
        /// of this instance's life.
        /// </summary>
        public void AbortDownload()
        {
            isAborted = true;
        }

        public string DownloadFiresHostNames { get; set; }

        public string DownloadFiresLoginPath { get; set; }

        public string DownloadFiresPath { get; set; }

        public DateTime BeginDate { get; set; }

        public DateTime EndDate { get; set; }

        public string Subject { get; set; }

        public string Login
        {
            get { return login; }
        }

        public string Password
        {
            get { return password; }
        }

        public string TerKod
        {
            get { return terKod; }
            set { terKod = value; }
        }

        public WebProxy Proxy
        {
            get { return proxy; }
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ISDMFireWebReceiver"/>
        /// </summary>
        public ISDMFireWebReceiver(IsdmFireWebReceiverParameters isdmFireWebReceiverParameters)
        {
            DownloadFiresHostNames = isdmFireWebReceiverParameters.DownloadFiresHostNames;
            DownloadFiresLoginPath = isdmFireWebReceiverParameters.DownloadFiresLoginPath;
            DownloadFiresPath = isdmFireWebReceiverParameters.DownloadFiresPath;
            BeginDate = isdmFireWebReceiverParameters.BeginDate;
            EndDate = isdmFireWebReceiverParameters.EndDate;
            Subject = isdmFireWebReceiverParameters.Subject;
            login = isdmFireWebReceiverParameters.Login;
            password = isdmFireWebReceiverParameters.Password;
            terKod = isdmFireWebReceiverParameters.TerKod;
            proxy = isdmFireWebReceiverParameters.Proxy;

            prot = isdmFireWebReceiverParameters.Protocol;
            showQr = isdmFireWebReceiverParameters.ShowGetQueryLog;
            // A configured value below the floor is raised, so 200 becomes 1000, while 5000 stays
            // 5000.
            timeToWaitResponce = Math.Max(isdmFireWebReceiverParameters.TimeToWaitResponce, 1000);
            // Ticks count 100-nanosecond units, so receivers created at different moments get
            // different names, such as the prefix followed by a long tick count.
            taskName = "ISDM_Lance_IN" + DateTime.Now.Ticks;
            log = Logger.GetLogger("ISDMFire Downloader");
            percent = 0;
            processingCenter = isdmFireWebReceiverParameters.ProcessingCenter;
            updateData = isdmFireWebReceiverParameters.UpdateData;
        }

        #region Приватные методы

        /// <summary>
        /// Builds a four-zero prefix, the year, then the last day of February, using a year
        /// divisible by four as leap. For example, 2024 gives "000020240229" and 2023 gives
        /// "000020230228".
        /// </summary>
        private string GetSeason(DateTime date)
        {
            return "0000" + date.Year + ((date.Year % 4 == 0) ? "0229" : "0228");
        }

        private string DateToString(DateTime date)
        {
            // Day, month and hour are not padded; only the minute gets a leading zero. For
            // example, 5 March 2024 9:07 gives "5.3.2024 9:07".
            return date.Day + "." + date.Month + "." + date.Year + " " + date.Hour + ":" + ((date.Minute < 10) ? ("0" + date.Minute) : date.Minute.ToString());
        }

        private string BeginDateForQuery
        {
            // Hour, minute and second are appended with two digits each. For example, 5 March 2024
            // 09:07:03 gives "000020240305090703".
            get { return "0000" + BeginDate.ToString("yyyyMMdd") + BeginDate.ToString("HHmmss"); }
        }

        private string EndDateForQuery
        {
            // Same layout as BeginDateForQuery, giving the upper bound of the same interval.
            get { return "0000" + EndDate.ToString("yyyyMMdd") + EndDate.ToString("HHmmss"); }
        }

        private IEnumerable<string> NeedQueryGet(string validDownloadAddress)
        {
            // The sequence is lazy, so BeginDate and EndDate are read when it is enumerated, not
            // when this method is called. Each of the three URLs asks for the same interval
            // filtered by a different field: acquisition, extinguishing and last modification. The
            // address supplies only the host, and port 8080 is fixed.
            yield return "http://" + validDownloadAddress + ":8080/monitoring/fires?timeinterval=" + "date_acq" + "," + BeginDateForQuery + "," + EndDateForQuery;
            yield return "http://" + validDownloadAddress + ":8080/monitoring/fires?timeinterval=date_extinguished," + BeginDateForQuery + "," + EndDateForQuery;
            yield return "http://" + validDownloadAddress + ":8080/monitoring/fires?timeinterval=lastmodified," + BeginDateForQuery + "," + EndDateForQuery;
        }

        private string PropPost
        {
            // A JSON-RPC auth request. Login and password are put into the text as they are. It
            // differs from NeedQueryPost only in mg_version, 5.4 here against 5.1 there.
            get { return "{ \"jsonrpc\": \"2.0\", \"method\": \"auth\", \"id\": \"1\",\"params\": { \"mg_version\":\"5.4\", \"username\":\"" + login + "\", \"password\":\"" + password + "\" }}"; }
        }

        private string NeedQueryPost
        {
            get { return "{ \"jsonrpc\": \"2.0\", \"method\": \"auth\", \"id\": \"1\",\"params\": { \"mg_version\":\"5.1\", \"username\":\"" + login + "\", \"password\":\"" + password + "\" }}"; }
        }
        #endregion

        #region Реализация IRunnable

        /// <summary>
        /// Выполняет загрузку пожаров сервера ИСДМ Вэб
        /// </summary>
        public void Run()
        {
            try
            {
                log.Info("Запускаем загрузку пожаров с сервера...");
                // The returned pair is split into two arguments for GetFiresFromServer. A null
                // pair ends the run after logging the configured host names.
                var validAddresses = GetValidAddresses();
                if (validAddresses == null)
                {
                    // Logger (027) writes errors at every level, so no IsErrorEnabled check is needed.
                    log.Error("Не удалось подключиться к серверу " + DownloadFiresHostNames);
                    return;
                }
                var result = GetFiresFromServer(validAddresses.Item1, validAddresses.Item2);
                if (result == null)
                {
                    log.Error("Не удалось загрузить информацию о пожарах с сервера");
                    return;
                }
                // An empty result also stops the run, so updateData is called only when at least
                // one record came back.
                if (result.Count == 0)
                {
                    log.Error("Которая выдала ошибку: " + GetType());
                    return;
                }

                // The receiver passes itself so the callback can read its dates, progress and
                // message. WebFireConnection tells the callback which kind of downloader produced
                // the data.
                updateData(this, DownloaderTypeEnum.WebFireConnection);

                log.Info("Загрузка пожаров с сервера завершена");
            }
            catch (Exception exception)
            {
                // The exception object is logged along with its message. Run then returns
                // normally, so the caller never sees the failure.
                log.Error("Ошибка при загрузке пожаров с сервера: " + exception.Message, exception);
            }
        }

        /// <summary>
        /// Комментарий к заданию
        /// </summary>
        public string Name { get { return Subject; } }

        /// <summary>
        /// Состояние выполняемого задания.
        /// </summary>
        public TaskState State { get; set; }

        /// <summary>
        /// Время добавления задания в пул задач.
        /// </summary>
        public DateTime PooledTime { get; set; }
        #endregion
    }
}
