/*
 * Lets callers register subscribers for an entity type and report changes to entities of that
 * type. Each operation comes in a generic form and a form taking a Type with untyped collections,
 * for callers that know the type only at run time. A change can be reported for one entity or for
 * a collection of entities.
 */
using System;
using System.Collections.Generic;

namespace Torsalin.Common.Notification
{
    /// <summary>
    /// Выброс сообщения при изменении данных для объектов которые изменяются.
    /// Использует паттерн Observer.
    /// </summary>
    public interface IEntityMonitor
    {
        void Subscribe<T>(IEntityMonitorSubscriber<T> subscriber) where T : class;
        void Unsubscribe<T>(IEntityMonitorSubscriber<T> subscriber) where T : class;

        void Subscribe(Type type, IEntityMonitorSubscriber subscriber);
        void Unsubscribe(Type type, IEntityMonitorSubscriber subscriber);

        void Notify<T>(EntityMonitorEvent monitorEvent, T entity) where T : class;
        void Notify<T>(EntityMonitorEvent monitorEvent, ICollection<T> entities) where T : class;
        void Notify<T>() where T : class;

        void Notify(EntityMonitorEvent monitorEvent, Type type, object entity);
        void Notify(EntityMonitorEvent monitorEvent, Type type, System.Collections.ICollection entities);
    }
}
