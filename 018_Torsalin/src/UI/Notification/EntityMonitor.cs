using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Common.Notification;

namespace Torsalin.UI.Notification
{
    /// <summary>
    /// Монитор сущностей клиента: раздаёт подписчикам извещения об изменении сущностей их типа
    /// </summary>
    public class EntityMonitor : IEntityMonitor
    {
        private readonly Dictionary<Type, List<object>> subscribers = new Dictionary<Type, List<object>>();

        public void Subscribe<T>(IEntityMonitorSubscriber<T> subscriber) where T : class
        {
            Add(typeof(T), subscriber);
        }

        public void Unsubscribe<T>(IEntityMonitorSubscriber<T> subscriber) where T : class
        {
            Remove(typeof(T), subscriber);
        }

        public void Subscribe(Type type, IEntityMonitorSubscriber subscriber)
        {
            Add(type, subscriber);
        }

        public void Unsubscribe(Type type, IEntityMonitorSubscriber subscriber)
        {
            Remove(type, subscriber);
        }

        public void Notify<T>(EntityMonitorEvent monitorEvent, T entity) where T : class
        {
            Notify(monitorEvent, typeof(T), new List<T> { entity });
        }

        public void Notify<T>(EntityMonitorEvent monitorEvent, ICollection<T> entities) where T : class
        {
            Notify(monitorEvent, typeof(T), entities.ToList());
        }

        /// <summary>Извещение о множественных изменениях без перечня сущностей</summary>
        public void Notify<T>() where T : class
        {
            Notify(EntityMonitorEvent.ManyChanges, typeof(T), new List<T>());
        }

        public void Notify(EntityMonitorEvent monitorEvent, Type type, object entity)
        {
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            list.Add(entity);
            Notify(monitorEvent, type, list);
        }

        /// <summary>
        /// Типизированные подписчики получают сущности как ICollection их типа, нетипизированные - как есть
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, Type type, ICollection entities)
        {
            object[] current;
            lock (subscribers)
            {
                List<object> list;
                if (!subscribers.TryGetValue(type, out list))
                    return;
                current = list.ToArray();
            }
            object typed = null;
            foreach (var subscriber in current)
            {
                var plain = subscriber as IEntityMonitorSubscriber;
                if (plain != null)
                {
                    plain.Notify(monitorEvent, entities);
                    continue;
                }
                if (typed == null)
                {
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
                    foreach (var entity in entities)
                        list.Add(entity);
                    typed = list;
                }
                typeof(IEntityMonitorSubscriber<>).MakeGenericType(type).GetMethod("Notify").Invoke(subscriber, new[] { monitorEvent, typed });
            }
        }

        private void Add(Type type, object subscriber)
        {
            lock (subscribers)
            {
                List<object> list;
                if (!subscribers.TryGetValue(type, out list))
                    subscribers[type] = list = new List<object>();
                if (!list.Contains(subscriber))
                    list.Add(subscriber);
            }
        }

        private void Remove(Type type, object subscriber)
        {
            lock (subscribers)
            {
                List<object> list;
                if (subscribers.TryGetValue(type, out list))
                    list.Remove(subscriber);
            }
        }
    }
}
