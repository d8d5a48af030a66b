using System;
using System.Globalization;
using System.Text;
using Torsalin.Gps.Grabber.NMEA;

namespace Torsalin.Gps.Grabber
{
  /// <summary>
  /// Тип разобранного сообщения NMEA
  /// </summary>
  public enum GPSEventType
  {
    RMC,
    GGA,
    GSV
  }

  /// <summary>
  /// Аргументы события нового сообщения NMEA
  /// </summary>
  public class GPSEventArgs : EventArgs
  {
    public GPSEventType TypeOfEvent { get; private set; }
    /// <summary>
    /// Исходная строка сообщения
    /// </summary>
    public string Sentence { get; private set; }

    public GPSEventArgs(GPSEventType typeOfEvent, string sentence)
    {
      TypeOfEvent = typeOfEvent;
      Sentence = sentence;
    }
  }

  /// <summary>
  /// Разбор потока NMEA: хранит последние сообщения RMC, GGA, GSV и сообщает о каждом разобранном.
  /// </summary>
  public class GPSHandler : IDisposable
  {
    private readonly StringBuilder buffer = new StringBuilder();

    public GPRMC GPRMC { get; private set; }
    public GPGGA GPGGA { get; private set; }
    public GPGSV GPGSV { get; private set; }

    /// <summary>
    /// Событие нового разобранного сообщения
    /// </summary>
    public event EventHandler<GPSEventArgs> NewGPSFix;

    public GPSHandler()
    {
      GPRMC = new GPRMC();
      GPGGA = new GPGGA();
      GPGSV = new GPGSV();
    }

    /// <summary>
    /// Принимает очередную порцию данных источника; неполная последняя строка ждет следующей порции.
    /// </summary>
    public void GPSDataEventHandler(object sender, string data)
    {
      if (string.IsNullOrEmpty(data))
        return;
      buffer.Append(data);
      var text = buffer.ToString();
      var last = text.LastIndexOf('\n');
      if (last < 0)
        return;
      buffer.Remove(0, last + 1);
      foreach (var line in text.Substring(0, last).Split('\n'))
        ParseSentence(line.Trim());
    }

    private void ParseSentence(string sentence)
    {
      // $ttSSS,...*hh : talker (GP, GN, GL...) is not checked, only the sentence type
      if (sentence.Length < 7 || sentence[0] != '$' || !CheckSum(sentence))
        return;
      var star = sentence.IndexOf('*');
      var fields = (star > 0 ? sentence.Substring(1, star - 1) : sentence.Substring(1)).Split(',');
      GPSEventType type;
      switch (fields[0].Substring(2))
      {
        case "RMC":
          if (!GPRMC.Parse(fields)) return;
          type = GPSEventType.RMC;
          break;
        case "GGA":
          if (!GPGGA.Parse(fields)) return;
          type = GPSEventType.GGA;
          break;
        case "GSV":
          // Сообщается только последнее сообщение группы, когда список спутников собран
          if (!GPGSV.Parse(fields)) return;
          type = GPSEventType.GSV;
          break;
        default:
          return;
      }
      var handler = NewGPSFix;
      if (handler != null)
        handler(this, new GPSEventArgs(type, sentence));
    }

    private static bool CheckSum(string sentence)
    {
      var star = sentence.IndexOf('*');
      if (star < 0)
        return true;
      int sum = 0;
      for (int i = 1; i < star; i++)
        sum ^= sentence[i];
      int expected;
      return int.TryParse(sentence.Substring(star + 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out expected) && expected == sum;
    }

    public void Dispose()
    {
      NewGPSFix = null;
      buffer.Clear();
    }
  }
}
