using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Torsalin.Common.Commands;
using Torsalin.Common.Querying;
using Torsalin.Common.SnapProtocol;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Queue;
using Torsalin.Snap;
using Xunit;

namespace Torsalin.Modules.Tests
{
    [Collection("SnapQueue")]
    public class SnapTCPChannelServiceTests
    {
        [Fact]
        public void DeviceDataPacketOnLoopbackReachesTheReadBranchOfTheQueue()
        {
            var queue = new MService();
            if (RC.IsRegistered<IMService>())
                RC.Unregister<IMService>();
            RC.Register<IMService>(queue);
            DeviceCache.GetInstance().AddOrUpdate(new Device { Id = 0xE005, Index = 0, Ip = "127.0.0.1", Port = 17193 });
            var service = new SnapTCPChannelService { Address = "127.0.0.1", Port = 17192, BranchToReadData = "/SNAP/READ/", BranchToWriteData = "/SNAP/WRITE/", CheckTickets = true };
            service.Start();
            try
            {
                var packet = new SnapPacket { PackType = (byte)SnapPackTypes.SNAP_DATA_72H, DestinationMode = (byte)Modes.FromDevice, DestinationAddress = 0xE005, Data = new byte[] { 0x10, 0, 0, 0, 9 } }.ToArray();
                Message got = null;
                using (var client = new TcpClient(new IPEndPoint(IPAddress.Loopback, 17193)))
                {
                    client.Connect(IPAddress.Loopback, 17192);
                    client.GetStream().Write(packet, 0, packet.Length);

                    // The manager parses its input buffer every 3 s.
                    var watch = Stopwatch.StartNew();
                    while (got == null && watch.Elapsed < TimeSpan.FromSeconds(20))
                    {
                        try { got = queue.Get("/SNAP/READ/"); }
                        catch (Exception) { Thread.Sleep(200); }
                    }
                }

                var message = Assert.IsType<TorsalinMutableMessage>(got);
                Assert.Equal("ServerGotData", message.Type);
                Assert.Equal("DEVICE_14_5_0", message.Key);
                Assert.Equal((ushort)0xE005, Assert.IsType<Device>(message.Destination).Id);
            }
            finally
            {
                service.Stop();
                RC.Unregister<IMService>();
            }
        }
    }
}
