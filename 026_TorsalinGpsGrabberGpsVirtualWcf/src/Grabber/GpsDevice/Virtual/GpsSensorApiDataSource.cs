// Stand-in: the Windows location sensor is absent on these machines; Start reports the device as unavailable.
namespace Torsalin.Gps.Grabber.GpsDevice.Virtual
{
  public class GpsSensorApiDataSource : UnavailableGpsDataSource
  {
  }
}
