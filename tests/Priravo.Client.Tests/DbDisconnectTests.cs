using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Priravo.Client.Initialization;
using Priravo.Common.Interfaces;
using Torsalin.Common.Notification;
using Torsalin.ReferenceCollector;
using Torsalin.Security.Dongle.Model;
using Xunit;

namespace Priravo.Client.Tests
{
    /// <summary>
    /// Шаг запуска DbDisconnect ждёт запись проверки лицензии от монитора сущностей.
    /// </summary>
    public class DbDisconnectTests : IDisposable
    {
        /// <summary>
        /// Монитор, раздающий уведомления подписчикам своего типа
        /// </summary>
        class TestEntityMonitor : IEntityMonitor
        {
            readonly List<object> subscribers = new List<object>();
            public void Subscribe<T>(IEntityMonitorSubscriber<T> subscriber) where T : class { subscribers.Add(subscriber); }
            public void Unsubscribe<T>(IEntityMonitorSubscriber<T> subscriber) where T : class { subscribers.Remove(subscriber); }
            public void Subscribe(Type type, IEntityMonitorSubscriber subscriber) { subscribers.Add(subscriber); }
            public void Unsubscribe(Type type, IEntityMonitorSubscriber subscriber) { subscribers.Remove(subscriber); }
            public void Notify<T>(EntityMonitorEvent monitorEvent, T entity) where T : class { Notify(monitorEvent, (ICollection<T>)new[] { entity }); }
            public void Notify<T>(EntityMonitorEvent monitorEvent, ICollection<T> entities) where T : class
            {
                foreach (var s in subscribers.OfType<IEntityMonitorSubscriber<T>>().ToList())
                    s.Notify(monitorEvent, entities);
            }
            public void Notify<T>() where T : class { }
            public void Notify(EntityMonitorEvent monitorEvent, Type type, object entity) { }
            public void Notify(EntityMonitorEvent monitorEvent, Type type, ICollection entities) { }
        }

        readonly TestEntityMonitor monitor = new TestEntityMonitor();

        public DbDisconnectTests()
        {
            RC.Register<IEntityMonitor>(monitor);
        }

        public void Dispose()
        {
            RC.Unregister<IEntityMonitor>();
        }

        [Fact]
        public void RefusedLicence_StopsStartWithItsMessage()
        {
            var step = new DbDisconnect();
            monitor.Notify(EntityMonitorEvent.Added, new ChkA(null, "Ключ защиты не найден"));

            var result = step.Execute(null);

            Assert.False(result.Result);
            Assert.Equal("Ключ защиты не найден", result.ErrorMessage);
            Assert.False(RC.IsRegistered<IPriravoAssociation>());
        }
    }
}
