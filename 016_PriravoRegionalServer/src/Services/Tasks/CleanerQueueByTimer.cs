/*
 * Deletes old TimeDelivery records on a timer and clears their remote queues first. Start wraps
 * DoWork in an AsynchronousSealedWorker. Each call to DoWork sets the worker's timer interval,
 * opens a SOAP channel and a unit of work, then handles every TimeDelivery whose
 * DataTransferOutDate is older than MaxAgeDays. interThreadLocker is shared by the cleanup loop,
 * Start and Stop, so replacing the worker cannot overlap a cleanup pass.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Timers;
using Torsalin.Common.Threading;
using Data.Common.Model;
using Data.Galretia.Client;
using Torsalin.Server;

namespace Priravo.Regional.Server.Services.Tasks
{
  internal class CleanerQueueByTimer : IDisposable
  {
    private AsynchronousSealedWorker worker;

    private static int executorCounter = 0;

    /// <summary>
    /// The field is typed dynamic, so lambdas passed to it need an explicit Func&lt;string&gt;
    /// cast, as in Start and Stop.
    /// </summary>
    private dynamic log = LogProvider.GetConsole();

    object interThreadLocker = new object();

    public CleanerQueueByTimer(string processingCenterName, int timerTimeDays, int maxAgeDays)
    {
      ProcessingCenterName = processingCenterName;
      // Converts the period to seconds; for example, 2 days gives 172800. DoWork multiplies this
      // by 1000, so only periods up to 24 days fit in an int millisecond interval (24 days is
      // 2073600000 ms).
      TimerTimeSec = timerTimeDays * 24 * 60 * 60;
      MaxAgeDays = maxAgeDays;
    }

    public string ProcessingCenterName { get; set; }

    public int TimerTimeSec { get; set; }

    public int MaxAgeDays { get; set; }

    private void DoWork(AsynchronousSealedWorker pWorker)
    {
      var workerLog = LogProvider.GetConsole();
      try
      {
        if (pWorker != null) pWorker.Timer.Interval = TimerTimeSec * 1000;

        using (var channelAccessor = new SoapChannelAccessor(Properties.Settings.Default.ServerUri, workerLog))
        {
          using (var repository = new SimpleUnitOfWork<CommonModel>())
          {
            var commService = channelAccessor.GetBrasarioCommunicationService(repository);

            try
            {
              lock (interThreadLocker)
              {
                // With MaxAgeDays 30, every delivery sent out more than 30 days before now is
                // selected. The list is built in full before the loop deletes from the same
                // repository.
                var borderDate = DateTime.Now.AddDays(-MaxAgeDays);
                var timeDeliveries = repository.GetRepository<TimeDelivery>().Where(t => t.DataTransferOutDate < borderDate).ToList();
                foreach (var timeDelivery in timeDeliveries)
                {
                  workerLog.Trace(() => "CleanerQueueByTimer: По сроку давности чистим очереди для TimeDelivery с ID: " + timeDelivery.Id);
                  // Queues are cleared on the service before the local record is deleted. An
                  // exception here ends the loop and is logged by the catch below.
                  commService.ClearAllQueues(timeDelivery.Id);
                  repository.GetRepository<TimeDelivery>().Delete(timeDelivery);
                }
              }

              workerLog.Trace(() => "CleanerQueueByTimer.DoWork sleeps");
            }
            catch (Exception e)
            {
              workerLog.Error(e, () => string.Format("CleanerQueueByTimer: Ошибка окончания выполнения задачи на отправку ПДО"));
            }
          }
        }
      }
      catch (Exception e)
      {
        // Reached when the channel or the unit of work cannot be created or disposed; the error is
        // logged and DoWork returns.
        workerLog.Error(e, () => "Ошибка доступа к службе приема ПДО:\n" + ExceptionPresentator.CreateEventLogMessage(e));
        return;
      }
    }

    public void Start()
    {
      try
      {
        // Each call builds a new worker and overwrites the field without cancelling the previous
        // one.
        lock (interThreadLocker)
          worker = new AsynchronousSealedWorker(DoWork);
      }
      catch (Exception e)
      {
        log.Error(e, (Func<string>)(() => "CleanerQueueByTimer.Start( ... ) - error"));
      }
    }

    public void Stop()
    {
      try
      {
        lock (interThreadLocker)
        {
          if (worker != null)
            try { worker.Cancel(); }
            catch { }
          worker = null;
        }
      }
      catch (Exception e)
      {
        log.Error(e, (Func<string>)(() => "CleanerQueueByTimer.Stop( ... ) - error"));
      }
    }

    #region Члены IDisposable

    private bool disposed = false;

    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        if (disposing)
        {
          Stop();
        }
      }
      this.disposed = true;
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion
  }
}
