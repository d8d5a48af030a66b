// Stand-in: a Garmin USB receiver is a device these machines lack; Start reports the device as unavailable.
namespace Torsalin.Gps.Grabber.GpsDevice.GarminUsb
{
  public class USBGpsDataSource : UnavailableGpsDataSource
  {
  }
}
