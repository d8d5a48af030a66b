using System;
using System.Globalization;

namespace Torsalin.Gps.Grabber.NMEA
{
  /// <summary>
  /// Географические координаты в градусах
  /// </summary>
  public class Coordinate
  {
    public double Latitude { get; set; }
    public double Longitude { get; set; }
  }

  /// <summary>
  /// Чтение полей сообщений NMEA
  /// </summary>
  internal static class NmeaField
  {
    public static double Double(string s)
    {
      double d;
      return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
    }

    public static int Int(string s)
    {
      int i;
      return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : 0;
    }

    /// <summary>
    /// ddmm.mmmm (dddmm.mmmm) и полушарие N/S (E/W) в градусы
    /// </summary>
    public static double Degrees(string value, string hemisphere)
    {
      var v = Double(value);
      var deg = Math.Floor(v / 100);
      var result = deg + (v - deg * 100) / 60;
      return hemisphere == "S" || hemisphere == "W" ? -result : result;
    }

    /// <summary>
    /// hhmmss.ss к дате
    /// </summary>
    public static DateTime Time(DateTime date, string hhmmss)
    {
      if (hhmmss.Length < 6)
        return date;
      return date.AddHours(Int(hhmmss.Substring(0, 2))).AddMinutes(Int(hhmmss.Substring(2, 2)))
                 .AddSeconds(Double(hhmmss.Substring(4)));
    }

    public static string Get(string[] fields, int index)
    {
      return index < fields.Length ? fields[index] : string.Empty;
    }
  }
}
