using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Data.Linking.Model.Old;
using Priravo.Common.Linking.Interfaces;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Services;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Statistic;
using Torsalin.ReferenceCollector;
using Xunit;

namespace Priravo.Server.Linking.Tests
{
    /// <summary>
    /// Выбор канала передачи между абонентами (ретрансляция, канал абонента в сети, настроенные каналы).
    /// Маршруты и каналы абонентов в сервере читаются из БД; здесь их дают простые таблицы в памяти.
    /// </summary>
    [Collection("RC")]
    public class ChannelSwitcherTests : IDisposable
    {
        class Channel : ILinkingChannel
        {
            public Channel(int id) { ChannelId = id; }
            public bool TransmittingTickets => true;
            public string BranchForOutData => null;
            public string BranchForInData => null;
            public int ChannelId { get; set; }
            public char TorsalinChannelClass => 'W';
            public int AverageSpeed => 0;
            public bool SupportPassiveSend => false;
            public List<Type> SupportedSerializers => new List<Type>();
            public bool IsDeprecated => false;
            public void RefreshChannelInfo() { }
        }

        class ChannelTable : IChannelManager
        {
            public List<ILinkingChannel> Channels { get; } = new List<ILinkingChannel> { new Channel(1), new Channel(2), new Channel(3) };
            public void RegisterChannel(ILinkingChannel c) => Channels.Add(c);
            public void UnRegisterChannel(ILinkingChannel c) => Channels.Remove(c);
            public ILinkingChannel GetChannelById(int id) => Channels.FirstOrDefault(c => c.ChannelId == id);
            public ILinkingChannel GetFastestChannel() => Channels[0];
            public List<ILinkingChannel> GetChannelWithPassiveAddressment() => new List<ILinkingChannel>();
        }

        class Routing : IRoutingInfoProvider
        {
            public List<AbonentRouting> Routes = new List<AbonentRouting>();
            public IList<AbonentChannel> GetAbonentChannels(int abonentNumber) => new List<AbonentChannel>();
            public IList<AbonentRouting> GetAbonentRouting(int source, int? dest = null) => Routes;
            public int GetAbonentRetranslator(int source, int dest) => 0;
            public int GetShortestRouting(int[] variant, int dest) => variant[0];
        }

        class AbonentChannels : IAbonentChannelManager
        {
            public int[] Enabled = { 1, 2 };
            public int[] Forward = { 2, 3 };
            public string GetAbonentChannelInfo(int abonentNumber, int channelId) => null;
            public void SetAbonentChannelInfo(int abonentNumber, int channelId, string info) { }
            public int[] GetAbonentChannelsId(int abonent) => Forward;
            public int[] GetLocalEnabledChannels() => Enabled;
        }

        class Statistic : IStatistic
        {
            public void RegisterEvent(string s, string id, string e, string b) { }
            public void RegisterEvent(string s, string id, string e, byte[] b) { }
            public void RegisterEvent(string s, string id, string e, XElement x, string b) { }
            public XDocument GetEvents(string s) => null;
            public XDocument GetEvents(string s, string id) => null;
            public XDocument GetEvent(string s, string id, string e) => null;
            public List<string> GetRegisterSource() => new List<string>();
            public string ProcessingCenterName => null;
            public void SendStatistic(Torsalin.Interfaces.Statistic.StatisticEvent statisticEvent) { }
        }

        readonly Routing routing = new Routing();
        readonly AbonentChannels abonentChannels = new AbonentChannels();
        readonly ServerAbonentStateManager states = new ServerAbonentStateManager();

        public ChannelSwitcherTests()
        {
            RC.Register<IChannelManager>(new ChannelTable());
            RC.Register<IRoutingInfoProvider>(routing);
            RC.Register<IAbonentChannelManager>(abonentChannels);
            RC.Register<ServerAbonentStateManager>(states);
            RC.Register<IStatistic>(new Statistic());
        }

        public void Dispose()
        {
            RC.Unregister<IChannelManager>();
            RC.Unregister<IRoutingInfoProvider>();
            RC.Unregister<IAbonentChannelManager>();
            RC.Unregister<ServerAbonentStateManager>();
            RC.Unregister<IStatistic>();
        }

        [Fact]
        public void FindChannel_PrefersRetranslationThenOnlineThenConfigured()
        {
            var switcher = new ChannelSwitcher();

            // каналы абонента 2,3, включены 1,2: первый общий
            Assert.Equal(2, switcher.FindChannel(10, 20).ChannelId);

            // абонент в сети по каналу 3
            states.AbonentOnline(20, 3);
            Assert.Equal(3, switcher.FindChannel(10, 20).ChannelId);

            // ретрансляция через подканал 1 важнее всего
            routing.Routes.Add(new AbonentRouting { lRetranslate = true, nChannelSub = 1 });
            Assert.Equal(1, switcher.FindChannel(10, 20).ChannelId);
        }

        [Fact]
        public void FindChannel_NoCommonEnabledChannel_Refuses()
        {
            abonentChannels.Enabled = new[] { 1 };

            Assert.Throws<UIException>(() => new ChannelSwitcher().FindChannel(10, 20));
            Assert.Throws<ArgumentNullException>(() => new ChannelSwitcher().FindChannel(0, 20));
        }
    }
}
