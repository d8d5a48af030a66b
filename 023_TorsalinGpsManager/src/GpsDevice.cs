/*
 * Wraps one configured GPS source: it builds the source from the device settings, polls it on a
 * 400 ms timer, passes the data to the parser and reports connection changes, fixes and errors
 * through events. The expected order is constructor, ConfigureGpsDevice, StartGPS, then StopGPS or
 * Dispose. The timer callback, StartGPS and StopGPS all read and write State and Source, and the
 * tick also uses the null-data and error counters.
 */
using System;
using Torsalin.Gps.Grabber;
using Torsalin.Interfaces.GPS;
using System.Threading;
using Data.Gis.Model.Gps;
using Torsalin.Common.Logging;
using Torsalin.Exceptions;

namespace Torsalin.Gps.Manager
{
  /// <summary>
  /// Класс представляет собой GPS устройство, с возможностью процессинга получаемых данных
  /// </summary>
  internal class GpsDevice : IDisposable
  {
    private readonly Logger log;

    /// <summary>
    /// Assigned only by ConfigureGpsDevice and cleared by Dispose; it stays null when configuration
    /// failed.
    /// </summary>
    private IGPSSource Source { get; set; }
    /// <summary>
    /// Created lazily by StartGPS and nulled by StopGPS, so a later start creates a fresh timer.
    /// </summary>
    private Timer timerNmea;

    /// <summary>
    /// With the 50-tick threshold in TimerNmeaTick, a missing-data warning comes after about 50 ×
    /// 400 ms = 20 s without data.
    /// </summary>
    private readonly TimeSpan timerTickPeriod = new TimeSpan(0, 0, 0, 0, 400);
    /// <summary>
    /// Конфигурация GPS устройства
    /// </summary>
    public GpsDeviceConfigure DeviceConfigure { get; private set; }
    /// <summary>
    /// Текущее состояние в котором находится GPS устройство
    /// </summary>
    public GpsDeviceState State { get; private set; }

    /// <summary>
    /// Counts consecutive ticks that returned no data; it is reset when data arrives or after a
    /// warning is raised.
    /// </summary>
    private int nullGpsCount = 0;
    /// <summary>
    /// Counts consecutive failing ticks: failures 1 to 19 are logged and later ones are not, until
    /// a tick completes and resets it.
    /// </summary>
    private long countErrorToLog = 0;
    /// <summary>
    /// Set on each StartGPS call; while true, fixes still reach the parser and IsGpsDevice but
    /// OnNewGpsFix is not raised.
    /// </summary>
    private bool tryMode;
    /// <summary>
    /// Событие изменения состояния GPS устройства
    /// </summary>
    public event Action<GpsDevice, GpsDeviceState> OnStateChanged;
    /// <summary>
    /// Событие нового корректного Gps fix
    /// </summary>
    public event Action<GpsDevice, GPSHandler, GPSEventArgs> OnNewGpsFix;
    /// <summary>
    /// Событие возникновения ошибки работы с устройством
    /// </summary>
    public event Action<GpsDevice, Exception> OnError;
    /// <summary>
    /// Анализатор для определения временных интервалов корректных данных
    /// </summary>
    public GPSHandler Parser { get; private set; }
    /// <summary>
    /// Признак того, что это GPS устройство. Проверяется по наличию фикса.
    /// </summary>
    public bool IsGpsDevice { get; private set; }

    public GpsDevice(GpsDeviceConfigure deviceConfigure)
    {
      log = new Logger(GetType().Name);

      if (deviceConfigure == null)
        throw new ArgumentNullException("deviceConfigure");
      DeviceConfigure = deviceConfigure;
      State = GpsDeviceState.Disconnected;
      Parser = new GPSHandler();
      Parser.NewGPSFix += GpsParser_NewGPSFix;

    }

    /// <summary>
    /// IsGpsDevice becomes true on the first RMC fix, even in try mode, and nothing here sets it
    /// back to false.
    /// </summary>
    void GpsParser_NewGPSFix(object sender, GPSEventArgs e)
    {
      if (!IsGpsDevice && e.TypeOfEvent == GPSEventType.RMC)
        IsGpsDevice = true;
      if (!tryMode && OnNewGpsFix != null)
        OnNewGpsFix(this, sender as GPSHandler, e);
    }
    /// <summary>
    /// Конфигурирование устройства GPS
    /// </summary>
    public void ConfigureGpsDevice()
    {
      try
      {
        // The previous source is stopped and disposed before a new one is built, so reconfiguring
        // does not leave two sources open.
        if (Source != null)
        {
          StopGPS();
          Source.Dispose();
          Source = null;
        }
        
        switch (DeviceConfigure.Type)
        {
          case GpsSourceType.Bluetooth:
            // Both values are required; an exception here is logged by the catch below and no
            // source stays assigned.
            if (string.IsNullOrEmpty(DeviceConfigure.BluetoothAddress) || string.IsNullOrEmpty(DeviceConfigure.BluetoothPin))
              throw new TorsalinException("GpsDevice :: BluetoothAddress = null or BluetoothPin = null");
            var blueTooth = new Torsalin.Gps.Grabber.GpsDevice.Bluetooth.GPSBlueToothDataSource
            {
              BlueToothAddress = DeviceConfigure.BluetoothAddress,
              BlueToothPin = DeviceConfigure.BluetoothPin
            };

            Source = blueTooth;

            break;
          case GpsSourceType.ComPort:
            // The validated Port is not the value passed on; PortToOpen is upper-cased and used as
            // the port name.
            if (string.IsNullOrEmpty(DeviceConfigure.Port) || DeviceConfigure.Speed <= 0)
              throw new TorsalinException("GpsDevice :: Port = null or Speed <= 0");
            var gpsCom = new Torsalin.Gps.Grabber.GpsDevice.Com.GPSComDataSource
            {
              ComPort = DeviceConfigure.PortToOpen.ToUpper(),
              ComSpeed = DeviceConfigure.Speed
            };
            Source = gpsCom;
            break;
          case GpsSourceType.Garmin:
            var usb = new Torsalin.Gps.Grabber.GpsDevice.GarminUsb.USBGpsDataSource();
            Source = usb;
            break;
          case GpsSourceType.VirtualWcf:
            // A non-numeric Port makes int.Parse throw; that exception is logged by the catch and
            // Source stays null.
            var virt = new Torsalin.Gps.Grabber.GpsDevice.Virtual.GpsVirtualWcfDataSource
              {
                Port = int.Parse(DeviceConfigure.Port),
                IpAddress = DeviceConfigure.IpAddress
              };
            Source = virt;

            break;
          case GpsSourceType.GpsSensorApi:
            var sensorApi = new Torsalin.Gps.Grabber.GpsDevice.Virtual.GpsSensorApiDataSource();
            Source = sensorApi;            

            break;
          default:
            throw new TorsalinException("GpsDevice :: GpsSourceType = None");
        }
      }
      catch (Exception e)
      {
        // Configuration errors are only logged, so the caller learns of them when StartGPS throws
        // because Source is null.
        log.Error(e);
      }
    }
    /// <summary>
    /// Запуск работы с GPS устройства
    /// </summary>
    /// <param name="tryMode">Признак того, что запуск идет в режиме пробы, - если true, фиксы получаемые от gps устройства не будут возбуждать событие OnNewGpsFix</param>
    public void StartGPS(bool tryMode = false)
    {
      // Stored before the Source check, so a failed start still changes the mode.
      this.tryMode = tryMode;

      try
      {
        if (Source == null)
          throw new TorsalinException("GpsDevice :: gpsSource not configured");

        // No OnStateChanged is raised for Initializing; the first tick that returns data moves the
        // state to Connected.
        State = GpsDeviceState.Initializing;

        Source.Start();
        log.Info(string.Format("{0} is started", DeviceConfigure.ToSettingsString()));

        // The timer is created only when none exists, so repeated starts do not stack timers.
        if (timerNmea == null)
          timerNmea = new Timer(TimerNmeaTick, null, timerTickPeriod, timerTickPeriod);
      }
      catch
      {
        throw;
      }
    }
    /// <summary>
    /// Остановка работы с GPS устройства
    /// </summary>
    public void StopGPS()
    {
      try
      {
        // An unconfigured device has nothing to stop, and its State is left unchanged.
        if (Source == null) return;
        
        // The timer is disposed first, so no further polling ticks are scheduled while the source
        // is stopping.
        if (timerNmea != null)
          timerNmea.Dispose();
        timerNmea = null;

        Source.Stop();

        var previousState = State;
        State = GpsDeviceState.Disconnected;

        // Subscribers are notified only on an actual transition, not when the device was already
        // disconnected.
        if (previousState != GpsDeviceState.Disconnected && OnStateChanged != null)
          OnStateChanged(this, State);
      }
      catch
      {
        throw;
      }
    }
    /// <summary>
    /// Таймер, отвечает за периодическое считывание данных из gps устройства
    /// </summary>
    /// <param name="o"></param>
    private void TimerNmeaTick(object o)
    {
      try
      {
        if (Source.Working)
        {
          if (!Source.IsError)
          {
            var data = Source.GetGPSData();
            if (data != null)
            {
              nullGpsCount = 0;
              // Parser is locked so that parsing on the timer thread does not overlap another
              // holder of the same lock.
              lock (Parser)
                Parser.GPSDataEventHandler(this, data);

              var previousState = State;
              State = GpsDeviceState.Connected;

              // Only the first data tick after another state raises the event; for example,
              // Initializing to Connected fires once, and later data ticks stay silent.
              if (previousState != GpsDeviceState.Connected && OnStateChanged != null)
                OnStateChanged(this, State);
            }
            else
            {
              nullGpsCount++;
              if (nullGpsCount >= 50)
              {
                nullGpsCount = 0;
                var msg = string.Format("Данные '{0}' не поступают.", DeviceConfigure.ToSettingsString());
                log.Warning(msg);
                if (OnError != null)
                  OnError(this, new TorsalinException(msg));
              }
            }

          }
          else
          {
            // State is set to Error and OnError is raised on every tick while the source reports
            // an error; OnStateChanged is not raised for this state.
            State = GpsDeviceState.Error;
            if (OnError != null)
              OnError(this, Source.LastError);
          }
        }
        else
        {
          var previousState = State;
          State = GpsDeviceState.Disconnected;

          if (previousState != GpsDeviceState.Disconnected && OnStateChanged != null)
            OnStateChanged(this, State);
        }
        // Reached only when the whole tick completes, so the error-logging budget starts again
        // after any good tick.
        countErrorToLog = 0;
      }
      catch (Exception e)
      {
        countErrorToLog++;
        if (countErrorToLog < 20)
          log.Error(e);
      }
    }

    #region IDisposable

    private bool _disposed;

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          // StopGPS runs first so that the timer is gone before the source is disposed.
          if (State != GpsDeviceState.Disconnected)
          {
            this.StopGPS();
          }
          if (Source != null)
            Source.Dispose();

          if (Parser != null)
          {
            Parser.NewGPSFix -= GpsParser_NewGPSFix;
            Parser.Dispose();
          }

          if (timerNmea != null)
            timerNmea.Dispose();

        }
        // These references are cleared even when called with disposing false, and _disposed makes
        // repeated calls do nothing.
        timerNmea = null;
        Parser = null;
        Source = null;
        _disposed = true;
      }
    }
    #endregion
  }
}
