using System.IO.Ports;

namespace Torsalin.Gps.Grabber.GpsDevice.Com
{
  /// <summary>
  /// GPS приемник на COM порту: читает поступившие строки NMEA.
  /// </summary>
  public class GPSComDataSource : GpsDataSourceBase
  {
    private SerialPort port;

    public string ComPort { get; set; }
    public int ComSpeed { get; set; }

    public override string GetGPSData()
    {
      var p = port;
      if (p == null || !p.IsOpen || p.BytesToRead == 0)
        return null;
      return p.ReadExisting();
    }

    protected override void Open()
    {
      port = new SerialPort(ComPort, ComSpeed);
      port.Open();
    }

    protected override void Close()
    {
      if (port != null)
        port.Dispose();
      port = null;
    }
  }
}
