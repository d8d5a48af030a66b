using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using Torsalin.Common.Environment;
using Torsalin.Common.Logging;
using Torsalin.Enums;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Permission;
using Torsalin.Updater;
using Torsalin.Updater.Loader.UpdateSystem;
using Torsalin.Updater.Service;
using Xunit;

namespace Torsalin.Modules.Tests
{
    [Collection("CurrentDirectory")]
    public class UpdaterUpdateCheckTests
    {
        /// <summary>
        /// The updater service started as its config starts it (NeedUserRole left at its default), a program
        /// Client under upd/Client, and the sessions of the given users; runs the test in that folder.
        /// </summary>
        static void WithUpdater(IDictionary<Guid, User> sessions, Action<string> test)
        {
            var dir = Path.Combine(Path.GetTempPath(), "updater-check-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "upd", "Client", "v2"));
            var oldCwd = Directory.GetCurrentDirectory();
            RC.Register((IUserSession)new UpdaterServiceTests.Stand(typeof(IUserSession), c => c.MethodName == "TryGetUser" && c.Args[0] is Guid && sessions.ContainsKey((Guid)c.Args[0]) ? sessions[(Guid)c.Args[0]] : null).GetTransparentProxy());
            bool log = !RC.IsRegistered<ILog>();
            if (log)
                RC.Register((ILog)new UpdaterServiceTests.Stand(typeof(ILog), c => null).GetTransparentProxy());
            UpdaterService service = null;
            try
            {
                Directory.SetCurrentDirectory(dir);
                var doc = new XmlDocument();
                doc.LoadXml("<extra><UpdatingPrograms><identity Name='Client' codebase='upd/Client'/></UpdatingPrograms></extra>");
                service = new UpdaterService { Name = "UpdaterTest", Configuration = doc.DocumentElement };
                typeof(UpdaterService).GetMethod("InitializeService", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
                test(dir);
            }
            finally
            {
                if (service != null)
                    foreach (var registered in new[] { typeof(UpdaterService), typeof(UpdaterService).Assembly.GetType("Torsalin.Updater.Service.IUpdaterConfigurator") })
                        typeof(RC).GetMethod("Unregister", Type.EmptyTypes).MakeGenericMethod(registered).Invoke(null, null);
                Directory.SetCurrentDirectory(oldCwd);
                Directory.Delete(dir, true);
                RC.Unregister<IUserSession>();
                if (log)
                    RC.Unregister<ILog>();
            }
        }

        [Fact]
        public void ServerSelfUpdateIsRefusedToARoleTheUpdateCheckRestrictsButNotToTheManagementLogin()
        {
            var guest = Guid.NewGuid();
            var admin = Guid.NewGuid();
            var sessions = new Dictionary<Guid, User>
            {
                { guest, new User { Id = Guid.NewGuid(), Login = "guest", UserRole = UserRole.Guest } },
                // the role the management login gives its sessions
                { admin, new User { Id = Guid.NewGuid(), Login = "admin", UserRole = UserRole.Administrator } },
            };
            WithUpdater(sessions, dir =>
            {
                // No IAS program is configured here, so a request that passes the role check stops at the
                // missing update configuration, before any archive, service stop or restart.
                Func<Guid, string> update = session =>
                {
                    var internalUpdate = typeof(Torsalin.Updater.Service.Updater).GetMethod("UpdateIASInternal", BindingFlags.NonPublic | BindingFlags.Instance);
                    var error = Assert.Throws<TargetInvocationException>(() => internalUpdate.Invoke(new Torsalin.Updater.Service.Updater(),
                        new object[] { new UpdateProgramInfo { Guid = session, ProgramName = "Server", Version = "1.0.0.0" }, new Torsalin.Server.Updater.IASUpdateResult() }));
                    return Assert.IsType<TorsalinException>(error.InnerException).Message;
                };

                Assert.Equal("Для вас обновление запрещено", update(guest));
                Assert.StartsWith("Обновление этого продукта не поддерживается", update(admin));
            });
        }

        [Fact]
        public void VersionConfigWithCommentsInItsListsKeepsTheFilesToDeleteAndNotToReplace()
        {
            var dir = Path.Combine(Path.GetTempPath(), "updater-check-" + Guid.NewGuid().ToString("N"));
            var program = Path.Combine(dir, "upd", "Client");
            Directory.CreateDirectory(program);
            var oldCwd = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(dir);
                File.WriteAllText(Path.Combine(program, "config.xml"),
                    "<configuration><identity version='2.0.0.0' source='v2'/>" +
                    "<filesToDelete><!-- old plugins --><folder name='old'/><file name='a.dll'/></filesToDelete>" +
                    "<notReplaceObject><!-- site settings --><file name='Client.exe.config'/></notReplaceObject></configuration>");
                var doc = new XmlDocument();
                doc.LoadXml("<extra><UpdatingPrograms><identity Name='Client' codebase='upd/Client'/></UpdatingPrograms></extra>");

                var info = new UpdaterConfigurator(doc.DocumentElement, new Logger("UpdaterTest")).GetProgramUpdateInfo("Client", "operator");

                Assert.NotNull(info);
                Assert.Equal(ObjectTypes.Folder, info.FilesToDelete["old"]);
                Assert.Equal(ObjectTypes.File, info.FilesToDelete["a.dll"]);
                Assert.Equal(ObjectTypes.File, info.NotReplaceObject["Client.exe.config"]);
            }
            finally
            {
                Directory.SetCurrentDirectory(oldCwd);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TwoClientsGettingDifferentUpdatesInTheSameSecondBothReceiveTheirArchive()
        {
            const int port = 47337;
            var session = Guid.NewGuid();
            var sessions = new Dictionary<Guid, User> { { session, new User { Id = Guid.NewGuid(), Login = "operator" } } };
            WithUpdater(sessions, dir =>
            {
                File.WriteAllText(Path.Combine(dir, "upd", "Client", "config.xml"), "<configuration><identity version='2.0.0.0' source='v2'/></configuration>");
                var hashes = new Dictionary<string, byte[]>();
                using (var md5 = MD5.Create())
                    foreach (var name in new[] { "a.dll", "b.dll" })
                    {
                        File.WriteAllText(Path.Combine(dir, "upd", "Client", "v2", name), name);
                        hashes[name] = md5.ComputeHash(File.ReadAllBytes(Path.Combine(dir, "upd", "Client", "v2", name)));
                    }

                var binding = new NetTcpBinding { TransferMode = TransferMode.Streamed, MaxReceivedMessageSize = 20134217728, SendTimeout = TimeSpan.FromSeconds(30) };
                binding.Security.Mode = SecurityMode.None;
                var address = new EndpointAddress("net.tcp://127.0.0.1:" + port + "/Updater");
                var updater = new Torsalin.Updater.Service.Updater();
                var host = new ServiceHost(updater);
                var clients = new[] { new UpdaterClient(binding, address), new UpdaterClient(binding, address) };
                try
                {
                    host.AddServiceEndpoint(typeof(Torsalin.Updater.Service.IUpdater), binding, address.Uri);
                    host.Open();
                    foreach (var client in clients)
                        client.Open();

                    // one client has a.dll already, the other b.dll: each gets an archive of the other file
                    while (DateTime.Now.Millisecond > 100)
                        Thread.Sleep(10);
                    for (int i = 0; i < clients.Length; i++)
                    {
                        string has = i == 0 ? "a.dll" : "b.dll";
                        string version = "1.0.0.0";
                        long length;
                        Dictionary<string, ObjectTypes> notReplace;
                        Stream stream;
                        clients[i].GetUpdates(new Dictionary<string, byte[]> { { has, hashes[has] } }, session, false, "Client", ref version, out length, out notReplace, out stream);
                        Assert.NotNull(stream);
                        using (stream)
                            stream.CopyTo(Stream.Null);
                        Assert.Equal("2.0.0.0", version);
                    }
                }
                finally
                {
                    foreach (var client in clients)
                        client.Abort();
                    host.Abort();
                    updater.Dispose();
                }
            });
        }
    }
}
