using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using Torsalin.Common.Querying;
using Torsalin.Common.SnapProtocol;
using Torsalin.Common.Threading;
using Torsalin.Interfaces.Statistic;
using Torsalin.ReferenceCollector;
using Torsalin.Server.ItkOs.Bridge;
using Torsalin.Server.Services.Processing;
using Torsalin.Server.Services.Statistic;
using Xunit;

namespace Torsalin.Modules.Tests
{
    [Collection("ItkOsBridge")]
    public class IssueStatisticTests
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

        /// <summary>
        /// An abonent with a fresh "Connected" = 1 event in the server's statistic (StatisticService's IStatistic)
        /// is alive for the ITK OS bridge: its message reaches the processing centre.
        /// </summary>
        [Fact]
        public void MessageToAbonentConnectedInStatisticReachesTheProcessingCenter()
        {
            const int port = 47323;
            var center = new CenterProxy();
            RC.Register((IProcessingCenter)center.GetTransparentProxy(), "ItkOsStatisticCenter");
            var statisticService = new StatisticService { ProcessingCenterName = "ItkOsStatisticCenter" };
            statisticService.Start();
            var service = new ItkOsBridgeService { Name = "ItkOsStatistic", ProcessingCenterName = "ItkOsStatisticCenter" };
            typeof(ItkOsBridgeService).GetMethod("InitializeService", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
            // as in Issue19ItkOsBridgeTests: the channel ItkOsBridgeService.StartService builds, observed by the service
            var channel = new ItkOsTcpChannel("127.0.0.1", port, Path.GetTempPath(), ItkOsBridgeSourceType.BridgeAbonents, 5, "ItkOsStatisticCenter");
            channel.Start();
            typeof(ItkOsBridgeService).GetField("itkOsTcpChannel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, channel);
            service.StartObserve();
            try
            {
                RC.Get<IStatistic>().RegisterEvent("Abonent", "43", "Connected", "1");
                ((AsynchronousSealedWorker)typeof(ItkOsTcpChannel).GetField("acceptClientsWorker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(channel)).NewWorkEvent.Set();
                using (var itkOs = new TcpClient())
                {
                    for (int i = 0; !itkOs.Connected; i++)
                        try { itkOs.Connect("127.0.0.1", port); }
                        catch (SocketException) { if (i > 50) throw; Thread.Sleep(100); }
                    var data = new List<byte> { 0x20, 0x20, 0x17, 0x32, 0x01, 0x02, 0x03, 0x04, 0x05, 0x31, 0, 0, 0, 0 };
                    data.AddRange(Encoding.UTF8.GetBytes("пожар в квадрате 7"));
                    var message = new ItkOsSnapParser().SnapSendPacket("itk", 7, 43, 1, 1, 0, data.ToArray());
                    itkOs.GetStream().Write(message, 0, message.Length);

                    for (int i = 0; i < 100 && center.Updates.Count == 0; i++)
                        Thread.Sleep(100);
                }
                var entry = Assert.Single(center.Updates);
                Assert.Equal("43", Assert.IsType<DataMessage>(entry.Entity).MessageHeader.MessageTo);
            }
            finally
            {
                service.StopObserve();
                channel.Dispose();
                statisticService.Stop();
                RC.Unregister<IProcessingCenter>("ItkOsStatisticCenter");
            }
        }
    }
}
