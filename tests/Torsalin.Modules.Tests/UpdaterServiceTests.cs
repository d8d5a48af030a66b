using System;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using Torsalin.Common.Environment;
using Torsalin.Common.Logging;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Permission;
using Torsalin.Updater.Loader;
using Torsalin.Updater.Service;
using Xunit;
using UpdateProgramInfo = Torsalin.Updater.Loader.UpdateSystem.UpdateProgramInfo;

namespace Torsalin.Modules.Tests
{
    [Collection("CurrentDirectory")]
    public class UpdaterServiceTests
    {
        /// <summary>Stand-in for the calls these tests don't look at: the sessions and the log.</summary>
        internal class Stand : RealProxy
        {
            readonly Func<IMethodCallMessage, object> answer;
            public Stand(Type type, Func<IMethodCallMessage, object> answer) : base(type) { this.answer = answer; }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(answer(call), null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void ClientLoaderLearnsTheSizeOfTheUpdateFromTheUpdaterService()
        {
            const int port = 47315;
            var dir = Path.Combine(Path.GetTempPath(), "updater-svc-" + Guid.NewGuid().ToString("N"));
            var source = Path.Combine(dir, "upd", "Client", "v2");
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(dir, "upd", "Client", "config.xml"), "<configuration><identity version='2.0.0.0' source='v2'/></configuration>");
            File.WriteAllBytes(Path.Combine(source, "Client.exe"), new byte[1234]);
            var oldCwd = Directory.GetCurrentDirectory();
            var user = new User { Id = Guid.NewGuid(), Login = "operator" };
            var session = Guid.NewGuid();
            RC.Register((IUserSession)new Stand(typeof(IUserSession), c => c.MethodName == "TryGetUser" && session.Equals(c.Args[0]) ? user : null).GetTransparentProxy());
            bool log = !RC.IsRegistered<ILog>();
            if (log)
                RC.Register((ILog)new Stand(typeof(ILog), c => null).GetTransparentProxy());
            ServiceHost host = null;
            UpdaterService service = null;
            try
            {
                Directory.SetCurrentDirectory(dir);
                var doc = new XmlDocument();
                doc.LoadXml("<extra><UpdatingPrograms><identity Name='Client' codebase='upd/Client'/></UpdatingPrograms></extra>");
                // The updater service's own start registers its configurator; the IUpdater endpoint is opened
                // with the binding the client's Loader uses (NetTcp, streamed, no security).
                service = new UpdaterService { Name = "UpdaterTest", Configuration = doc.DocumentElement };
                typeof(UpdaterService).GetMethod("InitializeService", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
                var binding = new NetTcpBinding { TransferMode = TransferMode.Streamed, MaxReceivedMessageSize = 20134217728 };
                binding.Security.Mode = SecurityMode.None;
                host = new ServiceHost(new Torsalin.Updater.Service.Updater());
                host.AddServiceEndpoint(typeof(IUpdater), binding, "net.tcp://127.0.0.1:" + port + "/Updater");
                host.Open();

                UpdateCheckResult result = null;
                var done = new ManualResetEvent(false);
                using (var loader = new Loader(new Uri("net.tcp://127.0.0.1:" + port + "/Updater"), null))
                {
                    loader.CheckNeedUpdate(new UpdateProgramInfo { ProgramName = "Client", Guid = session, Version = "1.0.0.0" }, r => { result = r; done.Set(); });
                    Assert.True(done.WaitOne(20000));
                }
                Assert.False(result.ErrorState, result.ErrorMessage);
                Assert.Equal(1234, result.Size);
            }
            finally
            {
                if (host != null)
                    host.Abort();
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
    }
}
