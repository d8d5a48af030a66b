using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Torsalin.Common.Reporting;
using Torsalin.ReferenceCollector;
using Torsalin.Common.Logging;
using Torsalin.Server.Services.Context;
using Torsalin.Server.Services.DataBase.Job;
using Torsalin.Server.Services.Reporting;
using Torsalin.Server.Services.Net.Translation;
using Torsalin.Server.Services.Net.Translation.ChainLinks;
using Torsalin.Server.Services.Permission;
using Xunit;

namespace Torsalin.Server.Tests
{
    [Collection("Server")]
    public class RelayAndPermissionTests
    {
        // the relay's wire frame survives Bytes -> FromBytes with its header and payload
        [Fact]
        public void Packet_RoundTripsThroughItsWireFrame()
        {
            var sent = new Packet { ChainId = 7, PacketNumber = 2, TotalPacketsCount = 3, Command = TranslatorCommand.Data, Payload = new byte[] { 1, 2, 250 } };

            byte[] bytes = sent.Bytes;
            Packet got = Packet.FromBytes(bytes);

            Assert.Equal(Packet.HeaderLength + 3, bytes.Length);
            Assert.Equal(7, got.ChainId);
            Assert.Equal(2, got.PacketNumber);
            Assert.Equal(3, got.TotalPacketsCount);
            Assert.Equal(TranslatorCommand.Data, got.Command);
            Assert.Equal(new byte[] { 1, 2, 250 }, got.Payload);
        }

        [Fact]
        public void Packet_WithACorruptedPayloadByteOrShortBuffer_IsRejected()
        {
            byte[] bytes = new Packet { ChainId = 1, Payload = new byte[] { 10, 20 } }.Bytes;
            bytes[Packet.HeaderLength] ^= 0xFF;

            Assert.Null(Packet.FromBytes(bytes));
            Assert.Null(Packet.FromBytes(new byte[Packet.HeaderLength - 1]));
        }

        [Fact]
        public void Packet_RequestsAndResponsesCarryTheirOwnCommands()
        {
            Packet removeRequest = Packet.FromBytes(Packet.CreateRemoveChainRequestPacket(5).Bytes);
            Packet removeResponse = Packet.FromBytes(Packet.CreateRemoveChainResponsePacket(5).Bytes);

            Assert.Equal(TranslatorCommand.RemoveChainRequest, removeRequest.Command);
            Assert.Equal(TranslatorCommand.RemoveChainResponse, removeResponse.Command);
            Assert.Equal(new byte[] { 5 }, removeResponse.Payload);
            // sync and ack packets go on chain 0
            Assert.Equal(TranslatorCommand.SyncRequest, Packet.FromBytes(Packet.CreateSyncRequestPacket(new byte[] { 9, 4, 6 }).Bytes).Command);
            Assert.Equal(TranslatorCommand.SyncResponse, Packet.FromBytes(Packet.CreateSyncResponsePacket(new byte[] { 0, 4 }).Bytes).Command);
            Assert.NotNull(Packet.FromBytes(Packet.CreateAckPacket().Bytes));
        }

        // the proxy passes on what a client sends at once, and closes the client's connection when its
        // remote end refuses the connection
        [Fact]
        public void SocketProxy_PassesWhatTheClientSendsAtOnceAndClosesTheClientWhenTheRemoteRefuses()
        {
            var service = new Torsalin.Server.Services.Net.SocketProxyService { Name = "Proxy", LocalAddress = "127.0.0.1", LocalPort = "17106", RemoteAddress = "127.0.0.1", RemotePort = "17107" };
            Action<string> call = name => service.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, null);
            var remote = new TcpListener(IPAddress.Loopback, 17107);
            remote.Start();
            call("InitializeService");
            call("StartService");
            try
            {
                for (int n = 0; n < 10; n++)
                {
                    using (var client = new TcpClient("127.0.0.1", 17106))
                    {
                        client.GetStream().Write(new byte[] { 1, 2, 3 }, 0, 3);
                        using (TcpClient peer = remote.AcceptTcpClient())
                        {
                            peer.ReceiveTimeout = 5000;
                            var got = new byte[3];
                            for (int read = 0; read < got.Length; )
                                read += peer.GetStream().Read(got, read, got.Length - read);
                            Assert.Equal(new byte[] { 1, 2, 3 }, got);
                        }
                    }
                }

                remote.Stop();
                using (var client = new TcpClient("127.0.0.1", 17106))
                {
                    client.ReceiveTimeout = 10000;
                    Assert.Equal(0, client.GetStream().Read(new byte[4], 0, 4));
                }
            }
            finally
            {
                remote.Stop();
                call("StopService");
                call("UnInitializeService");
            }
        }

        // a bridge link connects itself to its peer on 127.0.0.1, hands what the peer sends to DataGot under its chain id, and stops
        [Fact]
        public void BridgeConnectedChainLink_ConnectsAndPassesThePeersBytesToDataGot()
        {
            var listener = new TcpListener(IPAddress.Loopback, 17100);
            listener.Start();
            var link = new BridgeConnectedChainLink(7, 64, new Logger("BridgeLinkTest"), IPAddress.Loopback, 17100);
            byte gotChainId = 0;
            byte[] got = null;
            var gotEvent = new ManualResetEvent(false);
            link.DataGot = (chainId, data) => { gotChainId = chainId; got = data; gotEvent.Set(); };
            try
            {
                link.Start();
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    peer.GetStream().Write(new byte[] { 1, 2, 3, 250 }, 0, 4);

                    Assert.True(gotEvent.WaitOne(5000));
                    Assert.Equal(7, gotChainId);
                    Assert.Equal(new byte[] { 1, 2, 3, 250 }, got);
                    Assert.True(link.IsStarted);

                    link.Stop();
                    Assert.False(link.IsStarted);
                    Assert.Null(link.TcpClient);
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        // the relay service built from its config's extra element takes the source's SBC frame, clears its
        // client-answer flag and passes it to the bridge in 10-byte pieces after the sync requests
        [Fact]
        public void TranslationService_PassesTheSourcesFrameToTheBridge()
        {
            byte[] frame = new byte[60];
            frame[2] = 1;
            System.Text.Encoding.ASCII.GetBytes("SBC-01").CopyTo(frame, 3);
            frame[43] = 1;
            frame[44] = 13;
            frame[46] = 5; frame[47] = 7; frame[48] = 1; frame[49] = 42;
            frame[59] = 3;
            var doc = new XmlDocument();
            doc.LoadXml("<extra><worker clientIp='127.0.0.1' clientPort='17102' bridgeIp='127.0.0.1' bridgePort='17103' bufferLength='64' /></extra>");
            var service = new Torsalin.Server.Services.Net.TranslationService { Name = "Translation" };
            new Torsalin.Server.Configuration.ConfigurationContext().ConfigureExtraConfig(service, doc.DocumentElement);
            var source = new TcpListener(IPAddress.Loopback, 17102);
            var bridge = new TcpListener(IPAddress.Loopback, 17103);
            source.Start();
            bridge.Start();
            Action<string> call = name => service.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, null);
            try
            {
                call("InitializeService");
                call("StartService");
                using (TcpClient device = source.AcceptTcpClient())
                    device.GetStream().Write(frame, 0, frame.Length);
                using (TcpClient peer = bridge.AcceptTcpClient())
                {
                    peer.ReceiveTimeout = 30000;
                    var got = new byte[80];
                    for (int read = 0; read < got.Length; )
                        read += peer.GetStream().Read(got, read, got.Length - read);

                    Assert.Equal(new Torsalin.Server.Util.SyncRequest().GetAllSyncRequests().SelectMany(x => x).ToArray(), got.Take(20).ToArray());
                    frame[43] = 0;
                    Assert.Equal(frame, got.Skip(20).ToArray());
                }
                call("StopService");
                call("UnInitializeService");
            }
            finally
            {
                source.Stop();
                bridge.Stop();
            }
        }

        // one authorisation per data source, names compared without case
        [Fact]
        public void AuthorisationManager_RefusesASecondEntryForTheSameDataSource()
        {
            var manager = new AuthorisationManager();
            manager.AddIAuthorisation("Main", new AuthorisationManager());

            var error = Assert.Throws<Exception>(() => manager.AddIAuthorisation("MAIN", new AuthorisationManager()));
            Assert.Contains("MAIN", error.Message);

            manager.RemoveIAuthorisation("main");
            Assert.Empty(manager.Authorisations);
            Assert.Throws<Exception>(() => manager.RemoveIAuthorisation("main"));
        }
            // database jobs find their connections here: the settings read from the service's XML
        [Fact]
        public void RootContextService_ReadsItsDataSourceSettingsAndWritesThemBack()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Configuration><DataSourceSetting Name='Main' DataSource='127.0.0.1' InitialCatalog='Galretia' UserId='sa' Password='p' IntegratedSecurity='false' Provider='System.Data.SqlClient' /><!-- skipped --></Configuration>");
            var service = new RootContextService { Configuration = doc.DocumentElement };

            typeof(RootContextService).GetMethod("InitializeService", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, null);

            var setting = service.GetDataSourceSetting("Main");
            Assert.Equal("sa", setting.UserID);
            Assert.Equal("Galretia", setting.InitialCatalog);
            Assert.Null(service.GetDataSourceSetting("main"));
            var state = (XElement)service.GetState().Single();
            Assert.Equal("sa", (string)state.Attribute("UserId"));
        }
            // the Excel manager service hands the reports their IExcelManager through RC while it is initialized
        [Fact]
        public void ExcelManagerService_RegistersTheExcelManagerForTheReports()
        {
            var service = new ExcelManagerService();
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;

            typeof(ExcelManagerService).GetMethod("InitializeService", flags).Invoke(service, null);
            try
            {
                Assert.IsType<ExcelManager>(RC.GetUnsafe<IExcelManager>());
            }
            finally
            {
                typeof(ExcelManagerService).GetMethod("UnInitializeService", flags).Invoke(service, null);
            }
            Assert.Null(RC.GetUnsafe<IExcelManager>());
        }
            // the database job scheduler takes its settings from the <extra> element of its service config
        [Fact]
        public void DatabaseJobSchedulerConfigurator_AppliesAndSavesTheExtraSettings()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<extra><SchedulerServiceName>Executor</SchedulerServiceName><DataSource>Data Source=127.0.0.1</DataSource><LogLevel>warning</LogLevel>"
                + "<Configuration><job name=\"Shrink\" schedule=\"{Weekly; Days='1'; StartTime='03:00:00'}\">DBCC SHRINKDATABASE(0)</job></Configuration></extra>");
            var service = new DatabaseJobSchedulerService();
            var configurator = new DatabaseJobSchedulerConfigurator();

            configurator.ConfigureExtraConfig(service, doc.DocumentElement);

            Assert.Equal("Executor", service.SchedulerServiceName);
            Assert.Equal("Data Source=127.0.0.1", service.DataSource);
            Assert.Equal(LoggingLevel.Warning, service.LogLevel);
            service.ParseJobsConfiguration(service.Configuration);
            Assert.Contains("Database Job : {Total:'1'}", service.GetState());

            var saved = new XmlDocument();
            saved.LoadXml("<extra />");
            service.LogLevel = LoggingLevel.Error;
            configurator.SaveExtraConfig(service, saved.DocumentElement);
            Assert.Equal("<extra><LogLevel>Error</LogLevel></extra>", saved.DocumentElement.OuterXml);
        }
    }
}
