using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Data.Galretia.Model.Old;
using Data.Gis.Model.BaseObject;
using Priravo.Common.Linking.Interfaces;
using Priravo.Common.Model;
using Priravo.Server.Interfaces;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using Priravo.Server.Linking.Services;
using Priravo.Server.Logic;
using Torsalin.Common.DataBase;
using Torsalin.Common.Logging;
using Torsalin.Interfaces.Logging;
using Torsalin.Server.Services.Queue;
using Yasen.Server.Linking.Interfaces;
using Xunit;
using RC = Torsalin.ReferenceCollector.RC;

namespace Priravo.Server.Linking.Tests
{
    /// <summary>
    /// Синхронизация справочника, маски маршрутов, отправка записи очереди и буфер навигации.
    /// </summary>
    [Collection("RC")]
    public class LinkingServicesTests
    {
        public class Item : IObjectWithChangeTracker
        {
            readonly ObjectChangeTracker tracker = new ObjectChangeTracker();
            public string Id { get; set; }
            public string Name { get; set; }
            public string ParentId { get; set; }
            public string PrevId { get; set; }
            public ObjectChangeTracker ChangeTracker { get { return tracker; } }
        }

        /// <summary>Источник и приёмник справочника в памяти: первый запрос к приёмнику отдаёт его записи, поиск по ключу - ничего.</summary>
        private class Repository : IObjectSynchronizerDataProvider
        {
            public List<Item> Source, Target;
            public readonly List<Item> Saved = new List<Item>();
            int targetCalls;
            public IList<T> GetDataFromSourceRepository<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query) where T : class, IObjectWithChangeTracker { return Source.Cast<T>().ToList(); }
            public IList<T> GetDataFromTargetRepository<T>(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query) where T : class, IObjectWithChangeTracker { return (targetCalls++ == 0 ? Target : new List<Item>()).Cast<T>().ToList(); }
            public void Save<T>(T objForSave) where T : class, IObjectWithChangeTracker { Saved.Add((Item)(object)objForSave); }
        }

        [Fact]
        public void DeferredRecordKeepsItsRemappedLinkToAnEarlierRecord()
        {
            // A совпадает с записью приёмника под другим id; B ссылается на A и на более позднюю C
            var repository = new Repository
            {
                Source = new List<Item> { new Item { Id = "a", Name = "A" }, new Item { Id = "b", Name = "B", ParentId = "a", PrevId = "c" }, new Item { Id = "c", Name = "C" } },
                Target = new List<Item> { new Item { Id = "a2", Name = "A" } }
            };
            var synchronizer = new ObjectSynchronizer(repository, new Logger("SynchronizerTest")) { GetPrimaryKeyMethod = o => typeof(Item).GetProperty("Id") };

            synchronizer.SyncDictionary<Item>(q => q, (x, y) => x.Name == y.Name, new[,] { { "Item", "ParentId" }, { "Item", "PrevId" } }, "Items");

            var b = repository.Saved.Single(x => x.Name == "B");
            Assert.False(synchronizer.HasError, synchronizer.GetErrorText());
            Assert.Equal("a2", b.ParentId);
            Assert.Equal("c", b.PrevId);
        }

        static bool MaskOk(string text, string mask)
        {
            return (bool)typeof(RoutingInfoProvider).GetMethod("IsMaskOk", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new RoutingInfoProvider("Linking"), new object[] { text, mask });
        }

        [Fact]
        public void BannedRangeRefusesANumberInsideIt()
        {
            Assert.False(MaskOk("12345", "!12000-12999"));
            Assert.True(MaskOk("13001", "!12000-12999"));
        }

        [Fact]
        public void RangeTermDoesNotLiftAnEarlierFailingTerm()
        {
            Assert.False(MaskOk("12345", "13??? 12000-12999"));
        }

        [Fact]
        public void SecondBanTermDoesNotLiftTheFirst()
        {
            Assert.False(MaskOk("12345", "!12345 !12346"));
        }

        private class Channel : ILinkingChannel
        {
            public bool TransmittingTickets => true;
            public string BranchForOutData => "/LINK/OUT/";
            public string BranchForInData => null;
            public int ChannelId { get; set; } = 1;
            public char TorsalinChannelClass => 'W';
            public int AverageSpeed => 0;
            public bool SupportPassiveSend => false;
            public List<Type> SupportedSerializers => new List<Type> { typeof(FailingSerializer) };
            public bool IsDeprecated => false;
            public void RefreshChannelInfo() { }
        }

        private class FailingSerializer : ILinkingDataSerializer
        {
            public Type SerializedElementType => typeof(object);
            public object[] SerializeData(TableName tableName, string keyId) { throw new InvalidOperationException("запись не читается"); }
            public object[] SerializeData(TableName tableName, Dictionary<string, object> keyValues) { throw new InvalidOperationException("запись не читается"); }
            public object[] SerializeData(object data) { throw new InvalidOperationException("запись не читается"); }
            public object Deserialize(object source, string typeFullName) { return source; }
        }

        [Fact]
        public void QueuedRecordThatFailsToSerializeIsNotPutOnTheChannel()
        {
            var queue = new NavigationParserTests.Recorder<IMService>();
            RC.Register<IMService>(queue.Object);
            RC.Register<IUIDataMessageWorker>(new NavigationParserTests.Recorder<IUIDataMessageWorker>().Object);
            RC.Register<IDataMaterializer>(new NavigationParserTests.Recorder<IDataMaterializer>().Object);
            RC.Register<ILog>(new NavigationParserTests.Recorder<ILog>().Object);
            RC.Register<FailingSerializer>(new FailingSerializer());
            try
            {
                var manager = new DataExchangeManagerService();
                var message = new TorsalinRawMessage { DataObject = new QueueRawModel { Id = "q1", KeyId = "k1", TableName = "Fires" }, OriginalSource = 42, TotalDestintaion = 43, IsReroutingData = true, Key = "q1" };

                Assert.Throws<InvalidOperationException>(() => manager.SendDataToAbonent(message, new Channel()));
                Assert.DoesNotContain(queue.Calls, c => c.MethodName == "Put");
            }
            finally
            {
                RC.Unregister<IMService>();
                RC.Unregister<IUIDataMessageWorker>();
                RC.Unregister<IDataMaterializer>();
                RC.Unregister<ILog>();
                RC.Unregister<FailingSerializer>();
                RC.Unregister<ISplitterManager>();
            }
        }

        [Fact]
        public void EventBufferStaysWithinThePointWindow()
        {
            var service = new YasenNavigationDataShareService();
            var objects = new Dictionary<int, NavigationShareAbonentInfo>();
            typeof(YasenNavigationDataShareService).GetField("objects", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, objects);
            typeof(YasenNavigationDataShareService).GetField("prevSaver", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, new NavigationParserTests.Recorder<IGpsSaver>().Object);
            var log = new NavigationParserTests.Recorder<ILog>();
            RC.Register<ILog>(log.Object);
            RC.Register<ServerAbonentStateManager>(new ServerAbonentStateManager());
            try
            {
                // шесть посылок по 100 точек, у каждой точки - событие
                var start = new DateTime(2024, 6, 1, 10, 0, 0);
                for (int n = 0; n < 6; n++)
                {
                    var points = Enumerable.Range(100 * n, 100).Select(i => new GPSPoint(55.5, 37.25, start.AddSeconds(i))).ToList();
                    service.AddPoint(points, points.Select(p => (GPSEventBase)new GPSLogicalEvent(null, p, "Mark")).ToList(), 42, false, false, NavigationSourceType.Track);
                }
            }
            finally
            {
                RC.Unregister<ILog>();
                RC.Unregister<ServerAbonentStateManager>();
            }

            Assert.Empty(log.Calls);
            Assert.Equal(512, objects[42].LastPoints.Count);
            Assert.Equal(512, objects[42].LastEvents.Count);
        }
    }
}
