using System.ServiceModel;
using Torsalin.Gps.Grabber.GpsVirtualWcf;

namespace Torsalin.Gps.Grabber.GpsDevice.Virtual
{
  /// <summary>
  /// Виртуальный GPS приемник: сообщения NMEA запрашиваются у эмулятора по контракту IGpsEmulatorService
  /// (http://IpAddress:Port/GpsEmulatorService).
  /// </summary>
  public class GpsVirtualWcfDataSource : GpsDataSourceBase
  {
    private ChannelFactory<IGpsEmulatorService> factory;
    private IGpsEmulatorService channel;

    public string IpAddress { get; set; }
    public int Port { get; set; }

    public override string GetGPSData()
    {
      try
      {
        return channel == null ? null : channel.GetData(new GetDataRequest()).GetDataResult;
      }
      catch (System.Exception e)
      {
        LastError = e;
        return null;
      }
    }

    protected override void Open()
    {
      factory = new ChannelFactory<IGpsEmulatorService>(new BasicHttpBinding(),
        new EndpointAddress(string.Format("http://{0}:{1}/GpsEmulatorService", IpAddress, Port)));
      channel = factory.CreateChannel();
      channel.Ping(new PingRequest(0));
    }

    protected override void Close()
    {
      channel = null;
      if (factory != null)
        factory.Abort();
      factory = null;
    }
  }
}
