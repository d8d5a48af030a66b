using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using Torsalin.Common.Management;
using Torsalin.Server.Exceptions;
using Torsalin.Server.Management.ManagementServerReference;
using Torsalin.Server.Services.FileManagement;
using Torsalin.Server.Services.Mail;
using Xunit;

namespace Torsalin.Server.Tests
{
    /// <summary>
    /// The server's services started from the configuration shipped beside the exe,
    /// answering clients on 127.0.0.1.
    /// </summary>
    [Collection("Server")]
    public class ServerJobsTests
    {
        private class Listener : IApplicationServerListener
        {
            public void CriticalServerError(CriticalServerException exception) { }
            public void ServerStart() { }
            public void ServerStop() { }
        }

        /// <summary>
        /// Starts the server with the shipped configuration, runs the client against it, stops it.
        /// </summary>
        internal static void WithServer(Action<ApplicationServer> client)
        {
            ApplicationServer server = new ApplicationServer(new Listener());
            server.Start();
            try
            {
                client(server);
            }
            finally
            {
                server.Stop();
            }
        }

        private static T Retry<T>(Func<T> call)
        {
            // Services open their listeners just after they start.
            for (int i = 0; ; i++)
            {
                try
                {
                    return call();
                }
                catch (Exception) when (i < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }

        [Fact]
        public void RemoteManagement_ListsCreatesRegistersReadsSetsAndInvokes()
        {
            WithServer(server =>
            {
                var client = new RemoteManagementServerClient(new NetTcpBinding(SecurityMode.None),
                    new EndpointAddress("net.tcp://127.0.0.1:17010/ManagementServer"));
                try
                {
                    using (new OperationContextScope(client.InnerChannel))
                    {
                        // the management session travels in a header, as ManagementContext sends it
                        OperationContext.Current.OutgoingMessageHeaders.Add(
                            new MessageHeader<Guid>(Guid.NewGuid()).GetUntypedHeader("Guid", "ns"));

                        List<string> names = Retry(() => client.GetManageableObjectNames(new GetManageableObjectNamesRequest()).GetManageableObjectNamesResult);
                        Assert.Contains("Server", names);
                        Assert.Contains("EchoTcpChannel", names);

                        Assert.True(client.GetProperty(new GetPropertyRequest("Server", "IsStarted", null)).GetPropertyResult.Value is true);
                        client.SetProperty(new SetPropertyRequest("EchoTcpChannel", new Property("BufferSize", 2048), null));
                        Assert.Equal(2048, client.GetProperty(new GetPropertyRequest("EchoTcpChannel", "BufferSize", null)).GetPropertyResult.Value);
                        Assert.Equal(string.Empty, client.InvokeOperation(new InvokeOperationRequest("EchoTcpChannel", "SaveState", new List<object>(), null)).InvokeOperationResult);

                        ManageableObjectInfo info = client.GetManageableObjectInfo(new GetManageableObjectInfoRequest("EchoTcpChannel", null)).GetManageableObjectInfoResult;
                        Assert.Contains(info.Properties, p => p.Name == "Port");
                        Assert.DoesNotContain(info.Operations, o => o.Name == "Failed");

                        client.CreateManageableObject(new CreateManageableObjectRequest("probe", "System.Object", null));
                        client.RegisterManageableObject(new RegisterManageableObjectRequest("answer", 42, null));
                        Assert.True(client.IsRegistered(new IsRegisteredRequest("probe", null)).IsRegisteredResult);
                        Assert.Equal("System.Int32", client.GetManageableObjectInfo(new GetManageableObjectInfoRequest("answer", null)).GetManageableObjectInfoResult.ClassName);
                        client.UnregisterManageableObject(new UnregisterManageableObjectRequest("probe", null));
                        Assert.False(client.IsRegistered(new IsRegisteredRequest("probe", null)).IsRegisteredResult);
                    }
                }
                finally
                {
                    client.Abort();
                }
            });
        }

        [Fact]
        public void ManagementContext_ReadsSetsAndInvokesAsTheLoggedInUser()
        {
            WithServer(server =>
            {
                var user = new Torsalin.Common.Environment.User { Login = "admin", SessionId = Guid.NewGuid() };
                using (var context = Retry(() => new Torsalin.Server.Management.Client.ManagementContext("net.tcp://127.0.0.1:17010/ManagementServer", user)))
                {
                    Assert.Contains("EchoTcpChannel", Retry(() => context.GetManageableObjectNames()));
                    context.SetProperty("EchoTcpChannel", new Property("BufferSize", 4096));
                    Assert.Equal(4096, context.GetProperty("EchoTcpChannel", "BufferSize").Value);
                    Assert.Equal(string.Empty, context.InvokeOperation("EchoTcpChannel", "SaveState", new object[0]));
                    Assert.Throws<ManagementException>(() => context.GetProperty("no-such-object", "Name"));

                    // a model value (the GPS source manager's NavData) comes back as its own type
                    Torsalin.ReferenceCollector.RC.Get<IManagementServer>().RegisterManageableObject("navigation",
                        new NavigationHolder { NavData = new Data.Gis.Model.Gps.NavigationData() });
                    Assert.IsType<Data.Gis.Model.Gps.NavigationData>(context.GetProperty("navigation", "NavData").Value);
                }
            });
        }

        public class NavigationHolder
        {
            public Data.Gis.Model.Gps.NavigationData NavData { get; set; }
        }

        [Fact]
        public void FileManager_ListsReadsUploadsDownloadsAndRemoves()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "log.txt"), "one\ntwo\nthree\n");
            WithServer(server =>
            {
                var factory = new ChannelFactory<IFileManager>(new NetTcpBinding(SecurityMode.None),
                    new EndpointAddress("net.tcp://127.0.0.1:17011/FileManager"));
                IFileManager files = factory.CreateChannel();
                try
                {
                    Assert.Equal(new List<string> { "log.txt", "sub" }, Retry(() => files.GetDirectoryContent(dir, null)));
                    Assert.Equal("one\ntwo", files.GetTxtFileString(Path.Combine(dir, "log.txt"), 0, 2));
                    Assert.NotEmpty(files.GetDisks());

                    string uploaded = Path.Combine(dir, "up", "data.bin");
                    files.UploadByFileStream(new FileStreamDescribed { AbsoluteFilePath = uploaded, FileByteStream = new MemoryStream(new byte[] { 1, 2, 3 }) });
                    Assert.Equal(3, files.GetFileSize(uploaded));
                    var copy = new MemoryStream();
                    files.GetFileStream(uploaded).CopyTo(copy);
                    Assert.Equal(new byte[] { 1, 2, 3 }, copy.ToArray());

                    files.RemoveFile(uploaded);
                    Assert.False(File.Exists(uploaded));
                }
                finally
                {
                    factory.Abort();
                    Directory.Delete(dir, true);
                }
            });
        }

        /// <summary>
        /// Sends the bytes to 127.0.0.1:port and reads as many back.
        /// </summary>
        private static byte[] Exchange(int port, byte[] sent)
        {
            using (TcpClient client = new TcpClient("127.0.0.1", port))
            {
                client.ReceiveTimeout = 5000;
                client.GetStream().Write(sent, 0, sent.Length);
                byte[] received = new byte[sent.Length];
                for (int read = 0; read < received.Length; )
                {
                    int n = client.GetStream().Read(received, read, received.Length - read);
                    if (n == 0) throw new IOException("closed");
                    read += n;
                }
                return received;
            }
        }

        [Fact]
        public void SocketProxy_PassesTrafficToTheEchoChannelAndBack()
        {
            WithServer(server =>
            {
                byte[] sent = { 10, 20, 30, 40, 50 };
                // the echo channel behind the proxy opens its listener just after it starts
                Assert.Equal(sent, Retry(() => Exchange(17020, sent)));
            });
        }

        [Fact]
        public void LogReciever_WritesClientEventsToTheServersLogFile()
        {
            string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "NLogReciever.log");
            if (File.Exists(logFile)) File.Delete(logFile);
            WithServer(server =>
            {
                var factory = new ChannelFactory<NLog.LogReceiverService.ILogReceiverServer>(new BasicHttpBinding(),
                    new EndpointAddress("http://127.0.0.1:17012/LogReciever"));
                try
                {
                    var events = new NLog.LogReceiverService.NLogEvents
                    {
                        ClientName = "client",
                        BaseTimeUtc = DateTime.UtcNow.Ticks,
                        LayoutNames = new NLog.LogReceiverService.StringCollection(),
                        Strings = new NLog.LogReceiverService.StringCollection { "Client.Logger", "hello from the client" },
                        Events = new[] { new NLog.LogReceiverService.NLogEvent { Id = 1, LevelOrdinal = 2, LoggerOrdinal = 0, MessageOrdinal = 1 } },
                    };
                    Retry(() => { factory.CreateChannel().ProcessLogMessages(events); return true; });
                }
                finally
                {
                    factory.Abort();
                }
            });

            Assert.Contains("hello from the client", File.ReadAllText(logFile));
        }

        [Fact]
        public void SavedState_IsReadAtTheNextStartAndTheServiceStarts()
        {
            string stateFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Services", "_service.state");
            // the lines as the service manager saves them at its stop: name, type, state
            File.WriteAllLines(stateFile, new[] { "@EchoTcpChannel", "@Torsalin.Server.Services.Echo.EchoTcpChannelService, Torsalin.Server", "" });
            try
            {
                WithServer(server =>
                {
                    Assert.False(File.Exists(stateFile));
                    byte[] sent = { 7, 8, 9 };
                    Assert.Equal(sent, Retry(() => Exchange(17007, sent)));
                });
            }
            finally
            {
                File.Delete(stateFile);
            }
        }

        public class SignalTask : Torsalin.Common.Threading.IRunnable
        {
            public static readonly ManualResetEvent Ran = new ManualResetEvent(false);
            public string Name { get { return "signal"; } }
            public Torsalin.Common.Threading.TaskState State { get; set; }
            public DateTime PooledTime { get; set; }
            public void Run() { Ran.Set(); }
        }

        [Fact]
        public void ScheduledTask_RunsOnTheShippedExecutorFromTheServersStart()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Services", "ScheduledTest");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "ScheduledTest.Service.config"),
                "<configuration><services><service name='ScheduledTest' assembly='Torsalin.Server' class='Torsalin.Server.Services.Threading.ScheduledTaskService'>" +
                "<parameter name='SchedulerServiceName' value='Executor' /><parameter name='Schedule' value=\"{Weekly; Days='0,1,2,3,4,5,6'; StartTime='" + DateTime.Now.AddSeconds(10).ToString("HH:mm:ss") + "'}\" />" +
                "<parameter name='TaskAssemblyName' value='Torsalin.Server.Tests' /><parameter name='TaskClassName' value='" + typeof(SignalTask).FullName + "' />" +
                "<depend-on name='Executor' /></service></services></configuration>");
            SignalTask.Ran.Reset();
            try
            {
                WithServer(server => Assert.True(SignalTask.Ran.WaitOne(30000)));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LogMailingTask_MailsTheServersLogFromItsScheduleItem()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Services", "LogMailTest");
            string logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "LogMailTest.log");
            Directory.CreateDirectory(dir);
            Directory.CreateDirectory(Path.GetDirectoryName(logFile));
            File.WriteAllText(logFile, "2026-01-02 10:00:00.000|Info|Other|Main|0|skipped\n" +
                "2026-01-02 10:00:01.000|Error|MailedReader|Main|0|Disk failed\nSystem.IO.IOException: boom\n");
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 17101);
            listener.Start();
            File.WriteAllText(Path.Combine(dir, "LogMailTest.Service.config"),
                "<configuration><services><service name='LogMailTest' assembly='Torsalin.Server' class='Torsalin.Server.Services.Threading.ScheduledTaskService'>" +
                "<parameter name='SchedulerServiceName' value='Executor' /><depend-on name='Executor' />" +
                "<schedule type='internal' action='service' value='Torsalin.Server.Services.Logging.LogMailingTask' schedule=\"{Weekly; Days='0,1,2,3,4,5,6'; StartTime='" + DateTime.Now.AddSeconds(10).ToString("HH:mm:ss") + "'}\">" +
                "<extra assembly='Torsalin.Server' class='Torsalin.Server.Services.Threading.ScheduledTaskServiceConfigurator'><configs name='incoming'>" +
                "<parameter name='AddressToSend' value='duty@127.0.0.1' /><parameter name='MessageFrom' value='server@127.0.0.1' /><parameter name='Server' value='127.0.0.1' />" +
                "<parameter name='Port' value='17101' /><parameter name='LogLevelToSend' value='ERROR' />" +
                "<parameter name='LogReaderName' value='MailedReader' /></configs></extra></schedule></service></services></configuration>");
            try
            {
                var received = System.Threading.Tasks.Task.Run(() => ReceiveOneMail(listener));
                WithServer(server => Assert.True(received.Wait(30000)));
                Assert.Contains("To: duty@127.0.0.1", received.Result);
                string body = received.Result.Substring(received.Result.IndexOf("\n\n", StringComparison.Ordinal)).Trim();
                if (received.Result.Contains("base64"))
                    body = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\n", "")));
                Assert.Contains("Disk failed", body);
                Assert.Contains("System.IO.IOException: boom", body);
                Assert.DoesNotContain("skipped", body);
            }
            finally
            {
                listener.Stop();
                Directory.Delete(dir, true);
                File.Delete(logFile);
            }
        }

        [Fact]
        public void WebServer_ServesItsSiteFromTheServersStart()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Services", "WebTest");
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebTestSite");
            Directory.CreateDirectory(dir);
            Directory.CreateDirectory(site);
            File.WriteAllText(Path.Combine(site, "hello.htm"), "<p>hello</p>");
            File.WriteAllText(Path.Combine(site, "echo.aspx"), "<%@ Page Language=\"C#\" %><%= Request.HttpMethod + \" \" + Request[\"name\"] %>");
            File.WriteAllText(Path.Combine(dir, "WebTest.Service.config"),
                "<configuration><services><service name='WebTest' assembly='Torsalin.Server' class='Torsalin.Server.Services.WebServer.WebServerService'>" +
                "<extra name='web' assembly='Torsalin.Server' class='Torsalin.Server.Configuration.ConfigurationContext'><Port>17100</Port><VirtualPath>/site</VirtualPath>" +
                "<PhysicalPath>WebTestSite</PhysicalPath><AuthenticationServiceDataSource>ManagementAuthentication</AuthenticationServiceDataSource></extra>" +
                "</service></services></configuration>");
            try
            {
                WithServer(server =>
                {
                    using (var web = new System.Net.WebClient())
                    {
                        Assert.Equal("<p>hello</p>", Retry(() => web.DownloadString("http://127.0.0.1:17100/site/hello.htm")));
                        Assert.Equal("GET Ivan", web.DownloadString("http://127.0.0.1:17100/site/echo.aspx?name=Ivan"));
                        web.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                        Assert.Equal("POST Petr", web.UploadString("http://127.0.0.1:17100/site/echo.aspx", "name=Petr"));
                    }
                });
            }
            finally
            {
                Directory.Delete(dir, true);
                Directory.Delete(site, true);
            }
        }

        /// <summary>
        /// Stand-in SMTP server on 127.0.0.1: answers one session and returns the message data.
        /// </summary>
        internal static string ReceiveOneMail(TcpListener listener)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (var reader = new StreamReader(client.GetStream()))
            using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
            {
                var data = new System.Text.StringBuilder();
                writer.WriteLine("220 127.0.0.1 stand-in");
                for (string line; (line = reader.ReadLine()) != null; )
                {
                    string command = line.ToUpperInvariant();
                    if (command.StartsWith("DATA"))
                    {
                        writer.WriteLine("354 go on");
                        for (string body; (body = reader.ReadLine()) != "."; ) data.AppendLine(body);
                        writer.WriteLine("250 stored");
                    }
                    else if (command.StartsWith("QUIT"))
                    {
                        writer.WriteLine("221 bye");
                        break;
                    }
                    else
                    {
                        writer.WriteLine("250 ok");
                    }
                }
                return data.ToString();
            }
        }

        [Fact]
        public void MailManager_SendsTheFormOverSmtp()
        {
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var received = System.Threading.Tasks.Task.Run(() => ReceiveOneMail(listener));
                int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
                using (var mail = new MailManager("127.0.0.1", port, "duty@127.0.0.1", "site@127.0.0.1", "secret", false))
                {
                    mail.Send("Ivan", "ivan@127.0.0.1", "123", "Fire", "Smoke over the ridge");
                }

                Assert.True(received.Wait(10000));
                Assert.Contains("Message: Smoke over the ridge", received.Result);
                Assert.Contains("To: duty@127.0.0.1", received.Result);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
