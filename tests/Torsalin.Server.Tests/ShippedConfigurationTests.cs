using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using Torsalin.Interfaces.Environment;
using Torsalin.Server.Exceptions;
using Torsalin.Server.Management.Client;
using Torsalin.Server.Services.DataBase.Job;
using Torsalin.Server.Services.FileManagement;
using Torsalin.Server.Services.Net.Translation.ChainLinks;
using Torsalin.Updater.Loader.UpdateSystem;
using Xunit;

namespace Torsalin.Server.Tests
{
    /// <summary>
    /// The management login and addresses, the file manager's upload, the relay's stop and the
    /// database jobs, each from the configuration shipped beside the server.
    /// </summary>
    [Collection("Server")]
    public class ShippedConfigurationTests
    {
        private class Listener : IApplicationServerListener
        {
            public void CriticalServerError(CriticalServerException exception) { }
            public void ServerStart() { }
            public void ServerStop() { }
        }

        private static void WithServer(Action client)
        {
            ApplicationServer server = new ApplicationServer(new Listener());
            server.Start();
            try
            {
                client();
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
                    Thread.Sleep(200);
                }
            }
        }

        // the management login (IWcfAuthentication over net.tcp) gives a session; the management
        // server under both its addresses and the updater know the session's user
        [Fact]
        public void ManagementLogin_GivesASessionTheManagementAddressesAndTheUpdaterAccept()
        {
            WithServer(() =>
            {
                IUser user = Retry(() =>
                {
                    using (var login = new ManagementAuthentication("net.tcp://127.0.0.1:17015/"))
                        return login.Authenticate("Developer", "password");
                });
                Assert.Equal("Developer", user.Login);
                Assert.NotEqual(Guid.Empty, user.SessionId);

                foreach (string address in new[] { "net.tcp://127.0.0.1:17010/ManagementServer", "net.tcp://127.0.0.1:17016/Management" })
                {
                    using (var context = new ManagementContext(address, user))
                        Assert.Equal(true, Retry(() => context.GetProperty("Server", "IsStarted")).Value);
                }

                // IsUpdateRestricted: a session nobody logged in with is refused, the logged-in one is not
                Assert.True(CheckNeedUpdateArchive(Guid.NewGuid()));
                Assert.False(CheckNeedUpdateArchive(user.SessionId));
            });
        }

        private static bool CheckNeedUpdateArchive(Guid session)
        {
            // a client per call, as the updater's loader binds (streamed)
            var binding = new NetTcpBinding(SecurityMode.None) { TransferMode = TransferMode.Streamed, SendTimeout = TimeSpan.FromSeconds(30) };
            var updater = new UpdaterClient(binding, new EndpointAddress("net.tcp://127.0.0.1:17033/Updater"));
            try
            {
                int role;
                long size;
                Version version;
                return updater.CheckNeedUpdateArchive(new Dictionary<string, byte[]>(), session, false, "Selmenia", "1.0.0.0", out role, out size, out version);
            }
            finally
            {
                updater.Abort();
            }
        }

        // an upload larger than the reader's default string quota (8192) arrives whole
        [Fact]
        public void FileManager_UploadsTwentyThousandBytes()
        {
            string path = Path.Combine(Path.GetTempPath(), "upload-" + Guid.NewGuid().ToString("N"));
            var data = new byte[20000];
            new Random(19).NextBytes(data);
            WithServer(() =>
            {
                var binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue, SendTimeout = TimeSpan.FromSeconds(30) };
                var factory = new ChannelFactory<IFileManager>(binding, new EndpointAddress("net.tcp://127.0.0.1:17011/FileManager"));
                try
                {
                    IFileManager files = factory.CreateChannel();
                    Retry(() => files.GetDisks());
                    files.UploadByFileStream(new FileStreamDescribed { AbsoluteFilePath = path, FileByteStream = new MemoryStream(data) });

                    Assert.Equal(data, File.ReadAllBytes(path));
                }
                finally
                {
                    factory.Abort();
                    File.Delete(path);
                }
            });
        }

        // the relay's bridge link, stopped while its bridge is connected, reports itself inactive
        // (its write thread and read callback ask it after the stop)
        [Fact]
        public void BridgeLink_StoppedWhileConnected_IsNoLongerActive()
        {
            var bridge = new TcpListener(IPAddress.Loopback, 0);
            bridge.Start();
            var link = new BaseChainLink(IPAddress.Loopback, ((IPEndPoint)bridge.LocalEndpoint).Port, 1, Torsalin.Server.Util.Mode.Console, Torsalin.Server.Util.Mode.Console);
            try
            {
                link.StartMainWork();
                using (TcpClient peer = bridge.AcceptTcpClient())
                {
                    for (int i = 0; i < 50 && !link.CanSendData(); i++)
                        Thread.Sleep(100);
                    Assert.True(link.CanSendData());

                    link.CloseAll();

                    Assert.False(link.CanSendData());
                }
            }
            finally
            {
                bridge.Stop();
            }
        }

        // the shipped job (integrated security, no user) gets past its connection string to the SQL
        // Server connect, which fails here
        [Fact]
        public void ShippedDatabaseJob_ReachesTheSqlServerConnect()
        {
            var config = new XmlDocument();
            config.Load(Path.Combine(ApplicationServer.servicesFolder, "DatabaseJobs", "DatabaseJobs.Service.config"));
            var service = new DatabaseJobSchedulerService();
            new DatabaseJobSchedulerConfigurator().ConfigureExtraConfig(service, (XmlElement)config.SelectSingleNode("//service/extra"));
            service.ParseJobsConfiguration(service.Configuration);
            var jobs = (List<DatabaseJob>)typeof(DatabaseJobSchedulerService).GetField("_jobs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(service);
            DatabaseJob job = Assert.Single(jobs);
            job.TryCount = 1;

            Assert.Throws<SqlException>(() => job.ExecuteJob());
        }
    }
}
