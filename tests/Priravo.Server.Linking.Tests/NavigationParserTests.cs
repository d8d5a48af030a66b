using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Data.Gis.Model.BaseObject;
using Data.Gis.Services.Packager;
using Priravo.Common.Model;
using Priravo.Server.Interfaces;
using Priravo.Server.Linking.Channels.GsmChannel;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using Priravo.Server.Linking.ParsersAndMaterializers;
using Torsalin.Interfaces.Logging;
using Torsalin.Server.Services.Context;
using Xunit;
using RC = Torsalin.ReferenceCollector.RC;

namespace Priravo.Server.Linking.Tests
{
    /// <summary>
    /// Парсер принятых данных разбирает навигационный пакет (точка фиксации пожара 0xEB),
    /// упакованный так, как его упаковывает отправляющий абонент, и передаёт точку сохранителю GPS; контур облёта (0xEA)
    /// и блок трека VIP (0xE9, протокол 68h) доходят до сохранителя GPS; настройка линии GSM канала.
    /// </summary>
    [Collection("RC")]
    public class NavigationParserTests : IDisposable
    {
        /// <summary>Записывает вызовы; свойства и методы отвечают значениями по умолчанию.</summary>
        internal class Recorder<T> : RealProxy
        {
            public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();
            readonly Func<IMethodCallMessage, object> answer;
            public Recorder(Func<IMethodCallMessage, object> answer = null) : base(typeof(T)) { this.answer = answer; }
            public T Object { get { return (T)GetTransparentProxy(); } }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                lock (Calls) Calls.Add(call);
                var ret = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                object value = answer != null ? answer(call) : null;
                if (value == null && ret.IsValueType && ret != typeof(void)) value = Activator.CreateInstance(ret);
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>Абонент без права сохранять навигацию в очередь связи (очередь - в БД связи).</summary>
        private class Parser : BaseTorsalinDataParser
        {
            public Parser() : base("Linking", "Yasen") { }
            protected override bool CanSaveNavigation(int sourceAbonent) { return false; }
        }

        readonly Recorder<IGpsSaver> saver = new Recorder<IGpsSaver>();

        public NavigationParserTests()
        {
            // контекст связи: соединение с SQL Server на 127.0.0.1 не открывается
            var factory = new Recorder<IEfContextFactory>(c => c.MethodName == "GetConnection" ? new SqlConnection("Data Source=127.0.0.1;Initial Catalog=Linking;Integrated Security=True") : null);
            var contextService = new Recorder<IContextDataService>(c => factory.Object);
            RC.Register<IContextDataService>(contextService.Object, "Linking");
            RC.Register<ILog>(new Recorder<ILog>().Object);
            RC.Register<IGpsSaver>(saver.Object);
        }

        public void Dispose()
        {
            RC.Unregister<IContextDataService>("Linking");
            RC.Unregister<ILog>();
            RC.Unregister<IGpsSaver>();
        }

        [Fact]
        public void FirePointPacketReachesGpsSaverAsFireFix()
        {
            var packet = new VIPPackager().PackFirePoint(new GPSPoint(55.5, 37.25, new DateTime(2024, 6, 1, 10, 20, 30)));

            // распаковка читает минуты с запятой, как на рабочих местах (культура ru-RU)
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
            try
            {
                new Parser().ParseRecievedData(packet, new TorsalinRawMessage { OriginalSource = 42, TotalDestintaion = 1 });
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }

            var call = saver.Calls.Single(c => c.MethodName == "AddPoint");
            var point = ((IList<GPSPoint>)call.Args[0]).Single();
            var evt = (GPSLogicalEvent)((IList<GPSEventBase>)call.Args[1]).Single();
            Assert.Equal(55.5, point.Latitude, 3);
            Assert.Equal(37.25, point.Longitude, 3);
            Assert.Equal("FireFix", evt.SensorGraphID);
            Assert.Equal(42, call.Args[2]);
            Assert.Equal(NavigationSourceType.Track, call.Args[5]);
        }

        [Fact]
        public void FlyAreaContourWithAGapReachesGpsSaverBetweenAreaEvents()
        {
            // облёт с шагом 2 с; на шаге 10:00:06 точки нет
            var start = new DateTime(DateTime.Today.Year, 6, 1, 10, 0, 0);
            var points = new SortedDictionary<DateTime, GPSPoint>();
            foreach (var i in new[] { 0, 1, 2, 4, 5 })
                points.Add(start.AddSeconds(2 * i), new GPSPoint(55.5 + 0.001 * i, 37.25 + 0.002 * i, start.AddSeconds(2 * i)));
            var packet = new VIPPackager().PackFlyArea(points, 2).ToArray();

            new Parser().ParseRecievedData(packet, new TorsalinRawMessage { OriginalSource = 42, TotalDestintaion = 1 });

            var call = saver.Calls.Single(c => c.MethodName == "AddPoint");
            var saved = (IList<GPSPoint>)call.Args[0];
            Assert.Equal(points.Keys, saved.Select(p => p.DateTime));
            foreach (var p in saved)
            {
                Assert.Equal(points[p.DateTime].Latitude, p.Latitude, 4);
                Assert.Equal(points[p.DateTime].Longitude, p.Longitude, 4);
            }
            var events = ((IList<GPSEventBase>)call.Args[1]).Cast<GPSLogicalEvent>().ToList();
            Assert.Equal(new[] { "AreaStart", "AreaStop" }, events.Select(e => e.SensorGraphID));
            Assert.Equal(new[] { points.Keys.First(), points.Keys.Last() }, events.Select(e => e.Date));
            Assert.Equal(42, call.Args[2]);
        }

        [Fact]
        public void VipTrackBlockReachesGpsSaver()
        {
            // трек с шагом 10 с; на шаге 10:00:20 точки нет
            var start = new DateTime(DateTime.Today.Year, 6, 1, 10, 0, 0);
            var points = new SortedDictionary<DateTime, GPSPoint>();
            foreach (var i in new[] { 0, 1, 3 })
                points.Add(start.AddSeconds(10 * i), new GPSPoint(55.5 + 0.01 * i, 37.25 + 0.02 * i, start.AddSeconds(10 * i)));
            int route = 7, block = 1;
            var packet = new VIPPackager().PackTrack(points, 10, 256, ref route, ref block).Single();

            // абонент с правом сохранять навигацию; запись в очередь связи затем падает: БД связи не открывается
            Record.Exception(() => new BaseTorsalinDataParser("Linking", "Yasen").ParseRecievedData(packet, new TorsalinRawMessage { OriginalSource = 42, TotalDestintaion = 1 }));

            var saved = (IList<GPSPoint>)saver.Calls.Single(c => c.MethodName == "AddPoint").Args[0];
            Assert.Equal(points.Keys, saved.Select(p => p.DateTime));
            Assert.Equal(37.31, saved.Last().Longitude, 4);
        }

        [Fact]
        public void ConfigureGsmChannelSetsTheLineOfTheTapiChannel()
        {
            var service = new LinkingService("Linking", "Yasen");
            try
            {
                var channel = new SnapGSMTapiChannel();
                RC.Get<IChannelManager>().Channels.Add(channel);

                service.ConfigureGSMChannel(3);

                Assert.Equal(3, channel.LineId);
            }
            finally
            {
                service.Dispose();
            }
        }
    }
}
