/*
 * Wraps the IGpsSaver that was registered before it and passes every AddPoint call on to it. For
 * the list-based AddPoint keyed by abonent number, it also keeps a buffer of recent points and
 * events per abonent and relays new packets to other tracked abonents that are online.
 * StartService loads the tracked abonents from the linking database, subscribes to abonent state
 * changes and registers itself as the IGpsSaver. StopService unsubscribes and registers the
 * previous saver again. When an abonent comes online, the state handler sends it the buffered data
 * of the other abonents. The objects dictionary and each descriptor's lists are shared by these
 * paths and locked through their ICollection SyncRoot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;

using Priravo.Common.Linking.Interfaces;
using Priravo.Common.Linking.Model;
using Priravo.Common.Model;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using Data.Gis.Model.BaseObject;
using Data.Gis.Services.Packager;
using Data.Galretia.Model.Old;
using Torsalin;
using Torsalin.Common.Enums;
using Torsalin.Common.Extensions;
using Torsalin.Interfaces.Logging;
using Torsalin.Server;
using Torsalin.Server.Services;
using Torsalin.Server.Services.Context;
using ReferenceCollector = Torsalin.ReferenceCollector;

namespace Priravo.Server.Linking.Services 
{
    using Priravo.Server.Interfaces;

    public class YasenNavigationDataShareService : ServiceBasis, IGpsSaver
    {
        /// <summary>
        /// Packet length limit for PackTrack when only the newest packet is resent; the paths that
        /// carry events use 10000 instead.
        /// </summary>
        private const int maxResendPackLen = 128;

        public YasenNavigationDataShareService() { }

        public string LinkingContextName { get; set; }

        /// <summary>
        /// Keyed by the abonent number parsed from cVip. It stays null until StartService runs, so
        /// neither AddPoint nor the state handler can work before start.
        /// </summary>
        private Dictionary<int, NavigationShareAbonentInfo> objects = null;


        /// <summary>
        /// Resolves the context service registered under LinkingContextName; the caller disposes
        /// the result, as StartService does with using.
        /// </summary>
        protected Data.Linking.Model.Old.LinkingEntities CreateContext()
        {
            return ReferenceCollector.RC.Get<IContextDataService>(this.LinkingContextName).EfContextFactory.GetContext<Data.Linking.Model.Old.LinkingEntities>();
        }

        /// <summary>
        /// Acts only when the new state is online and the abonent is tracked in objects; every
        /// other change is ignored.
        /// </summary>
        private void YasenNavigationDataShareService_AbonentStateChanged(object sender, Common.Linking.Model.AbonentStateRecordEventArgs e)
        {
            var dataExchangeManager = ReferenceCollector.RC.Get<IDataExchangeManager>();

            if (e.State.State)
            {
                if (this.objects.ContainsKey(e.State.AbonentNumber))
                {
                    var descr = this.objects[e.State.AbonentNumber];
                    // Takes copies of the dictionary and of each buffer under their locks, leaves
                    // out the abonent that came online, and keeps only points and events later
                    // than its LastTimeDataSent. Sources with nothing new are dropped, so with
                    // three tracked abonents and two of them holding newer data, two messages are
                    // sent.
                    var actualData = lockedCopy(this.objects).Where(x => x.Key != e.State.AbonentNumber).Select(
                        x => new { Abonent = x.Key, Points = lockedCopy(x.Value.LastPoints).Where(p => p.DateTime > descr.LastTimeDataSent).ToList(), Events = lockedCopy(x.Value.LastEvents).Where(p => p.Date > descr.LastTimeDataSent).ToList()}).Where(
                            x => x.Points.Count > 0 || x.Events.Count > 0).ToDictionary(x => x.Abonent, x => x);

                    foreach (var msgD in actualData)
                    {
                        // OriginalSource keeps the abonent the track belongs to. Only the last
                        // packet that PackTrack produces, each at most maxResendPackLen, is sent.
                        // RoutedBy is the cVip of the first hosted abonent, parsed as an int.
                        var msg = new TorsalinRawMessage
                                      {
                                          OriginalSource = msgD.Key,
                                          TotalDestintaion = e.State.AbonentNumber,                                          
                                          DataObject =
                                              NewPackager.PackTrack(
                                                  msgD.Value.Points.ToDictionary(x => x.DateTime, x => x),
                                                  msgD.Value.Events, maxResendPackLen).LastOrDefault(), IsReroutingData = true, RoutedBy = int.Parse(dataExchangeManager.HostedAbonents[0].cVip)
                                      };
                        // A failed send is logged and the loop goes on with the next source
                        // abonent.
                        try
                        {
                            // The channel is taken from the state record of the abonent that came
                            // online.
                            dataExchangeManager.SendDataToAbonent(
                                msg, ReferenceCollector.RC.Get<IChannelManager>().GetChannelById(e.State.ChanneId));
                        }
                        catch (Exception ex)
                        { ReferenceCollector.RC.Get<ILog>().Error(ex, true); }
                    }
                }
            }
        }


        /// <summary>
        /// The previous saver is called before the try block, so its exceptions reach the caller,
        /// while failures in buffering or relaying are only logged.
        /// </summary>
        public void AddPoint(IList<GPSPoint> points, IList<GPSEventBase> events, int abonentNumber, bool save, bool sendToUI, NavigationSourceType sourceType)
        {
            this.prevSaver.AddPoint(points, events, abonentNumber, save, sendToUI, sourceType);
            var dataExchangeManager = ReferenceCollector.RC.Get<IDataExchangeManager>();
            try
            {
                // Creates a descriptor for any abonent number not loaded at start, so those
                // abonents are buffered too.
                this.checkObjectRecord(abonentNumber);
                var descr = this.objects[abonentNumber];
                lock (((ICollection)descr.LastEvents).SyncRoot)
                {
                    // Except uses the default equality of the event type to skip events already
                    // held.
                    events.Except(descr.LastEvents).ToList().ForEach(x => descr.LastEvents.Add(x));
                }

                lock(((ICollection)descr.LastPoints).SyncRoot)
                {
                    // Merges the stored and incoming points, treating equal DateTime as the same
                    // point, and keeps the newest 512.
                    var newPoints = descr.LastPoints.Union(points,
                        (x, y) => x.DateTime == y.DateTime, 
                        x => x.DateTime.GetHashCode())
                        .OrderByDescending(x => x.DateTime).Take(512).ToList();
                    // Every held event's location is added when no point shares its time, so event
                    // positions appear in the track even if no plain point was sent for them.
                    // These are added after the 512 cut, so the list may exceed 512.
                    // Events older than the oldest kept point are dropped from the buffer.
                    lock (((ICollection)descr.LastEvents).SyncRoot)
                    {
                        if (newPoints.Count > 0)
                        {
                            // newPoints is sorted newest first, so its last item is the oldest
                            // kept time.
                            var oldest = newPoints[newPoints.Count - 1].DateTime;
                            descr.LastEvents.Where(x => x.Date < oldest).ToList().ForEach(x => descr.LastEvents.Remove(x));
                        }
                        descr.LastEvents.ToList().ForEach(x => 
                        {
                            if (newPoints.FirstOrDefault(p => p.DateTime == x.Date) == null)
                                newPoints.Add(x.GPSLocation);
                        });
                    }
                    // The buffer is kept in ascending time order and rebuilt in place while
                    // locked, so lockedCopy readers never see a partial list.
                    newPoints = newPoints.OrderBy(x => x.DateTime).ToList();
                    descr.LastPoints.Clear();
                    newPoints.ForEach(x => descr.LastPoints.Add(x));
                }

                // Recipients are tracked abonents that are online, without the sender.
                var onlineAbonents = ReferenceCollector.RC.Get<ServerAbonentStateManager>().GetAbonentsOnline();
                onlineAbonents = this.objects.Keys.Intersect(onlineAbonents).Except(new[] { abonentNumber }).ToList();
                if (onlineAbonents.Count > 0)
                {
                    List<byte[]> data;
                    if (events.Count > 0)
                    {
                        // An AreaStop event switches to area packing of the points that arrived in
                        // this call.
                        if (events.FirstOrDefault(x => x.SensorGraphID == "AreaStop") != null)
                        {
                            data = NewPackager.PackArea(points.ToDictionary(x => x.DateTime, x => x), events);
                            SortedDictionary<DateTime, GPSPoint> gp;
                            GPSEventCollection ge;
                            NewPackager.DecodeNaviPacket(data[0].Reverse().Take(data[0].Length - 4).Reverse().ToArray(), out gp, out ge);
                            // With more than two events, track packets are sent together with the
                            // area packets.
                            if (events.Count > 2)
                                data = NewPackager.PackTrack(points.ToDictionary(x => x.DateTime, x => x), events, 10000).Union(data).ToList();
                        }
                        else
                        {
                            // Takes as many of the newest buffered points as arrived in this call
                            // and sorts them ascending again; for example, 3 incoming points
                            // select the 3 latest buffered entries.
                            data = NewPackager.PackTrack(descr.LastPoints.OrderByDescending(x => x.DateTime).Take(points.Count).OrderBy(x => x.DateTime).ToDictionary(x => x.DateTime, x => x), events, 10000);
                        }
                    }
                    else
                    {
                        data = NewPackager.PackTrack(descr.LastPoints.OrderByDescending(x => x.DateTime).Take(points.Count).OrderBy(x => x.DateTime).ToDictionary(x => x.DateTime, x => x), events, maxResendPackLen);
                        // Only the final packet is kept, so just the latest chunk of the track is
                        // relayed.
                        data = data.Cast<byte[]>().Reverse().Take(1).ToList();
                    }
                    
                    foreach (var destination in onlineAbonents)
                        foreach (var packet in data)
                        {                            
                            var msg = new TorsalinRawMessage
                            {
                                OriginalSource = abonentNumber,
                                TotalDestintaion = destination,
                                DataObject = packet,
                                IsReroutingData = true,
                                RoutedBy = int.Parse(dataExchangeManager.HostedAbonents[0].cVip)
                            };

                            // Passes no channel and leaves the choice of route to the exchange
                            // manager.
                            dataExchangeManager.SendDataToAbonent(msg, (ILinkingChannel)null);
                        }
                }                
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
            }
        }

        /// <summary>
        /// The argument must implement ICollection. Copying under SyncRoot lets LINQ queries run on
        /// the copy without holding the lock.
        /// </summary>
        private static List<T> lockedCopy<T>(IEnumerable<T> items)
        {
            lock (((ICollection)items).SyncRoot)
            {
                return items.ToList();
            }
        }

        /// <summary>
        /// Checks again under the lock so two threads adding the same abonent do not both call Add.
        /// </summary>
        private void checkObjectRecord(int abon)
        {
            if (!this.objects.ContainsKey(abon))
            {
                lock (((ICollection)this.objects).SyncRoot)
                {
                    if (!this.objects.ContainsKey(abon))
                        this.objects.Add(abon, new NavigationShareAbonentInfo());
                }
            }
        }

        protected override void InitializeService()
        {            
        }

        protected override void StartService()        
        {
            using (var context = this.CreateContext())
            {
                // Only abonents whose group is marked as moving and whose cVip parses as an int
                // are tracked; duplicate cVip values would make ToDictionary throw.
                var dbObjects = context.Abonent.Where(x => x.AbonentGroup.bMoving == true).ToList();
                int number = 0;
                dbObjects = dbObjects.Where(x => int.TryParse(x.cVip, out number)).ToList();
                this.objects = dbObjects.ToDictionary(x => int.Parse(x.cVip), y => new NavigationShareAbonentInfo());                
            }
           ReferenceCollector.RC.Get<ServerAbonentStateManager>().AbonentStateChanged += this.YasenNavigationDataShareService_AbonentStateChanged;

            // The current saver must be read before this service registers itself, or prevSaver
            // would point back to this instance.
            this.prevSaver = ReferenceCollector.RC.Get<IGpsSaver>();
            ReferenceCollector.RC.Register<IGpsSaver>(this);
        }

        protected override void StopService()
        {
            ReferenceCollector.RC.Get<ServerAbonentStateManager>().AbonentStateChanged -= this.YasenNavigationDataShareService_AbonentStateChanged;
            // Gives the IGpsSaver registration back to the saver that StartService captured.
            ReferenceCollector.RC.Register<IGpsSaver>(this.prevSaver);
        }

        protected override void UnInitializeService()
        {
        }
        
        private IGpsSaver prevSaver;

        /// <summary>
        /// These overloads only forward to the previous saver; their data is neither buffered nor
        /// relayed.
        /// </summary>
        public void AddPoint(IEnumerable<gpsPoint> gpsPoints, string abonentId, bool save, bool sendToUI, NavigationSourceType sourceType)
        {
            this.prevSaver.AddPoint(gpsPoints, abonentId, save, sendToUI, sourceType);            
        }

        public void AddPoint(IEnumerable<gpsPoint> gpsPoints, int abonentNumber, bool save, bool sendToUI, NavigationSourceType sourceType)
        {
            this.prevSaver.AddPoint(gpsPoints, abonentNumber, save, sendToUI, sourceType);
        }

        public void AddPoint(IList<GPSPoint> gpsPoints, IList<GPSEventBase> gpsEvents, string abonentId, bool save, bool sendToUI, NavigationSourceType sourceType)
        {
            this.prevSaver.AddPoint(gpsPoints, gpsEvents, abonentId, save, sendToUI, sourceType);
        }

    }
}
