/*
 * Turns navigation fixes from a GPS source into stored track points for the local abonent, and
 * raises battery-level events. The constructor reads the battery baseline, subscribes to power
 * changes, restores an unfinished flight into the TrackingManager, and then subscribes to
 * OnNewNavigationData. Each fix is forwarded to the UI and converted to a gpsPoint. The point is
 * marked reliable or not by fix status, acceleration and dilution, then passed through GPSFilter
 * and written through the manager's IGpsSaver. A write can also start a new flight when speed
 * exceeds AutoStartSpeed. Nothing is written while LocalAbonentId is empty.
 */
namespace Priravo.Bkpo.Tracking
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Priravo.Server.Interfaces;
    using Data.Gis.Model.BaseObject;
    using Data.Gis.Model.Gps;
    using Data.Gis.Services.Filters;
    using Data.Galretia.Model.Old;
    using Torsalin.Common.Querying;
    using Torsalin.Exceptions;
    using Torsalin.Interfaces.Environment;
    using Torsalin.Server.Services.Processing;
    using Microsoft.Win32;
    using System.Windows.Forms;
    using IC = Torsalin.Common;
    using ID = Torsalin.Common.Data;
    using IL = Torsalin.Common.Logging;
    using IR = Torsalin.ReferenceCollector;
    using Priravo.Common.Model;
    using Torsalin.Common.Environment;

    public class TrackingProcess : IDisposable
    {
        private bool disposed = false;

        private IL.Logger log;

        /// <summary>
        /// Battery charge as a fraction from 0 to 1, not a percentage. It is compared with the 0.2,
        /// 0.1 and 0.05 thresholds and stored in each point's nVoltAccum.
        /// </summary>
        private float lastBatteryPercents = 1;

        private int minFixDistance;

        /// <summary>
        /// Prevents StartTracking from being called again for every fix that arrives before the new
        /// flight appears in the tracking history.
        /// </summary>
        private bool trackIsNowStarting = false;

        private IGpsSourceManager gpsSourceManager;

        private TrackingManager trackingManager;

        private IProcessingCenter processingCenter;

        /// <summary>
        /// The last point that reached the write step. Fixes with an equal or earlier time are
        /// ignored, and this point is the base for the acceleration check.
        /// </summary>
        public gpsPoint LastFixPoint { get; set; }

        public string LocalAbonentId { get; set; }

        public int LocalAbonentNumber { get; set; }

        public int AutoStartSpeed { get; set; }

        public int MinFixDistance {
            get { return minFixDistance; }
            set { 
                minFixDistance = value;
                // Needs trackingManager to be set already, so the property is usable only after
                // the constructor. The value is kept here and also pushed into the manager's
                // filter.
                trackingManager.TrackingFilter.MinFixDistance = value;
            }
        }

        public int MaxFixSpeed { get; set; }

        public bool DebugMode { get; set; }

        public TrackingProcess(IGpsSourceManager gpsSourceManager, TrackingManager trackingManager, IProcessingCenter processingCenter)
        {
            // Stays -1 when no unfinished flight is restored.
            LocalAbonentNumber = -1;
            log = new IL.Logger(GetType().Name);
            // Seeds the baseline so the first power event only fires thresholds crossed after
            // startup. Read before any subscription: if it throws, TrackingService tries again
            // with a new process, and a failed one must not stay subscribed.
            lastBatteryPercents = SystemInformation.PowerStatus.BatteryLifePercent;
            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEventsPowerModeChanged);
            this.processingCenter = processingCenter;
            this.trackingManager = trackingManager;
            this.gpsSourceManager = gpsSourceManager;
            // Runs before the GPS subscription, so a restored abonent is in place when the first
            // fix arrives.
            RestoreBadTracking();
            if (this.gpsSourceManager != null) {
                this.gpsSourceManager.Start();
                this.gpsSourceManager.OnNewNavigationData += new Action<NavigationData>(gpsSourceManager_OnNewNavigationData);
            }
        }

        private void RestoreBadTracking()
        {
            try
            {
                // Bad points are deleted before the open flight is looked up, so the analysis sees
                // the cleaned data.
                IR.RC.Get<TrackingHelper>().DeleteAllBadPoints();
                TrackingUnit badTrack = IR.RC.Get<TrackingHelper>().AnalyzeTrackingToClose(null, "BKPOLastFlight");
                if (badTrack != null && badTrack.Track != null && !string.IsNullOrEmpty(badTrack.AbonentId))
                {                    
                    // TryAdd keeps any entry already present for this abonent rather than
                    // replacing it.
                    trackingManager.Trackings.TryAdd(badTrack.AbonentId, badTrack);
                    C_Abonent abonent = IR.RC.Get<TrackingHelper>().GetAbonent(badTrack.AbonentId);
                    // int.Parse throws on a non-numeric cVip. The catch below logs it, and
                    // LocalAbonentId stays unset because it is assigned after the parse.
                    LocalAbonentNumber = int.Parse(abonent.cVip);
                    LocalAbonentId = badTrack.AbonentId;
                }                
            }
            catch (Exception ex)
            {
                log.Error("Ошибка при попытке восстановления незавершенного трека.", ex);
            }
        }

        private void SystemEventsPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {            
            // Events are raised only for a known abonent, but the baseline at the end is updated
            // in every case.
            if (!string.IsNullOrEmpty(LocalAbonentId))
            {
                try
                {
                    // Each check fires only when the charge crosses its threshold downward between
                    // two power events. For example, 0.25 before and 0.08 now raises Battery20 and
                    // then Battery10. A later event at 0.07 raises none.
                    if (lastBatteryPercents > 0.2 && SystemInformation.PowerStatus.BatteryLifePercent < 0.2)
                    {
                        IR.RC.Get<TrackingManager>().CreateEvent(LocalAbonentId, "Battery20");
                    }
                    if (lastBatteryPercents > 0.1 && SystemInformation.PowerStatus.BatteryLifePercent < 0.1)
                    {
                        IR.RC.Get<TrackingManager>().CreateEvent(LocalAbonentId, "Battery10");
                    }
                    if (lastBatteryPercents > 0.05 && SystemInformation.PowerStatus.BatteryLifePercent < 0.05)
                    {
                        IR.RC.Get<TrackingManager>().CreateEvent(LocalAbonentId, "Battery5");
                    }
                }
                catch (TorsalinException)
                {                    
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                }
            }
            // Kept current even without an abonent, so a drop that happened earlier is not
            // reported later.
            lastBatteryPercents = SystemInformation.PowerStatus.BatteryLifePercent;
        }

        private void gpsSourceManager_OnNewNavigationData(NavigationData navData)
        {
            try
            {
                if (navData == null || navData.RmcData == null)
                {
                    log.Error("Неправильный объект NavigationData!");
                    return;
                }
                // In debug mode each fix keeps only its time of day and gets today's date. It is
                // also forced to valid status and DGPS fix quality, so the date and reliability
                // checks below accept it.
                if (DebugMode)
                {
                    if (navData.RmcData != null)
                    {
                        navData.RmcData.TimeOfFix = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                                 navData.RmcData.TimeOfFix.Hour,
                                                                 navData.RmcData.TimeOfFix.Minute,
                                                                 navData.RmcData.TimeOfFix.Second,
                                                                 navData.RmcData.TimeOfFix.Millisecond);
                        navData.RmcData.Status = StatusEnum.Valid;
                    }
                    if (navData.GgaData != null)
                    {
                        navData.GgaData.TimeOfFix = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                                                                 navData.GgaData.TimeOfFix.Hour,
                                                                 navData.GgaData.TimeOfFix.Minute,
                                                                 navData.GgaData.TimeOfFix.Second,
                                                                 navData.GgaData.TimeOfFix.Millisecond);
                        navData.GgaData.FixQuality = FixQualityEnum.DGPSFix;
                    }
                }

                //отправляем  NavigatonData в UI
                if (processingCenter != null && trackingManager.UIConnected)
                {
                    // The UI gets every fix, including fixes later discarded and fixes arriving
                    // while no abonent is set.
                    processingCenter.Update(new EntityStateEntry(navData, System.Data.EntityState.Added));
                }

                if (string.IsNullOrEmpty(LocalAbonentId)) return;

                // Equal times return here too, so any fix that passes is strictly later than
                // LastFixPoint. This keeps the divisor in the acceleration check above zero.
                if (LastFixPoint != null && LastFixPoint.dDate >= navData.RmcData.TimeOfFix)
                {
                    //время новой точки не больше последней, отбрасываем
                    return;
                }

                // Speed is multiplied by 1.852 to convert knots to km/h: 10 knots gives 18.52.
                // nAlt and nGpsSat fall back to 0 when the GGA or GSV data is missing.
                gpsPoint newPoint = new gpsPoint
                {
                    id = ID.cGuid.Guid(),
                    nLat = navData.RmcData.Position.Latitude,
                    nLon = navData.RmcData.Position.Longitude,
                    //высота есть не во всех сообщениях GPS 
                    //проверяем на null
                    nAlt = (short?)(navData.GgaData != null ? navData.GgaData.Altitude : 0),
                    dDate = navData.RmcData.TimeOfFix,
                    nDirection = (decimal?)navData.RmcData.Course,
                    nSpeed = (decimal?)(navData.RmcData.Speed * 1.852),
                    cAbonentID = LocalAbonentId,
                    //на соседнем интерфейсе кол-во спутников есть не во всех сообщениях GPS. Проверяем на null
                    nGpsSat = (byte?)(navData.GsvData != null ? navData.GsvData.GetSatelliteInViewCount() : 0),
                    //процент заряда акумулятора
                    nVoltAccum = (decimal)lastBatteryPercents,
                    //Пока не можем получить напряжение от оборудования
                    nVoltBort = 0
                };

                newPoint.StartTracking();
                // Only these three statuses count as a fix. Any other status yields an unreliable
                // point that is still processed below.
                if (navData.RmcData.Status == StatusEnum.GpsPositioningSystemModeFix ||
                    navData.RmcData.Status == StatusEnum.DifferentialGpsModeFix ||
                    navData.RmcData.Status == StatusEnum.Valid)
                {
                    newPoint.lGpsAct = true;
                }
                else
                {
                    newPoint.lGpsAct = false;
                }

                //если разница с предыдущей точкой менее 5 секунд
                //и ускорение больше 20, точка недостоверна
                if (LastFixPoint != null && newPoint.lGpsAct.Value)
                {
                    // Example: last speed 10, new speed 80, 3 s apart gives 70 / 3 ≈ 23.3, which
                    // is above 20, so the point becomes unreliable. The same change over 5 s or
                    // more is not checked.
                    TimeSpan diff = newPoint.dDate.Subtract(LastFixPoint.dDate);
                    decimal timeBetwen = (decimal)diff.TotalSeconds;
                    if (timeBetwen < 5)
                        if ((newPoint.nSpeed.Value - LastFixPoint.nSpeed.Value) / timeBetwen > 20)
                            newPoint.lGpsAct = false;
                }

                // A GGA dilution above 20 also marks the point unreliable, whatever the status and
                // acceleration checks decided.
                if (navData.GgaData != null && navData.GgaData.Dilution > 20)
                    newPoint.lGpsAct = false;

                // History is read before this point is added, so the conditions below describe the
                // state before this fix.
                var oldTracking = trackingManager.GetTrackingHistory(LocalAbonentId);
                GPSPoint chekingGpsPoint = new GPSPoint(newPoint.nLat.Value, newPoint.nLon.Value) {
                    Reliability = newPoint.lGpsAct.Value,
                    DateTime = newPoint.dDate
                };
                // A true result is enough to write the point. The two other conditions below let a
                // reliable point through when the flight has exactly one point, or when an idle
                // tracking has none.
                bool dropedPoint = GPSFilter.CheckDropPoint(chekingGpsPoint, MaxFixSpeed, MinFixDistance, true);
                //пропускаем дату до 1981 г., т.к. это заглушка для базы данных
                if (newPoint.dDate.Year > 1980)
                {
                    //записываем точку, если сработал фильтр, или
                    //трак старый и это вторая точка трака, или
                    //трак пустой и точка достоверная
                    if (dropedPoint || (oldTracking != null && oldTracking.Track != null && oldTracking.Points.Count() == 1 && newPoint.lGpsAct.Value) ||
                                       (oldTracking != null && oldTracking.Track == null && !oldTracking.Points.Any() && newPoint.lGpsAct.Value))
                    {
                        // A failed write still updates LastFixPoint but blocks the auto-start
                        // below.
                        bool savingException = false;
                        try
                        {
                            //попытка добавить точку в локальный трак
                            ((IGpsSaver)trackingManager).AddPoint(new List<gpsPoint> { newPoint },
                                                            LocalAbonentId,
                                                            true, true, NavigationSourceType.bkpo);
                        }
                        catch (TorsalinException)
                        {
                            savingException = true;
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex);
                            savingException = true;
                        }
                        // Set whether or not the write succeeded, so a later fix with the same or
                        // an earlier time is dropped.
                        LastFixPoint = newPoint;
                        //если точка достоверная, трак пустой,
                        //скорость выше скорости автостарта и UI подключен,
                        //пытаемся стартовать трэк заново
                        if (newPoint.lGpsAct.Value && oldTracking != null && oldTracking.Track == null &&
                            (AutoStartSpeed != 0 && newPoint.nSpeed > Convert.ToDecimal(AutoStartSpeed)) && trackingManager.UIConnected && !savingException)
                        {
                            try
                            {
                                //начинаем новый рейс
                                if (!trackIsNowStarting)
                                {
                                    // Set before StartTracking and cleared only when a later fix
                                    // finds a flight in the history.
                                    trackIsNowStarting = true;
                                    log.Info(string.Format("Berfore start new track. Datetime: {0}, TrackIsNowStarting={1}, ThreadId={2}",
                                        DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff"), trackIsNowStarting, Thread.CurrentThread.ManagedThreadId));
                                    trackingManager.StartTracking(LocalAbonentId, true, NavigationSourceType.bkpo);
                                }
                            }
                            catch (TorsalinException)
                            {
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex);
                            }
                        }

                        if (oldTracking != null && oldTracking.Track != null)
                        {
                            // Once the history shows a flight, the next idle period may auto-start
                            // again.
                            trackIsNowStarting = false;
                        }                        
                    }
                }
            }
            catch (TorsalinException)
            {
                // Any other error is logged and rethrown wrapped, so callers see only
                // TorsalinException.
                throw;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw new TorsalinException("Ошибка обработки новой координаты.", ex);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Runs outside the disposed check, so every call removes the handler. SystemEvents is
            // static, and a handler left on it keeps this object reachable.
            SystemEvents.PowerModeChanged -= SystemEventsPowerModeChanged;
            if (!disposed)
            {
                if (disposing)
                {
                    // Removing this handler stops fixes from reaching this instance.
                    if (gpsSourceManager != null) gpsSourceManager.OnNewNavigationData -= gpsSourceManager_OnNewNavigationData;
                }
                disposed = true;
            }
        }
    }
}
