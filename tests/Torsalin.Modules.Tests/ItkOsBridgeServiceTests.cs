using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using Torsalin.Common.Querying;
using Torsalin.Common.Threading;
using Torsalin.ReferenceCollector;
using Torsalin.Server.ItkOs.Bridge;
using Torsalin.Server.Services.Processing;
using Xunit;

namespace Torsalin.Modules.Tests
{
    public class ItkOsBridgeServiceTests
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

        [Fact]
        public void FireHazardTicketFromItkOsReachesTheProcessingCenter()
        {
            const int port = 47321;
            var center = new CenterProxy();
            RC.Register((IProcessingCenter)center.GetTransparentProxy(), "ItkOsTestCenter");
            // ItkOsBridgeService.StartService builds the channel this way (its scenario folder is resolved
            // beside the entry exe, which the test host lacks; the server start itself is run from 033's configs).
            var channel = new ItkOsTcpChannel("127.0.0.1", port, Path.GetTempPath(), ItkOsBridgeSourceType.BridgeAbonents, 5, "ItkOsTestCenter");
            channel.Start();
            // The channel's workers first run after their 30 s wait; wake them as new work would.
            Action<string> wake = worker =>
                ((AsynchronousSealedWorker)typeof(ItkOsTcpChannel).GetField(worker, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(channel)).NewWorkEvent.Set();
            wake("acceptClientsWorker");
            try
            {
                using (var itkOs = new TcpClient())
                {
                    // The ITK OS stand-in connects, gets the bridge's message and acknowledges it.
                    // The channel's accept worker opens the listener shortly after Start.
                    for (int i = 0; !itkOs.Connected; i++)
                        try { itkOs.Connect("127.0.0.1", port); }
                        catch (SocketException) { if (i > 50) throw; Thread.Sleep(100); }
                    var itkOsParser = new ItkOsSnapParser();
                    SnapDataGotEventArgs got = null;
                    itkOsParser.SnapDataGot += (s, e) => got = e;
                    channel.SendMessageToServer(9, "пожар", fireHazardKey: "FH-17");

                    var stream = itkOs.GetStream();
                    var buffer = new byte[1024];
                    for (int i = 0; got == null && i < 100; i++)
                    {
                        // The send worker hands the queue only to accepted connections; wake it until it has.
                        wake("sendToServerWorker");
                        Thread.Sleep(100);
                        while (got == null && stream.DataAvailable)
                        {
                            int n = stream.Read(buffer, 0, buffer.Length);
                            var chunk = new byte[n];
                            Array.Copy(buffer, chunk, n);
                            itkOsParser.GotData(chunk, "bridge");
                        }
                    }
                    Assert.NotNull(got);
                    Assert.Equal(5, got.SourceAbonent);
                    stream.Write(got.Echo, 0, got.Echo.Length);

                    for (int i = 0; i < 100 && center.Updates.Count == 0; i++)
                        Thread.Sleep(100);
                }
                var entry = Assert.Single(center.Updates);
                var message = Assert.IsType<DataMessage>(entry.Entity);
                Assert.Equal("ItkOsMessage", message.MessageHeader.MessageSubject);
                Assert.Contains("FH-17", (string)message.MessageBody);
            }
            finally
            {
                channel.Dispose();
                RC.Unregister<IProcessingCenter>("ItkOsTestCenter");
            }
        }
    }
}
