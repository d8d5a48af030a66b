using System;
using Torsalin.Interfaces.GPS;

namespace Torsalin.Gps.Grabber.GpsDevice
{
  /// <summary>
  /// Общее для источников GPS: состояние работы и последняя ошибка.
  /// </summary>
  public abstract class GpsDataSourceBase : IGPSSource
  {
    public bool Working { get; protected set; }
    public bool IsError { get { return LastError != null; } }
    public Exception LastError { get; protected set; }

    public abstract string GetGPSData();

    public void Start()
    {
      LastError = null;
      try
      {
        Open();
        Working = true;
      }
      catch (Exception e)
      {
        LastError = e;
        // Источник считается работающим с ошибкой, чтобы владелец узнал о ней через IsError
        Working = true;
      }
    }

    public void Stop()
    {
      Working = false;
      try
      {
        Close();
      }
      catch (Exception e)
      {
        LastError = e;
      }
    }

    public void Reconfigure()
    {
      Stop();
      Start();
    }

    protected abstract void Open();
    protected abstract void Close();

    public void Dispose()
    {
      Stop();
    }
  }

  /// <summary>
  /// Источник устройства, которого нет на этой машине: запуск заканчивается ошибкой.
  /// </summary>
  public abstract class UnavailableGpsDataSource : GpsDataSourceBase
  {
    public override string GetGPSData()
    {
      return null;
    }

    protected override void Open()
    {
      throw new NotSupportedException(GetType().Name + ": устройство недоступно");
    }

    protected override void Close()
    {
    }
  }
}
