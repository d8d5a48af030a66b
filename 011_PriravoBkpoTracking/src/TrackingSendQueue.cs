/*
 * Buffers, thins and chunks a subscriber's GPS track points and sends them, with their events,
 * through the IDataExchangeManager resolved from RC. SendPointsInMove adds points to a shared
 * time-keyed buffer, and Send flushes it once it holds SendNavigationByCount points or
 * sendNaviByTime has passed since the last flush; SendAllUnposted forces that flush. SendPoints
 * packs a whole batch in chunks under one group id, then sends the flight areas derived from it.
 * Sends complete through SendCallback, and the public methods log failures instead of throwing
 * them.
 */
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using Priravo.Server.Linking.Services;
using Data.Galretia.Model.Old;
using Torsalin.Common.Logging;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Priravo.Bkpo.Tracking
{
    public class TrackingSendQueue : ITrackingSendQueue
    {
        /// <summary>
        /// Points waiting for the next Send, ordered by timestamp. Access is guarded by syncRoot
        /// because Send drains the buffer while SendPointsInMove fills it.
        /// </summary>
        private SortedDictionary<System.DateTime, gpsPoint> nextPointPacket;
        /// <summary>
        /// Start of the current buffering window. MinValue means no window has started yet.
        /// </summary>
        private System.DateTime lastPointPacketFormed;
        /// <summary>
        /// Last point accepted into the buffer, used to drop points that come too soon after it. It
        /// survives flushes, so thinning carries across packets.
        /// </summary>
        private gpsPoint lastPoint;
        /// <summary>
        /// Minimum spacing between kept points, in whole seconds after rounding; the constructor
        /// sets it to 1.
        /// </summary>
        private int pointFixFrequency;
        private TimeSpan sendNaviByTime;
        private TrackingPackager packager;
        private Logger log;
        private object syncRoot;

        /// <summary>
        /// SendPointsInMove flushes when the buffer reaches this count, and SendPoints cuts chunks
        /// at it; the default is 20.
        /// </summary>
        public int SendNavigationByCount { get; set; }

        public TrackingSendQueue()
        {
            syncRoot = new object();
            nextPointPacket = new SortedDictionary<System.DateTime, gpsPoint>();
            lastPointPacketFormed = System.DateTime.MinValue;
            this.pointFixFrequency = 1;
            this.SendNavigationByCount = 20;
            this.sendNaviByTime = new TimeSpan(0, 5, 0);
            this.packager = new TrackingPackager();
            this.log = new Logger(this.GetType().Name);
        }

        /// <summary>
        /// Drains the shared buffer under the lock and sends it to the control center. The lock is
        /// released before packing, so new points can be buffered while this runs. The timer is
        /// restarted before anything else, so it restarts even when the send fails. Errors are
        /// rethrown as TorsalinException for the callers to swallow.
        /// </summary>
        private void Send(int localAbonentNumber)
        {
            try
            {
                lastPointPacketFormed = DateTime.Now;
                List<byte[]> packets = null;
                IEnumerable<gpsPoint> points;
                lock (this.syncRoot)
                {
                    // Copying the values before Clear lets the rest of the method work outside the
                    // lock, on a snapshot that later additions cannot change.
                    points = nextPointPacket.Values.ToList();
                    nextPointPacket.Clear();
                }
                List<gpsEvent> events = points //
                        .Where(p => p.gpsEvent != null && p.gpsEvent.Count > 0) //
                        .SelectMany(p => p.gpsEvent, (p, e) => e) //
                        .ToList();
                // Events whose trimmed sensor graph id is RouteStop are left out of navigation
                // packets. The ToList copy lets the loop remove items from the list it filters.
                foreach (var e in events.Where(x => x.cSensorGraphId.Trim() == "RouteStop").ToList())
                {
                    events.Remove(e);
                }

                if (events != null)
                {
                    packets = this.packager.PackTrack(points, events, 1024);
                }

                if (packets != null)
                {
                    foreach (byte[] packet in packets)
                    {
                        if (packet != null && packet.Length > 0)
                        {
                            // The send center is looked up again for each packet, and null or
                            // empty blocks are skipped.
                            int endpoint = RC.Get<IDataExchangeManager>().GetSendCenter(localAbonentNumber, isRetranslator: false);
                            RC.Get<IDataExchangeManager>().BeginSend(localAbonentNumber, endpoint, packet, this.SendCallback, Guid.Empty, allowFuture: true);
                        }
                    }
                }
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException("Ошибка создания и отправки навигационного пакета.", ex);
            }
        }

        /// <summary>
        /// Отправка точек, передвигающегося по маршруту, абонентского пункта.
        /// </summary>
        /// <param name="localAbonentNumber">Номер абонента.</param>
        /// <param name="pointsToSend">Точки для отправки.</param>
        public void SendPointsInMove(int localAbonentNumber, IEnumerable<gpsPoint> pointsToSend)
        {
            try
            {
                // Only the first call sets the window start, so the first five-minute window
                // counts from that call rather than from construction.
                if (this.lastPointPacketFormed == DateTime.MinValue)
                {
                    this.lastPointPacketFormed = DateTime.Now;
                }
                foreach (gpsPoint gpsPoint in pointsToSend)
                {
                    // With pointFixFrequency 1, a point 0.4 s after lastPoint rounds to 0 and is
                    // skipped, while one 0.6 s after rounds to 1 and is kept. A point whose
                    // timestamp is already buffered is also skipped and does not move lastPoint.
                    if (this.lastPoint == null || (this.lastPoint != null && Convert.ToInt32(gpsPoint.dDate.Subtract(this.lastPoint.dDate).TotalSeconds) >= this.pointFixFrequency))
                    {
                        lock (this.syncRoot)
                        {
                            if (!nextPointPacket.ContainsKey(gpsPoint.dDate))
                            {
                                nextPointPacket.Add(gpsPoint.dDate, gpsPoint);
                                this.lastPoint = gpsPoint;
                            }
                        }
                    }
                    // The flush check runs after every input point, kept or not, so even a skipped
                    // point can trigger a send once five minutes have passed. With the defaults,
                    // the 20th buffered point triggers it.
                    if (this.nextPointPacket.Count < this.SendNavigationByCount &&
                        DateTime.Now.Subtract(this.lastPointPacketFormed) < this.sendNaviByTime)
                    {
                        continue;
                    }
                    this.Send(localAbonentNumber);
                }
            }
            catch (TorsalinException)
            {
            }
            catch (Exception ex)
            {
                // An error stops processing of the remaining input points. A TorsalinException is
                // swallowed without logging here because Send logs other exceptions before
                // wrapping them.
                this.log.Error(ex);
            }
        }

        /// <summary>
        /// Отправка точек.
        /// </summary>
        /// <param name="localAbonentNumber">Номер абонента.</param>
        /// <param name="pointsToSend">Точки для отправки.</param>
        public void SendPoints(int localAbonentNumber, IEnumerable<gpsPoint> pointsToSend, bool isAviabase = false, List<int> destAbonents = null)
        {
            try
            {
                List<gpsPoint> pointPacket = new List<gpsPoint>();
                gpsPoint lastSendPoint = null;
                int i = 0;
                List<gpsPoint> tempPointsToSend = pointsToSend.ToList();
                // One group id ties together every packet of this call. InitSendPoints registers
                // it with the asyncResults list before any BeginSend uses it.
                Guid groupId = Guid.NewGuid();
                List<DataSendAsyncResult> asyncResults=new List<DataSendAsyncResult>();
                // Without explicit destinations, the single send center is used, looked up as a
                // retranslator when isAviabase is set.
                if(destAbonents==null){
                    int endpoint = RC.Get<IDataExchangeManager>().GetSendCenter(localAbonentNumber, isRetranslator: isAviabase);
                    destAbonents = new List<int>() { endpoint };
                }
                RC.Get<IDataExchangeManager>().InitSendPoints(groupId, asyncResults);
                foreach (gpsPoint gpsPoint in tempPointsToSend.OrderBy(p => p.dDate))
                {
                    i++;
                    // Thinning here uses the local lastSendPoint over date-sorted points,
                    // independent of the queue's lastPoint.
                    if (lastSendPoint == null || Convert.ToInt32(gpsPoint.dDate.Subtract(lastSendPoint.dDate).TotalSeconds) >= this.pointFixFrequency)
                    {
                        pointPacket.Add(gpsPoint);
                        lastSendPoint = gpsPoint;
                    }
                    // A chunk closes when it reaches SendNavigationByCount or at the last input
                    // point, even if that point was thinned out. For 45 well-spaced points with
                    // the default 20, chunks close after the 20th, 40th and 45th points.
                    if (pointPacket.Count >= this.SendNavigationByCount || tempPointsToSend.Count()==i)
                    {
                        IEnumerable<gpsEvent> events = pointPacket //
                            .Where(p => p.gpsEvent != null && p.gpsEvent.Count > 0) //
                            .SelectMany(p => p.gpsEvent, (p, e) => e);

                        List<byte[]> packets = null;
                        if (events != null)
                        {
                            packets = this.packager.PackTrack(pointPacket, events, 1024);
                        }
                        // The events query reads pointPacket lazily, so the list may be cleared
                        // only after PackTrack has enumerated it.
                        pointPacket.Clear();

                        if (packets != null)
                        {
                            // The last non-empty packet of this chunk; null only when there is none, and then
                            // the loop below sends nothing.
                            byte[] lastPacket = packets.LastOrDefault(p => p != null && p.Length > 0);
                            foreach (byte[] packet in packets)
                            {
                                if (packet != null && packet.Length > 0)
                                {
                                    // Если пакет - последний, то флаг отправки над последним абонентам значит, что все пакеты пришли.
                                    bool valueIsLastPackage = tempPointsToSend.Count == i && ReferenceEquals(packet, lastPacket);
                                    foreach (var destAbonent in destAbonents)
                                    {
                                        RC.Get<IDataExchangeManager>().BeginSend(localAbonentNumber, destAbonent, packet, this.SendCallback, groupId, allowFuture: valueIsLastPackage);
                                    }
                                }
                            }
                        }
                    }
                }
                // Areas are computed from the original pointsToSend, not the thinned chunks. Each
                // area goes through the ITrackingSendQueue that RC resolves, to the same
                // destinations as the track.
                var areas = RC.Get<TrackingHelper>().GetAreas(pointsToSend);
                if(areas!=null){
                    foreach (var area in areas)
                    {
                        RC.Get<ITrackingSendQueue>().SendFlyArea(localAbonentNumber, area, destAbonents);
                    }
                }
            }
            catch (TorsalinException)
            {
            }
            catch (Exception ex)
            {
                this.log.Error(ex);
            }
        }

        public void SendFireFix(int localAbonentNumber, gpsPoint pointToSend)
        {
            try
            {
                List<gpsPoint> point = new List<gpsPoint>() { pointToSend };
                // Only the point's first event is packed, with pointsAreMain false. A point with
                // no events makes First throw, and the catch below logs it.
                List<byte[]> packets = this.packager.PackTrack(point, 1024, new List<gpsEvent>() { pointToSend.gpsEvent.First() }, pointsAreMain: false);

                if (packets != null)
                {
                    foreach (byte[] packet in packets)
                    {
                        // Blocks are sent as returned, with no empty check, and each goes to the
                        // send center outside any group.
                        int endpoint = RC.Get<IDataExchangeManager>().GetSendCenter(localAbonentNumber, isRetranslator: false);
                        RC.Get<IDataExchangeManager>().BeginSend(localAbonentNumber, endpoint, packet, this.SendCallback, Guid.Empty, allowFuture: true);
                    }
                }
            }
            catch (TorsalinException)
            {
            }
            catch (Exception ex)
            {
                var e = new TorsalinException("Ошибка создания и отправки пакета точки фиксации.", ex);
                this.log.Error(e);
            }
        }

        /// <summary>
        /// Отправка контура полета.
        /// </summary>
        /// <param name="localAbonentNumber">Номер абонента.</param>
        /// <param name="pointsToSend">Точки контура.</param>
        public void SendFlyArea(int localAbonentNumber, IEnumerable<gpsPoint> pointsToSend, List<int> destAbonents = null)
        {
            try
            {
                if(destAbonents==null){
                    int endpoint = RC.Get<IDataExchangeManager>().GetSendCenter(localAbonentNumber, isRetranslator: false);
                    destAbonents = new List<int>() { endpoint };
                }
                IEnumerable<gpsEvent> events = pointsToSend //
                            .Where(p => p.gpsEvent != null && p.gpsEvent.Count > 0) //
                            .SelectMany(p => p.gpsEvent, (p, e) => e);

                // Every area block goes to every destination under Guid.Empty, so area sends are
                // not part of a SendPoints group.
                List<byte[]> packets = this.packager.PackArea(pointsToSend, events);

                if (packets != null)
                {
                    foreach (byte[] packet in packets)
                    {
                        foreach (var destAbonent in destAbonents)
                        {
                            RC.Get<IDataExchangeManager>().BeginSend(localAbonentNumber, destAbonent, packet, this.SendCallback, Guid.Empty, allowFuture: true);    
                        }
                        
                    }
                }
            }
            catch (TorsalinException)
            {
            }
            catch (Exception ex)
            {
                var e = new TorsalinException("Ошибка создания и отправки пакета контура.", ex);
                this.log.Error(e);
            }
        }

        /// <summary>
        /// Отправка информации о полете батареи.
        /// </summary>
        /// <param name="localAbonentNumber">Номер абонента.</param>
        /// <param name="flight">Полет.</param>
        public void SendFlight(int localAbonentNumber, BKPOFlight flight, bool isAviabase = false, List<int> destAbonents=null)
        {
            try
            {
                // Explicit destinations bypass both the send-center lookup and isAviabase. The
                // flight object itself is handed to BeginSend, not packed bytes.
                if(destAbonents!=null){
                    foreach (var destAbonent in destAbonents)
                    {
                        RC.Get<IDataExchangeManager>().BeginSend(localAbonentNumber, destAbonent, flight, this.SendCallback, Guid.Empty, allowFuture: true);
                    }
                }
                else
                {
                    int endpoint = RC.Get<IDataExchangeManager>().GetSendCenter(localAbonentNumber, isRetranslator: isAviabase);
                    RC.Get<IDataExchangeManager>().BeginSend(localAbonentNumber, endpoint, flight, this.SendCallback, Guid.Empty, allowFuture: true);    
                }
            }
            catch (TorsalinException)
            {
            }
            catch (Exception ex)
            {
                var e = new TorsalinException("Ошибка отправки пакета BKPOFlight.", ex);
                this.log.Error(e);
            }
        }

        public void SendAllUnposted(int localAbonentNumber)
        {
            try
            {
                // Flushes whatever is buffered, whatever its count or age, and restarts the
                // five-minute window.
                this.Send(localAbonentNumber);
            }
            catch (TorsalinException)
            {
            }
            catch (Exception ex)
            {
                var e = new TorsalinException("Ошибка отправки пакета не отправленных данных.", ex);
                this.log.Error(e);
            }
        }

        /// <summary>
        /// Completes each BeginSend started by this class; exceptions from EndSend are not caught
        /// here.
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {
            RC.Get<IDataExchangeManager>().EndSend(ar);
        }
    }
}
