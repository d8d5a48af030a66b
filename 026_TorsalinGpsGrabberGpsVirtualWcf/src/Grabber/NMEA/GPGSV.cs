using System;
using System.Collections.Generic;

namespace Torsalin.Gps.Grabber.NMEA
{
  /// <summary>
  /// Satellites in view: $GPGSV,total,number,inview,(prn,elevation,azimuth,snr)x4*hh
  /// </summary>
  public class GPGSV
  {
    public class Satellite
    {
      public string PRN;
      public byte Elevation;
      public Int16 Azimuth;
      public byte SNR;
    }

    private List<Satellite> collecting = new List<Satellite>();

    /// <summary>
    /// Спутники последней полной группы сообщений GSV
    /// </summary>
    public List<Satellite> Satellites { get; private set; }
    public int SatellitesInView { get; private set; }

    /// <summary>
    /// Возвращает true, когда пришло последнее сообщение группы
    /// </summary>
    internal bool Parse(string[] f)
    {
      if (f.Length < 4)
        return false;
      int total = NmeaField.Int(f[1]), number = NmeaField.Int(f[2]);
      if (number == 1)
        collecting = new List<Satellite>();
      for (int i = 4; i < f.Length; i += 4)
      {
        if (string.IsNullOrEmpty(f[i]))
          continue;
        collecting.Add(new Satellite
        {
          PRN = f[i],
          Elevation = (byte)NmeaField.Int(NmeaField.Get(f, i + 1)),
          Azimuth = (Int16)NmeaField.Int(NmeaField.Get(f, i + 2)),
          SNR = (byte)NmeaField.Int(NmeaField.Get(f, i + 3))
        });
      }
      if (number != total)
        return false;
      SatellitesInView = NmeaField.Int(f[3]);
      Satellites = collecting;
      return true;
    }
  }
}
