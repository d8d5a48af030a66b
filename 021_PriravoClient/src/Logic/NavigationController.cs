/*
 * Collects GPS points from an entity monitor and, on a background worker, draws them as tracks and
 * current positions of known mobile abonents on a named map. Notify runs on the monitor's side and
 * files incoming points per abonent ID into a shared buffer. DoWork drains that buffer under the
 * same lock, keeps only today's points and redraws each abonent's track and marker. The lock on
 * syncRoot is the only coordination between the two sides. Dispose unsubscribes first and then
 * stops the worker.
 */
using Priravo.Client.Interfaces;
using Priravo.Client.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.MapController;
using Data.Galretia.Model.Old;
using Torsalin.Common.Notification;
using Torsalin.Common.Threading;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Priravo.Client.Logic
{
    public class NavigationController : IEntityMonitorSubscriber<gpsPoint>, IDisposable
    {
        /// <summary>
        /// Guards redrawBuffer, which Notify fills and DoWork drains from different threads.
        /// </summary>
        private readonly object syncRoot;
        /// <summary>
        /// Maps abonent ID to the points received since the last drain, and is cleared on every
        /// drained pass.
        /// </summary>
        private readonly Dictionary<string, List<gpsPoint>> redrawBuffer;
        private readonly IEnumerable<DrawAbonent> parentMobileAb;

        private readonly AsynchronousSealedWorker worker;
        private bool disposed = false;

        public NavigationController()
        {
            this.syncRoot = new object();
            this.redrawBuffer = new Dictionary<string, List<gpsPoint>>();
            // Taken once at construction; points for abonents absent from this sequence are
            // ignored by Notify.
            this.parentMobileAb = RC.Get<IMapDrawer>().ParentMobileAbonents;

            this.worker = new AsynchronousSealedWorker(DoWork, 0);
            this.worker.AsyncWork();
            this.worker.Start(ThreadPriority.Normal);

            RC.Get<IEntityMonitor>().Subscribe<gpsPoint>(this);
        }

        public void Notify(EntityMonitorEvent monitorEvent, ICollection<gpsPoint> entities)
        {
            // Empty or null batches, and a missing or empty abonent list, are dropped without
            // touching the buffer.
            if (entities != null && entities.Count > 0 && parentMobileAb != null && parentMobileAb.Any())
            {
                lock (syncRoot)
                {
                    // The whole batch is filed under the abonent of its first point, so a batch is
                    // expected to hold one abonent's points.
                    var a = parentMobileAb.FirstOrDefault(x => x.ID == entities.First().cAbonentID);
                    
                    if (a != null)
                    {
                        if (!redrawBuffer.ContainsKey(a.ID))
                        {
                            redrawBuffer.Add(a.ID, new List<gpsPoint>());
                        }

                        redrawBuffer[a.ID].AddRange(entities);

                        // Lowered to 1000 once data is queued, compared with the 15000 DoWork sets
                        // after each pass.
                        this.worker.WaitTimeout = 1000;
                    }                    
                }
            }
        }
        
        private void DoWork(AsynchronousSealedWorker o)
        {
            try
            {
                IMapController map;
                lock (syncRoot)
                {
                    map = RC.Get<IMapController>("NavigationMapX");
                    if (map == null)
                    {
                        // With no map registered yet, the pass ends and the buffer stays filled
                        // for a later pass.
                        this.worker.WaitTimeout = 15000;
                        return;
                    }
                }

                var today = DateTime.Today;
                if (redrawBuffer.Count > 0)
                {
                    var buffer = new List<List<gpsPoint>>();
                    lock (syncRoot)
                    {
                        // Each list is copied, filtered to points dated today or later and sorted
                        // by date before the buffer is cleared, so drawing runs outside the lock.
                        foreach (var b in redrawBuffer)
                        {
                            buffer.Add(b.Value.Where(x => x.dDate >= today).OrderBy(x => x.dDate).ToList());
                        }
                        redrawBuffer.Clear();
                    }

                    var drawer = RC.Get<IMapDrawer>();
                    foreach (var pnts in buffer)
                    {
                        if (drawer != null && pnts.Count > 0)
                        {
                            var ab = parentMobileAb.FirstOrDefault(x => x.ID == pnts.First().cAbonentID);
                            if (ab != null)
                            {
                                // Duplicates are removed before drawing, and the sort order is
                                // kept.
                                drawer.DrawTrack(map, pnts.Distinct().ToList(), ab, true);
                                
                                var p = pnts.Last();

                                // Holds the previous position so a course can be computed when the
                                // point carries none.
                                GPSPoint prevPoint = null;
                                if (ab.GPSLocation == null)
                                {
                                    ab.GPSLocation = new GPSPoint() { ID = p.id };
                                }
                                else
                                {
                                    prevPoint = new GPSPoint(ab.GPSLocation.Latitude, ab.GPSLocation.Longitude);
                                }

                                // Only a point newer than the stored position moves the marker. A
                                // freshly created location starts with a default DateTime, so the
                                // first point normally passes.
                                if (p.dDate > ab.GPSLocation.DateTime)
                                {
                                    // Missing coordinates fall back to 0.
                                    ab.GPSLocation.Latitude = p.nLat.HasValue ? p.nLat.Value : 0;
                                    ab.GPSLocation.Longitude = p.nLon.HasValue ? p.nLon.Value : 0;
                                    ab.GPSLocation.DateTime = p.dDate;

                                    // A direction of exactly 0 is treated as no direction and the
                                    // course is computed from the previous position. A null
                                    // direction leaves the course unchanged. For example,
                                    // nDirection 90 gives a Course of 90.0.
                                    if (p.nDirection == 0m && prevPoint != null)
                                    {
                                        ab.GPSLocation.CalculateCourse(prevPoint);
                                        ab.GPSLocation.Course = (double)ab.GPSLocation.CalculatedCourse;
                                    }
                                    else if (p.nDirection.HasValue && p.nDirection != 0m)
                                    {
                                        ab.GPSLocation.Course = (double)p.nDirection;
                                    }

                                    ab.IsMoved = true;
                                    
                                    drawer.DrawMobileObject(map, ab);
                                }

                            }
                            else
                            {
                                RC.Get<ILog>().Error(string.Format("NavigationController: Не найдено абонента с id '{0}'", pnts.First().cAbonentID));
                            }
                        }
                    }
                }

                // Reached only on a completed pass. An exception skips this line and leaves the
                // timeout as it was.
                this.worker.WaitTimeout = 15000;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex);
            }
        }

        #region Disposable

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing. The finalizer path (disposing false)
        /// only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    try
                    {
                        var monitor = RC.Get<IEntityMonitor>();
                        if (monitor != null)
                        {
                            // Unsubscribing before stopping the worker stops new points from
                            // reaching Notify while the worker shuts down. A failure here is
                            // logged and does not block the worker stop.
                            monitor.Unsubscribe<gpsPoint>(this);
                        }
                    }
                    catch
                    {
                        RC.Get<ILog>().Error("Ошибка завершения работы 'NavigationController'");
                    }

                    if (this.worker != null)
                    {
                        this.worker.Stop(200);
                        this.worker.Dispose();
                    }
                }

                this.disposed = true;
            }
        }

        #endregion

    }


}
