using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml;
using Data.Gis.Model.Gps;
using Torsalin.Common.Commands;
using Torsalin.Common.Management;
using Torsalin.Common.Querying;
using Torsalin.Common.SnapProtocol;
using Torsalin.Common.Threading;
using Torsalin.Gps.Manager;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Configuration;
using Torsalin.Server.ItkOs.Bridge;
using Torsalin.Server.Services.Processing;
using Torsalin.Server.Services.Queue;
using Torsalin.Snap;
using Xunit;

namespace Torsalin.Modules.Tests
{
    [Collection("GpsSourceManager")]
    public class GpsSourceManagerSubscriberTests
    {
        /// <summary>Stand-in management server: accepts the manager's registration.</summary>
        class ManagementProxy : RealProxy
        {
            public ManagementProxy() : base(typeof(IManagementServer)) { }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>The service as the server makes it from its config, started.</summary>
        static GpsSourceManagerService StartService(int port)
        {
            var service = new GpsSourceManagerService { Name = "GpsSubscriberTest", AutoStart = false };
            var doc = new XmlDocument();
            doc.LoadXml("<extra name='Configuration' assembly='Torsalin.Gps.Manager' class='Torsalin.Gps.Manager.GpsSourceManagerConfigurator'>" +
                        "<devices><device Type='VirtualWcf' IpAddress='127.0.0.1' Port='" + port + "' /></devices></extra>");
            var configurator = (IExtraServiceConfigurator)Activator.CreateInstance(Type.GetType("Torsalin.Gps.Manager.GpsSourceManagerConfigurator, Torsalin.Gps.Manager", true));
            configurator.ConfigureExtraConfig(service, doc.DocumentElement);
            typeof(GpsSourceManagerService).GetMethod("InitializeService", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
            service.Start();
            return service;
        }

        static void WithVirtualSource(int port, Action test)
        {
            var host = new ServiceHost(new GpsEmulatorHost());
            host.AddServiceEndpoint(typeof(IGpsEmulatorHost), new BasicHttpBinding(), "http://127.0.0.1:" + port + "/GpsEmulatorService");
            host.Open();
            bool management = !RC.IsRegistered<IManagementServer>();
            if (management)
                RC.Register((IManagementServer)new ManagementProxy().GetTransparentProxy());
            try
            {
                test();
            }
            finally
            {
                if (management)
                    RC.Unregister<IManagementServer>();
                host.Close();
            }
        }

        /// <summary>
        /// The tracking process and the client's navigation view both subscribe to the manager: each
        /// gets the fixes of the virtual source.
        /// </summary>
        [Fact]
        public void EverySubscriberGetsTheNavigationData()
        {
            WithVirtualSource(47316, () =>
            {
                var service = StartService(47316);
                try
                {
                    var first = new ManualResetEvent(false);
                    var second = new ManualResetEvent(false);
                    service.GpsSourceManager.OnNewNavigationData += d => first.Set();
                    service.GpsSourceManager.OnNewNavigationData += d => second.Set();
                    service.GpsSourceManager.Start();

                    Assert.True(first.WaitOne(15000));
                    Assert.True(second.WaitOne(5000));
                }
                finally
                {
                    service.Stop();
                    service.Dispose();
                }
            });
        }

        /// <summary>
        /// Stopping the service disposes its manager; the service started again still gets fixes.
        /// </summary>
        [Fact]
        public void ServiceStartedAgainGetsTheNavigationData()
        {
            WithVirtualSource(47317, () =>
            {
                var service = StartService(47317);
                service.Stop();
                service.Dispose();
                service = StartService(47317);
                try
                {
                    var got = new ManualResetEvent(false);
                    service.GpsSourceManager.OnNewNavigationData += d => got.Set();
                    service.GpsSourceManager.Start();

                    Assert.True(got.WaitOne(15000));
                }
                finally
                {
                    service.Stop();
                    service.Dispose();
                }
            });
        }
    }

    [Collection("SnapQueue")]
    public class SnapDevicePingTests
    {
        /// <summary>
        /// A device that is in no cache yet pings the channel and then sends its data on the same
        /// connection: the data reaches the read branch of the queue.
        /// </summary>
        [Fact]
        public void DeviceKnownByItsPingGetsItsDataIntoTheReadBranch()
        {
            var queue = new MService();
            if (RC.IsRegistered<IMService>())
                RC.Unregister<IMService>();
            RC.Register<IMService>(queue);
            var service = new SnapTCPChannelService { Address = "127.0.0.1", Port = 17194, BranchToReadData = "/SNAP/READ/", BranchToWriteData = "/SNAP/WRITE/", CheckTickets = true };
            service.Start();
            try
            {
                var ping = new SnapPacket { PackType = (byte)SnapPackTypes.SNAP_PING, DestinationMode = (byte)Modes.FromDevice, DestinationAddress = 0x0001, SourceOffset = 1, SourceMode = (byte)Modes.FromDevice, SourceAddress = 0xE007, SourceIndex = 2 }.ToArray();
                var data = new SnapPacket { PackType = (byte)SnapPackTypes.SNAP_DATA_72H, DestinationMode = (byte)Modes.FromDevice, DestinationAddress = 0xE007, DestinationIndex = 2, Data = new byte[] { 0x10, 0, 0, 0, 9 } }.ToArray();
                Message got = null;
                using (var client = new TcpClient(new IPEndPoint(IPAddress.Loopback, 17195)))
                {
                    client.Connect(IPAddress.Loopback, 17194);
                    client.GetStream().Write(ping, 0, ping.Length);
                    // The manager parses its input buffer every 3 s: the ping first, then the data.
                    Thread.Sleep(3500);
                    client.GetStream().Write(data, 0, data.Length);

                    var watch = Stopwatch.StartNew();
                    while (got == null && watch.Elapsed < TimeSpan.FromSeconds(20))
                    {
                        try { got = queue.Get("/SNAP/READ/"); }
                        catch (Exception) { Thread.Sleep(200); }
                    }
                }

                var message = Assert.IsType<TorsalinMutableMessage>(got);
                Assert.Equal("ServerGotData", message.Type);
                Assert.Equal("DEVICE_14_7_2", message.Key);
                var device = Assert.IsType<Device>(message.Destination);
                Assert.Equal("127.0.0.1", device.Ip);
                Assert.Equal(17195, device.Port);
            }
            finally
            {
                service.Stop();
                RC.Unregister<IMService>();
            }
        }
    }

    [Collection("ItkOsBridge")]
    public class ItkOsBridgeMessageTests
    {
        /// <summary>Stand-in processing centre: records the entries handed to Update.</summary>
        class CenterProxy : RealProxy
        {
            public readonly List<EntityStateEntry> Updates = new List<EntityStateEntry>();
            public CenterProxy() : base(typeof(IProcessingCenter)) { }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName == "Update")
                    lock (Updates) Updates.Add((EntityStateEntry)call.Args[0]);
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>ITK OS message (0x32) with its text, to the abonent dest.</summary>
        static byte[] Message(ItkOsSnapParser itkOs, int dest, string text)
        {
            var data = new List<byte> { 0x20, 0x20, 0x17, 0x32, 0x01, 0x02, 0x03, 0x04, 0x05, 0x31, 0, 0, 0, 0 };
            data.AddRange(Encoding.UTF8.GetBytes(text));
            return itkOs.SnapSendPacket("itk", 7, dest, 1, 1, 0, data.ToArray());
        }

        /// <summary>
        /// A message to an abonent that is not known alive is dropped without closing the connection;
        /// the next ones, to an abonent with a fresh "Connected" = 1 event in the server's statistic
        /// (StatisticService's IStatistic) and to the bridge's own abonent, reach the processing centre.
        /// </summary>
        [Fact]
        public void MessagesFromItkOsReachTheProcessingCenterAfterOneToAnUnknownAbonent()
        {
            const int port = 47322;
            var center = new CenterProxy();
            RC.Register((IProcessingCenter)center.GetTransparentProxy(), "ItkOsBridgeTestCenter");
            var service = new ItkOsBridgeService { Name = "ItkOsBridgeTest", ProcessingCenterName = "ItkOsBridgeTestCenter" };
            typeof(ItkOsBridgeService).GetMethod("InitializeService", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
            // the server starts its statistic (IStatistic in RC) before the bridge
            var statisticService = new Torsalin.Server.Services.Statistic.StatisticService();
            statisticService.Start();
            RC.Get<Torsalin.Interfaces.Statistic.IStatistic>().RegisterEvent("Abonent", "43", "Connected", "1");
            // ItkOsBridgeService.StartService builds and starts the channel this way, then observes it (its
            // scenario folder is resolved beside the entry exe, which the test host lacks).
            var channel = new ItkOsTcpChannel("127.0.0.1", port, Path.GetTempPath(), ItkOsBridgeSourceType.BridgeAbonents, 5, "ItkOsBridgeTestCenter");
            channel.Start();
            typeof(ItkOsBridgeService).GetField("itkOsTcpChannel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, channel);
            service.StartObserve();
            try
            {
                // The channel's accept worker first runs after its 30 s wait; wake it as new work would.
                ((AsynchronousSealedWorker)typeof(ItkOsTcpChannel).GetField("acceptClientsWorker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(channel)).NewWorkEvent.Set();
                using (var itkOs = new TcpClient())
                {
                    for (int i = 0; !itkOs.Connected; i++)
                        try { itkOs.Connect("127.0.0.1", port); }
                        catch (SocketException) { if (i > 50) throw; Thread.Sleep(100); }
                    var parser = new ItkOsSnapParser();
                    var stream = itkOs.GetStream();
                    var toUnknown = Message(parser, 42, "не доставить");
                    stream.Write(toUnknown, 0, toUnknown.Length);
                    Thread.Sleep(1000);
                    var toConnected = Message(parser, 43, "пожар в квадрате 7");
                    stream.Write(toConnected, 0, toConnected.Length);
                    var toBridge = Message(parser, 5, "пожар в квадрате 12");
                    stream.Write(toBridge, 0, toBridge.Length);

                    for (int i = 0; i < 100 && center.Updates.Count < 2; i++)
                        Thread.Sleep(100);
                }
                Assert.Equal(2, center.Updates.Count);
                Assert.Equal("43", Assert.IsType<DataMessage>(center.Updates[0].Entity).MessageHeader.MessageTo);
                var message = Assert.IsType<DataMessage>(center.Updates[1].Entity);
                Assert.Equal("ItkOsMessage", message.MessageHeader.MessageSubject);
                Assert.Equal("5", message.MessageHeader.MessageTo);
                Assert.StartsWith("#80", (string)message.MessageBody);
                Assert.Contains("пожар в квадрате 12", (string)message.MessageBody);
            }
            finally
            {
                service.StopObserve();
                channel.Dispose();
                statisticService.Stop();
                RC.Unregister<IProcessingCenter>("ItkOsBridgeTestCenter");
            }
        }
    }
}
