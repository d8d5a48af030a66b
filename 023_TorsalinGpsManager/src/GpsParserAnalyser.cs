using System;
using Data.Gis.Model.Gps;
using System.Collections.Generic;
using Torsalin.Gps.Grabber.NMEA;
using System.Threading;
using Torsalin.ReferenceCollector;
using Torsalin.Interfaces.Logging;
using System.Linq;

namespace Torsalin.Gps.Manager
{
  /// <summary>
  /// Анализатор приоритетов для разных GPS приемников
  /// </summary>
  internal class GpsParserAnalyser : IDisposable
  {
    /// <summary>
    /// Single shared instance, created lazily without locking, so concurrent first calls could
    /// build two instances.
    /// </summary>
    private static GpsParserAnalyser _instance;
    /// <summary>
    /// 1. ГЛОНАСС
    /// 2. БлютусGPS + ГЛОНАСС(USB)
    /// 3. COMGPS + ГЛОНАСС(USB)
    /// 4. USBGPS
    /// 5. COMGPS
    /// 6. ВиртуальныйGPS 
    /// 
    /// приемники имеющие более приоритетные источники фиксов - игнорируются
    /// </summary>
    private Dictionary<GpsDeviceConfigure, bool> historyData;
    /// <summary>
    /// Таймеры устаревания данных по конкретному источнику
    /// </summary>
    private Dictionary<GpsDeviceConfigure, Timer> timers;
    /// <summary>
    /// Таймаут устаревания данных по конкретному источнику
    /// </summary>
    private readonly TimeSpan timerInterval;

    public static GpsParserAnalyser GetInstatce()
    {
      // a manager that is disposed disposes the analyser too; the next manager (the service started
      // again) gets a new one
      if (_instance == null || _instance._disposed)
      {
        _instance = new GpsParserAnalyser();
      }
      return _instance;
    }

    private object syncRoot = new object();
    private GpsParserAnalyser()
    {
      historyData = new Dictionary<GpsDeviceConfigure, bool>();
      timers = new Dictionary<GpsDeviceConfigure, Timer>();
      timerInterval = new TimeSpan(0, 0, 3);
    }
    /// <summary>
    /// Returns the configuration whose fix should be used, or null to drop this fix because a
    /// higher-priority source has a valid one. Virtual, Garmin and sensor sources with a valid fix
    /// always win.
    /// </summary>
    public GpsDeviceConfigure Anylize(GpsDeviceConfigure newGpsDevConf, GPRMC gprmc)
    {
      if (newGpsDevConf == null || gprmc == null)
      {
        return null;
      }

      try
      {
          if (newGpsDevConf.Type == GpsSourceType.VirtualWcf)
          {
              if (CheckOkFix(gprmc))
              {
                  AddHistoryData(newGpsDevConf, true, gprmc.TimeOfFix);
                  return newGpsDevConf;
              }
              else
              {
                  AddHistoryData(newGpsDevConf, false, gprmc.TimeOfFix);
                  // This device's own entry was just set to false, so only other sources with a
                  // recent valid fix are counted.
                  if (CheckAnyLastOkFix()) // если есть при более высоком приоритете данные, то возвращаем null
                      return null;
                  return newGpsDevConf; //иначе используем этот источник
              }
          }

          if (newGpsDevConf.Type == GpsSourceType.Garmin)
          {
              if (CheckOkFix(gprmc))
              {
                AddHistoryData(newGpsDevConf, true, gprmc.TimeOfFix);
                return newGpsDevConf;
              }
              else
              {
                  AddHistoryData(newGpsDevConf, false, gprmc.TimeOfFix);
                  if (CheckAnyLastOkFix()) // если есть при более высоком приоритете данные, то возвращаем null
                      return null;
                  return newGpsDevConf; //иначе используем этот источник
              }
          }

      if (newGpsDevConf.Type == GpsSourceType.GpsSensorApi)
      {
        if (CheckOkFix(gprmc))
        {
          AddHistoryData(newGpsDevConf, true, gprmc.TimeOfFix);
          return newGpsDevConf;
        }
        else
        {
          AddHistoryData(newGpsDevConf, false, gprmc.TimeOfFix);
          if (CheckAnyLastOkFix()) // если есть при более высоком приоритете данные, то возвращаем null
            return null;
          return newGpsDevConf; //иначе используем этот источник
        }
      }

      if (newGpsDevConf.Type == GpsSourceType.ComPort)
      {
        if (CheckOkFix(gprmc))
        {
          AddHistoryData(newGpsDevConf, true, gprmc.TimeOfFix);
          // A valid COM fix is dropped while a Garmin source has had a valid fix within the last 3
          // s.
          if(CheckLastOkFixByType(GpsSourceType.Garmin))
            return null;
          return newGpsDevConf;
        }
        else
        {
          AddHistoryData(newGpsDevConf, false, gprmc.TimeOfFix);
          if (CheckAnyLastOkFix()) // если есть при более высоком приоритете данные, то возвращаем null
            return null;
          return newGpsDevConf; //иначе используем этот источник
        }
      }

      if (newGpsDevConf.Type == GpsSourceType.Bluetooth)
      {
        if (CheckOkFix(gprmc))
        {
          AddHistoryData(newGpsDevConf, true, gprmc.TimeOfFix);
          // A valid Bluetooth fix is dropped only while both a Garmin and a COM source have recent
          // valid fixes.
          if (CheckLastOkFixByType(GpsSourceType.Garmin))
              if (CheckLastOkFixByType(GpsSourceType.ComPort))
            return null;
          return newGpsDevConf;
        }
        else
        {
          AddHistoryData(newGpsDevConf, false, gprmc.TimeOfFix);
          if (CheckAnyLastOkFix()) // если есть при более высоком приоритете данные, то возвращаем null
            return null;
          return newGpsDevConf; //иначе используем этот источник
        }
      }

      // Types not handled above defer to any source with a recent valid fix.
      if (CheckAnyLastOkFix()) // если есть при более высоком приоритете данные, то возвращаем null
        return null;
        
      return newGpsDevConf; //иначе используем этот источник
      }
      catch
      {
        throw;
      }
    }

    private void AddHistoryData(GpsDeviceConfigure gpsDevConf, bool okFix, DateTime time)
    {
      try
      {
        lock (syncRoot)
        {
          this.historyData[gpsDevConf] = okFix;

          Timer timer = null;
          if (!timers.ContainsKey(gpsDevConf)) // Обновление таймера
          {
            // One timer per source; each new fix pushes its expiry back by the full interval, so
            // an entry stays true for 3 s after its last valid fix.
            timer = new Timer(Tick, gpsDevConf, timerInterval, timerInterval);
            timers[gpsDevConf] = timer;
          }
          else
          {
            timer = timers[gpsDevConf];
          }
          timer.Change(timerInterval, timerInterval);

        }
      }
      catch
      {
        throw;
      }
    }

    private void Tick(object gpsDevConf)
    {
      try
      {
        lock (syncRoot)
        {
          var conf = gpsDevConf as GpsDeviceConfigure;
          if (conf != null)
          {
            // Expiry marks the source stale and parks its timer until the next AddHistoryData call
            // restarts it.
            historyData[conf] = false;
            timers[conf].Change(-1, -1);
          }
          else
          {
            throw new ArgumentNullException("gpsDevConf");
          }
        }
      }
      catch (Exception e)
      {
        RC.Get<ILog>().Error(e);
      }
    }
    /// <summary>
    /// если есть хоть один последний ok fix то true
    /// </summary>
    /// <returns></returns>
    private bool CheckAnyLastOkFix()
    {
      lock (syncRoot)
      {
        if (historyData != null)
        {
          return historyData.Any(x => x.Value);
        }
        return false;
      }
    }
    private bool CheckLastOkFixByType(GpsSourceType src)
    {
      lock (syncRoot)
      {
        if (historyData != null)
        {
          return historyData.Any(x => x.Key.Type == src && x.Value);
        }
        return false;
      }
    }
    private bool CheckOkFix(GPRMC gprmc)
    {
      // Void and manual-input RMC statuses are not valid positions; every other status counts as a
      // valid fix.
      if (gprmc == null ||
              gprmc.Status == GPRMC.StatusEnum.Void || gprmc.Status == GPRMC.StatusEnum.ManualInput)
        return false;
      else
        return true;
    }

    #region Dispose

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
          if (timers != null)
            foreach (var timer in timers)
            {
              timer.Value.Dispose();
            }
        }
        // Only the timers are released; historyData keeps its entries.
        timers = null;
        _disposed = true;
      }
    }
    #endregion

  }
}
