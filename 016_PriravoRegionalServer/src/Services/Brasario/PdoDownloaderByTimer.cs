/*
 * Periodically sends PDO records to a remote service through a BrasarioDownloader and, when
 * enabled, queues a notice for each sent PDO that has been confirmed or rejected but not yet
 * delivered. Start wraps DoWork in an AsynchronousSealedWorker, whose timer drives repeated calls,
 * and DoWork resets that timer's interval on every call. The downloader is created on the first
 * call and kept in a field for later calls. Stop cancels and drops the worker, and Dispose closes
 * the adjustment client and disposes the worker.
 */
using System;
using System.Collections.Concurrent;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Threading;
using System.Timers;
using Priravo.Common;
using Priravo.Common.Brasario;
using Priravo.Common.Brasario.Model;
using Data.Common.Model;
using Data.Galretia.Client;
using Torsalin.Common.Configuration;
using Torsalin.Common.Threading;
using Torsalin.Server;
using Timer = System.Timers.Timer;

namespace Priravo.Regional.Server.Services.Brasario
{
  internal class PdoDownloaderByTimer : IDisposable
  {
    private AdjustmentServiceClient brasarioAdjustment;
    private BrasarioDownloader downloader;
    private AsynchronousSealedWorker worker;

    private DateTime lastPdoCreationDate;

    public PdoDownloaderByTimer(string processingCenterName, int timerTimeSec, bool isSendClientAboutUnconfirmed) 
    {
      ProcessingCenterName = processingCenterName;
      TimerTimeSec = timerTimeSec;
      IsSendClientAboutUnconfirmed = isSendClientAboutUnconfirmed;
    }

    public string ProcessingCenterName { get; set; }

    public int TimerTimeSec { get; set; }

    public bool IsSendClientAboutUnconfirmed { get; set; }

    /// <summary>
    /// Runs one pass per call: the loop body always ends in return, so each call sends once, pauses
    /// one second and exits. Exceptions are logged rather than rethrown, so a failed pass does not
    /// stop later calls.
    /// </summary>
    private void DoWork(AsynchronousSealedWorker worker)
    {
      LogDefaultLocal.Info("PdoDownloaderByTimer.DoWork is started");

      // Converts seconds to milliseconds for the worker timer; for example, TimerTimeSec 30 gives
      // an interval of 30000. The null check lets DoWork be called without a worker.
      if (worker != null) 
        worker.Timer.Interval = TimerTimeSec * 1000;

      var dest = PdoXmlBuilder.Create(false);
      while (true)
      {
        try
        {
          if (downloader == null)
          {
            LogDefaultLocal.Trace("При отправке ПДО downloader == null. Создаем с настройками по умолчанию.");

            downloader = new BrasarioDownloader(
              Properties.Settings.Default.ServerUri,
              CertificateStore.Load(Config.Default.YasenClientCertificateThumbPrint, null),
              ProcessingCenterName);
          }

          using (var repository = new SimpleUnitOfWork<CommonModel>())
          {
            try
            {
              #region Отправка ПДО в ЛЭСДОЗОР

              // The returned ids of the sent PDOs limit the confirmation query below. The
              // downloader is closed right after sending, but the field keeps the instance.
              var sended = downloader.DownloadPdo(Config.Default.IsSendOnlyNotSended, true);
              downloader.Close();

              #endregion


              if (IsSendClientAboutUnconfirmed)
              {
                #region Посылаем другом о подтверждении/отклонении ПДО АРМу

                var repoPdos = repository.GetRepository<Pdo>();
                lock (dest)
                {
                  // Confirmed being true or false leaves out PDOs with no decision yet, and a null
                  // TimeDeliveryId leaves out PDOs already queued, so a PDO whose append succeeded
                  // is not picked again.
                  var ppdos = repoPdos.Where(o => sended.Contains(o.Id) &&
                            (o.Confirmed == true || o.Confirmed == false) && o.TimeDeliveryId == null).ToList();

                  if (ppdos.Count > 0)
                  {
                    var commService = downloader.ChannelAccessor.GetBrasarioCommunicationService(repository);
                    LogDefaultLocal.Trace(() => "Будут отправлены АРМу подтверждения ПДО: " + ppdos.Select(o => o.Id.ToString()).Aggregate((c, i) => c + ", " + i));
                    foreach (var ppdo in ppdos)
                    {
                      LogDefaultLocal.Trace(() => string.Format("Попытка отправки сообщения из ПДО о его преобразовании, id: {0}.", ppdo.Id));
                      var timeDeliveryId = commService.AppendTimeDeliveryWithPdoConfirmed(ppdo.Id);
                      // When the append returns no id, TimeDeliveryId stays null and the PDO
                      // matches the query again on a later pass.
                      if (timeDeliveryId.HasValue)
                      {
                        ppdo.TimeDeliveryId = timeDeliveryId.Value;
                      }
                    }
                    // One save stores all assigned TimeDeliveryId values for this pass.
                    repository.SaveChanges();
                  }
                }

                #endregion
              }
            }
            catch (FaultException<AccessFault> e)
            {
              // Access-control faults get their own log message; any other exception goes on to
              // the outer handler.
              LogDefaultLocal.Error(e, () => string.Format("Ошибка при обращении к сервису разграничения доступа:\r\n{0}", ExceptionPresentator.CreateNetworkExceptionMessage(e, Config.Default.YasenServerUri)));
            }
          }
        }
        catch (Exception e)
        {
          LogDefaultLocal.Error(e, () => "Ошибка доступа к службе приема PDO:\n" + ExceptionPresentator.CreateNetworkExceptionMessage(e, Config.Default.YasenServerUri));
        }

        Thread.Sleep(1000);
        return;
      }
    }

    /// <summary>
    /// Locks on this instance so that concurrent calls create at most one worker; Start while a
    /// worker exists does nothing.
    /// </summary>
    public void Start()
    {
      lock (this)
      {
        if (worker == null)
        {
          worker = new AsynchronousSealedWorker(DoWork);
        }
      }
    }

    /// <summary>
    /// Errors from Cancel are swallowed and the field is cleared in every case, so a later Start
    /// can create a new worker.
    /// </summary>
    public void Stop()
    {
      lock (this)
      {
        if (worker != null)
          try { worker.Cancel(); }
          catch { }
        worker = null;
      }
    }

    #region Члены IDisposable

    private bool disposed = false;

    /// <summary>
    /// disposed is set even when disposing is false, so later calls do nothing. Failures while
    /// closing the client or disposing the worker are ignored.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        if (disposing)
        {
          if (brasarioAdjustment != null)
          {
            try
            {
              brasarioAdjustment.Close();
              brasarioAdjustment = null;
            }
            catch
            {
            }
          }
          if (worker != null)
          {
            try
            {
              worker.Dispose();
            }
            catch
            {
            }
          }
        }
      }
      this.disposed = true;
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private bool HasUnconfirmedPdoSended(Pdo o)
    {
      return (o.Confirmed == true || o.UnconfirmedReasons.Count > 0) && o.TimeDeliveryId == null;
    }

    #endregion
  }
}
