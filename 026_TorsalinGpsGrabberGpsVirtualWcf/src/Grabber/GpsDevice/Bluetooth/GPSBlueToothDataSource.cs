// Stand-in: a Bluetooth GPS receiver is a device these machines lack; Start reports the device as unavailable.
namespace Torsalin.Gps.Grabber.GpsDevice.Bluetooth
{
  public class GPSBlueToothDataSource : UnavailableGpsDataSource
  {
    public string BlueToothAddress { get; set; }
    public string BlueToothPin { get; set; }
  }
}
