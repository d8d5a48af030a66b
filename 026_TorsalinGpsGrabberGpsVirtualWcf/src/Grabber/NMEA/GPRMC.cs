using System;
using System.Globalization;

namespace Torsalin.Gps.Grabber.NMEA
{
  /// <summary>
  /// Recommended minimum specific GPS data: $GPRMC,hhmmss.ss,A,llll.ll,a,yyyyy.yy,a,speed,course,ddmmyy,var,a[,mode]*hh
  /// </summary>
  public class GPRMC
  {
    /// <summary>
    /// Состояние (поле статуса и режима)
    /// </summary>
    public enum StatusEnum
    {
      Void,
      Valid,
      GpsPositioningSystemModeFix,
      DifferentialGpsModeFix,
      ManualInput
    }

    public DateTime TimeOfFix { get; private set; }
    public StatusEnum Status { get; private set; }
    public Coordinate Position { get; private set; }
    /// <summary>
    /// Скорость в узлах
    /// </summary>
    public double Speed { get; private set; }
    public double Course { get; private set; }
    public double MagneticVariation { get; private set; }

    public GPRMC()
    {
      Position = new Coordinate();
    }

    internal bool Parse(string[] f)
    {
      if (f.Length < 10)
        return false;
      DateTime date;
      if (!DateTime.TryParseExact(f[9], "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
        date = DateTime.UtcNow.Date;
      TimeOfFix = DateTime.SpecifyKind(NmeaField.Time(date, f[1]), DateTimeKind.Utc);
      var mode = NmeaField.Get(f, 12);
      if (f[2] != "A" || mode == "N")
        Status = StatusEnum.Void;
      else if (mode == "M")
        Status = StatusEnum.ManualInput;
      else if (mode == "D")
        Status = StatusEnum.DifferentialGpsModeFix;
      else if (mode == "A")
        Status = StatusEnum.GpsPositioningSystemModeFix;
      else
        Status = StatusEnum.Valid;
      Position = new Coordinate { Latitude = NmeaField.Degrees(f[3], f[4]), Longitude = NmeaField.Degrees(f[5], f[6]) };
      Speed = NmeaField.Double(f[7]);
      Course = NmeaField.Double(f[8]);
      MagneticVariation = NmeaField.Double(NmeaField.Get(f, 10)) * (NmeaField.Get(f, 11) == "W" ? -1 : 1);
      return true;
    }
  }
}
