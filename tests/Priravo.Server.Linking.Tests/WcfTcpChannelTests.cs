using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using Priravo.Server.Linking.Channels.WcfTcpChannel;
using Priravo.Server.Linking.Channels.WcfTcpChannel.Reference;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Services;
using Torsalin.Server;
using Torsalin.Server.Services.Queue;
using Xunit;
using RC = Torsalin.ReferenceCollector.RC;

namespace Priravo.Server.Linking.Tests
{
    /// <summary>
    /// Канал передачи данных WCF TCP публикуется на 127.0.0.1 через менеджер хостов сервера;
    /// удалённый абонент, приславший Ping, становится "в сети" на этом канале.
    /// </summary>
    [Collection("RC")]
    public class WcfTcpChannelTests : IDisposable
    {
        /// <summary>Остальные службы связи (очереди, авторизация, обмен) отвечают значениями по умолчанию.</summary>
        internal class AnyCall<T> : RealProxy
        {
            readonly object locker = new object();
            public AnyCall() : base(typeof(T)) { }
            public T Object { get { return (T)GetTransparentProxy(); } }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var ret = ((MethodInfo)call.MethodBase).ReturnType;
                object value = call.MethodName == "get_MegaLocker" ? locker : ret.IsValueType && ret != typeof(void) ? Activator.CreateInstance(ret) : null;
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        internal static void Call(object service, string method)
        {
            typeof(ServiceBasis).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
        }

        readonly ServiceHostManager hosts;
        readonly ServerAbonentStateManager states = new ServerAbonentStateManager();
        readonly string url;

        public WcfTcpChannelTests()
        {
            url = "net.tcp://127.0.0.1:" + FreePort() + "/";
            hosts = new ServiceHostManager { Name = "LinkingHostTest", ServiceUrl = url };
            hosts.Start();
            RC.Register<ServerAbonentStateManager>(states);
            // типы сообщений связи для контракта канала (как их регистрирует сервис связи)
            RC.Register<IRawMessageKnownTypeHelper>(new YasenServicesKnownTypes());
            RC.Register<Torsalin.Interfaces.Statistic.IStatistic>(new AnyCall<Torsalin.Interfaces.Statistic.IStatistic>().Object);
            RC.Register<IMService>(new AnyCall<IMService>().Object);
            RC.Register<ILinkingService>(new AnyCall<ILinkingService>().Object);
            RC.Register<IChannelManager>(new AnyCall<IChannelManager>().Object);
            RC.Register<IDataExchangeManager>(new AnyCall<IDataExchangeManager>().Object);
            RC.Register<IRoutingInfoProvider>(new AnyCall<IRoutingInfoProvider>().Object);
        }

        public void Dispose()
        {
            hosts.Stop();
            RC.Unregister<ServerAbonentStateManager>();
            RC.Unregister<Torsalin.Interfaces.Statistic.IStatistic>();
            RC.Unregister<IMService>();
            RC.Unregister<ILinkingService>();
            RC.Unregister<IChannelManager>();
            RC.Unregister<IDataExchangeManager>();
            RC.Unregister<IRoutingInfoProvider>();
        }

        [Fact]
        public void PingOverTcpMarksRemoteAbonentOnline()
        {
            var channel = new WcfTcpChannelService { Name = "WcfTcpChannel", ServiceHostName = "LinkingHostTest", LinkingContextName = "Linking", BindingName = "netTcpBinding", AddressName = "WcfDataTransfer" };
            channel.ChannelId = 5;
            Call(channel, "InitializeService");
            Call(channel, "StartService");
            try
            {
                var binding = new NetTcpBinding(SecurityMode.None);
                var client = new WcfDataRecieverClient(new InstanceContext(new WcfTcpChannelService()), binding, new EndpointAddress(url + "WcfDataTransfer"));
                client.Ping(101, 202);
                // Ping односторонний: ждём, пока сервис его обработает
                for (int i = 0; i < 50 && !states.IsAbonentOnline(101); i++)
                    System.Threading.Thread.Sleep(100);
                client.Abort();

                Assert.True(states.IsAbonentOnline(101));
                Assert.Equal(5, states.GetOnlineInfo(101)[0].State.ChanneId);
            }
            finally
            {
                Call(channel, "StopService");
            }
        }
    }
}
