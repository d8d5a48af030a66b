/*
 * Keeps a list of GPS devices, turns their parsed NMEA fixes into one shared NavigationData, and
 * exposes start, stop, add, remove and probe operations that take device settings as XML strings.
 * Devices enter through the constructor or AddGpsDevice and get their handlers attached by
 * StartGetDataInternal. Each fix then passes through gpsDevice_OnNewGpsFix into
 * UpdateNavigationData, which filters by GpsMode, checks the fix with the analyser, throttles RMC
 * and GGA by NavigationDataUpdateInterval and raises OnNewNavigationData for RMC. Public XML
 * methods find a device by DeviceConfigure.Equals before calling the internal ones. Dispose
 * detaches the handlers and nulls the list and analyser, and every list-based member checks for
 * that null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Torsalin.Common;
using Torsalin.Common.Logging;
using Torsalin.Common.Management;
using Torsalin.Common.Utilities;
using Torsalin.Gps.Grabber;
using Torsalin.Gps.Grabber.NMEA;
using Torsalin.Server;
using Torsalin.ReferenceCollector;
using Torsalin.Exceptions;
using Data.Gis.Model.Gps;
using System.Xml.Linq;

namespace Torsalin.Gps.Manager
{
    /// <summary>
    /// Модуль работы с GPS-источником
    /// </summary>
    [Manageable]
    public class GpsSourceManager : IGpsSourceManager, IDisposable
    {
        #region Protected properties

        /// <summary>
        /// Обработчик выполнения действий с GPS
        /// </summary>
        private GpsParserAnalyser gpsParserAnalyzer { get; set; }
        /// <summary>
        /// Devices managed by this instance, matched by DeviceConfigure.Equals. Dispose sets it to
        /// null, which is why the methods below test for null before using it.
        /// </summary>
        internal IList<GpsDevice> GpsDevices { get; private set; }

        /// <summary>
        /// Режим работы с GPS устройствами
        /// </summary>
        [Manageable]
        public GpsSourceType GpsMode { get; private set; }
        /// <summary>
        /// Навигационные данные
        /// </summary>
        [Manageable]
        public NavigationData NavData { get; private set; }

        /// <summary>
        /// Minimum gap between the TimeOfFix of the stored RMC or GGA record and a new one. A newer
        /// fix is dropped until the gap is reached. The constructor sets it to one second.
        /// </summary>
        public TimeSpan NavigationDataUpdateInterval { get; set; }

        #endregion

        /// <summary>
        /// Raised only after an RMC fix has passed the mode filter, the analyser and the throttle.
        /// Each handler is started asynchronously, so subscribers run outside the caller's thread.
        /// </summary>
        public event Action<NavigationData> OnNewNavigationData;

        private Logger log;
        /// <summary>
        /// Serialises UpdateNavigationData, so fixes from several devices never interleave their
        /// writes to NavData.
        /// </summary>
        private object syncRoot = new object();
        /// <summary>
        /// Taken inside syncRoot, and only around the RMC read-and-replace.
        /// </summary>
        private object navDataLockObject = new object();

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="gpsDevices"></param>
        internal GpsSourceManager(IList<GpsDevice> gpsDevices)
        {
            // Undefined disables the type filter in UpdateNavigationData, so fixes from devices of
            // any type are accepted until SetGpsDataReceiveMode is called.
            GpsMode = GpsSourceType.Undefined;

            log = new Logger(GetType().Name);
            NavigationDataUpdateInterval = new TimeSpan(0, 0, 1);
            gpsParserAnalyzer = GpsParserAnalyser.GetInstatce();
            GpsDevices = new List<GpsDevice>();
            if (gpsDevices != null)
            {
                foreach (GpsDevice gpsDevice in gpsDevices)
                {
                    // Any device that fails configuration or duplicates an earlier one throws
                    // here. The exception leaves the constructor, so the manager is not created.
                    AddGpsDeviceInternal(gpsDevice);
                }
            }          
        }

        /// <summary>
        /// добавить устройство в источник
        /// </summary>
        /// <param name="gpsDevice"></param>
        internal void AddGpsDeviceInternal(GpsDevice gpsDevice)
        {
            try
            {
                if (gpsDevice == null)
                {
                    throw new ArgumentNullException("gpsDevice");
                }

                // Configuration runs before the duplicate check, so a duplicate device is
                // configured and then rejected without being added.
                gpsDevice.ConfigureGpsDevice();

                if (GpsDevices != null)
                {
                    // Devices count as duplicates when their configurations are equal, so two
                    // devices with equal settings cannot both be held.
                    if (GpsDevices.Any(x => x.DeviceConfigure.Equals(gpsDevice.DeviceConfigure)))
                    {
                        throw new ArgumentException(string.Format("Невозможно добавить устройство. Устройство {0} уже существует.", gpsDevice.DeviceConfigure.ToSettingsString()));
                    }
                    // After Dispose the list is null, so the device is configured but silently not
                    // added.
                    GpsDevices.Add(gpsDevice);
                }
            }
            catch (Exception e)
            {
                // Errors are logged here and rethrown unchanged, so callers that also log, such as
                // Start, record the same error twice.
                log.Error(e, 0, true);
                throw;
            }
        }

        /// <summary>
        /// удалить устройство из источника
        /// </summary>
        /// <param name="gpsDevice"></param>
        internal void RemoveGpsDeviceInternal(GpsDevice gpsDevice)
        {
            try
            {
                if (gpsDevice == null)
                {
                    throw new ArgumentNullException("gpsDevice");
                }

                // Handlers are detached and the device is stopped before it is disposed. If
                // stopping throws, the device stays in the list and is not disposed.
                StopGetDataInternal(gpsDevice);

                gpsDevice.Dispose();
                GpsDevices.Remove(gpsDevice);
            }
            catch (Exception e)
            {
                log.Error(e, 0, true);
                throw;
            }
        }

        /// <summary>
        /// запустить чтение данных с GPS-источника
        /// </summary>
        internal void StartGetDataInternal(GpsDevice gpsDevice)
        {
            try
            {
                if (gpsDevice == null)
                {
                    throw new ArgumentNullException("gpsDevice");
                }

                // A connected device is left as it is, so calling Start twice does not attach its
                // handlers twice.
                if (gpsDevice.State == GpsDeviceState.Connected)
                {
                    return;
                }

                if (gpsDevice.State == GpsDeviceState.Error || gpsDevice.State == GpsDeviceState.Initializing)
                {
                    // For Error or Initializing devices, stopping first also removes any handlers
                    // attached earlier, so the subscriptions below are not doubled.
                    StopGetDataInternal(gpsDevice);
                }

                gpsDevice.OnNewGpsFix += gpsDevice_OnNewGpsFix;
                gpsDevice.OnError += gpsDevice_OnError;
                gpsDevice.OnStateChanged += gpsDevice_OnStateChanged;
                // Reading starts only after all three handlers are attached, so the first fix is
                // not missed.
                gpsDevice.StartGPS(false);
            }
            catch (Exception e)
            {
                log.Error(e, 0, true);
                throw;
            }
        }

        /// <summary>
        /// остановить чтение данных с GPS-источника
        /// </summary>
        internal void StopGetDataInternal(GpsDevice gpsDevice)
        {
            try
            {
                if (gpsDevice == null)
                {
                    throw new ArgumentNullException("gpsDevice");
                }

                // Removing a handler that was never attached does nothing, so this is safe on a
                // device that never started.
                gpsDevice.OnNewGpsFix -= gpsDevice_OnNewGpsFix;
                gpsDevice.OnError -= gpsDevice_OnError;
                gpsDevice.OnStateChanged -= gpsDevice_OnStateChanged;
                gpsDevice.StopGPS();
            }
            catch (Exception e)
            {
                log.Error(e, 0, true);
                throw;
            }
        }

        private void gpsDevice_OnStateChanged(GpsDevice gpsDevice, GpsDeviceState gpsDeviceState)
        {

        }

        /// <summary>
        /// Counts failed fix updates in a row. Success resets it to zero.
        /// </summary>
        private Int64 countErrorToLog = 0;

        private void gpsDevice_OnNewGpsFix(GpsDevice gpsDevice, GPSHandler gpsParser, GPSEventArgs e)
        {
            try
            {
                UpdateNavigationData(gpsDevice, gpsParser, e);
                countErrorToLog = 0;
            }
            catch (Exception x)
            {
                // Only the first four failures in a row are logged. The counter reaches 1 to 4 on
                // failures one to four, and at the fifth failure it is 5, which is not below 5.
                // Exceptions are never rethrown here, so the device keeps sending events.
                countErrorToLog++;
                if (countErrorToLog < 5)
                {
                    log.Error(x, 0, true);
                }
            }
        }

        private void gpsDevice_OnError(GpsDevice gpsDevice, Exception ex)
        {

        }

        /// <summary>
        /// Runs on the thread that raised the device event. All of its work, including starting the
        /// subscriber calls, happens while syncRoot is held.
        /// </summary>
        private void UpdateNavigationData(GpsDevice gpsDevice, GPSHandler gpsParser, GPSEventArgs e)
        {
            lock (syncRoot)
            {
            // Incomplete arguments skip the update. If handlers are subscribed, the RMC check
            // below still reads e.
            if (gpsDevice != null && gpsParser != null && e != null)
            {
                // With a mode set, a fix from a device of another type clears NavData. The data
                // gathered from matching devices is lost as well, and no event is raised.
                if (GpsMode != GpsSourceType.Undefined && GpsMode != gpsDevice.DeviceConfigure.Type)
                {
                    NavData = null;
                    return;
                }
                else
                {
                    // Created lazily on the first accepted fix, and again after a mode mismatch
                    // has cleared it.
                    if (NavData == null)
                    {
                        NavData = new Data.Gis.Model.Gps.NavigationData();
                    }

                    // The analyser receives the device settings and the latest RMC sentence. A
                    // null result rejects the whole fix, whatever sentence type triggered it.
                    // Otherwise the returned configuration becomes CurrentGpsDevice.
                    GpsDeviceConfigure deviceConfigure = gpsParserAnalyzer.Anylize(gpsDevice.DeviceConfigure, gpsParser.GPRMC);
                    // если данные из источника не прошли анализ - ничего не делаем
                    if (deviceConfigure == null)
                    {
                        return;
                    }
                    NavData.CurrentGpsDevice = deviceConfigure;

                    switch (e.TypeOfEvent)
                    {
                        case GPSEventType.RMC: // recommended minimum specific GPS data
                            lock (navDataLockObject)
                            {
                                var timeOfFix = gpsParser.GPRMC.TimeOfFix;
                                // Example: with a one-second interval, a stored fix at 12:00:00.4
                                // and a new one at 12:00:01.2 differ by 0.8 s, so the new fix is
                                // dropped and no event is raised. At 12:00:01.5 the difference is
                                // 1.1 s, so it is stored.
                                if (NavData.RmcData != null && timeOfFix.Subtract(NavData.RmcData.TimeOfFix) < NavigationDataUpdateInterval)
                                {
                                    return;
                                }

                                // A new RMC object replaces the old one rather than mutating it,
                                // so a subscriber holding the previous RmcData sees a consistent
                                // record. Status, like FixQuality below, is mapped between enum
                                // types by name through Enum.Parse. A name missing from the target
                                // enum throws, and gpsDevice_OnNewGpsFix catches it.
                                NavData.RmcData = new Data.Gis.Model.Gps.RMC
                                {
                                    Course = gpsParser.GPRMC.Course,
                                    MagneticVariation = gpsParser.GPRMC.MagneticVariation,
                                    Position = new Data.Gis.Model.Gps.Coordinate
                                               {
                                                   Latitude = gpsParser.GPRMC.Position.Latitude,
                                                   Longitude = gpsParser.GPRMC.Position.Longitude
                                               },
                                    Speed = gpsParser.GPRMC.Speed,
                                    Status = (Data.Gis.Model.Gps.StatusEnum)Enum.Parse(typeof(Data.Gis.Model.Gps.StatusEnum), gpsParser.GPRMC.Status.ToString()),
                                    TimeOfFix = timeOfFix
                                };
                            }
                            break;
                        case GPSEventType.GGA: // essential fix data
                            // Same throttle as RMC, but it runs under syncRoot alone, without
                            // navDataLockObject.
                            if (NavData.GgaData != null)
                            {
                                var time = gpsParser.GPGGA.TimeOfFix;
                                if (time.Subtract(NavData.GgaData.TimeOfFix) < NavigationDataUpdateInterval)
                                {
                                    return;
                                }
                            }

                            NavData.GgaData = new Data.Gis.Model.Gps.GGA
                                                  {
                                                      Altitude = gpsParser.GPGGA.Altitude,
                                                      AltitudeUnits = gpsParser.GPGGA.AltitudeUnits,
                                                      DGPSStationID = gpsParser.GPGGA.DGPSStationID,
                                                      DGPSUpdate = gpsParser.GPGGA.DGPSUpdate,
                                                      Dilution = gpsParser.GPGGA.Dilution,
                                                      FixQuality = (Data.Gis.Model.Gps.FixQualityEnum)Enum.Parse(typeof(Data.Gis.Model.Gps.FixQualityEnum), gpsParser.GPGGA.FixQuality.ToString()),
                                                      HeightOfGeoid = gpsParser.GPGGA.HeightOfGeoid,
                                                      NoOfSats = gpsParser.GPGGA.NoOfSats,
                                                      Position = new Data.Gis.Model.Gps.Coordinate
                                                                 {
                                                                     Latitude = gpsParser.GPGGA.Position.Latitude,
                                                                     Longitude = gpsParser.GPGGA.Position.Longitude
                                                                 },
                                                                   TimeOfFix = gpsParser.GPGGA.TimeOfFix

                                                  };
                            break;
                        case GPSEventType.GSV: // satellites in view
                            // Satellite data is not throttled. A sentence without a satellite list
                            // leaves the previous GsvData in place.
                            var gsv = ConvertGPGSV(gpsParser.GPGSV);
                            if (gsv != null)
                            {
                                NavData.GsvData = gsv;
                            }
                            break;
                        default:
                            // Other sentence types are ignored, and returning here also skips the
                            // event.
                            return;
                    }
                }
            }

            // только при получении RMC сообщения
            if (OnNewNavigationData != null && e.TypeOfEvent == GPSEventType.RMC)
            {
                // Runs even if the RMC path stopped earlier in the throttle only when it did not
                // return; NavData is passed by reference, not as a snapshot. BeginInvoke takes a
                // delegate of one target, so each subscriber is started on its own.
                foreach (Action<NavigationData> handler in OnNewNavigationData.GetInvocationList())
                    handler.BeginInvoke(NavData, null, null);
            }
            }
        }

        /// <summary>
        /// Copies azimuth, elevation, PRN and SNR of each satellite into the model type. It returns
        /// null when the sentence or its list is null. An empty list gives a GSV with no
        /// satellites.
        /// </summary>
        private GSV ConvertGPGSV(GPGSV gpgsv)
        {
            if (gpgsv != null && gpgsv.Satellites != null)
            {
                var gsv = new GSV();
                foreach (GPGSV.Satellite sat in gpgsv.Satellites)
                {
                    gsv.Satellites.Add(new Satellite()
                    {
                        Azimuth = sat.Azimuth,
                        Elevation = sat.Elevation,
                        PRN = sat.PRN,
                        SNR = sat.SNR
                    });
                }
                return gsv;
            }
            return null;
        }

        #region Члены IGpsSourceManager

        /// <summary>
        /// Запустить все подключенные источники
        /// </summary>
        [Manageable]
        public void Start()
        {
            if (GpsDevices != null)
            {
                foreach (var gpsDevice in GpsDevices)
                {
                    try
                    {
                        // Each device is started in its own try block, so one failing device does
                        // not keep the rest from starting.
                        StartGetDataInternal(gpsDevice);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, 0, true);
                    }
                }
            }
        }

        /// <summary>
        /// Остановить все подключенные источники
        /// </summary>
        [Manageable]
        public void Stop()
        {
            if (GpsDevices != null)
            {
                foreach (var gpsDevice in GpsDevices)
                {
                    try
                    {
                        // As in Start, failures are logged per device and the loop continues, so
                        // Stop does not throw for device errors.
                        StopGetDataInternal(gpsDevice);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, 0, true);
                    }
                }
            }
        }

        /// <summary>
        /// Указать режим работы с GPS источниками
        /// </summary>        
        /// <param name="gpsDataReceiveMode"></param>
        public void SetGpsDataReceiveMode(GpsSourceType gpsDataReceiveMode)
        {
            // Takes effect on the next fix. Choosing a specific type makes UpdateNavigationData
            // clear NavData whenever a device of another type reports.
            GpsMode = gpsDataReceiveMode;
        }

        /// <summary>
        /// добавить устройство в источник (xml-строка используется для вызова из манагера для совместимости)
        /// </summary>
        /// <param name="xmlgpsDeviceConfigure"></param>
        [Manageable]
        public void AddGpsDevice(string xmlgpsDeviceConfigure)
        {
            try
            {
                // XElement.Parse throws on malformed XML before any device is created.
                GpsDeviceConfigure deviceConfigure = new GpsDeviceConfigure(XElement.Parse(xmlgpsDeviceConfigure));
                if (deviceConfigure == null)
                {
                    throw new ArgumentNullException("xmlgpsDeviceConfigure");
                }

                // A fresh device is built from the parsed settings. Duplicates are rejected inside
                // AddGpsDeviceInternal.
                AddGpsDeviceInternal(new GpsDevice(deviceConfigure));
            }
            catch
            {

                throw;
            }
        }

        /// <summary>
        /// удалить устройство из источника (xml-строка используется для вызова из манагера для совместимости)
        /// </summary>
        /// <param name="xmlgpsDeviceConfigure"></param>
        [Manageable]
        public void RemoveGpsDevice(string xmlgpsDeviceConfigure)
        {
            try
            {
                GpsDeviceConfigure deviceConfigure = new GpsDeviceConfigure(XElement.Parse(xmlgpsDeviceConfigure));
                if (deviceConfigure == null)
                {
                    throw new ArgumentNullException("xmlgpsDeviceConfigure");
                }

                if (GpsDevices != null)
                {
                    // The device is found by settings equality, so the XML only has to describe
                    // the same settings, not the same object.
                    var gpsDevice = GpsDevices.FirstOrDefault(x => x.DeviceConfigure.Equals(deviceConfigure));
                    if (gpsDevice == null)
                    {
                        // An unknown device raises TorsalinException rather than being ignored.
                        throw new TorsalinException(string.Format("Устройства {0} не существует.", deviceConfigure.ToSettingsString()));
                    }
                    RemoveGpsDeviceInternal(gpsDevice);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// получить настройки подключенных к серверу gps приемников
        /// </summary>        
        [Manageable]
        public string GetDevices()
        {
            // The root element is returned even when no devices exist, so an empty manager yields
            // an empty GpsDevices element.
            XElement configs = new XElement("GpsDevices");
            if (GpsDevices != null && GpsDevices.Count > 0)
            {
                // The configurations are copied to a list before the loop, so the XML is built
                // from a snapshot of the device list.
                foreach (GpsDeviceConfigure deviceConfigure in GpsDevices.Select(x => x.DeviceConfigure).ToList())
                {
                    configs.Add(deviceConfigure.GetXml());
                }
            }
            return configs.ToString();
        }

        /// <summary>
        /// запустить чтение данных   (xml-строка используется для вызова из манагера для совместимости)        
        /// </summary>        
        /// <param name="xmlgpsDeviceConfigure"></param>        
        [Manageable]
        public void StartGetData(string xmlgpsDeviceConfigure)
        {
            try
            {
                GpsDeviceConfigure deviceConfigure = new GpsDeviceConfigure(XElement.Parse(xmlgpsDeviceConfigure));
                if (deviceConfigure == null)
                {
                    throw new ArgumentNullException("xmlgpsDeviceConfigure");
                }

                if (GpsDevices != null)
                {
                    var gpsDevice = GpsDevices.FirstOrDefault(x => x.DeviceConfigure.Equals(deviceConfigure));
                    if (gpsDevice != null)
                    {
                        // Starting goes through StartGetDataInternal, so an already connected
                        // device is left alone.
                        StartGetDataInternal(gpsDevice);
                    }
                    else
                    {
                        // Unlike AddGpsDevice, starting an unknown device does not add it. It
                        // throws.
                        throw new ArgumentNullException(string.Format("Устройство {0} еще не добавлено.", deviceConfigure.ToSettingsString()));
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// остановить чтение данных (xml-строка используется для вызова из манагера для совместимости)
        /// </summary>
        /// <param name="xmlgpsDeviceConfigure"></param>
        [Manageable]
        public void StopGetData(string xmlgpsDeviceConfigure)
        {
            try
            {
                GpsDeviceConfigure deviceConfigure = new GpsDeviceConfigure(XElement.Parse(xmlgpsDeviceConfigure));
                if (deviceConfigure == null)
                {
                    throw new ArgumentNullException("xmlgpsDeviceConfigure");
                }

                if (GpsDevices != null)
                {
                    var gpsDevice = GpsDevices.FirstOrDefault(x => x.DeviceConfigure.Equals(deviceConfigure));
                    if (gpsDevice != null)
                    {
                        // Stopping detaches this manager's handlers, so the device stays in the
                        // list but no longer feeds NavData.
                        StopGetDataInternal(gpsDevice);
                    }
                    else
                    {
                        throw new ArgumentNullException(string.Format("Устройство {0} еще не добавлено.", deviceConfigure.ToSettingsString()));
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// является ли gps источник рабочим
        /// </summary> 
        /// <param name="xmlgpsDeviceConfigure"></param>
        [Manageable]
        public bool HasGpsData(string xmlgpsDeviceConfigure)
        {
            try
            {
                GpsDeviceConfigure deviceConfigure = new GpsDeviceConfigure(XElement.Parse(xmlgpsDeviceConfigure));
                // The probe works both for managed devices and for settings not yet added.
                GpsDevice gpsDevice = GpsDevices.FirstOrDefault(x => x.DeviceConfigure.Equals(deviceConfigure));

                bool isAlienGpsDevice = false;
                // device alredy connected
                if (gpsDevice != null && gpsDevice.IsGpsDevice)
                {
                    // A managed device that already reports GPS data answers at once, without
                    // starting or stopping anything.
                    return true;
                }
                // device not connect yet
                if (gpsDevice == null)
                {
                    // Unknown settings get a temporary device, configured here and disposed at the
                    // end of the probe.
                    gpsDevice = new GpsDevice(deviceConfigure);
                    gpsDevice.ConfigureGpsDevice();
                    // device not connect yet = true
                    isAlienGpsDevice = true;
                }
                // try to connect to device
                if (gpsDevice.State == GpsDeviceState.Disconnected)
                {
                    // A disconnected device, managed or temporary, is started for the probe with
                    // StartGPS(true), not with the false used by StartGetDataInternal.
                    gpsDevice.StartGPS(true);
                }
                // unable to connect
                else if ((!isAlienGpsDevice && gpsDevice.State == GpsDeviceState.Error) || gpsDevice.State == GpsDeviceState.Connected)
                {
                    return false;
                }


                // wait for connected state
                var startTime = DateTime.Now;
                // Polls every 50 ms for just over five seconds, roughly a hundred checks, and
                // stops waiting as soon as the device reports GPS data.
                while (!gpsDevice.IsGpsDevice)
                {
                    System.Threading.Thread.Sleep(50);
                    if (DateTime.Now.Subtract(startTime) > new TimeSpan(0, 0, 5))
                    {
                        break;
                    }
                }
                // The device is stopped even when it is managed and was started by the probe, so a
                // managed device is left stopped afterwards.
                gpsDevice.StopGPS();
                // The result is read after StopGPS, so it reflects the device state once stopped.
                bool res = gpsDevice.IsGpsDevice;
                // dispse device
                if (isAlienGpsDevice)
                {
                    // Only the temporary device is disposed. A managed one stays in GpsDevices.
                    gpsDevice.Dispose();
                    gpsDevice = null;
                }

                return res;
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Члены IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed;

        /// <summary>
        /// The _disposed flag makes repeat calls do nothing. Handlers are detached before each
        /// device is disposed, so a late fix cannot reach UpdateNavigationData.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Освобождаем управляемые ресурсы                                        
                    if (GpsDevices != null)
                    {
                        foreach (GpsDevice gpsDevice in GpsDevices)
                        {
                            gpsDevice.OnNewGpsFix -= gpsDevice_OnNewGpsFix;
                            gpsDevice.OnError -= gpsDevice_OnError;
                            gpsDevice.OnStateChanged -= gpsDevice_OnStateChanged;
                            gpsDevice.Dispose();
                        }
                    }
                    if (gpsParserAnalyzer != null)
                    {
                        gpsParserAnalyzer.Dispose();
                    }
                }
                // The list and analyser are nulled even when disposing is false. After this, the
                // list-based methods find null and do nothing or add nothing.
                gpsParserAnalyzer = null;
                GpsDevices = null;

                _disposed = true;
            }
        }

        #endregion
    }
}
