/*
 * Keeps one in-memory tracking unit per abonent id, fills it with incoming GPS points, and ties
 * flight start, stop and other events to those points. Points arrive either as gpsPoint objects or
 * as GPSPoint/GPSEventBase pairs; the latter are converted and checked against stored data first.
 * Points are then saved through the processing center or pushed to the UI worker, and forwarded to
 * the send queue while a flight is running. Flights are built on events: StartTracking and
 * StopTracking create an event through CreateEvent and do their flight work in a handler that runs
 * once that event reaches the Unchanged state. Shared state is the Trackings dictionary, the Track
 * of each unit, the UI-connected flag with its one-minute timer, and syncRoot around some saves.
 */
using Priravo.Common;
using Priravo.Common.Model;
using Priravo.Server.Interfaces;
using Torsalin.Common;
using Torsalin.Common.Data;
using Torsalin.Common.Environment;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Environment;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Processing;
using Torsalin.Server.Services.Queue;
using Torsalin.WinAPI.PowerScheme;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Data.Gis.Model.BaseObject;
using Data.Galretia.Model.Old;
using System.Linq.Expressions;

namespace Priravo.Bkpo.Tracking
{
    /// <summary>
    /// Менеджер отслеживания сообщений
    /// </summary>
    public class TrackingManager : IGpsSaver, IDisposable
    {
        /// <summary>
        /// Loads and saves go through this processing center, and the same instance is handed to
        /// TrackingMSaver in the constructor.
        /// </summary>
        public IProcessingCenter ProcessingCenter { get; private set; }
        public TrackingFilter TrackingFilter { get; private set; }
        /// <summary>
        /// Отслеживания. key=AbonentId
        /// </summary>
        public ConcurrentDictionary<string, TrackingUnit> Trackings { get; private set; }

        /// <summary>
        /// Gates every call to ITrackingSendQueue in this class: fire fixes, fly areas, flights,
        /// unposted data and points in move are only sent while this is true.
        /// </summary>
        public bool AutoSendNavigation { get; set; }

        /// <summary>
        /// Сервер обех о подключениии клиоента UI. Если UIConnected==false, то трэкинг работает в режиме низкого энергопотребления. Поле во избежании синхронизации использовать в lock (uiConnectedSyncRoot).
        /// </summary>
        private bool uiConnected;
        /// <summary>
        /// The getter returns the field as is. The setter stores the value, restarts the one-minute
        /// timer and switches the power policy to match.
        /// </summary>
        public bool UIConnected
        {
            get
            {
                return uiConnected;
            }
            set
            {
                // Writes share uiConnectedSyncRoot with the timer callback, so a set and a timer
                // reset cannot interleave.
                lock (uiConnectedSyncRoot)
                {
                    uiConnected = value;
                }
                // Restarting the timer pushes the next reset a full minute away; the flag stays
                // true only if the setter is called again within each minute, otherwise the timer
                // callback sets it back to false.
                uiConnectedTimer.Change(new TimeSpan(0, 1, 0), new TimeSpan(0, 1, 0));
                // Connected UI selects the high power policy; a false value returns to the normal
                // policy.
                if (value)
                {
                    powerSchemeManager.SetHighPowerPolicy();
                }
                else
                {
                    powerSchemeManager.SetNormPowerPolicy();
                }
            }
        }

        /// <summary>
        /// A single default UserInfo passed to every ProcessingCenter call made here.
        /// </summary>
        UserInfo user = new UserInfo();
        Logger log;

        TrackingMSaver trackingMSaver;
        /// <summary>
        /// Held around the save of a deleted AreaStart event in CreateEvent and the save of a new
        /// flight in StartTracking.
        /// </summary>
        private object syncRoot = new object();
        /// <summary>
        /// Guards writes to uiConnected from the setter and from the timer callback.
        /// </summary>
        private object uiConnectedSyncRoot = new object();
        TrackingHelper trackingHelper;
        /// <summary>
        /// Clears the UI-connected flag once a minute unless UIConnected is set again; created in
        /// the constructor and disposed in Dispose.
        /// </summary>
        Timer uiConnectedTimer;
        PowerSchemeManager powerSchemeManager;

        /// <summary>
        /// Sets up the helper, the tracking collections, the point saver, the power manager and the
        /// UI timer. minuteBetweenNewTracking is converted to a TimeSpan for the helper, so 1.5
        /// becomes 90 seconds.
        /// </summary>
        public TrackingManager(IProcessingCenter processingCenter, double minuteBetweenNewTracking)
        {
            log = new Logger(GetType().Name);
            ProcessingCenter = processingCenter;

            trackingHelper = RC.Get<TrackingHelper>();
            trackingHelper.MinuteBetweenNewTracking = TimeSpan.FromMinutes(minuteBetweenNewTracking);
            TrackingFilter = new TrackingFilter();
            Trackings = new ConcurrentDictionary<string, TrackingUnit>();

            trackingMSaver = new TrackingMSaver(ProcessingCenter);
            // The branch is configured before the saver gets the service and starts, and
            // CreateEvent later puts points on this same branch name.
            RC.Get<IMService>().ConfigureBranch("OUT\\TRACKING\\GPSPOINT", 2000, QueueOverflowStrategy.None);
            trackingMSaver.MService = RC.Get<IMService>();
            trackingMSaver.Start();

            powerSchemeManager = new PowerSchemeManager("Борт комплекс");
            // The single-argument Timer constructor leaves the timer idle; it starts counting only
            // after the Change call below.
            uiConnectedTimer = new Timer(a =>
                {
                    lock (uiConnectedSyncRoot)
                    {
                        uiConnected = false;
                    }
                });
            // First due time and period are both one minute, so the flag is reset to false one
            // minute after construction unless UIConnected is set.
            uiConnectedTimer.Change(new TimeSpan(0, 1, 0), new TimeSpan(0, 1, 0));
        }

        // Получение истрии траектории для данного абонента.
        public TrackingUnit GetTrackingHistory(string abonentId)
        {
            // Returns null for an abonent that has no unit yet; units are created by AddPoint and
            // removed by ClearTrackingHistory.
            if (!Trackings.ContainsKey(abonentId))
                return null;

            return Trackings[abonentId];
        }

        // Получение последней достоверной точки для данного абонента.
        public gpsPoint GetLastFixedPoint(string abonentId)
        {
            // Null when the abonent has no unit; otherwise whatever the unit holds as its last
            // point, which may also be null.
            var t = GetTrackingHistory(abonentId);
            if (t != null)
                return t.LastGpsPoint;

            return null;
        }

        // Получение точки по id для данного абоеннта.
        public gpsPoint GetPointById(string abonentId, string id)
        {
            // Delegates the id lookup to the abonent's unit; null when there is no unit.
            var t = GetTrackingHistory(abonentId);
            if (t == null)
                return null;

            return t.GetPointById(id);
        }

        // Создание события на последнем достоверном или на заданном gps пункте
        public gpsEvent CreateEvent(string abonentId, string eventId, string textValue = null, string gpsPointId = null,
            string eventUniqId = null, EventHandler<ObjectStateChangingEventArgs> onStateChangedAction = null)
        {
            try
            {
                // First rule: the abonent must have a unit and a last fixed point, otherwise a
                // logged exception is thrown and no event is made.
                if (GetTrackingHistory(abonentId) == null ||
                    GetLastFixedPoint(abonentId) == null)
                        throw RC.Get<TrackingHelper>().CreateAndLogIE($"Для абоенента '{trackingHelper.GetAbonent(abonentId).cVip}' нет ни одной текущей достоверной координаты.");

                // Second rule: a flight must be running (Track set), except for RouteStart and
                // AutoStart, which are the events StartTracking uses to open a flight.
                if (GetTrackingHistory(abonentId) != null &&
                    GetTrackingHistory(abonentId).Track == null && eventId != "RouteStart" && eventId != "AutoStart")
                    throw trackingHelper.CreateAndLogIE($"Для абоенента '{trackingHelper.GetAbonent(abonentId).cVip}' трек не запущен.");

                var history = GetTrackingHistory(abonentId);

                gpsPoint point;
                // A null, empty or blank gpsPointId selects the last fixed point; StartTracking
                // and StopTracking pass "" and so always use it. If the id lookup returns null,
                // reading point.id below throws and the outer catch wraps it.
                if (string.IsNullOrWhiteSpace(gpsPointId))
                    point = GetLastFixedPoint(abonentId);
                else
                    point = GetPointById(abonentId, gpsPointId);

                // A caller-supplied eventUniqId is kept as the event id, which lets StopTracking
                // know the id before the event exists; otherwise a new guid is used. Type is fixed
                // at 1 and a null text becomes "".
                gpsEvent ev = new gpsEvent
                {
                    id = (string.IsNullOrEmpty(eventUniqId)) ? cGuid.Guid() : eventUniqId,
                    cGpsPointId = point.id,
                    cSensorGraphId = eventId,
                    nType = 1,
                    TextValue = textValue ?? ""
                };

                // TrackingProcess may be unavailable; every branch that uses tp checks it for null
                // first.
                TrackingProcess tp = RC.Get<TrackingProcess>();

                // The helper decides whether the event is allowed for this history; a refusal
                // throws a logged TorsalinException.
                if (trackingHelper.CanCreateEvent(ev, history))
                {
                    // AreaStop special case, only for the local abonent or a bpla source: an area
                    // that ends with fewer than 3 points is cancelled instead of closed. Example:
                    // if the area points up to this point's date are two, one of them carrying
                    // AreaStart, that AreaStart event is deleted and no AreaStop is kept.
                    if (ev.cSensorGraphId.Trim() == "AreaStop" && tp != null)
                    {
                        if (tp.LocalAbonentId == abonentId || history.SourceType == NavigationSourceType.bpla)
                        {
                            // Any exception inside this block is swallowed, and execution falls
                            // through to the normal event path below.
                            try
                            {
                                // Area points of the current track up to the date of the point the
                                // event is placed on.
                                List<gpsPoint> pnts = trackingHelper.GetLastAreaPointsInTrack(history, point.dDate).ToList();

                                if (pnts.Count() < 3)
                                {
                                    // Pairs each area point with each of its events and takes the
                                    // first point that carries an AreaStart event.
                                    gpsPoint beforeGipPoint = pnts.SelectMany(p => { return p.gpsEvent; }, (p, e) => new { p, e }).Where(a => a.e.cSensorGraphId.Trim() == "AreaStart").Select(a => a.p).FirstOrDefault();

                                    if (beforeGipPoint != null)
                                    {
                                        gpsEvent ev1 = beforeGipPoint.gpsEvent.FirstOrDefault(x => x.cSensorGraphId.Trim() == "AreaStart");
                                        // The point's tracking is stopped so it stays unmodified,
                                        // the event is tracked so MarkAsDeleted is recorded, and
                                        // the point's pending collection additions are cleared, so
                                        // the save below carries only the deletion.
                                        beforeGipPoint.StopTracking();
                                        ev1.StartTracking();
                                        ev1.MarkAsDeleted();
                                        beforeGipPoint.ChangeTracker.ObjectsAddedToCollectionProperties.Clear();

                                        lock (syncRoot)
                                        {
                                            ProcessingCenter.SaveObjects(user, ev1, null, true);
                                        }

                                        // The cancelled start is also removed from the in-memory
                                        // history, so later area lookups no longer see it.
                                        history.RemoveEventFromPoint(beforeGipPoint, ev1);

                                        // A detached copy of the point's scalar fields without its
                                        // event collection, so the UI update below carries the
                                        // point data and none of the original's events or tracking
                                        // state.
                                        gpsPoint updatePoint = new gpsPoint
                                        {
                                            id = point.id,
                                            cAbonentID = point.cAbonentID,
                                            dDate = point.dDate,
                                            dEdit = point.dEdit,
                                            lGpsAct = point.lGpsAct,
                                            Mileage = point.Mileage,
                                            nAlt = point.nAlt,
                                            nDirection = point.nDirection,
                                            nGpsSat = point.nGpsSat,
                                            nLat = point.nLat,
                                            nLon = point.nLon,
                                            nSpeed = point.nSpeed,
                                            nVoltAccum = point.nVoltAccum,
                                            nVoltBort = point.nVoltBort
                                        };
                                        // The AreaStop event is only pushed to the UI worker as
                                        // Added; it is not added to the history or put on the
                                        // point queue, and the caller receives null.
                                        ev.gpsPoint = updatePoint;
                                        RC.Get<TrackingDataMessageWorker>().Update(new EntityStateEntry(ev, EntityState.Added));
                                        return null;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    // Both objects are tracked before the event is attached, so the addition is
                    // recorded as a change of the point.
                    point.StartTracking();
                    ev.StartTracking();

                    // Attaches the event to the point inside the abonent's history.
                    history.AddEventToPoint(point, ev);

                    // The handler runs on later state changes of the event; StartTracking and
                    // StopTracking pass handlers that act only when the new state is Unchanged.
                    if (onStateChangedAction != null)
                    {
                        ev.ChangeTracker.ObjectStateChanging += onStateChangedAction;
                    }
                    // The point, now carrying the new event, is queued as a message on the branch
                    // configured in the constructor.
                    RC.Get<IMService>().Put("OUT\\TRACKING\\GPSPOINT", new Torsalin.Common.Querying.Message(new List<gpsPoint> { point }));

                    // FireFix events are forwarded only for the local abonent or a bpla source.
                    // cVip must parse as an int; otherwise int.Parse throws after the event is
                    // already in the history and queued, and the outer catch wraps it.
                    if (ev.cSensorGraphId.Trim() == "FireFix"
                        && AutoSendNavigation && tp != null)
                    {
                        if (tp.LocalAbonentId == abonentId
                            || history.SourceType == NavigationSourceType.bpla)
                        {
                            gpsEvent gpsEvent = ev;
                            var abonent = trackingHelper.GetAbonent(abonentId);

                            RC.Get<ITrackingSendQueue>().SendFireFix(int.Parse(abonent.cVip), gpsEvent.gpsPoint);
                        }
                    }

                    // Полетная зона.
                    if (ev.cSensorGraphId.Trim() == "AreaStop"
                        && AutoSendNavigation && tp != null)
                    {
                        // Closing an area for the local abonent or a bpla source sends the area
                        // points of the track up to the event's point date as a fly area.
                        if (tp.LocalAbonentId == abonentId
                            || history.SourceType == NavigationSourceType.bpla)
                        {
                            var abonent = trackingHelper.GetAbonent(abonentId);
                            var gipPoints = RC.Get<TrackingHelper>().GetLastAreaPointsInTrack(history, ev.gpsPoint.dDate);

                            RC.Get<ITrackingSendQueue>().SendFlyArea(int.Parse(abonent.cVip), gipPoints, null);
                        }
                    }

                    // Returns the attached event; the flight handlers passed by StartTracking and
                    // StopTracking run later, when its state changes.
                    return ev;
                }
                else
                {
                    // Reached when CanCreateEvent refuses the event; the exception is logged here
                    // and passes through the TorsalinException catch below unchanged.
                    var ex = new TorsalinException("Ошиюбка при проверки возможности создания события");
                    log.Error(ex);
                    throw ex;
                }
            }
            catch (TorsalinException)
            {
                // TorsalinExceptions pass through untouched; any other exception is logged and
                // wrapped with the event id and the abonent's cVip.
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException($"Ошибка при создании события '{eventId}' для абонента '{trackingHelper.GetAbonent(abonentId).cVip}', ", ex);
            }
        }

        // Запуск записи трека для абонента.
        public void StartTracking(string abonentId, bool autostart, NavigationSourceType sourceType)
        {
            // Opens a flight in two stages: an AutoStart or RouteStart event is created now, and
            // the BKPOFlight itself is created by the onStarted handler once that event reaches
            // Unchanged.
            try
            {
                // With autostart a missing point or an already running flight makes the call
                // return quietly; a manual start throws a logged exception in the same cases.
                if (GetTrackingHistory(abonentId) == null ||
                    GetLastFixedPoint(abonentId) == null)
                {
                    if (autostart)
                    {
                        return;
                    }
                    throw RC.Get<TrackingHelper>().CreateAndLogIE($"Для абонента '{trackingHelper.GetAbonent(abonentId).cVip}' нет ни одной текущей достоверной координаты.");
                }

                if (GetTrackingHistory(abonentId) != null &&
                    GetTrackingHistory(abonentId).Track != null)
                {
                    if (autostart)
                    {
                        return;
                    }
                    throw RC.Get<TrackingHelper>().CreateAndLogIE($"Для абонента '{trackingHelper.GetAbonent(abonentId).cVip}' уже запущен полет.");
                }

                // eve is assigned from CreateEvent's result inside lock(startSync). The empty lock
                // in the handler makes a handler running on another thread wait until that lock is
                // released, when eve has been set.
                object startSync = new object();
                gpsEvent eve = null;

                // Runs when the start event reaches Unchanged: creates and saves the flight
                // pointing at the start event, records its id as the last flight, sets Track and
                // optionally sends the flight.
                EventHandler<ObjectStateChangingEventArgs> onStarted = (sender, e) =>
                {
                    if (e.NewState == ObjectState.Unchanged)
                    {
                        lock (startSync) { }
                        log.Info($"In func start new track. Datetime: {DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff")}, ThreadId={Thread.CurrentThread.ManagedThreadId}");

                        //Саоздание полета.
                        string flightComment = (autostart) ?
                            $"Автосоздан {DateTime.Now.ToString()}" :
                            $"Cоздан {DateTime.Now.ToString()}";

                        if (sourceType == NavigationSourceType.bpla)
                        {
                            flightComment = (autostart) ?
                                       $"БПЛА. Автосоздан {DateTime.Now.ToString()}" :
                                       $"БПЛА. Cоздан {DateTime.Now.ToString()}";
                        }

                        // id_evbegin links the flight to the start event; the flight is active
                        // from creation.
                        BKPOFlight fl = new BKPOFlight
                        {
                            id = cGuid.Guid(),
                            dDate = DateTime.Now,
                            id_evbegin = eve.id,
                            cComment = flightComment,
                            lAct = true
                        };

                        // The flight save shares syncRoot with the AreaStart deletion save in
                        // CreateEvent.
                        lock (syncRoot)
                        {
                            ProcessingCenter.SaveObjects(user, fl, null, true);
                        }
                        // After saving, the flight is marked unchanged and its tracking stopped
                        // before the event is linked, so the link and the cleared additions leave
                        // the flight looking unmodified.
                        fl.MarkAsUnchanged();
                        fl.StopTracking();
                        fl.gpsEvent = eve;
                        fl.ChangeTracker.ObjectsAddedToCollectionProperties.Clear();

                        // If the event already lists flights, its pending collection additions are
                        // cleared too, so the in-memory link is not reported as a new change of
                        // the event.
                        if (eve.BKPOFlight != null && eve.BKPOFlight.Count > 0)
                        {
                            eve.ChangeTracker.ObjectsAddedToCollectionProperties.Clear();
                        }

                        // Stores the new flight id under the name for this source type; see
                        // SaveLastFlightIdInSystemValues.
                        SaveLastFlightIdInSystemValues(sourceType, fl.id);

                        // Setting Track makes CreateEvent accept other events, lets AddPoint
                        // forward points while the flight is started and not stopped, and makes a
                        // second start fail or return.
                        Trackings[abonentId].Track = fl;

                        TrackingProcess tp = RC.Get<TrackingProcess>();
                        // The flight is sent only with AutoSendNavigation on, and only for the
                        // local abonent or a bpla source.
                        if (AutoSendNavigation && tp != null)
                        {
                            if (tp.LocalAbonentId == abonentId || sourceType == NavigationSourceType.bpla)
                            {
                                C_Abonent abonent = trackingHelper.GetAbonent(abonentId);
                                RC.Get<ITrackingSendQueue>().SendFlight(int.Parse(abonent.cVip), fl, false);
                            }
                        }
                    }
                };

                lock (startSync)
                {
                    // Empty gpsPointId places the start event on the last fixed point; eventUniqId
                    // is null, so the event gets a new guid.
                    eve = CreateEvent(abonentId, (autostart) ? "AutoStart" : "RouteStart", "", "", null, onStarted);
                }
            }
            catch (TorsalinException)
            {
                // Same exception rule as CreateEvent: TorsalinExceptions pass, others are logged
                // and wrapped with the abonent's cVip.
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException($"Ошибка при создании трека для абонента '{trackingHelper.GetAbonent(abonentId).cVip}'.", ex);
            }
        }

        // Остановка записи трека для полета для абонента.
        public void StopTracking(string abonentId, NavigationSourceType sourceType)
        {
            try
            {
                // Stopping needs a unit, a last fixed point and a running Track; each missing
                // piece throws a logged exception.
                var h = GetTrackingHistory(abonentId);
                if (h == null || GetLastFixedPoint(abonentId) == null)
                    throw RC.Get<TrackingHelper>().CreateAndLogIE($"Для абонента '{trackingHelper.GetAbonent(abonentId).cVip}' нет ни одной текущей достоверной координаты.");
                if (h.Track == null)
                    throw RC.Get<TrackingHelper>().CreateAndLogIE($"Для абонента '{trackingHelper.GetAbonent(abonentId).cVip}' еще не запущен полет.");

                // Generated up front so the handler can write the stop event id into the flight
                // without the event object returned by CreateEvent.
                var eventUniqId = cGuid.Guid();
                // The RouteStop event goes on the last fixed point; the handler below closes the
                // flight once the event reaches Unchanged.
                var eve = CreateEvent(abonentId, "RouteStop", "", "", eventUniqId, (sender, e) =>
                {
                    if (e.NewState == ObjectState.Unchanged)
                    {
                        string evednId = eventUniqId;
                        var tu = GetTrackingHistory(abonentId);
                        string flId = tu.Track.id;
                        // The flight is reloaded from the store by the id of the in-memory Track,
                        // then tracked so setting id_evend is saved as a change.
                        var f = ProcessingCenter.GetObjects<BKPOFlight>(user,
                            x => x.Where(b => b.id == flId), null, true).FirstOrDefault();
                        f.StartTracking();
                        f.id_evend = evednId;
                        ProcessingCenter.SaveObjects(user, f, null, true);
                        log.Info($"After stop track. Datetime: {DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff")}, FlightId={f.id}, StartEvent='{f.id_evbegin}', StopEvent={f.id_evend}");

                        // An empty id clears the last-flight marker for this source type.
                        SaveLastFlightIdInSystemValues(sourceType, "");

                        // With Track cleared, CreateEvent again rejects events other than the
                        // start events, and AddPoint stops forwarding points.
                        tu.Track = null;

                        TrackingProcess tp = RC.Get<TrackingProcess>();
                        if (AutoSendNavigation && tp != null)
                        {
                            if (tp.LocalAbonentId == abonentId || sourceType == NavigationSourceType.bpla)
                            {
                                C_Abonent abonent = trackingHelper.GetAbonent(abonentId);
                                // Unposted data is sent before the closed flight.
                                RC.Get<ITrackingSendQueue>().SendAllUnposted(int.Parse(abonent.cVip));
                                RC.Get<ITrackingSendQueue>().SendFlight(int.Parse(abonent.cVip), f, false);
                            }
                        }
                    }
                });
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException($"Ошибка при остановке записи трека для абонента '{trackingHelper.GetAbonent(abonentId).cVip}'.", ex);
            }
        }

        /// <summary>
        /// Keeps one system value per source type with the current flight id: bkpo maps to
        /// "BKPOLastFlight", bpla to "BPLALastFlight", any other type throws. Example: bpla with ""
        /// sets the BPLALastFlight row's value to "".
        /// </summary>
        void SaveLastFlightIdInSystemValues(NavigationSourceType sourceType, string id)
        {
            string LastFlightId;
            if (sourceType == NavigationSourceType.bkpo)
            {
                LastFlightId = "BKPOLastFlight";
            }
            else if (sourceType == NavigationSourceType.bpla)
            {
                LastFlightId = "BPLALastFlight";
            }
            else
            {
                throw trackingHelper.CreateAndLogIE($"Неверный параметр sourceType = '{sourceType}'. Должен быть 'bkpo' или 'bpla'");
            }

            // Looks up the row by name; when none exists a new one with that name is created and
            // saved below.
            C_SystemValues sv = ProcessingCenter.GetObjects<C_SystemValues>(user,
                x => x.Where(a => a.Name == LastFlightId), null, true).FirstOrDefault();

            if (sv == null)
            {
                sv = new C_SystemValues
                {
                    Name = LastFlightId
                };
            }

            // Tracking starts before the value is set, so the assignment is recorded as a change
            // for the save.
            sv.StartTracking();
            sv.Value = id;

            ProcessingCenter.SaveObjects(user, sv, null, true);
        }

        // Чистка счетчиков пробега, остановок, скорости, и т.д.
        public void ClearTrackingHistory(string abonentId)
        {
            // Removing an absent abonent does nothing. The unit is dropped with its points and
            // Track, so the next AddPoint for this abonent starts a fresh unit.
            TrackingUnit tr;
            Trackings.TryRemove(abonentId, out tr);
        }

        /// <summary>
        /// Converts incoming GPSPoint and GPSEventBase items into gpsPoint objects with attached
        /// gpsEvent children, dropping points and events that already exist in the store. A null
        /// point list throws; an empty one returns an empty list and any events are ignored.
        /// </summary>
        private IList<gpsPoint> ConvertPointsAndEvents(IList<GPSPoint> gpsPoints, IList<GPSEventBase> gpsEvents, string abonentId)
        {
            if (gpsPoints == null)
            {
                throw RC.Get<TrackingHelper>().CreateAndLogIE("'gpsPoints'==null");
            }
            var newGpsPoints = new List<gpsPoint>();
            if (gpsPoints.Count == 0)
            {
                return newGpsPoints;
            }

            var searchExistGpsPoint = false;

            // Points are processed in time order; the first and last give the range for one query
            // of stored points.
            var cGpsPoints = gpsPoints.OrderBy(pnt => pnt.DateTime);
            var pointsStartDate = cGpsPoints.First().DateTime;
            var pointsEndDate = cGpsPoints.Last().DateTime;
            // The range is widened to whole seconds. Example: 12:00:05.250 to 12:00:07.400 becomes
            // 12:00:05 to 12:00:07.999, matching the second-level comparison below.
            pointsStartDate = pointsStartDate.AddMilliseconds(-pointsStartDate.Millisecond);
            pointsEndDate = pointsEndDate.AddMilliseconds(-pointsEndDate.Millisecond).AddMilliseconds(999);

            // One query for this abonent's stored points within the range; when it returns
            // nothing, the per-point duplicate check is skipped.
            IList<gpsPoint> existPoints = ProcessingCenter.GetObjects<gpsPoint>(user,
                x => x.Where(p => p.cAbonentID == abonentId && p.dDate >= pointsStartDate && p.dDate <= pointsEndDate), null, true);

            if (existPoints != null && existPoints.Count > 0)
            {
                searchExistGpsPoint = true;
            }

            int savingCount = 0;
            int filterCount = 0;
            foreach (var point in cGpsPoints)
            {
                // A point counts as a duplicate when a stored point falls in the same second;
                // milliseconds are ignored. Example: incoming 12:00:05.100 and stored 12:00:05.900
                // match, so the incoming point is filtered out.
                if (searchExistGpsPoint && existPoints.Any(pnt => pnt.cAbonentID == abonentId &&
                    pnt.dDate.Day == point.DateTime.Day &&
                    pnt.dDate.Month == point.DateTime.Month &&
                    pnt.dDate.Year == point.DateTime.Year &&
                    pnt.dDate.Hour == point.DateTime.Hour &&
                    pnt.dDate.Minute == point.DateTime.Minute &&
                    pnt.dDate.Second == point.DateTime.Second))
                {
                    filterCount++;
                }
                else
                {
                    // Altitude and direction default to 0; if a cast throws, the point is still
                    // built with what was assigned before the throw.
                    short? nAlt = 0;
                    decimal? nDirection = 0;
                    try
                    {
                        nAlt = (short)point.Altitude;
                        nDirection = (decimal)point.Course;
                    }
                    catch { }

                    // The point keeps the source ID and abonent, and dEdit is the conversion time.
                    gpsPoint newGpsPoint = new gpsPoint
                    {
                        id = point.ID,
                        cAbonentID = abonentId,
                        dDate = point.DateTime,
                        lGpsAct = point.Reliability,
                        nLat = point.Latitude,
                        nLon = point.Longitude,
                        nSpeed = (decimal)point.Speed,
                        nAlt = nAlt,
                        nDirection = nDirection,
                        dEdit = DateTime.Now
                    };
                    // Tracking starts so that later changes, such as events attached below, are
                    // recorded on the point.
                    newGpsPoint.StartTracking();

                    newGpsPoints.Add(newGpsPoint);
                    savingCount++;
                }
            }

            log.Info($"All Converted Point = '{gpsPoints.Count()}'");
            log.Info($"Saving Point Count = '{savingCount}'");
            log.Info($"Filtered Point Count = '{filterCount}'");

            // For each event: skip it if already stored, find or load its point, then attach a new
            // gpsEvent to that point.
            int eventCount = 0;
            if (gpsEvents != null)
            {
                foreach (var ev in gpsEvents)
                {
                    // An event counts as stored when one with the same sensor id exists for this
                    // abonent on a point in the same minute with seconds at most 3 apart. Example:
                    // stored at 10:15:20, incoming at 10:15:23 is a match, 10:15:24 is not;
                    // minutes must be equal, so 10:15:59 and 10:16:01 never match.
                    var findedEvents = ProcessingCenter.GetObjects<gpsEvent>(user,
                        x => x.Where(e => e.cSensorGraphId == ev.SensorGraphID &&
                        e.gpsPoint.cAbonentID == abonentId &&
                        e.gpsPoint.dDate.Day == ev.GPSLocation.DateTime.Day &&
                        e.gpsPoint.dDate.Month == ev.GPSLocation.DateTime.Month &&
                        e.gpsPoint.dDate.Year == ev.GPSLocation.DateTime.Year &&
                        e.gpsPoint.dDate.Hour == ev.GPSLocation.DateTime.Hour &&
                        e.gpsPoint.dDate.Minute == ev.GPSLocation.DateTime.Minute &&
                        ((e.gpsPoint.dDate.Second - ev.GPSLocation.DateTime.Second) < 0 ?
                        (e.gpsPoint.dDate.Second - ev.GPSLocation.DateTime.Second) >= -3 :
                        (e.gpsPoint.dDate.Second - ev.GPSLocation.DateTime.Second) <= 3)), null, true);
                    if (findedEvents != null && findedEvents.Count > 0)
                    {
                        continue;
                    }

                    // The event's point is first looked for among the points just converted,
                    // matched to the second.
                    gpsPoint p = newGpsPoints.FirstOrDefault(pnt => pnt.cAbonentID == abonentId &&
                        pnt.dDate.Day == ev.GPSLocation.DateTime.Day &&
                        pnt.dDate.Month == ev.GPSLocation.DateTime.Month &&
                        pnt.dDate.Year == ev.GPSLocation.DateTime.Year &&
                        pnt.dDate.Hour == ev.GPSLocation.DateTime.Hour &&
                        pnt.dDate.Minute == ev.GPSLocation.DateTime.Minute &&
                        pnt.dDate.Second == ev.GPSLocation.DateTime.Second);

                    if (p == null)
                    {
                        // Otherwise a stored point in the same second is loaded, tracked and added
                        // to the result, so the event attached to it is saved with it.
                        var findedPoints = ProcessingCenter.GetObjects<gpsPoint>(user,
                            x => x.Where(pnt => pnt.cAbonentID == abonentId &&
                            pnt.dDate.Day == ev.GPSLocation.DateTime.Day &&
                            pnt.dDate.Month == ev.GPSLocation.DateTime.Month &&
                            pnt.dDate.Year == ev.GPSLocation.DateTime.Year &&
                            pnt.dDate.Hour == ev.GPSLocation.DateTime.Hour &&
                            pnt.dDate.Minute == ev.GPSLocation.DateTime.Minute &&
                            pnt.dDate.Second == ev.GPSLocation.DateTime.Second), null, true);

                        if (findedPoints != null && findedPoints.Count > 0)
                        {
                            p = findedPoints.First();
                            p.StartTracking();
                            newGpsPoints.Add(p);
                        }
                        else
                        {
                            // An event with no matching point in either place is logged and
                            // dropped.
                            log.Error($"В базе данных не нашлось точки для события со временем '{ev.Date}' ");
                            continue;
                        }
                    }
                    // The event keeps its source ID, is tied to the point's id, has its sensor id
                    // trimmed, and a null text becomes "".
                    gpsEvent newEv = new gpsEvent
                    {
                        id = ev.ID,
                        cGpsPointId = p.id,
                        cSensorGraphId = ev.SensorGraphID.Trim(),
                        nType = (byte)ev.EventType,
                        TextValue = ev.TextValue ?? ""
                    };
                    newEv.StartTracking();
                    if (p != null)
                    {
                        p.gpsEvent.Add(newEv);
                        eventCount++;
                    }
                    else
                    {
                        log.Error($"В отобранных точках для сохранения не нашлось точки для события со временем '{ev.Date}' ");
                        continue;
                    }
                }
                log.Info($"Converted Events Count = '{eventCount}'");
            }

            return newGpsPoints;
        }

        // Добавление новой точки для данного абонента
        public void AddPoint(IEnumerable<gpsPoint> gpsPoints, string abonentId, bool save, bool sendToUI, NavigationSourceType sourceType)
        {
            try
            {
                if (gpsPoints == null)
                {
                    throw RC.Get<TrackingHelper>().CreateAndLogIE("'gpsPoints'==null");
                }
                if (string.IsNullOrEmpty(abonentId))
                {
                    throw RC.Get<TrackingHelper>().CreateAndLogIE("'abonentId'==null");
                }

                TrackingUnit tr = GetTrackingHistory(abonentId);

                // sourceType only matters when the unit is created; an existing unit keeps its own
                // SourceType for the checks below.
                if (tr == null)
                {
                    tr = new TrackingUnit(sourceType);
                    Trackings.TryAdd(abonentId, tr);
                }

                // The unit is updated before the forwarding checks and the save.
                tr.AddPoint(gpsPoints);

                // bkpo points are forwarded only for the local abonent of a registered
                // TrackingProcess, and only while the Track is started and not stopped.
                if (tr.SourceType == NavigationSourceType.bkpo &&
                    RC.IsRegistered<TrackingProcess>() &&
                    RC.Get<TrackingProcess>().LocalAbonentId == abonentId &&
                    tr.Track != null &&
                    trackingHelper.IsStarted(tr.Track) &&
                    !trackingHelper.IsStopped(tr.Track) &&
                    AutoSendNavigation)
                {
                    var abonent = trackingHelper.GetAbonent(abonentId);
                    RC.Get<ITrackingSendQueue>().SendPointsInMove(int.Parse(abonent.cVip), gpsPoints);
                }

                // bpla points are forwarded for any abonent, under the same
                // started-and-not-stopped condition.
                if (tr.SourceType == NavigationSourceType.bpla &&
                    tr.Track != null &&
                    trackingHelper.IsStarted(tr.Track) &&
                    !trackingHelper.IsStopped(tr.Track) &&
                    AutoSendNavigation)
                {
                    var abonent = trackingHelper.GetAbonent(abonentId);
                    RC.Get<ITrackingSendQueue>().SendPointsInMove(int.Parse(abonent.cVip), gpsPoints);
                }

                // Saving fills a missing abonent id and saves each point that is new, or unchanged
                // with pending collection additions such as attached events. The method then
                // returns, so sendToUI has no effect when save is true.
                if (save)
                {
                    foreach (var point in gpsPoints)
                    {
                        if (string.IsNullOrEmpty(point.cAbonentID))
                        {
                            point.cAbonentID = abonentId;
                        }

                        if (point.ChangeTracker.State == ObjectState.Added
                            || (point.ChangeTracker.State == ObjectState.Unchanged
                            && (point.ChangeTracker.ObjectsAddedToCollectionProperties).Count > 0))
                        {
                            // After the save the point is marked unchanged and change tracking is
                            // turned off, so a later AddPoint with the same object does not save
                            // it again.
                            ProcessingCenter.SaveObjects(user, point, null, true);
                            point.MarkAsUnchanged();
                            point.ChangeTracker.ChangeTrackingEnabled = false;
                        }
                    }
                    return;
                }
                else
                {
                    if (sendToUI)
                    {
                        // Without saving, the whole batch is passed to the UI worker as Added
                        // entries when sendToUI is set.
                        RC.Get<TrackingDataMessageWorker>().Update(new EntityStateEntry(gpsPoints, EntityState.Added));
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
                throw new TorsalinException("Ошибка обработки новой точки.", ex);
            }
        }

        // Добавление новой точки для данного абонента
        public void AddPoint(IList<GPSPoint> gpsPoints, IList<GPSEventBase> gpsEvents, string abonentId, bool save, bool sendToUI, NavigationSourceType sourceType)
        {
            // Validates the input, converts points and events with ConvertPointsAndEvents, then
            // delegates to the gpsPoint overload with the same flags.
            try
            {
                if (gpsPoints == null)
                {
                    throw RC.Get<TrackingHelper>().CreateAndLogIE("'gpsPoints'==null");
                }
                if (string.IsNullOrEmpty(abonentId))
                {
                    throw RC.Get<TrackingHelper>().CreateAndLogIE("'abonentId'==null");
                }

                IList<gpsPoint> ePoints = ConvertPointsAndEvents(gpsPoints, gpsEvents, abonentId);
                AddPoint(ePoints, abonentId, save, sendToUI, sourceType);
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException("Ошибка преобразования новой точки.", ex);
            }
        }

        // Добавление новой точки для абонента с данным номером
        public void AddPoint(IEnumerable<gpsPoint> gpsPoints, int abonentNumber, bool save, bool sendToUI, NavigationSourceType sourceType)
        {
            // Resolves the abonent by number and delegates by its id; an unknown number throws a
            // logged exception.
            try
            {
                var abonent = RC.Get<TrackingHelper>().GetAbonent(abonentNumber);
                if (abonent != null)
                {
                    AddPoint(gpsPoints, abonent.id, save, sendToUI, sourceType);
                }
                else
                {
                    throw RC.Get<TrackingHelper>().CreateAndLogIE($"Ошибка сохраненения gps точки. Неизвестный номер абонента: '{abonentNumber}'");
                }
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException("Ошибка преобразования новой точки.", ex);
            }
        }

        // Добавление новой точки для абонента с данным номером
        public void AddPoint(IList<GPSPoint> gpsPoints, IList<GPSEventBase> gpsEvents, int abonentNumber, bool save, bool sendToUI, NavigationSourceType sourceType)
        {
            // Resolves the abonent by number, then converts and adds as the id-based overload
            // does; an unknown number throws.
            try
            {
                var abonent = RC.Get<TrackingHelper>().GetAbonent(abonentNumber);
                if (abonent != null)
                {
                    var ePoints = ConvertPointsAndEvents(gpsPoints, gpsEvents, abonent.id);
                    AddPoint(ePoints, abonent.id, save, sendToUI, sourceType);
                }
                else
                {
                    throw RC.Get<TrackingHelper>().CreateAndLogIE($"Ошибка сохраненения gps точки. Неизвестный номер абонента: '{abonentNumber}'");
                }
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException("Ошибка преобразования новой точки.", ex);
            }
        }

        #region IDisposable

        /// <summary>
        /// Runs the disposing path and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed = false;
        /// <summary>
        /// Only the disposing path releases the saver and the UI timer, and disposed is set only
        /// there; later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (trackingMSaver != null)
                    {
                        trackingMSaver.Dispose();
                    }
                    if (uiConnectedTimer != null)
                    {
                        uiConnectedTimer.Dispose();
                    }

                    trackingMSaver = null;

                    disposed = true;
                }
            }
        }

        #endregion
    }
}
