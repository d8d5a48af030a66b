using System;
using Torsalin.ReferenceCollector;
using Priravo.Common.Model;
using Torsalin.Common;
using Torsalin.Common.Logging;
using System.Linq;
using Torsalin.Common.Querying;
using Torsalin.Common.Scheduling;
using Torsalin.Common.Threading;
using Torsalin.Server.Services.Processing;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    /// <summary>
    /// Сообщения менеджера импорта пользователям и подписка на центр обработки.
    /// </summary>
    public partial class ISDMManagerImport
    {
        private const string Form27DownloadName = "Загрузка формы 27";
        private const string FiresR1Lo1DownloadName = "Загрузка пожаров 1-ЛО-1";

        private readonly Logger managerLog = Logger.GetLogger("ISDMManagerImport");

        /// <summary>
        /// Сервис сообщений, от имени которого работает менеджер.
        /// </summary>
        public string MessageDrivenServiceName { get; private set; }

        /// <summary>
        /// Последнее сообщение пользователю.
        /// </summary>
        public string LastMessage { get; private set; }

        public enum State
        {
            Process,
            Completed,
            Error
        }

        /// <summary>
        /// Состояние задачи импорта для пользователя.
        /// </summary>
        public class TaskState
        {
            public string Message { get; set; }
            public State State { get; set; }
        }

        /// <summary>
        /// Подписывается на изменения данных центра обработки ProcessingCenterName.
        /// </summary>
        /// <summary>
        /// Запускает загрузки, отмеченные в запросе пользователя.
        /// </summary>
        private void StartImportUser(IsdmDownloadRequest request)
        {
            SendMessageUser("Запрос загрузки данных ИСДМ: " + request.SubjectsCodes);
            if (request.IsMeteoData || request.IsMeteoForecastData || request.IsMeteostationsData)
                StartImportMeteoUser(request.SubjectsCodes, request.DateFrom, request.DateTo, request.IsMeteoData, request.IsMeteoForecastData, request.IsMeteostationsData);
            if (request.IsFireData)
                StartImportFiresUser(request.SubjectsCodes, request.DateFrom, request.DateTo, request.IsFireDetailData);
            if (request.IsForm28Data)
                foreach (var subject in (request.SubjectsCodes ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    StartImportForm28User(subject, request.DateFrom, request.DateTo);
            if (request.IsForm27Data)
                StartImportForm27User(request);
            if (request.IsDownloadLo1R1)
                StartImportFormLo1R1User(request);
        }

        /// <summary>
        /// Ставит загрузки из schedulerTasks и schedulerForm28downloaderTask в расписание Schedule
        /// на исполнителе SchedulerServiceName. Без расписания или исполнителя ничего не ставится.
        /// </summary>
        private void ScheduleDownloads()
        {
            if (string.IsNullOrWhiteSpace(Schedule) || !RC.IsRegistered<IExecutor>(schedulerServiceName))
                return;
            var executor = RC.Get<IExecutor>(schedulerServiceName);
            UnscheduleDownloads();
            scheduler = new Scheduler(executor.MaxTreadsCount, executor);
            scheduler.AddTask(new ScheduledImport(this), ScheduleParser.ToSchedule(Schedule));
            scheduler.Start();
        }

        private void UnscheduleDownloads()
        {
            if (scheduler != null)
                scheduler.Dispose();
            scheduler = null;
        }

        /// <summary>
        /// Запуск по расписанию: пожары - с даты прошлой загрузки, метео - за сезон задачи,
        /// форма 28 - с даты прошлой загрузки, разбор - по готовности (form28DownnloadTask_PropertyChanged).
        /// </summary>
        private void RunScheduledDownloads()
        {
            var proxy = GetWebProxy();
            foreach (var task in schedulerTasks.OfType<FiresDownloaderTask>().Where(x => x.IsStopped || x.Receivers.Count == 0))
                task.StartImport(SubjectsCodes, proxy, DownloadFiresHostNames, DownloadFiresLoginPath, DownloadFiresPath,
                    ISDMLoginFires, ISDMPasswordFires, dateFromScheduler, DateTime.Now, AutoLoadDetailFires);
            foreach (var task in schedulerTasks.OfType<MeteoDownloaderTask>().Where(x => x.IsStopped || x.Receivers.Count == 0))
                task.StartImport(SubjectsCodes, proxy, DownloadMeteoHostNames, task.BeginDate, task.EndDate, false);
            foreach (var task in schedulerForm28downloaderTask)
            {
                task.PropertyChanged -= form28DownnloadTask_PropertyChanged;
                task.PropertyChanged += form28DownnloadTask_PropertyChanged;
                task.StartDownload((SubjectsCodes ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries), dateFromSchedulerForm28, DateTime.Today);
            }
        }

        /// <summary>
        /// Задание планировщика, запускающее загрузки по расписанию.
        /// </summary>
        private sealed class ScheduledImport : IRunnable
        {
            private readonly ISDMManagerImport manager;

            public ScheduledImport(ISDMManagerImport manager)
            {
                this.manager = manager;
            }

            public void Run()
            {
                manager.RunScheduledDownloads();
            }

            public string Name { get { return "Загрузка данных ИСДМ по расписанию"; } }
            public Torsalin.Common.Threading.TaskState State { get; set; }
            public DateTime PooledTime { get; set; }
        }

        private bool Subscribe()
        {
            try
            {
                if (!RC.IsRegistered<IProcessingCenter>(ProcessingCenterName))
                    return false;
                processingCenter = RC.Get<IProcessingCenter>(ProcessingCenterName);
                subscription = new ClientSubscription(this);
                processingCenter.Subscribe(null, subscription, null, true);
                return true;
            }
            catch (Exception ex)
            {
                managerLog.Error("Подписка на " + ProcessingCenterName + ": " + ex.Message, ex);
                return false;
            }
        }

        private void ChangeTaskState(object sender, TaskState state)
        {
            LastMessage = state.Message;
            managerLog.Info(state.Message);
            SendToClientMessage(state.Message, state.State == State.Error);
        }

        private void ChangeTaskResult(object sender, string taskName)
        {
            ChangeTaskState(sender, new TaskState { Message = "Ошибка: " + taskName, State = State.Error });
        }

        /// <summary>
        /// Все загрузки по расписанию завершены.
        /// </summary>
        private void ChangeSchedulerProgress()
        {
            ChangeTaskState(this, new TaskState { Message = "Загрузка данных по ИСДМ по расписанию завершена", State = State.Completed });
        }
    }

    public static class ProcessingCenterExtension
    {
        /// <summary>
        /// Отмечает в журнале, что задача taskName центра остановлена и ее сообщение снято
        /// (пользователям менеджер пишет через SendMessageUser). Центр может быть не задан.
        /// </summary>
        public static void ClearMessage(this IProcessingCenter processingCenter, string taskName)
        {
            Logger.GetLogger("ISDMManagerImport").Info((processingCenter != null ? processingCenter.Name + ": " : "") + taskName + " - остановлено");
        }
    }
}
