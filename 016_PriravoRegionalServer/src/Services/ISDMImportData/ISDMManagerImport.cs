/*
 * Runs the ISDM imports for fires, meteo, form 28, form 27 and Lo1/R1 fires. Some downloaders are
 * built for the scheduler and others are started on a user's request, and each group is kept in
 * its own lists or fields. Scheduled import goes through StartImportData with a null request,
 * under the anchor lock: it checks database access, subscribes, sets taskStarted, builds the
 * scheduler downloaders and moves the date window stored in IsdmSettings. StopImportData undoes
 * these steps under the same lock. Fire downloaders pass their responses to ParseFires, which
 * calls ProcessRequest to parse the JSON and save it to YasenOldEntities. Progress from
 * downloaders reaches the user as State.Process messages through SendMessageUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Net;
using System.ServiceModel;
using System.ComponentModel;
using Torsalin.Server.Services.Processing;
using Torsalin.Server.Services.Processing.MessageDriven;
using Priravo.Common.Model;
using Torsalin.Common.Scheduling;
using Priravo.Regional.Server.Services.FguData;
//using PriravoDataContext = Priravo.Server.PriravoDataContext;
using Torsalin.Common;
using Torsalin.Common.Querying;
using Torsalin.Common.Threading;
using Data.Galretia.Model.Old;
using Newtonsoft.Json.Linq;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    public partial class ISDMManagerImport : MessageDrivenTask, IISDMManagerImport, IDisposable, IContextListener
    {
        #region VARIABLES
        /// <summary>
        /// Set only by Dispose(true). Dispose() returns early once it is set, and StopImportData
        /// returns before tearing anything down, because disposal has already removed the scheduler
        /// tasks and the subscription.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// список мониторов на загрузку
        /// </summary>
        private IScheduler scheduler;
        /// <summary>
        /// schedulerTasks holds the fires and meteo downloaders built for the scheduler, and
        /// userTasks holds those started on request. Both lists feed the percentage averages and
        /// the StopAll* helpers. Form 28 scheduler tasks live in their own list instead.
        /// </summary>
        private List<IISDMDownloader> schedulerTasks = new List<IISDMDownloader>();
        private List<IISDMDownloader> userTasks = new List<IISDMDownloader>();

        /// <summary>
        /// Used by the user-stop methods to clear the status message named after each stopped
        /// download.
        /// </summary>
        private IProcessingCenter processingCenter;

        /// <summary>
        /// процент метео
        /// </summary>
        private double percentMeteo;
        /// <summary>
        /// процент пожаров
        /// </summary>
        private double percentFires;
        /// <summary>
        /// процент всех задач
        /// </summary>
        private int percentAll;
        /// <summary>
        /// Lock object for StartImportData and StopImportData, so checking and changing taskStarted
        /// happens as one step.
        /// </summary>
        private object anchor = new object();

        /// <summary>
        /// Changed only through TaskStart and TaskEnd. It makes a second scheduled start, or a stop
        /// without a start, do nothing.
        /// </summary>
        private bool taskStarted = false;

        /// <summary>
        /// подписка на изменение данных
        /// </summary>
        private ClientSubscription subscription;

        /// <summary>
        /// Created the first time StartImportForm28User runs. Tasks are added to it and never
        /// removed.
        /// </summary>
        private List<Form28FromFguDownloaderTask> userForm28downloaderTask;
        /// <summary>
        /// Holds one form 27 task. A new request replaces the reference once the old task has
        /// stopped or is ready to run.
        /// </summary>
        private Form27DownloadTask userForm27downloaderTask;
        /// <summary>
        /// Filled by AddForm28TaskToScheduler, then stopped and emptied by RemoveTasksScheduler.
        /// </summary>
        private List<Form28FromFguDownloaderTask> schedulerForm28downloaderTask = new List<Form28FromFguDownloaderTask>();
        /// <summary>
        /// Holds one Lo1/R1 task. It is replaced only after the previous one reports IsStopped.
        /// </summary>
        private FiresR1Lo1DownloadTask userFormLo1R1DownloaderTask;
        /// <summary>
        /// The scheduler's date window, copied from IsdmSettings when the scheduled import starts.
        /// </summary>
        private DateTime dateFromScheduler;
        private DateTime dateToScheduler;
        /// <summary>
        /// The form 28 window. form28DownnloadTask_PropertyChanged passes it to ParseData.
        /// </summary>
        private DateTime dateFromSchedulerForm28;
        private DateTime dateToSchedulerForm28;
        /// <summary>
        /// Set in the constructor and exposed through SchedulerServiceName.
        /// </summary>
        private string schedulerServiceName;
        #endregion

        #region IDISPOSABLE
        /// <summary>
        /// Disposal runs once: repeat calls return at the disposed check.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            // SuppressFinalize sits in finally, so it still runs if Dispose(true) throws while
            // stopping tasks.
            try
            {
                Dispose(true);
            }
            finally
            {
                GC.SuppressFinalize(this);
            }

        }

        /// <summary>
        /// Only the explicit path (disposing == true) releases the subscription. A finalizer-style
        /// call only passes on to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposed is set before the teardown. If it throws, Dispose() and StopImportData
            // still treat the object as disposed.
            if (disposing)
            {
                disposed = true;
                // Scheduler tasks are stopped and unscheduled before the subscription goes. The
                // null-conditional covers a subscription that was never created.
                RemoveTasksScheduler();
                subscription?.Dispose();
            }

            // Runs on both paths, so the base class always gets its disposal call.
            base.Dispose(disposing);
        }
        #endregion

        public void Update(EntityStateEntry entry)
        {

        }

        /// <summary>
        /// Разбирает ответы приемника пожаров ИСДМ (ISDMFireWebReceiver.Fires: JSON-массивы пожаров с полями id,
        /// number, lat, lon, date_acq, lastmodified, date_extinguished, area, forest_area, state, forestry, zone,
        /// exclusion_reason) в пожары ISDMFire и сохраняет их в базе ЯСЕНЬ по территории субъекта. Пожар, пришедший
        /// в нескольких ответах, берется один раз. Возвращает сводку по разобранным пожарам.
        /// </summary>
        protected override object ProcessRequest(object request)
        {
            // Any other request type, or a receiver without responses, returns null. ParseFires
            // then sends no message.
            var receiver = request as ISDMFireWebReceiver;
            if (receiver == null || receiver.Fires == null)
                return null;

            // Deduplicates by the id string. The first copy of a fire is kept, and later copies
            // are skipped before they are counted or saved.
            var fires = new Dictionary<string, ISDMFire>();
            var result = new ParseFireData();
            foreach (var answer in receiver.Fires)
            {
                // Each response is one JSON array text. JArray.Parse sits outside the try below,
                // so malformed JSON throws to the caller and nothing is saved.
                foreach (JObject item in JArray.Parse(answer))
                {
                    // id and uniqISDM both come from "id", and FixArea and AreaAll both come from
                    // "area". Missing lat, lon, area and state become 0. date_acq is cast to a
                    // non-nullable DateTime, so a missing or null value throws.
                    var fire = new ISDMFire
                    {
                        id = (string)item["id"],
                        uniqISDM = (string)item["id"],
                        cNumber = (string)item["number"],
                        fShirota = (double?)item["lat"] ?? 0,
                        fDolgota = (double?)item["lon"] ?? 0,
                        FirstFixDate = (DateTime)item["date_acq"],
                        LastFixDate = (DateTime?)item["lastmodified"],
                        LiqDate = (DateTime?)item["date_extinguished"],
                        FixArea = (decimal?)item["area"] ?? 0,
                        AreaAll = (decimal?)item["area"] ?? 0,
                        areaLesTotal = (decimal?)item["forest_area"],
                        cCodState = (int?)item["state"] ?? 0,
                        LeshozPartName = (string)item["forestry"],
                        ISDMFireExclusionReasonId = (byte?)item["exclusion_reason"]
                    };
                    // Stops the same fire being added twice and counted twice in the summary when
                    // it appears in more than one response.
                    if (fires.ContainsKey(fire.id))
                        continue;
                    fires.Add(fire.id, fire);

                    // Each fire gives a one-fire summary that is merged into result. Math.Round on
                    // decimal rounds halves to even: an area of 2.5 counts as 2 and 3.5 as 4. A
                    // null forest_area counts as 0. Zona is read straight from the JSON because
                    // ISDMFire keeps no zone here.
                    var fireData = new ParseFireData
                    {
                        TotalFireCount = 1,
                        TotalFireArea = (int)Math.Round(fire.AreaAll),
                        TotalLesnArea = (int)Math.Round(fire.areaLesTotal ?? 0),
                        Leshoz = new System.Collections.Specialized.StringCollection(),
                        Zona = (string)item["zone"],
                        FireReasonsList = new List<ISDMFireExclusionReason>()
                    };
                    // Empty forestry names and missing exclusion reasons are left out of the
                    // summary lists.
                    if (!string.IsNullOrEmpty(fire.LeshozPartName))
                        fireData.Leshoz.Add(fire.LeshozPartName);
                    if (fire.ISDMFireExclusionReasonId.HasValue)
                        fireData.FireReasonsList.Add(new ISDMFireExclusionReason { Id = fire.ISDMFireExclusionReasonId.Value });
                    result.AddFireData(fireData);
                }
            }

            // Database errors are logged and reported through ChangeTaskResult, but the parsed
            // summary is still returned. ParseFires therefore reports the counts even when the
            // save failed.
            try
            {
                using (var context = new YasenOldEntities())
                {
                    foreach (var fire in fires.Values)
                    {
                        // The Ter row is matched by the receiver's subject and by the year of the
                        // first fix, so a fire first fixed in one year uses that year's row. A
                        // fire with no matching row is not saved, but it stays in the summary.
                        var ter = context.Ter.FirstOrDefault(x => x.ter1 == receiver.Subject && x.Year == fire.FirstFixDate.Year);
                        if (ter == null)
                            continue;
                        fire.TerId = ter.TerId;
                        // The lookup loads any existing row into the context. ApplyCurrentValues
                        // can then copy the new values onto that tracked entity; otherwise the
                        // fire is added as new.
                        if (context.ISDMFire.FirstOrDefault(x => x.id == fire.id) == null)
                            context.ISDMFire.AddObject(fire);
                        else
                            context.ISDMFire.ApplyCurrentValues(fire);
                    }
                    // All fires of the request are written with a single SaveChanges call.
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                managerLog.Error("Сохранение пожаров ИСДМ: " + ex.Message, ex);
                ChangeTaskResult(this, "Сохранение пожаров ИСДМ по субъекту " + receiver.Subject);
            }
            return result;
        }

        /// <summary>
        /// Разбирает и сохраняет пожары, загруженные приемником; пользователю - сводка.
        /// </summary>
        private void ParseFires(IISDMDownloader receiver)
        {
            // Set as DataReceived on every fire downloader, so each fire download ends here. The
            // message uses the downloader's Name as the subject label.
            var fires = (ParseFireData)ProcessRequest(receiver);
            if (fires != null)
                SendMessageUser(String.Format("Пожары ИСДМ по субъекту {0}: {1}, площадь {2} га, лесная {3} га", receiver.Name, fires.TotalFireCount, fires.TotalFireArea, fires.TotalLesnArea));
        }

        public string ProcessingCenterName { get; set; }
        public string SchedulerServiceName
        {
            get { return schedulerServiceName; }
            set { schedulerServiceName = value; }
        }
        /// <summary>
        /// Обновлять информацию о регионах и станциях
        /// </summary>
        public bool DoAutoLoadAll { get; set; } = true;
        /// <summary>
        /// Автоматическая загрузка информации о пожарах
        /// </summary>
        public bool AutoLoadFires { get; set; } = true;
        /// <summary>
        /// Скачивать шлейфы пожаров в интернете и прогнозы индексов
        /// </summary>
        public bool AutoLoadDetailFires { get; set; } = true;
        /// <summary>
        /// Автоматическая загрузка данных формы 28
        /// </summary>
        public bool AutoLoadForm28 { get; set; } = true;
        /// <summary>
        /// Автоматическая загрузка информации о метео
        /// </summary>
        public bool AutoLoadMeteo { get; set; } = true;

        /// <summary>
        /// Автоматическая загрузка прогнорных данных о метео версии 2
        /// </summary>
        public bool AutoLoadMeteoForecast { get; set; } = true;

        /// <summary>
        /// Субъекты загрузки. Разделитель ";"
        /// </summary>
        public string SubjectsCodes { get; set; } = "";
        /// <summary>
        /// Сохранение расписания задач
        /// </summary>
        public string Schedule { get; set; } = "";
        /// <summary>
        /// Хост для скачивания данных о пожарах
        /// </summary>
        public string DownloadFiresHostNames { get; set; }
        /// <summary>
        /// Путь для формы авторизации для скачивания данных о пожарах
        /// </summary>
        public string DownloadFiresLoginPath { get; set; }
        /// <summary>
        /// Путь для скачивания данных о пожарах. Разделитель ";"
        /// </summary>
        public string DownloadFiresPath { get; set; }
        /// <summary>
        /// Логин для доступа в ИСДМ для скачивания данных о пожарах
        /// </summary>
        public string ISDMLoginFires { get; set; } = "";
        /// <summary>
        /// Пароль для доступа в ИСДМ для скачивания данных о пожарах
        /// </summary>
        public string ISDMPasswordFires { get; set; } = "";
        /// <summary>
        /// Прокси для скачивания
        /// </summary>
        public string ProxyAddress { get; set; } = "";
        /// <summary>
        /// Имя пользователя прокси для скачивания
        /// </summary>
        public string ProxyUserName { get; set; } = "";
        /// <summary>
        /// Пароль прокси для скачивания
        /// </summary>
        public string ProxyPassword { get; set; } = "";
        /// <summary>
        /// Хост для скачивания данных о метео 
        /// </summary>
        public string DownloadMeteoHostNames { get; set; }
        /// <summary>
        /// Путь для скачивания данных о метео. Разделитель ";"
        /// </summary>
        public string DownloadMeteoPath { get; set; }

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public ISDMManagerImport(string messageDrivenServiceName, string processingCenterServiceName, string schedulerServiceName)
        {
            // MessageDrivenTask (040) takes no service name: the manager keeps it itself.
            MessageDrivenServiceName = messageDrivenServiceName;
            // Only the service names are stored; no service is looked up here.
            ProcessingCenterName = processingCenterServiceName;
            this.schedulerServiceName = schedulerServiceName;
        }


        /// <summary>
        /// Стартует выполнение задачи по расписанию.
        /// </summary>
        public void StartImportData(IsdmDownloadRequest isdmDownloadRequest)
        {
            // A client's request (ImportISDMDataControl through ISDMImportStartTask) names the data
            // to load and starts the user downloads; without a request the scheduled ones start.
            if (isdmDownloadRequest != null)
            {
                // A user request returns before the lock. User starts therefore neither check nor
                // change taskStarted.
                StartImportUser(isdmDownloadRequest);
                return;
            }

            lock (anchor)
            {
                // A call while the scheduled import is running does nothing.
                if (taskStarted)
                    return;

                // TaskEnd keeps taskStarted false, so a later call can try again once the database
                // is reachable.
                if (!AviralServerState.AccessToDatabase)
                {
                    TaskEnd();
                    return;
                }

                // A failed subscription likewise leaves the import unstarted and open to a retry.
                bool isSubscribe = Subscribe();
                if (!isSubscribe)
                {
                    TaskEnd();
                    return;
                }

                // The flag is set inside the lock before the tasks are built, so a concurrent
                // start waits and then returns.
                TaskStart();

                // DoAutoLoadAll gates all three groups. Each Add* method checks its own flag
                // again.
                if (DoAutoLoadAll)
                {
                    if (AutoLoadFires)
                    {
                        AddFiresTaskToScheduler();
                    }

                    if (AutoLoadForm28)
                    {
                        AddForm28TaskToScheduler();
                    }

                    if (AutoLoadMeteo)
                    {
                        AddMeteoTaskToScheduler(AutoLoadMeteoForecast);
                    }
                }

                // The window runs from the stored "from" date to today. The stored date then moves
                // to today for the next run. Example: if the stored date is the 3rd and today is
                // the 10th, this run uses 3rd..10th and the next run starts from the 10th.
                dateFromSchedulerForm28 = IsdmSettings.DateFromSchedulerForm28;
                dateFromScheduler = IsdmSettings.DateFromScheduler;

                dateToSchedulerForm28 = DateTime.Today;
                dateToScheduler = DateTime.Today;
                // The stored start date moves to today before any download has run, so the next
                // window starts today even if this run fails.
                IsdmSettings.DateFromSchedulerForm28 = DateTime.Today;
                IsdmSettings.DateFromScheduler = DateTime.Today;
                SendMessageUser("Начинаем загрузку данных по ИСДМ-Рослесхоз");
            }
        }

        /// <summary>
        /// Останавливает задачу загрузки данных по расписанию.
        /// </summary>
        public void StopImportData()
        {
            lock (anchor)
            {
                if (!taskStarted)
                    return;

                // Finished user tasks are pruned even when the method then returns because the
                // object is disposed.
                ClearEndedTasks();

                if (disposed)
                    return;

                // Scheduler tasks are removed before taskStarted is cleared and the subscription
                // disposed, mirroring the start steps in reverse.
                RemoveTasksScheduler();

                TaskEnd();

                subscription.Dispose();

                SendMessageUser("Загрузка данных по ИСДМ завершена");
            }
        }

        /// <summary>
        /// Repeats StartImportData's task building and window move without the lock, the
        /// taskStarted check or a subscription, and then calls ScheduleDownloads.
        /// </summary>
        public void AddTasksScheduler()
        {
            if (DoAutoLoadAll)
            {
                if (AutoLoadFires)
                {
                    AddFiresTaskToScheduler();
                }

                if (AutoLoadForm28)
                {
                    AddForm28TaskToScheduler();
                }

                if (AutoLoadMeteo)
                {
                    AddMeteoTaskToScheduler(AutoLoadMeteoForecast);
                }
            }

            dateFromSchedulerForm28 = IsdmSettings.DateFromSchedulerForm28;
            dateFromScheduler = IsdmSettings.DateFromScheduler;

            dateToSchedulerForm28 = DateTime.Today;
            dateToScheduler = DateTime.Today;
            IsdmSettings.DateFromSchedulerForm28 = DateTime.Today;
            IsdmSettings.DateFromScheduler = DateTime.Today;
            SendMessageUser("Начинаем загрузку данных по ИСДМ-Рослесхоз");
            ScheduleDownloads();
        }

        private void AddMeteoTaskToScheduler(bool meteoForecast)
        {
            // The flag is checked here as well, so callers that skip the DoAutoLoadAll test still
            // respect AutoLoadMeteo.
            if (AutoLoadMeteo)
            {
                // PriravoUtils.CurrentSeasonBeginDateTime is a property while the end value is a
                // method call. Both are read once, when the task is created.
                var from = PriravoUtils.CurrentSeasonBeginDateTime;
                var to = PriravoUtils.CurrentSeasonEndDateTime();

                // The season bounds are fixed when the task is built. meteoForecast comes from
                // AutoLoadMeteoForecast, and the progress event relays the downloader's messages
                // to the user.
                var downloader = new MeteoDownloaderTask("Скачивание метео", DownloadMeteoPath, from, to, ISDMProvider.Monitor, meteoForecast);
                downloader.OnChangeMeteoProgress += ManagerImportDataISDM_OnChangeMeteoProgress;

                schedulerTasks.Add(downloader);
            }
        }

        private void AddForm28TaskToScheduler()
        {
            if (AutoLoadForm28)
            {
                // The form 28 task is created here but not started; it goes into its own list
                // rather than schedulerTasks.
                var form28DownnloadTask = new Form28FromFguDownloaderTask("Скачивание форм 28", ISDMProvider.FguData, ProxyAddress, ProxyUserName, ProxyPassword);
                schedulerForm28downloaderTask.Add(form28DownnloadTask);
            }
        }

        private void AddFiresTaskToScheduler()
        {
            if (AutoLoadFires)
            {
                // DataReceived = ParseFires makes every scheduled fire download get parsed and
                // saved. Its progress messages use the same handler as meteo.
                var downloader = new FiresDownloaderTask("Скачивание данных о пожарах", ISDMProvider.Monitor) { DataReceived = ParseFires };
                downloader.OnChangeMeteoProgress += ManagerImportDataISDM_OnChangeMeteoProgress;
                schedulerTasks.Add(downloader);
            }
        }

        public void RemoveTasksScheduler()
        {
            // The StopAll* helpers go through both lists, so user downloads stop too. Only
            // schedulerTasks is cleared, however: stopped user tasks stay in userTasks.
            StopAllMeteoDownloads("Остановка загрузки метео");
            StopAllFireDownloads("Остановка загрузки пожаров");
            // Repeats the stop for every task not yet stopped in either list.
            StopAllDownloads("Остановка загрузки пожаров");

            schedulerTasks.Clear();

            // Form 28 tasks are stopped with the same false flag as the other scheduler stops, and
            // UnscheduleDownloads comes last.
            schedulerForm28downloaderTask.ForEach(x => x.StopDownload(false, "Остановка загрузки формы 28"));
            schedulerForm28downloaderTask.Clear();
            UnscheduleDownloads();

        }

        /// <summary>
        /// Загружает данные о метео
        /// </summary>
        /// <param name="subjectsCodes">коды выбранных субъектов</param>
        /// <param name="beginDate">Дата начала загрузки</param>
        /// <param name="endDate">Дата окончания загрузки</param>
        public void StartImportMeteoUser(string subjectsCodes, DateTime beginDate, DateTime endDate, bool isMeteoData, bool meteoForecast, bool isUpdateMeteostationsData = false)
        {
            // A running meteo user download is stopped and replaced. The fires path at 549 refuses
            // a new start instead.
            if (ISDMHelper.IsTaskStarted(userTasks, DownloaderTypeEnum.MeteoDownload))
                StopImportMeteoUser(subjectsCodes);

            StartImportMeteo("Загрузка данных о метеоданных пользователем", subjectsCodes, beginDate, endDate, meteoForecast, isUpdateMeteostationsData, isMeteoData);
        }



        public void StartImportForm28User(string subject, DateTime beginDate, DateTime endDate)
        {
            if (ISDMHelper.IsTaskStarted(userTasks, DownloaderTypeEnum.Form28Download))
                return;

            var downloader = new Form28FromFguDownloaderTask("Загрузка формы 28", ISDMProvider.FguData, ProxyAddress, ProxyUserName, ProxyPassword);
            // The task starts at once for one subject with the given dates. The list is created
            // only when first needed.
            downloader.StartDownload(new string[1] { subject }, beginDate, endDate);

            if (userForm28downloaderTask == null)
                userForm28downloaderTask = new List<Form28FromFguDownloaderTask>();

            userForm28downloaderTask.Add(downloader);
        }

        public void StartImportForm27User(IsdmDownloadRequest isdmDownloadRequest)
        {
            // A new form 27 request is refused only while the current task is neither stopped nor
            // ready to run. Once either holds, the task is replaced.
            if (userForm27downloaderTask != null && !userForm27downloaderTask.IsStopped && !userForm27downloaderTask.IsCanPerformARun)
                return;

            var downloader = new Form27DownloadTask(Form27DownloadName, ISDMProvider.FguData, ProxyAddress, ProxyUserName, ProxyPassword);
            downloader.StartDownload(new List<IsdmDownloadRequest>() { isdmDownloadRequest });

            userForm27downloaderTask = downloader;
            // When the task becomes ready to run, the handler parses its data.
            userForm27downloaderTask.PropertyChanged += userForm27downloaderTask_PropertyChanged;
        }

        public void StartImportFormLo1R1User(IsdmDownloadRequest isdmDownloadRequest)
        {
            // One Lo1/R1 task at a time: a new request is ignored until the current one reports
            // IsStopped.
            if (userFormLo1R1DownloaderTask != null && !userFormLo1R1DownloaderTask.IsStopped)
                return;

            var downloader = new FiresR1Lo1DownloadTask(FiresR1Lo1DownloadName, ISDMProvider.FguData, ProxyAddress, ProxyUserName, ProxyPassword);
            downloader.StartDownload(new List<IsdmDownloadRequest>() { isdmDownloadRequest });

            userFormLo1R1DownloaderTask = downloader;
        }

        /// <summary>
        /// The dates go both to the constructor and to StartImport. The task is added to userTasks
        /// only after StartImport returns.
        /// </summary>
        private void StartImportMeteo(string taskName, string subjectsCodes, DateTime beginDate, DateTime endDate, bool meteoForecast, bool isUpdateMeteostationsData = false, bool isMeteoData = false)
        {
            //подготовка заданий
            var downloader = new MeteoDownloaderTask(taskName, DownloadMeteoPath, beginDate, endDate, ISDMProvider.Monitor, meteoForecast, isMeteoData);
            downloader.OnChangeMeteoProgress += ManagerImportDataISDM_OnChangeMeteoProgress;

            //создание запроса
            WebProxy proxy = GetWebProxy();

            downloader.StartImport(
                subjectsCodes,
                proxy,
                DownloadMeteoHostNames,
                beginDate,
                endDate,
                isUpdateMeteostationsData);

            if (userTasks == null)
                userTasks = new List<IISDMDownloader>();

            userTasks.Add(downloader);
        }

        /// <summary>
        /// Загружает данные о пожарах
        /// </summary>
        /// <param name="subjectsCodes">коды выбранных субъектов</param>
        /// <param name="beginDate">Дата начала загрузки</param>
        /// <param name="endDate">Дата окончания загрузки</param>
        public void StartImportFiresUser(string subjectsCodes, DateTime beginDate, DateTime endDate, bool detail)
        {
            // At most one running fire download per user: a new request is ignored while one is
            // running.
            if (userTasks != null)
            {
                if (userTasks.Any(x => (x.TaskType == DownloaderTypeEnum.FiresDownload) && (x.IsStopped == false)))
                    return;
            }

            var downloader = new FiresDownloaderTask("Загрузка данных о пожарах пользователем", ISDMProvider.Monitor) { DataReceived = ParseFires };
            downloader.OnChangeMeteoProgress += ManagerImportDataISDM_OnChangeMeteoProgress;

            //создание запроса
            WebProxy proxy = GetWebProxy();

            // Host, login path, data path and ISDM credentials come from the configured
            // properties. detail is passed through unchanged.
            downloader.StartImport(
                subjectsCodes,
                proxy,
                DownloadFiresHostNames,
                DownloadFiresLoginPath,
                DownloadFiresPath,
                ISDMLoginFires,
                ISDMPasswordFires,
                beginDate,
                endDate,
                detail);

            if (userTasks == null)
                userTasks = new List<IISDMDownloader>();

            userTasks.Add(downloader);
        }

        /// <summary>
        /// Возвращает настройки прокси для веб запросов
        /// </summary>
        /// <returns></returns>
        private WebProxy GetWebProxy()
        {
            // A blank or whitespace-only ProxyAddress gives a null proxy, which the downloaders
            // receive as is.
            WebProxy proxy = null;

            if (!string.IsNullOrWhiteSpace(ProxyAddress))
            {
                proxy = DownloaderExtension.CreateProxy(ProxyAddress, ProxyUserName, ProxyPassword);
            }

            return proxy;
        }

        /// <summary>
        /// Удаляет все завершенные задачи из списка задач
        /// </summary>
        private void ClearEndedTasks()
        {
            if (userTasks != null)
            {
                // Only tasks that report IsStopped are removed; running ones stay.
                userTasks.RemoveAll(x => x.IsStopped == true);
            }
        }

        /// <summary>
        /// Останавливает все пользовательские задачи
        /// </summary>
        public void StopImportUser()
        {
            // Finished tasks are pruned first, so only live fires and meteo tasks are stopped and
            // have their messages cleared.
            ClearEndedTasks();

            foreach (var task in userTasks)
            {
                switch (task.TaskType)
                {
                    case DownloaderTypeEnum.FiresDownload:
                        {
                            task.StopDownload(true, "Остановка пользователем");
                            processingCenter.ClearMessage("Загрузка данных о пожарах");
                        }
                        break;
                    case DownloaderTypeEnum.MeteoDownload:
                        {
                            task.StopDownload(true, "Остановка пользователем");
                            processingCenter.ClearMessage("Загрузка данных о метеоданных");
                        }
                        break;
                }
            }
            // Emptying the list after stopping means later start checks find no user fires or
            // meteo task.
            userTasks.Clear();

            if (userForm28downloaderTask != null)
            {
                userForm28downloaderTask.ForEach(el =>
                {
                    el.StopDownload(true, "Остановка пользователем");
                    processingCenter.ClearMessage("Загрузка данных о пожарах");
                });
            }

            // The form 27 and Lo1/R1 references are kept after the stop. Their IsStopped state
            // decides whether a new request is accepted.
            if (userForm27downloaderTask != null)
            {
                userForm27downloaderTask.StopDownload(true, "Остановка пользователем");
                processingCenter.ClearMessage(Form27DownloadName);
            }

            if (userFormLo1R1DownloaderTask != null)
            {
                userFormLo1R1DownloaderTask.StopDownload(true, "Остановка пользователем");
                processingCenter.ClearMessage(FiresR1Lo1DownloadName);
            }
        }

        /// <summary>
        /// Останавливает задачу по загрузке данных о пожарах
        /// </summary>
        /// <param name="subject">идентификаторы субъектов</param>
        public void StopImportFiresUser(object subject)
        {
            // Every running user fire download is stopped, whatever subject is passed.
            var subjectsCodes = subject as string;

            if (userTasks != null)
            {
                foreach (var item in userTasks.Where(x => x.TaskType == DownloaderTypeEnum.FiresDownload && x.IsStopped == false))
                {
                    item.StopDownload(true, "Остановка пользователем");
                    processingCenter.ClearMessage("Загрузка данных о пожарах");
                }
            }
        }

        /// <summary>
        /// Останавливает задачу по загрузке данных о метео
        /// </summary>
        /// <param name="subject">идентификаторы субъектов</param>
        public void StopImportMeteoUser(object subject)
        {
            // Every running user meteo download is stopped, whatever subject is passed.
            var subjectsCodes = subject as string;

            if (userTasks != null)
            {
                foreach (var item in userTasks.Where(x => x.TaskType == DownloaderTypeEnum.MeteoDownload && x.IsStopped == false))
                {
                    item.StopDownload(true, "Остановка пользователем");
                    processingCenter.ClearMessage("Загрузка данных о метеоданных");
                }
            }
        }
        #region Service

        private void TaskStart()
        {
            taskStarted = true;
        }

        private void TaskEnd()
        {
            taskStarted = false;
        }

        /// <summary>
        /// Отсылает сообщение пользователю
        /// </summary>
        /// <param name="message"></param>
        private void SendMessageUser(string message)
        {
            // Every user message is sent as a State.Process task state, including the start and
            // finish texts.
            ChangeTaskState(this, new TaskState
            {
                Message = message,
                State = State.Process
            });
        }

        /// <summary>
        /// Рассчет процента загрузки
        /// </summary>
        private void CalculateMeteoPercent()
        {
            // A plain average of PersentDownload over meteo tasks in both lists, stopped ones
            // included. Example: tasks at 40 and 100 give 70.
            var all = schedulerTasks.Where(x => x.TaskType == DownloaderTypeEnum.MeteoDownload).ToList();
            if (userTasks != null)
            {
                all.AddRange(userTasks.Where(x => x.TaskType == DownloaderTypeEnum.MeteoDownload));
            }

            int count = all.Count();
            int percent = 0;
            foreach (var es in all)
            {
                percent += es.PersentDownload;
            }

            percentMeteo = (double)percent / (double)count;
        }

        private void CalculateFiresPercent()
        {
            // The same average over fire tasks. Example: tasks at 20, 50 and 80 give 50.
            var all = schedulerTasks.Where(x => x.TaskType == DownloaderTypeEnum.FiresDownload).ToList();
            if (userTasks != null)
            {
                all.AddRange(userTasks.Where(x => x.TaskType == DownloaderTypeEnum.FiresDownload));
            }

            int count = all.Count();
            int percent = 0;
            foreach (var es in all)
            {
                percent += es.PersentDownload;
            }

            percentFires = (double)percent / (double)count;
        }

        /// <summary>
        /// Перерасчет показателей загрузки
        /// </summary>
        /// <param name="downloader"></param>
        /// <param name="type"></param>
        private void ChangePercent(IISDMDownloader downloader, DownloaderTypeEnum type)
        {
            switch (type)
            {
                case DownloaderTypeEnum.FiresDownload:
                    {
                        CalculateFiresPercent();
                        SendMessageUser(String.Format("{0} {1}%.", downloader.Name, percentFires));
                    }
                    break;
                case DownloaderTypeEnum.MeteoDownload:
                    {
                        CalculateMeteoPercent();
                        SendMessageUser(String.Format("{0} {1}%.", downloader.Name, percentMeteo));
                    }
                    break;
            }

            // The overall figure is the integer-truncated mean of the two stored averages.
            // Example: meteo 70 and fires 45 give 57.5, reported as 57. The average that was not
            // recalculated keeps its last value.
            percentAll = (int)((percentMeteo + percentFires) / 2);
            SendMessageUser(String.Format("Общий процент {0}%.", percentAll));
        }

        private void form28DownnloadTask_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsCanPerformARun")
            {
                try
                {
                    if ((((Form28FromFguDownloaderTask)sender).IsCanPerformARun) && (!((Form28FromFguDownloaderTask)sender).IsStopped))
                        ((Form28FromFguDownloaderTask)sender).ParseData(dateFromSchedulerForm28, dateToSchedulerForm28);
                }
                catch (Exception ex)
                {
                    ChangeTaskResult(this, "Загрузка формы 28");
                }
            }
        }

        /// <summary>
        /// Parsing starts when IsCanPerformARun changes to true on a task that is not stopped.
        /// Exceptions from ParseData are reported through ChangeTaskResult and do not propagate.
        /// </summary>
        private void userForm27downloaderTask_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Form27DownloadTask.IsCanPerformARun))
            {
                try
                {
                    if ((((Form27DownloadTask)sender).IsCanPerformARun) && (!((Form27DownloadTask)sender).IsStopped))
                        ((Form27DownloadTask)sender).ParseData();
                }
                catch (Exception ex)
                {
                    ChangeTaskResult(this, Form27DownloadName);
                }
            }
        }

        /// <summary>
        /// ChangeSchedulerProgress runs only when the truncated overall percent is exactly 100,
        /// which needs both averages at 100.
        /// </summary>
        private void ChangeFireProgress(IISDMDownloader downloader, DownloaderTypeEnum type)
        {
            ChangePercent(downloader, type);
            if (percentAll == 100)
            {
                ChangeSchedulerProgress();
            }
        }
        private void ChangeMeteoProgress(IISDMDownloader downloader, DownloaderTypeEnum type)
        {
            ChangePercent(downloader, type);
            if (percentAll == 100)
            {
                ChangeSchedulerProgress();
            }
        }

        //выполняет передачу ошибки во вне
        private void ErrorMeteoDownload(int percent, string message)
        {
            // A server error stops every meteo download in both lists, and the error text goes
            // into the stop message.
            StopAllMeteoDownloads(String.Format("Остановка загрузки данных о метеоданных из-за ошибок на сервере. Ошибка: {0}.", message));
        }
        //выполняет передачу ошибки во вне
        private void ErrorFiresDownload(int percent, string message)
        {
            StopAllFireDownloads(String.Format("Остановка загрузки данных о пожарах из-за ошибок на сервере. Ошибка: {0}.", message));
        }

        /// <summary>
        /// Unlike the typed helpers below, this one skips tasks that already report IsStopped.
        /// </summary>
        private void StopAllDownloads(string message)
        {
            if (schedulerTasks != null)
            {
                foreach (var task in schedulerTasks.Where(x => x.IsStopped == false))
                    task.StopDownload(false, message);
            }

            if (userTasks != null)
            {
                foreach (var task in userTasks.Where(x => x.IsStopped == false))
                    task.StopDownload(false, message);
            }
        }

        /// <summary>
        /// Every fire task in both lists gets StopDownload, including tasks already stopped.
        /// </summary>
        private void StopAllFireDownloads(string message)
        {
            if (schedulerTasks != null)
            {
                foreach (var task in schedulerTasks.Where(x => x.TaskType == DownloaderTypeEnum.FiresDownload))
                    task.StopDownload(false, message);
            }

            if (userTasks != null)
            {
                foreach (var task in userTasks.Where(x => x.TaskType == DownloaderTypeEnum.FiresDownload))
                    task.StopDownload(false, message);
            }
        }

        /// <summary>
        /// Every meteo task in both lists gets StopDownload, including tasks already stopped.
        /// </summary>
        private void StopAllMeteoDownloads(string message)
        {
            if (schedulerTasks != null)
            {
                foreach (var task in schedulerTasks.Where(x => x.TaskType == DownloaderTypeEnum.MeteoDownload))
                    task.StopDownload(false, message);
            }

            if (userTasks != null)
            {
                foreach (var task in userTasks.Where(x => x.TaskType == DownloaderTypeEnum.MeteoDownload))
                    task.StopDownload(false, message);
            }
        }
        #endregion

        /// <summary>
        /// Handles progress events from both fire and meteo downloaders and relays the message text
        /// to the user.
        /// </summary>
        private void ManagerImportDataISDM_OnChangeMeteoProgress(object sender, UserMessageEventArgs e)
        {
            SendMessageUser(Convert.ToString(e.Message));
        }
    }
}
