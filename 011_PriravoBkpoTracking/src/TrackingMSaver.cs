/*
 * Runs a background thread that drains batches of GPS points from a message-service branch and
 * saves them through a processing center. Start creates the thread. The thread wakes when
 * updateEvent or stopEvent is signalled, or after 300 ms. On each wake it empties the
 * OUT\TRACKING\GPSPOINT branch, saves new points and points that gained child objects, and then
 * resets change tracking on the points, their events and the first flight of each event. MService
 * must be assigned before Start. Stop signals stopEvent and joins the thread, and Dispose also
 * closes both events.
 */
namespace Priravo.Bkpo.Tracking
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Priravo.Server.Interfaces;
    using Data.Galretia.Model.Old;
    using Torsalin.Common.Environment;
    using Torsalin.Common.Logging;
    using Torsalin.Common.Logging.Exceptions;
    using Torsalin.Common.Querying;
    using Torsalin.Interfaces.Environment;
    using Torsalin.Server.Services.Processing;
    using Torsalin.Server.Services.Queue;

    public sealed class TrackingMSaver : IDisposable
    {
        public IMService MService { get; set; }

        /// <summary>
        /// The worker reads this queue branch and casts each message's Data to
        /// IList&lt;gpsPoint&gt;.
        /// </summary>
        public const string TrackingBranchToWatch = @"OUT\TRACKING\GPSPOINT";

        /// <summary>
        /// One UserInfo is built in the constructor and passed to every SaveObjects call.
        /// </summary>
        private UserInfo userInfo;

        private IProcessingCenter processingCenter;

        /// <summary>
        /// This is manual-reset, so once set it stays signalled and keeps ending the worker's wait
        /// loop until Start resets it.
        /// </summary>
        private ManualResetEvent stopEvent = new ManualResetEvent(false);

        /// <summary>
        /// This is auto-reset, so one signal wakes the worker for a single pass sooner than the 300
        /// ms timeout would.
        /// </summary>
        private AutoResetEvent updateEvent = new AutoResetEvent(false);

        private Thread workerThread;

        private bool disposed = false;

        private Logger log = new Logger(typeof(TrackingMSaver).Name);

        public TrackingMSaver(IProcessingCenter processingCenter)
        {
            this.processingCenter = processingCenter;
            this.userInfo = new UserInfo();            
        }

        ~TrackingMSaver()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!disposed)
            {
                // Gives the worker 100 ms to leave its loop before it is aborted, so the events
                // are not closed while it still waits on them.
                Stop(100);
                if (stopEvent != null)
                {
                    stopEvent.Close();
                    stopEvent = null;
                }
                if (updateEvent != null)
                {
                    updateEvent.Close();
                    updateEvent = null;
                }
                disposed = true;
            }
        }

        public void Start()
        {
            //если поток уже запущен
            if (workerThread != null) return;
            // The new thread copies the caller's UI culture, so any localized text it produces
            // matches the starting thread.
            workerThread = new Thread(WorkerThreadProc) { CurrentUICulture = Thread.CurrentThread.CurrentUICulture };
            // Clears a signal left by an earlier Stop. Without this, the new thread would get
            // index 1 from its first wait and exit at once.
            stopEvent.Reset();
            try
            {
                workerThread.Start();
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception)
            {
                // Clearing the field lets a later Start try again instead of returning early on a
                // thread that never ran.
                workerThread = null;
                throw;
            }
        }

        public void Stop(int waitTimeout)
        {
            // Set before joining so the worker leaves its wait loop. It stays set until the next
            // Start.
            stopEvent.Set();
            if (workerThread != null)
            {
                if (!workerThread.Join(waitTimeout))
                {
                    //принудительно заканчиваем работу потока
                    workerThread.Abort();
                }
                // Nulling the field lets Start create a fresh thread later.
                workerThread = null;
            }
        }

        private void WorkerThreadProc()
        {
            WaitHandle[] eventArray = new WaitHandle[]
                                          {
                                              updateEvent, stopEvent
                                          };
            try
            {
                // WaitAny returns 1 only for stopEvent. Both 0 (updateEvent) and
                // WaitHandle.WaitTimeout after 300 ms run another pass, so the branch is polled
                // roughly three times a second even with no signal.
                while (WaitHandle.WaitAny(eventArray, 300, false) != 1)
                {
                    try
                    {
                        //убираем из TL все сообщения из контроллера
                        Message msg;
                        // Get returns null when the branch has nothing left, which ends the drain.
                        // A MsgQueueException ends the pass as well.
                        while ((msg = MService.Get(TrackingBranchToWatch)) != null)
                        {                            
                            IList<gpsPoint> points = msg.Data as IList<gpsPoint>;
                            // If a message's Data is not a point list, draining stops for this
                            // pass and resumes on the next wake.
                            if (points == null) break;

                            //Отправляем новые объекты в базу
                            if (points.Where(x => x.ChangeTracker.State == ObjectState.Added).ToList().Count > 0)
                            {
                                // When any point in the batch is new, the whole batch is passed,
                                // not only the Added points.
                                processingCenter.SaveObjects(userInfo, points, null, true);
                            }

                            //Отправляем обновлённые объекты
                            var updatedPoints = points.Where(x => x.ChangeTracker.State == ObjectState.Unchanged &&
                                                                x.ChangeTracker.ObjectsAddedToCollectionProperties.Count > 0).ToList();
                            if (updatedPoints.Count > 0)
                            {
                                // Picks up stored points whose state is Unchanged but whose
                                // collection properties gained objects, for example a new
                                // gpsEvent.
                                processingCenter.SaveObjects(userInfo, updatedPoints, null, true);
                            }

                            //Очистка состояния объектов после сохранения и GPS  событий в них
                            foreach (var point in points)
                            {
                                point.MarkAsUnchanged();
                                point.ChangeTracker.ObjectsAddedToCollectionProperties.Clear();
                                // After saving, change tracking is turned off on each point, so
                                // later edits to these objects are not recorded as changes.
                                point.ChangeTracker.ChangeTrackingEnabled = false;
                                //Очистка Gps ивентов
                                if (point.gpsEvent != null && point.gpsEvent.Count > 0)
                                {                                    
                                    foreach (var evt in point.gpsEvent)
                                    {
                                        evt.MarkAsUnchanged();
                                        evt.ChangeTracker.ObjectsAddedToCollectionProperties.Clear();
                                        evt.ChangeTracker.ChangeTrackingEnabled = false;
                                        //Очистка рейсов внутри Gps ивента
                                        if (evt.BKPOFlight != null && evt.BKPOFlight.Count > 0)
                                        {
                                            // Only the first flight of each event is reset. Any
                                            // further flights keep their tracking state.
                                            evt.BKPOFlight.First().MarkAsUnchanged();
                                            evt.BKPOFlight.First().ChangeTracker.ObjectsAddedToCollectionProperties.Clear();
                                            evt.BKPOFlight.First().ChangeTracker.ChangeTrackingEnabled = false;
                                        }
                                    }  
                                }   
                            }
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        throw;
                    }
                    catch (MsgQueueException)
                    {
                        // the branch is empty until the next points come
                        continue;
                    }
                    catch (Exception ex)
                    {
                        // The error is logged and the outer loop waits again, so one bad batch
                        // does not end the thread.
                        log.Error(ex);
                        continue;
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
        }        
    }
}
