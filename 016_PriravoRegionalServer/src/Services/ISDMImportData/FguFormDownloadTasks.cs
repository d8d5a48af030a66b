using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Data.GalnoLin.Model.Old;
using Priravo.Common.Model;
using Torsalin.Common.Logging;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    /// <summary>
    /// Загрузка форм с сервера ФГУ (через IFormsFromFguDownloader) в пуле потоков. Когда данные
    /// получены, IsCanPerformARun становится true и подписчик разбирает их (ParseData).
    /// </summary>
    public abstract class FguFormDownloadTask : INotifyPropertyChanged
    {
        private bool isCanPerformARun;
        private volatile bool isStopped;
        protected readonly Logger log;

        protected FguFormDownloadTask(string name, ISDMProvider provider, string proxyAddress, string proxyUserName, string proxyPassword)
        {
            Name = name;
            Provider = provider;
            ProxyAddress = proxyAddress;
            ProxyUserName = proxyUserName;
            ProxyPassword = proxyPassword;
            log = Logger.GetLogger(GetType());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; private set; }
        public ISDMProvider Provider { get; private set; }
        public string ProxyAddress { get; private set; }
        public string ProxyUserName { get; private set; }
        public string ProxyPassword { get; private set; }
        public string Message { get; set; }
        public bool IsStopped { get { return isStopped; } }

        /// <summary>
        /// Загрузчик форм ФГУ.
        /// </summary>
        internal IFormsFromFguDownloader Downloader { get; set; } = new FormsFromFguDownloader();

        /// <summary>
        /// Данные загружены и могут быть разобраны.
        /// </summary>
        public bool IsCanPerformARun
        {
            get { return isCanPerformARun; }
            private set
            {
                isCanPerformARun = value;
                var handler = PropertyChanged;
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs("IsCanPerformARun"));
            }
        }

        public void StopDownload(bool byUser, string message)
        {
            isStopped = true;
            Message = message;
        }

        protected void Run(Action download)
        {
            isStopped = false;
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    download();
                    if (!isStopped)
                        IsCanPerformARun = true;
                }
                catch (Exception ex)
                {
                    Message = Name + ": " + ex.Message;
                    log.Error(Message, ex);
                    isStopped = true;
                }
            });
        }
    }

    /// <summary>
    /// Загрузка формы 28 (сведения о лесных пожарах за день) по субъектам за период.
    /// </summary>
    public class Form28FromFguDownloaderTask : FguFormDownloadTask
    {
        private List<avia_21_day> downloaded = new List<avia_21_day>();

        public Form28FromFguDownloaderTask(string name, ISDMProvider provider, string proxyAddress, string proxyUserName, string proxyPassword)
            : base(name, provider, proxyAddress, proxyUserName, proxyPassword)
        {
        }

        /// <summary>
        /// Разобранные строки формы 28.
        /// </summary>
        public List<avia_21_day> Data { get; private set; } = new List<avia_21_day>();

        public void StartDownload(string[] subjects, DateTime beginDate, DateTime endDate)
        {
            Run(() =>
            {
                foreach (var subject in subjects)
                {
                    var ter = subject;
                    var rows = Downloader.Download28(q => q.Where(x => x.ter.StartsWith(ter) && x.dDate >= beginDate && x.dDate <= endDate));
                    if (rows != null)
                        downloaded.AddRange(rows);
                }
            });
        }

        /// <summary>
        /// Оставляет строки за период с dateFrom по dateTo включительно (по дням).
        /// </summary>
        public void ParseData(DateTime dateFrom, DateTime dateTo)
        {
            Data = downloaded.Where(x => x.dDate.Date >= dateFrom.Date && x.dDate.Date <= dateTo.Date).ToList();
            Message = Name + ": строк " + Data.Count;
        }
    }

    /// <summary>
    /// Загрузка формы 27 (сведения об обнаружении пожаров) по запросам пользователя.
    /// </summary>
    public class Form27DownloadTask : FguFormDownloadTask
    {
        private List<IsdmDownloadRequest> requests = new List<IsdmDownloadRequest>();
        private List<Avia_23> downloaded = new List<Avia_23>();

        public Form27DownloadTask(string name, ISDMProvider provider, string proxyAddress, string proxyUserName, string proxyPassword)
            : base(name, provider, proxyAddress, proxyUserName, proxyPassword)
        {
        }

        /// <summary>
        /// Разобранные строки формы 27.
        /// </summary>
        public List<Avia_23> Data { get; private set; } = new List<Avia_23>();

        public void StartDownload(List<IsdmDownloadRequest> isdmDownloadRequests)
        {
            requests = isdmDownloadRequests;
            Run(() =>
            {
                foreach (var request in requests)
                {
                    var rows = Downloader.Download27();
                    if (rows != null)
                        downloaded.AddRange(rows);
                }
            });
        }

        /// <summary>
        /// Оставляет строки, дата обследования которых попадает в период одного из запросов.
        /// </summary>
        public void ParseData()
        {
            Data = downloaded.Where(x => requests.Any(r => x.dDateOb >= r.DateFrom && x.dDateOb <= r.DateTo)).ToList();
            Message = Name + ": строк " + Data.Count;
        }
    }
}

namespace Priravo.Regional.Server.Services.FguData
{
    using Priravo.Regional.Server.Services.ISDMImportData;

    /// <summary>
    /// Загрузка пожаров 1-ЛО-1 (ФГУ) по запросам пользователя, как их запускает менеджер импорта ИСДМ.
    /// Полная выгрузка в Dinamika 1-ЛО-2 - в FiresR1Lo1DownloadTask.cs другой версии (вне сборки).
    /// </summary>
    internal sealed partial class FiresR1Lo1DownloadTask : FguFormDownloadTask
    {
        public FiresR1Lo1DownloadTask(string name, ISDMProvider provider, string proxyAddress, string proxyUserName, string proxyPassword)
            : base(name, provider, proxyAddress, proxyUserName, proxyPassword)
        {
        }

        /// <summary>
        /// Пожары, обнаруженные в периоды запросов.
        /// </summary>
        public List<Fires> Data { get; } = new List<Fires>();

        public void StartDownload(List<IsdmDownloadRequest> isdmDownloadRequests)
        {
            Run(() =>
            {
                foreach (var request in isdmDownloadRequests)
                {
                    var from = request.DateFrom;
                    var to = request.DateTo;
                    var rows = Downloader.DownloadFires(q => q.Where(x => x.DateDetect >= from && x.DateDetect <= to));
                    if (rows != null)
                        Data.AddRange(rows);
                }
            });
        }
    }
}
