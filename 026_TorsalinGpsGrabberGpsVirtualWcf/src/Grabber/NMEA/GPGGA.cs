using System;

namespace Torsalin.Gps.Grabber.NMEA
{
  /// <summary>
  /// Essential fix data: $GPGGA,hhmmss.ss,llll.ll,a,yyyyy.yy,a,q,nn,hdop,alt,M,geoid,M,age,station*hh
  /// </summary>
  public class GPGGA
  {
    public enum FixQualityEnum
    {
      NoFix = 0,
      GPSFix = 1,
      DGPSFix = 2
    }

    public DateTime TimeOfFix { get; private set; }
    public Coordinate Position { get; private set; }
    public FixQualityEnum FixQuality { get; private set; }
    public byte NoOfSats { get; private set; }
    public double Dilution { get; private set; }
    public double Altitude { get; private set; }
    public char AltitudeUnits { get; private set; }
    public double HeightOfGeoid { get; private set; }
    public int DGPSUpdate { get; private set; }
    public string DGPSStationID { get; private set; }

    public GPGGA()
    {
      Position = new Coordinate();
    }

    internal bool Parse(string[] f)
    {
      if (f.Length < 10)
        return false;
      TimeOfFix = DateTime.SpecifyKind(NmeaField.Time(DateTime.UtcNow.Date, f[1]), DateTimeKind.Utc);
      Position = new Coordinate { Latitude = NmeaField.Degrees(f[2], f[3]), Longitude = NmeaField.Degrees(f[4], f[5]) };
      FixQuality = (FixQualityEnum)NmeaField.Int(f[6]);
      NoOfSats = (byte)NmeaField.Int(f[7]);
      Dilution = NmeaField.Double(f[8]);
      Altitude = NmeaField.Double(f[9]);
      var units = NmeaField.Get(f, 10);
      AltitudeUnits = units.Length > 0 ? units[0] : 'M';
      HeightOfGeoid = NmeaField.Double(NmeaField.Get(f, 11));
      DGPSUpdate = NmeaField.Int(NmeaField.Get(f, 13));
      DGPSStationID = NmeaField.Get(f, 14);
      return true;
    }
  }
}
