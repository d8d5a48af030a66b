using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Data.Linking.Model.Old;
using Priravo.Server.Linking.Channels.WcfTcpChannel;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using Priravo.Server.Linking.Services;
using Message = Torsalin.Common.Querying.Message;
using Torsalin.Server;
using Torsalin.Server.Services.Queue;
using Xunit;
using RC = Torsalin.ReferenceCollector.RC;

namespace Priravo.Server.Linking.Tests
{
    /// <summary>
    /// Канал WCF TCP передаёт сообщение абоненту 202 через свой же хост на 127.0.0.1
    /// (адрес абонента - этот хост), полученное кладётся во входную ветку очереди.
    /// </summary>
    [Collection("RC")]
    public class WcfTcpChannelSendTests : IDisposable
    {
        class Routing : IRoutingInfoProvider
        {
            public List<AbonentRouting> Routes = new List<AbonentRouting>();
            public IList<AbonentChannel> GetAbonentChannels(int abonentNumber) => new List<AbonentChannel>();
            public IList<AbonentRouting> GetAbonentRouting(int source, int? dest = null) => Routes;
            public int GetAbonentRetranslator(int source, int dest) => dest;
            public int GetShortestRouting(int[] variant, int dest) => variant[0];
        }

        /// <summary>Адрес в канале есть только у абонентов 202 и 203.</summary>
        class Addresses : IAbonentChannelManager
        {
            public string GetAbonentChannelInfo(int abonentNumber, int channelId) => abonentNumber == 202 || abonentNumber == 203 ? "127.0.0.1" : null;
            public void SetAbonentChannelInfo(int abonentNumber, int channelId, string info) { }
            public int[] GetAbonentChannelsId(int abonent) => new int[0];
            public int[] GetLocalEnabledChannels() => new int[0];
        }

        /// <summary>Кто стал "в сети"; рассылка состояний абонентов (она читает БД) не нужна.</summary>
        class OnlineStates : ServerAbonentStateManager
        {
            public readonly List<int> Online = new List<int>();
            public override void AbonentOnline(int abonentNumber, int channelId, int? source = null) { lock (Online) Online.Add(abonentNumber); }
        }

        class Queues : IMService
        {
            public readonly List<TorsalinRawMessage> In = new List<TorsalinRawMessage>();
            public void Put(string branch, object obj) { lock (In) if (branch == "IN") In.Add((TorsalinRawMessage)obj); }
            public void Put(string branch, Message mObj) { }
            public Message Get(string branch) => null;
            public IList<Message> Get(string branch, Func<Message, bool> searchFunc) => new List<Message>();
            public void ConfigureBranch(string brName, int maxLength, QueueOverflowStrategy strategy) { }
            public void ProduceMessage(string branch, Message message, string key) { }
        }

        readonly ServiceHostManager hosts;
        readonly Routing routing = new Routing();
        readonly Queues queues = new Queues();
        readonly OnlineStates states = new OnlineStates();
        readonly WcfTcpChannelService channel;

        public WcfTcpChannelSendTests()
        {
            int port = WcfTcpChannelTests.FreePort();
            hosts = new ServiceHostManager { Name = "LinkingSendHostTest", ServiceUrl = "net.tcp://127.0.0.1:" + port + "/WcfDataTransfer/" };
            hosts.Start();
            RC.Register<ServerAbonentStateManager>(states);
            RC.Register<IRawMessageKnownTypeHelper>(new YasenServicesKnownTypes());
            RC.Register<Torsalin.Interfaces.Statistic.IStatistic>(new WcfTcpChannelTests.AnyCall<Torsalin.Interfaces.Statistic.IStatistic>().Object);
            RC.Register<IMService>(queues);
            RC.Register<ILinkingService>(new WcfTcpChannelTests.AnyCall<ILinkingService>().Object);
            RC.Register<IChannelManager>(new WcfTcpChannelTests.AnyCall<IChannelManager>().Object);
            RC.Register<IDataExchangeManager>(new WcfTcpChannelTests.AnyCall<IDataExchangeManager>().Object);
            RC.Register<IRoutingInfoProvider>(routing);
            RC.Register<IAbonentChannelManager>(new Addresses());
            RC.Register<Torsalin.Interfaces.Logging.ILog>(new WcfTcpChannelTests.AnyCall<Torsalin.Interfaces.Logging.ILog>().Object);

            channel = new WcfTcpChannelService { Name = "WcfTcpChannel", ServiceHostName = "LinkingSendHostTest", LinkingContextName = "Linking", BindingName = "netTcpBinding", AddressName = "WcfDataTransfer", WcfRoot = "net.tcp://{0}:" + port, BranchToReadData = "OUT", BranchToWriteData = "IN" };
            channel.ChannelId = 5;
            WcfTcpChannelTests.Call(channel, "InitializeService");
            WcfTcpChannelTests.Call(channel, "StartService");
        }

        public void Dispose()
        {
            foreach (var client in channel.ActiveConnections.Keys.ToList())
                client.Abort();
            WcfTcpChannelTests.Call(channel, "StopService");
            hosts.Stop();
            RC.Unregister<ServerAbonentStateManager>();
            RC.Unregister<Torsalin.Interfaces.Statistic.IStatistic>();
            RC.Unregister<IMService>();
            RC.Unregister<ILinkingService>();
            RC.Unregister<IChannelManager>();
            RC.Unregister<IDataExchangeManager>();
            RC.Unregister<IRoutingInfoProvider>();
            RC.Unregister<IAbonentChannelManager>();
            RC.Unregister<Torsalin.Interfaces.Logging.ILog>();
        }

        static TorsalinRawMessage NewMessage(string key)
        {
            return new TorsalinRawMessage { OriginalSource = 101, RoutedBy = 101, TotalDestintaion = 202, Key = key, DataObject = new TorsalinRawTicket { Key = "q-1", EntityName = "Fires" } };
        }

        bool Arrived(string key)
        {
            // RecieveData односторонний: ждём, пока сервис его обработает
            for (int i = 0; i < 50; i++)
            {
                lock (queues.In)
                    if (queues.In.Any(x => x.Key == key)) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        [Fact]
        public void SendData_AbonentWithoutRouting_ConnectsToTheDestinationItself()
        {
            channel.SendData(NewMessage("m-1"));

            Assert.True(Arrived("m-1"));
            Assert.Contains(202, states.Online);
        }

        [Fact]
        public void ForcePing_SeveralAbonents_PingsEachOfThem()
        {
            RC.Unregister<IDataExchangeManager>();
            RC.Register<IDataExchangeManager>(new NavigationParserTests.Recorder<IDataExchangeManager>(c => c.MethodName == "get_HostedAbonents" ? new List<Abonent> { new Abonent { cVip = "101" } } : null).Object);
            routing.Routes.Add(new AbonentRouting());

            channel.ForcePing(new[] { "202", "203" });

            Assert.Contains(202, states.Online);
            Assert.Contains(203, states.Online);
        }

        /// <summary>Завершение работы потока выполняется, только когда тест его отпустит.</summary>
        class HeldContext : SynchronizationContext
        {
            public readonly List<Action> Posted = new List<Action>();
            public override void Post(SendOrPostCallback d, object state) { lock (Posted) Posted.Add(() => d(state)); }
            public void RunPosted()
            {
                List<Action> run;
                lock (Posted) { run = Posted.ToList(); Posted.Clear(); }
                run.ForEach(x => x());
            }
        }

        [Fact]
        public void AddToQueue_MessageQueuedWhileTheWorkerFinishes_IsSent()
        {
            routing.Routes.Add(new AbonentRouting { cMyMaskVip = "?????", cMaskVip = "?????" });
            var held = new HeldContext();
            var before = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(held);
            try
            {
                using (var worker = new WcfDataChannelThread(channel))
                {
                    worker.AddToQueue(NewMessage("m-2"));
                    Assert.True(Arrived("m-2"));
                    for (int i = 0; i < 50 && held.Posted.Count == 0; i++)
                        Thread.Sleep(100);

                    // очередь уже пуста, но поток ещё не отмечен свободным
                    worker.AddToQueue(NewMessage("m-3"));
                    held.RunPosted();

                    Assert.True(Arrived("m-3"));
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(before);
            }
        }
    }
}
