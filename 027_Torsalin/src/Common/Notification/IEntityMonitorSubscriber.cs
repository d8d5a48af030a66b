using System.Collections.Generic;

namespace Torsalin.Common.Notification
{
    /// <summary>
    /// Підписник на зміну сутності
    /// </summary>
    public interface IEntityMonitorSubscriber
    {
        /// <summary>
        /// Untyped form receives a non-generic collection; the subscriber must cast items to the
        /// type it subscribed for.
        /// </summary>
        void Notify(EntityMonitorEvent monitorEvent, System.Collections.ICollection entities);
    }

    /// <summary>
    /// Подписчик для объекта указанного типа
    /// </summary>
    public interface IEntityMonitorSubscriber<T> where T : class
    {
        /// <summary>
        /// Typed form receives entities already typed as T, one call per batch.
        /// </summary>
        void Notify(EntityMonitorEvent monitorEvent, ICollection<T> entities);
    }
}
