using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using Priravo.Common.Model;
using Torsalin.Common.Logging;
using Torsalin.Common.Threading;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    /// <summary>
    /// Источник данных ИСДМ: мониторинг (пожары, метео) или данные ФГУ (формы).
    /// </summary>
    public enum ISDMProvider
    {
        Monitor,
        FguData
    }

    /// <summary>
    /// Данные, загруженные из ИСДМ по субъекту, для сохранения (IISDMSaver).
    /// </summary>
    public class ISDMMessage
    {
        public string SubjectId { get; set; }
        public string Data { get; set; }
    }

    /// <summary>
    /// Даты, с которых начинается следующая загрузка по расписанию.
    /// </summary>
    public static class IsdmSettings
    {
        public static DateTime DateFromSchedulerForm28 { get; set; } = DateTime.Today;
        public static DateTime DateFromScheduler { get; set; } = DateTime.Today;
    }

    /// <summary>
    /// Пожароопасный сезон текущего года: с 1 апреля по 31 октября.
    /// </summary>
    public static class PriravoUtils
    {
        public static DateTime CurrentSeasonBeginDateTime
        {
            get { return new DateTime(DateTime.Today.Year, 4, 1); }
        }

        public static DateTime CurrentSeasonEndDateTime()
        {
            return new DateTime(DateTime.Today.Year, 10, 31, 23, 59, 59);
        }
    }

    /// <summary>
    /// Доступ сервера к базе данных; снимается, когда база недоступна.
    /// </summary>
    public static class AviralServerState
    {
        public static bool AccessToDatabase { get; set; } = true;
    }

    public static class DownloaderExtension
    {
        /// <summary>
        /// Прокси по адресу; учетные данные - только если задано имя пользователя.
        /// </summary>
        public static WebProxy CreateProxy(string address, string userName, string password)
        {
            var proxy = new WebProxy(address, true);
            if (!string.IsNullOrWhiteSpace(userName))
                proxy.Credentials = new NetworkCredential(userName, password);
            return proxy;
        }
    }

    public static class ISDMHelper
    {
        /// <summary>
        /// Есть ли в списке незавершенная задача данного типа.
        /// </summary>
        public static bool IsTaskStarted(List<IISDMDownloader> tasks, DownloaderTypeEnum type)
        {
            return tasks != null && tasks.Any(x => x.TaskType == type && !x.IsStopped);
        }
    }

    /// <summary>
    /// Задача загрузки: выполняет приемники (по одному на субъект) по очереди в пуле потоков,
    /// считает процент выполнения и передает сообщения приемников менеджеру.
    /// </summary>
    public abstract class ISDMDownloaderTask : IISDMDownloader
    {
        private readonly List<IISDMDownloader> receivers = new List<IISDMDownloader>();
        private volatile bool isStopped;
        private int percent;
        protected readonly Logger log;

        protected ISDMDownloaderTask(string name, ISDMProvider provider, DownloaderTypeEnum taskType)
        {
            Name = name;
            Provider = provider;
            TaskType = taskType;
            log = Logger.GetLogger(GetType());
        }

        public event EventHandler<UserMessageEventArgs> OnChangeMeteoProgress;

        public string Name { get; private set; }
        public ISDMProvider Provider { get; private set; }
        public DownloaderTypeEnum TaskType { get; private set; }
        public bool IsStopped { get { return isStopped; } }
        public int PersentDownload { get { return percent; } }
        public int Percent { get { return percent; } set { percent = value; } }
        public string Message { get; set; }
        public string TaskName { get { return Name; } set { Name = value; } }

        /// <summary>
        /// Приемники, уже выполненные или выполняемые задачей.
        /// </summary>
        public IList<IISDMDownloader> Receivers { get { return receivers; } }

        public void AbortDownload()
        {
            StopDownload(true, "Остановка пользователем");
        }

        public void StopDownload(bool byUser, string message)
        {
            isStopped = true;
            lock (receivers)
                receivers.ForEach(x => x.AbortDownload());
            SendMessage(message);
        }

        protected static IEnumerable<string> SplitSubjects(string subjectsCodes)
        {
            var codes = (subjectsCodes ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToList();
            return codes.Count == 0 ? new List<string> { "" } : codes;
        }

        /// <summary>
        /// Запускает приемники в пуле потоков; по окончании задача считается завершенной.
        /// </summary>
        protected void Start(IEnumerable<IISDMDownloader> list)
        {
            lock (receivers)
            {
                receivers.Clear();
                receivers.AddRange(list);
            }
            isStopped = false;
            percent = 0;
            System.Threading.ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    for (int i = 0; i < receivers.Count && !isStopped; i++)
                    {
                        ((IRunnable)receivers[i]).Run();
                        percent = (i + 1) * 100 / receivers.Count;
                        SendMessage(String.Format("{0}: {1} {2}%", Name, receivers[i].Name, percent));
                    }
                }
                catch (Exception ex)
                {
                    log.Error(Name + ": " + ex.Message, ex);
                    SendMessage(Name + ": ошибка " + ex.Message);
                }
                finally
                {
                    isStopped = true;
                }
            });
        }

        /// <summary>
        /// Получает приемник, загрузивший пожары (WebFireConnection), для разбора и сохранения.
        /// </summary>
        public Action<IISDMDownloader> DataReceived { get; set; }

        /// <summary>
        /// Сообщение приемника о загруженных данных.
        /// </summary>
        protected void ReceiverUpdated(IISDMDownloader receiver, DownloaderTypeEnum type)
        {
            if (type == DownloaderTypeEnum.WebFireConnection && DataReceived != null)
                DataReceived(receiver);
            SendMessage(receiver.Message);
        }

        protected void SendMessage(string message)
        {
            Message = message;
            var handler = OnChangeMeteoProgress;
            if (handler != null)
                handler(this, new UserMessageEventArgs(message, null, Name, (int)TaskType, percent));
        }
    }

    /// <summary>
    /// Загрузка пожаров с сервера ИСДМ Вэб по субъектам.
    /// </summary>
    public class FiresDownloaderTask : ISDMDownloaderTask
    {
        public FiresDownloaderTask(string name, ISDMProvider provider)
            : base(name, provider, DownloaderTypeEnum.FiresDownload)
        {
        }

        public void StartImport(string subjectsCodes, WebProxy proxy, string downloadFiresHostNames, string downloadFiresLoginPath,
            string downloadFiresPath, string login, string password, DateTime beginDate, DateTime endDate, bool detail)
        {
            Start(SplitSubjects(subjectsCodes).Select(s => (IISDMDownloader)new ISDMFireWebReceiver(new IsdmFireWebReceiverParameters(
                s, beginDate, endDate, login, password, proxy, Name, null, downloadFiresHostNames, downloadFiresLoginPath,
                downloadFiresPath, detail, ReceiverUpdated))).ToList());
        }
    }

    /// <summary>
    /// Загрузка метеоданных (и прогнозов) по субъектам.
    /// </summary>
    public class MeteoDownloaderTask : ISDMDownloaderTask
    {
        private readonly string downloadMeteoPath;
        private readonly bool meteoForecast;
        private readonly bool isMeteoData;

        public DateTime BeginDate { get; private set; }
        public DateTime EndDate { get; private set; }

        public MeteoDownloaderTask(string name, string downloadMeteoPath, DateTime beginDate, DateTime endDate, ISDMProvider provider, bool meteoForecast, bool isMeteoData = false)
            : base(name, provider, DownloaderTypeEnum.MeteoDownload)
        {
            this.downloadMeteoPath = downloadMeteoPath;
            BeginDate = beginDate;
            EndDate = endDate;
            this.meteoForecast = meteoForecast;
            this.isMeteoData = isMeteoData;
        }

        public void StartImport(string subjectsCodes, WebProxy proxy, string downloadMeteoHostNames, DateTime beginDate, DateTime endDate, bool isUpdateMeteostationsData)
        {
            Start(SplitSubjects(subjectsCodes).Select(s => (IISDMDownloader)new ISDMMeteoWebReceiver(
                s, beginDate, endDate, proxy, Name, null, downloadMeteoHostNames, downloadMeteoPath, ReceiverUpdated,
                isUpdateMeteostationsData, isMeteoData || meteoForecast)).ToList());
        }
    }
}
