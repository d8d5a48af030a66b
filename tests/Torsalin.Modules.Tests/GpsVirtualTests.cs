using System.ServiceModel;
using Torsalin.Gps.Grabber;
using Torsalin.Gps.Grabber.GpsDevice.Virtual;
using Torsalin.Gps.Grabber.GpsVirtualWcf;
using Xunit;

namespace Torsalin.Modules.Tests
{
    /// <summary>Stand-in GPS emulator: the server side of IGpsEmulatorService, sync operations only.</summary>
    [ServiceContract(Name = "IGpsEmulatorService")]
    public interface IGpsEmulatorHost
    {
        [OperationContract(Action = "http://tempuri.org/IGpsEmulatorService/Ping", ReplyAction = "http://tempuri.org/IGpsEmulatorService/PingResponse")]
        PingResponse Ping(PingRequest request);

        [OperationContract(Action = "http://tempuri.org/IGpsEmulatorService/GetData", ReplyAction = "http://tempuri.org/IGpsEmulatorService/GetDataResponse")]
        GetDataResponse GetData(GetDataRequest request);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class GpsEmulatorHost : IGpsEmulatorHost
    {
        public PingResponse Ping(PingRequest request) { return new PingResponse(request.val); }

        public GetDataResponse GetData(GetDataRequest request)
        {
            return new GetDataResponse(
                "$GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W*6A\r\n" +
                "$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47\r\n" +
                "$GPGSV,1,1,02,01,40,083,46,02,17,308,41*7D\r\n");
        }
    }

    // Mono's WCF opens HTTP hosts through one table that is not safe for hosts opened at once: the virtual GPS
    // hosts of the GPS source manager's tests open one after another
    [Collection("GpsSourceManager")]
    public class GpsVirtualTests
    {
        [Fact]
        public void VirtualSourceDeliversNmeaToHandler()
        {
            const int port = 47312;
            var host = new ServiceHost(new GpsEmulatorHost());
            host.AddServiceEndpoint(typeof(IGpsEmulatorHost), new BasicHttpBinding(), "http://127.0.0.1:" + port + "/GpsEmulatorService");
            host.Open();
            try
            {
                var source = new GpsVirtualWcfDataSource { IpAddress = "127.0.0.1", Port = port };
                source.Start();
                Assert.False(source.IsError, source.LastError == null ? null : source.LastError.ToString());

                var handler = new GPSHandler();
                var events = 0;
                handler.NewGPSFix += (s, e) => events++;
                handler.GPSDataEventHandler(this, source.GetGPSData());
                source.Stop();

                Assert.Equal(3, events);
                Assert.Equal(48.1173, handler.GPRMC.Position.Latitude, 4);
                Assert.Equal(11.5167, handler.GPRMC.Position.Longitude, 4);
                Assert.Equal(22.4, handler.GPRMC.Speed);
                Assert.Equal(-3.1, handler.GPRMC.MagneticVariation);
                Assert.Equal(new System.DateTime(1994, 3, 23, 12, 35, 19), handler.GPRMC.TimeOfFix);
                Assert.Equal(8, handler.GPGGA.NoOfSats);
                Assert.Equal(545.4, handler.GPGGA.Altitude);
                Assert.Equal(2, handler.GPGSV.Satellites.Count);
                Assert.Equal((byte)41, handler.GPGSV.Satellites[1].SNR);
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void SentenceWithBadChecksumIsIgnored()
        {
            var handler = new GPSHandler();
            var events = 0;
            handler.NewGPSFix += (s, e) => events++;
            handler.GPSDataEventHandler(this, "$GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W*00\r\n$GPRMC,1235");
            Assert.Equal(0, events);
        }
    }
}
