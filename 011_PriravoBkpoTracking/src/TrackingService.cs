/*
 * Hosts tracking as a managed service and defines TrackingUnit, which holds one abonent's points
 * and current flight. StartService resolves the processing center named by ProcessingCenterName.
 * It then creates and registers the helper, the data message worker, the send queue and the
 * TrackingManager (also as IGpsSaver). Finally it starts a background task that waits for the
 * GpsSourceManager service before creating TrackingProcess. PrepareStop copies runtime settings
 * from the live objects back into the service properties. StopService then disposes and
 * unregisters those objects, starting with TrackingProcess.
 */
namespace Priravo.Bkpo.Tracking
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using Data.Galretia.Model.Old;
    using Torsalin.Common.Logging;
    using Torsalin.Common.Querying;
    using Torsalin.Interfaces.Environment;
    using Torsalin.Server.Services.Processing;
    using IC = Torsalin.Common;
    using ID = Torsalin.Common.Data;
    using IL = Torsalin.Common.Logging;
    using IM = Torsalin.Common.Management;
    using IR = Torsalin.ReferenceCollector;
    using IS = Torsalin.Server;

    public class TrackingService : IS.ServiceBasis, IDisposable
    {
        private IL.Logger log;

        private bool disposed;

        private TrackingDataMessageWorker dataMessageWorker;

        private IProcessingCenter processingCenter;

        private TrackingManager trackingManager;
        private TrackingProcess trackingProcess;
        private TrackingHelper trackingHelper;

        public int AutoStartSpeed { get; set; }

        public int MinFixDistance { get; set; }

        public int MaxFixSpeed { get; set; }

        public bool NoUIWork { get; set; }

        public double MinuteBetweenNewTracking { get; set; }

        public int SendNavigationByCount { get; set; }

        public bool AutoSendNavigation { get; set; }

        public string ProcessingCenterName { get; set; }

        //Флаг показывает, что процесс ловит координаты из очереди GPS. Это необходимо для правильной работы UI
        [IM.Manageable]
        public bool TrackingProcessIsStarted { get; set; }

        private ITrackingSendQueue TrackingSendQueue { get; set; }

        protected override void InitializeService()
        {
            log = new IL.Logger(GetType().Name);
        }

        protected override void StartService()
        {
            try
            {
                // Start fails before anything is registered if no processing center exists under
                // the configured name.
                if (!IR.RC.IsRegistered<IProcessingCenter>(ProcessingCenterName))
                    throw new ArgumentNullException(string.Format("Сервис обработки данных '{0}' не найден.", ProcessingCenterName));

                processingCenter = IR.RC.Get<IProcessingCenter>(ProcessingCenterName);

                trackingHelper = new TrackingHelper();
                // Registered before TrackingProcess exists, because its constructor reaches the
                // helper through IR.RC to restore an unfinished flight.
                IR.RC.Register(trackingHelper);
                dataMessageWorker = new TrackingDataMessageWorker(processingCenter);
                IR.RC.Register(dataMessageWorker);
                dataMessageWorker.Subscribe();

                TrackingSendQueue = new TrackingSendQueue();
                IR.RC.Register(TrackingSendQueue);
                // SendNavigationByCount has a floor of 3: a configured 1 becomes 3, and 5 stays 5.
                if (SendNavigationByCount >= 3)
                    TrackingSendQueue.SendNavigationByCount = SendNavigationByCount;
                else TrackingSendQueue.SendNavigationByCount = 3;
                trackingManager = new TrackingManager(processingCenter, MinuteBetweenNewTracking) { AutoSendNavigation = AutoSendNavigation };
                IR.RC.Register(trackingManager);
                // The same manager instance is registered twice, under its own type and as
                // IGpsSaver.
                IR.RC.Register<Priravo.Server.Interfaces.IGpsSaver>(trackingManager);
                // Not awaited, so StartService returns before TrackingProcess exists.
                // TrackingProcessIsStarted shows when it does.
                Task.Factory.StartNew(WaitForGpsSourceManager);
            }
            catch
            {
                throw;
            }
        }

        private void WaitForGpsSourceManager()
        {
            bool workingComplited = false;
            int countIteration = 0;

            while (!workingComplited)
            {
                // Thirty tries with a 2 s sleep after each bound the wait to about 60 s.
                if (countIteration == 30)
                {
                    log.Info("Ожидание запуска сервиса 'GpsSourceManager' прервано т.к. прошло 60 сек.");
                    return;
                }
                try
                {
                    // Both the management server's State property and the IR.RC registration must
                    // be ready. An exception from either, or from the TrackingProcess constructor,
                    // counts as a failed try.
                    if ((IS.ServiceState)IR.RC.Get<IM.IManagementServer>().GetProperty("GpsSourceManager", "State").Value == IS.ServiceState.Started &&
                        IR.RC.IsRegistered<Data.Gis.Model.Gps.IGpsSourceManager>())
                    {
                        // MinFixDistance is applied after construction, which its setter needs
                        // because it writes into trackingManager's filter.
                        trackingProcess = new TrackingProcess(IR.RC.Get<Data.Gis.Model.Gps.IGpsSourceManager>(), trackingManager, processingCenter)
                        {
                            AutoStartSpeed = AutoStartSpeed,
                            MaxFixSpeed = MaxFixSpeed,
                            MinFixDistance = MinFixDistance
                        };
                        IR.RC.Register(trackingProcess);
                        workingComplited = true;
                        TrackingProcessIsStarted = true;
                        // break still runs the finally block, so a successful try also sleeps 2 s
                        // before the task ends.
                        break;
                    }
                }
                catch
                {
                    workingComplited = false;
                }
                finally
                {
                    countIteration++;
                    Thread.Sleep(2000);
                }
            }
        }

        protected override void PrepareStop()
        {
            if (trackingProcess != null) {
                // Copies values that may have changed at runtime on the live objects back into the
                // service properties before those objects are torn down.
                MaxFixSpeed = trackingProcess.MaxFixSpeed;
                MinFixDistance = trackingProcess.MinFixDistance;
                AutoStartSpeed = trackingProcess.AutoStartSpeed;
            }
            if (TrackingSendQueue != null)
                SendNavigationByCount = TrackingSendQueue.SendNavigationByCount;
            if (trackingManager != null)
                AutoSendNavigation = trackingManager.AutoSendNavigation;
        }

        protected override void StopService()
        {
            try
            {
                // TrackingProcess is disposed first, so no new fixes reach the manager while the
                // manager is being disposed.
                if (IR.RC.IsRegistered<TrackingProcess>())
                {
                    trackingProcess.Dispose();
                    IR.RC.Unregister<TrackingProcess>();
                }
                if (IR.RC.IsRegistered<TrackingDataMessageWorker>())
                {
                    dataMessageWorker.UnSubscribe();
                    IR.RC.Unregister<TrackingDataMessageWorker>();
                }
                if (IR.RC.IsRegistered<TrackingManager>())
                {
                    trackingManager.Dispose();
                    IR.RC.Unregister<TrackingManager>();
                }
                if (IR.RC.IsRegistered<TrackingHelper>())
                {
                    IR.RC.Unregister<TrackingHelper>();
                }
                if (IR.RC.IsRegistered<Priravo.Server.Interfaces.IGpsSaver>())
                {
                    IR.RC.Unregister<Priravo.Server.Interfaces.IGpsSaver>();
                }
                if (IR.RC.IsRegistered<ITrackingSendQueue>())
                {
                    IR.RC.Unregister<ITrackingSendQueue>();
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                // Only the message is logged, and the exception is rethrown so the stop is
                // reported as failed.
                throw;
            }
        }

        protected override void UnInitializeService()
        {
            log.Dispose();
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Objects already disposed by StopService can be disposed again here. TrackingProcess's
        /// own flag makes its second call only remove the power-event handler.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (trackingManager != null)
                        trackingManager.Dispose();

                    if (trackingProcess != null)
                        trackingProcess.Dispose();

                    if (log != null)
                        log.Dispose();
                }

                trackingManager = null;
                trackingProcess = null;
                log = null;
                disposed = true;
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds one abonent's points and current BKPOFlight. Every access to the point list goes
    /// through SyncRoot, and because SyncRoot is public, callers can hold the same lock.
    /// </summary>
    public class TrackingUnit
    {
        public object SyncRoot = new object();

        private IEnumerable<gpsPoint> points;

        private Priravo.Common.Model.NavigationSourceType sourceType;
        public Priravo.Common.Model.NavigationSourceType SourceType
        {
            get { return sourceType; }
        }

        private BKPOFlight track;
        public BKPOFlight Track
        {
            get { return track; }
            set
            {
                track = value;
                // Clearing the flight drops the points only for None or Auto sources holding more
                // than one point. Other sources keep their history. The field itself is assigned
                // outside the lock.
                if (track == null)
                {
                    lock (SyncRoot)
                    {
                        var pointList = points as List<gpsPoint>;
                        if (pointList != null && pointList.Count > 1)
                            if (sourceType == Priravo.Common.Model.NavigationSourceType.None || sourceType == Priravo.Common.Model.NavigationSourceType.Auto)
                                pointList.Clear();
                    }
                }
            }
        }

        public IEnumerable<gpsPoint> Points
        {
            get
            {
                lock (SyncRoot)
                {
                    // Returns the live list, not a copy. Enumerating it after the lock is released
                    // is not covered by SyncRoot.
                    return points;
                }
            }
        }

        public string AbonentId
        {
            get
            {
                lock (SyncRoot)
                {
                    // The abonent comes from the first point, so an empty unit returns null.
                    if (points != null && points.Any()) return points.First().cAbonentID;
                }
                return null;
            }
        }

        public gpsPoint LastGpsPoint
        {
            get
            {
                lock (SyncRoot)
                {
                    // Orders by time, not by insertion order, and considers only reliable points.
                    // Returns null when no point is reliable.
                    return points == null ? null : points.OrderBy(p => p.dDate).LastOrDefault(pnt => pnt.lGpsAct == true);
                }
            }
        }

        public gpsPoint GetPointById(string id)
        {
            lock (SyncRoot)
            {
                // Unreliable points are never found by id.
                return points == null ? null : points.FirstOrDefault(pnt => pnt.id == id && pnt.lGpsAct == true);
            }
        }

        public TrackingUnit(Priravo.Common.Model.NavigationSourceType sourceType) 
        {
            this.sourceType = sourceType;
            points = new List<gpsPoint>();
        }

        public void AddPoint(gpsPoint pnt)
        {
            // For None or Auto sources without a flight, the list is emptied first, so it holds
            // only the newest point. With a flight, or for other sources, points accumulate.
            lock (SyncRoot)
            {
                //Убираем потерявшуюся точку, если трак пустой
                if (sourceType == Priravo.Common.Model.NavigationSourceType.None || sourceType == Priravo.Common.Model.NavigationSourceType.Auto)
                    if (Track == null)
                    {
                        (points as List<gpsPoint>).Clear();
                    }

                (points as List<gpsPoint>).Add(pnt);
            }
        }

        public void AddPoint(IEnumerable<gpsPoint> pnts)
        {
            lock (SyncRoot)
            {
                var pointList = points as List<gpsPoint>;
                //Убираем потерявшуюся точку, если трак пустой
                if (sourceType == Priravo.Common.Model.NavigationSourceType.None || sourceType == Priravo.Common.Model.NavigationSourceType.Auto)
                    if (Track == null)
                    {
                        // pnts must not be empty on this path, because Last throws on an empty
                        // sequence. Of a batch of three points, only the third is kept.
                        pointList.Clear();
                        //Оставляем последнюю точку
                        pointList.Add(pnts.Last());
                        return;
                    }

                // With a flight, or for other sources, the whole batch is appended in its given
                // order.
                pointList.AddRange(pnts);
            }
        }

        public void AddEventToPoint(gpsPoint pnt, gpsEvent eve)
        {
            lock (SyncRoot)
            {
                // Takes the unit's lock even though the list belongs to the point, so event
                // changes are serialized with point changes.
                pnt.gpsEvent.Add(eve);
            }
        }

        public void RemoveEventFromPoint(gpsPoint pnt, gpsEvent eve)
        {
            lock (SyncRoot)
            {
                pnt.gpsEvent.Remove(eve);
            }
        }

        public XElement GetXml(bool withPoints = true)
        {
            lock (SyncRoot)
            {
                // The XML is built under the lock, so the points cannot change while it is
                // prepared.
                return new TrackingXmlPrepare().PrepareTrackingUnit(this, withPoints);
            }
        }
    }
}
