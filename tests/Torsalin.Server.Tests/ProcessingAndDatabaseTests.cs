using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Exceptions;
using Torsalin.Server.Implementations;
using Torsalin.Server.Management.Services;
using Torsalin.Server.Services.Processing;
using Torsalin.Server.Services.Queue;
using Xunit;

[assembly: MigrationAssembly("ServerTest")]

namespace Torsalin.Server.Tests
{
    /// <summary>
    /// The server's database service running the migrator, and the processing centre.
    /// </summary>
    [Collection("Server")]
    public class ProcessingAndDatabaseTests
    {
        /// <summary>Records the provider calls the migrator makes; no database behind it.</summary>
        private class RecordingProvider : RealProxy
        {
            public readonly List<string> Calls = new List<string>();

            public RecordingProvider() : base(typeof(ITransformationProvider)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Calls.Add(call.MethodName + (call.ArgCount > 0 ? " " + string.Join(",", call.Args) : ""));
                object result = call.MethodName == "GetAppliedMigrations" ? new List<long> { 1 } : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        internal static DataBaseManager Running;
        internal static readonly List<string> Seen = new List<string>();

        public abstract class Step : Migration
        {
            public override void Apply()
            {
                Seen.Add(Running.CurrentOperation + " " + Running.CurrentExecutingMigrationNumber + "/" + Running.AllMigrationCount);
            }

            public override void Revert() { }
        }

        [Migration(1)] public class Db1 : Step { }
        [Migration(2)] public class Db2 : Step { }
        [Migration(3)] public class Db3 : Step { }

        [Fact]
        public void DataBaseManager_RunsPendingMigrationsAndReportsProgressThroughManagement()
        {
            var recorder = new RecordingProvider();
            var manager = new DataBaseManager(() => (ITransformationProvider)recorder.GetTransparentProxy(), "Data Source=127.0.0.1", "Torsalin.Server.Tests");
            var management = new ManagementServer(null);
            management.RegisterECM7Management(manager);
            Running = manager;
            Seen.Clear();

            manager.UpdateDataBase();

            Assert.Equal(new[] { "Db2 1/2", "Db3 2/2" }, Seen);
            Assert.Contains("MigrationApplied 3,ServerTest", recorder.Calls);
            Assert.DoesNotContain(recorder.Calls, c => c.StartsWith("MigrationApplied 1"));
            Assert.Equal(2, management.GetProperty("DataBaseManager", "AllMigrationCount").Value);
            Assert.Null(management.GetProperty("DataBaseManager", "CurrentOperation").Value);
        }

        public class Item
        {
            public int Value { get; set; }
        }

        private class Listener : IContextListener
        {
            public readonly List<EntityStateEntry> Entries = new List<EntityStateEntry>();

            public void Update(EntityStateEntry entry) { Entries.Add(entry); }
        }

        private class ServerListener : IApplicationServerListener
        {
            public void CriticalServerError(CriticalServerException exception) { }
            public void ServerStart() { }
            public void ServerStop() { }
        }

        [Fact]
        public void ProcessingCenter_StartsFromTheServerAndSendsChangesToMatchingSubscribers()
        {
            var server = new ApplicationServer(new ServerListener());
            server.Start();
            try
            {
                IProcessingCenter center = RC.Get<IProcessingCenter>("ProcessingCenter");
                var listener = new Listener();
                var subscription = new ClientSubscription(listener);
                subscription.SetQuery<Item>(items => items.Where(i => i.Value > 1));
                var factory = new ChannelFactory<IProcessingCenterManagement>(new NetTcpBinding(SecurityMode.None));
                // under Mono the host's second endpoint listens on the next port
                string via = "net.tcp://127.0.0.1:" + (Type.GetType("Mono.Runtime") != null ? 17014 : 17013) + "/ProcessingCenter/Control";
                var control = factory.CreateChannel(new EndpointAddress("net.tcp://127.0.0.1:17013/ProcessingCenter/Control"), new Uri(via));
                // the modules the server starts subscribe too
                int before = control.GetSubscriptionCount();
                center.Subscribe(null, subscription, null, true);

                center.Update(new EntityStateEntry(new Item { Value = 2 }, EntityState.Added));
                center.Update(new EntityStateEntry(new Item { Value = 0 }, EntityState.Added));

                Assert.Equal(2, ((Item)listener.Entries.Single().Entity).Value);
                Assert.Equal(before + 1, control.GetSubscriptionCount());
                factory.Close();

                center.UnsubscribeAll(null, null, true);
                Assert.Equal(0, center.Ping(null, null, 1, true));
            }
            finally
            {
                server.Stop();
            }
            Assert.False(RC.IsRegistered<IProcessingCenter>("ProcessingCenter"));
        }
    
        [Fact]
        public void MessageQueue_FromTheServersStartKeepsBranchesInOrderAndAppliesTheOverflowStrategy()
        {
            var server = new ApplicationServer(new ServerListener());
            server.Start();
            try
            {
                IMService queue = RC.Get<IMService>();
                queue.Put("/out/", new Message { Data = 1 });
                queue.Put("/out/", new Message { Data = 2 });
                queue.ConfigureBranch("/out/", 2, QueueOverflowStrategy.None);
                queue.Put("/out/", new Message { Data = 3 });

                Assert.Equal(new object[] { 2, 3 }, queue.Get("/out/", m => true).Select(m => m.Data));
                Assert.Equal(2, queue.Get("/out/").Data);
                queue.ConfigureBranch("/out/", 1, QueueOverflowStrategy.IgnoreNew);
                queue.Put("/out/", new Message { Data = 4 });
                Assert.Equal(3, queue.Get("/out/").Data);
                Assert.Throws<Torsalin.Common.Logging.Exceptions.MsgQueueException>(() => queue.Get("/out/"));

                // a module configures its branch (named without slashes around) before the first Put
                queue.ConfigureBranch("OUT\\TRACKING\\GPSPOINT", 1, QueueOverflowStrategy.IgnoreNew);
                queue.Put("OUT\\TRACKING\\GPSPOINT", new Message { Data = 5 });
                queue.Put("OUT\\TRACKING\\GPSPOINT", new Message { Data = 6 });
                Assert.Equal(5, queue.Get("OUT\\TRACKING\\GPSPOINT").Data);
            }
            finally
            {
                server.Stop();
            }
            Assert.False(RC.IsRegistered<IMService>());
        }

        [Fact]
        public void ModemService_ChecksTheModemAndSendsSmsThroughItsComPort()
        {
            string dir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Services", "ModemTest");
            using (var device = new GsmModem.StandIn.StandInGsmModem())
            {
                System.IO.Directory.CreateDirectory(dir);
                System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "ModemTest.Service.config"),
                    "<configuration><services><service name='ModemTest' assembly='Torsalin.Server' class='Torsalin.Server.Services.Modem.ModemService'>" +
                    "<parameter name='ModemType' value='AT-Command' /><parameter name='ComPortName' value='" + device.Address + "' />" +
                    "<parameter name='ComPortSpeed' value='9600' /><parameter name='SmsCenter' value='+70000000000' />" +
                    "<parameter name='ProductIdString' value='SIMCOM' /><parameter name='ModemTypeString' value='SIM300' /></service></services></configuration>");
                var server = new ApplicationServer(new ServerListener());
                server.Start();
                try
                {
                    RC.Get<Torsalin.Interfaces.GSM.IModem>("ModemTest").SendSms("+79990001122", "Fire 12");

                    Assert.Equal(new[] { new KeyValuePair<string, string>("+79990001122", "Fire 12") }, device.Sent);
                    Assert.Equal(new[] { "AT", "AT+CGMI", "AT+CGMM", "AT+CSCA=\"+70000000000\"", "AT+CMGF=1", "AT+CMGS=\"+79990001122\"" }, device.Commands);
                }
                finally
                {
                    server.Stop();
                    System.IO.Directory.Delete(dir, true);
                }
            }
        }

        [Fact]
        public void ShippedDatabaseService_ReportsToTheClientAndKeepsTheErrorWithoutSqlServer()
        {
            var server = new ApplicationServer(new ServerListener());
            server.Start();
            try
            {
                var user = new Torsalin.Common.Environment.User { Login = "admin", SessionId = Guid.NewGuid() };
                // no SQL Server here: the update fails and the service keeps why
                object error = null;
                for (int i = 0; i < 300 && error == null; i++, System.Threading.Thread.Sleep(100))
                    try
                    {
                        using (var probe = new Torsalin.Server.Management.Client.ManagementContext("net.tcp://127.0.0.1:17010/ManagementServer", user))
                            error = probe.GetProperty("DataBaseService", "LastError").Value;
                    }
                    catch (Exception) when (i < 50) { }
                Assert.NotNull(error);
                using (var context = new Torsalin.Server.Management.Client.ManagementContext("net.tcp://127.0.0.1:17010/ManagementServer", user))
                {
                    Assert.Null(context.GetProperty("DataBaseManager", "CurrentOperation").Value);
                    Assert.Equal(0, context.GetProperty("DataBaseManager", "CurrentExecutingMigrationNumber").Value);
                }
            }
            finally
            {
                server.Stop();
            }
        }

        private class FailingListener : IContextListener
        {
            public int Calls;

            public void Update(EntityStateEntry entry) { Calls++; throw new InvalidOperationException("client gone"); }
        }

        [Fact]
        public void ProcessingCenter_DropsAFailingSubscriberAndNeedsItsDataSourceForData()
        {
            var center = new ProcessingCenter(new ProcessingCenterService { Name = "PcRules", DataSource = "NoSuchSource" });
            var failing = new FailingListener();
            var subscription = new ClientSubscription(failing);
            subscription.SetQuery<Item>(items => items.Where(i => i.Value > 0));
            center.Subscribe(null, subscription, null, true);

            center.Update(new EntityStateEntry(new Item { Value = 1 }, EntityState.Modified));
            center.Update(new EntityStateEntry(new Item { Value = 1 }, EntityState.Modified));

            Assert.Equal(1, failing.Calls);
            Assert.Equal(0, center.GetSubscriptionCount());
            Assert.Throws<InvalidOperationException>(() => center.GetObjects<Item>(null, null, null, true));
        }

        private class Collector : Torsalin.Common.Observer.IObserver
        {
            public readonly System.Collections.Concurrent.BlockingCollection<object> Got = new System.Collections.Concurrent.BlockingCollection<object>();

            public void Update(object obj) { Got.Add(((Torsalin.Common.Observer.DisposableUpdateObject)obj).SourceData); }
            public void StartObserve() { }
            public void StopObserve() { }
        }

        // the selector service finds its centre by name (none: it fails), and a centre's selector hands its changes to its observers
        [Fact]
        public void DataSelector_FindsItsCentreByNameAndPassesTheCentresChangesToObservers()
        {
            var center = new ProcessingCenter(new ProcessingCenterService { Name = "PcSelector", DataSource = "NoSuchSource" });
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            var missing = new Torsalin.Server.Services.Processing.Selector.DataSelectorService { ProcessingCenterName = "NoSuchCentre" };
            var error = Assert.Throws<System.Reflection.TargetInvocationException>(() => typeof(Torsalin.Server.Services.Processing.Selector.DataSelectorService).GetMethod("InitializeService", flags).Invoke(missing, null));
            Assert.Contains("NoSuchCentre", error.InnerException.Message);
            RC.Register<IProcessingCenter>(center, "PcSelector");
            var selector = ProcessingServiceAlpha.GetProcessingCenterByName("PcSelector").CreateSelector();
            try
            {
                var collector = new Collector();
                selector.AddObserver(collector);
                selector.Start();
                var entry = new EntityStateEntry(new Item { Value = 1 }, EntityState.Added);
                center.Update(entry);

                object got;
                Assert.True(collector.Got.TryTake(out got, 5000));
                Assert.Same(entry, got);
                selector.Stop();
                Assert.Equal(0, center.GetSubscriptionCount());
            }
            finally
            {
                selector.Dispose();
                RC.Unregister<IProcessingCenter>("PcSelector");
            }
        }
}
}
