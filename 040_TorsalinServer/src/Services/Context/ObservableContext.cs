/*
 * Collects Entity Framework state entries reported through Update and delivers them to subscribed
 * IContextListener objects on a background thread. Update queues Added, Deleted and Modified
 * entries under a lock and wakes the thread. The thread drains the queue and matches each change
 * against the data sources in every listener's LastContext by entity type and object id. For each
 * match it builds an EventDataImplementation and calls StateChanged. Start creates the events and
 * the thread and must run before Update, which signals updateEvent. Stop signals the thread, waits
 * briefly and clears pending changes, and Dispose calls Stop once.
 */
namespace Torsalin.Server.Services.Context
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Linq;
    using System.Threading;

    using Torsalin.Common.Logging;
    using Torsalin.Common.Querying;

    /// <summary>
    /// Базовый класс для контекстов данных
    /// </summary>
    public class ObservableContext : IDisposable, IObservableContext
    {
        /// <summary>
        /// Pending changes not yet delivered; guarded by changeEventsSyncObject and drained in
        /// batches by the notify thread.
        /// </summary>
        private readonly List<EntityStateEntry> changeEvents;

        private readonly object changeEventsSyncObject;

        /// <summary>
        /// Live subscriber list that Subscribe and Unsubscribe edit under listenersSyncObject.
        /// </summary>
        private readonly List<IContextListener> listeners;

        /// <summary>
        /// Snapshot of listeners used by the notify thread while the live list has not changed;
        /// refreshed from the live list only when needUpdateListenersList was set.
        /// </summary>
        private List<IContextListener> tmpListeners;

        /// <summary>
        /// Tells the notify thread to copy the live list instead of the snapshot on its next batch;
        /// read and reset under listenersSyncObject.
        /// </summary>
        private bool needUpdateListenersList;

        private readonly object listenersSyncObject;

        private Thread notifyThread;

        /// <summary>
        /// Non-null exactly while processing is running; Start and Stop use it as their running
        /// flag.
        /// </summary>
        private ManualResetEvent stopEvent;

        /// <summary>
        /// Auto-reset, so each Set wakes the thread for one pass; created in Start.
        /// </summary>
        private AutoResetEvent updateEvent;

        private bool disposed;

        private Logger log;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="dataSource">Контекст данных</param>
        /// <exception cref="ArgumentNullException">dataSource is null</exception>
        public ObservableContext(string dataSource)
        {
            // dataSource is only checked for null and not stored.
            if (dataSource == null)
            {
                throw new ArgumentNullException("dataSource");
            }

            // The logger is named after the runtime type, so a derived context logs under its own
            // class name.
            log = Logger.GetLogger(this.GetType().Name);
            changeEvents = new List<EntityStateEntry>();
            changeEventsSyncObject = new object();
            listeners = new List<IContextListener>();
            listenersSyncObject = new object();
        }

        #region IDisposable Members

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        /// <param name="disposing">Флаг вызова метода из метода Dispose</param>
        private void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls stop the thread only once.
            if (!disposed && disposing)
            {
                this.Stop();
                disposed = true;
            }
        }

        #endregion

        #region IObservableContext Members

        /// <summary>
        /// Обновление данных. Все объекты, включенные в DataSources будут доставляться подписчикам
        /// </summary>
        /// <param name="entry">Изменённая запись сущности в контексте данных</param>
        /// <param name="auditEntry">Запись аудита изменений в данном контексте данных</param>
        public void Update(ObjectStateEntry entry, ObjectStateEntry auditEntry)
        {
            // A null entry is ignored: nothing is queued and the thread is not woken.
            if (entry != null)
            {
                lock (changeEventsSyncObject)
                {
                    // Unchanged and Detached entries are dropped; only Added, Deleted and Modified
                    // changes are queued.
                    switch (entry.State)
                    {
                        case System.Data.EntityState.Added:
                        case System.Data.EntityState.Deleted:
                        case System.Data.EntityState.Modified:
                            // The Id is captured at queue time through GetObjectId, so the thread
                            // later works with the key as it was when the change was reported.
                            changeEvents.Add(new EntityStateEntry(entry.Entity, entry.State, GetObjectId(entry.Entity, GetType().Name)));
                            break;
                        default:
                            break;
                    }
                }

                lock (listenersSyncObject)
                {
                    // Setting the flag makes the next batch copy the live listener list rather
                    // than reuse the snapshot.
                    if (!needUpdateListenersList)
                    {
                        needUpdateListenersList = true;
                    }
                }

                // Wakes the notify thread; updateEvent exists only after Start.
                updateEvent.Set();
            }
        }

        /// <summary>
        /// Подписка объекта на получение данных из данного контекста
        /// </summary>
        /// <param name="listener">Подписчик</param>
        /// <exception cref="ArgumentNullException">listener is null</exception>
        public void Subscribe(IContextListener listener)
        {
            if (listener == null)
            {
                throw new ArgumentNullException("listener");
            }
            lock (listenersSyncObject)
            {
                // A listener already in the list is not added again, and the flag is raised only
                // when something was actually added.
                if (!listeners.Contains(listener))
                {
                    listeners.Add(listener);
                    needUpdateListenersList = true;
                }
            }
        }

        /// <summary>
        /// Отказ от получения данных из данного контекста
        /// </summary>
        /// <param name="listener">Подписчик</param>
        /// <exception cref="ArgumentNullException">listener is null</exception>
        public void Unsubscribe(IContextListener listener)
        {
            if (listener == null)
            {
                throw new ArgumentNullException("listener");
            }

            lock (listenersSyncObject)
            {
                // Removing a listener that is not subscribed changes nothing, but the flag is
                // still raised, so the next batch recopies the list.
                listeners.Remove(listener);
                needUpdateListenersList = true;
            }
        }

        /// <summary>
        /// Запуск обработки изменений, сбор данных для подписчиков
        /// </summary>
        public void Start()
        {
            // A second Start while running returns at once, keeping a single notify thread.
            if (stopEvent != null)
            {
                return;
            }

            lock (listenersSyncObject)
            {
                // The thread starts from a copy, so later Subscribe calls do not change the list
                // it iterates.
                tmpListeners = new List<IContextListener>(listeners);
                needUpdateListenersList = false;
            }

            stopEvent = new ManualResetEvent(false);

            updateEvent = new AutoResetEvent(false);

            // A background thread does not keep the process alive if Stop is never called.
            notifyThread = new Thread(NotifyThreadProc)
            {
                IsBackground = true
            };
            notifyThread.Start();
        }

        /// <summary>
        /// Остановка обработки изменений, остановка сбора данных для подписчиков
        /// </summary>
        /// <param name="waitTimeout">Время в миллисекундах для ожидания завершения активности службы</param>
        public void Stop(int waitTimeout = 100)
        {
            // Stop before Start, or a second Stop, does nothing.
            if (stopEvent == null)
            {
                return;
            }

            stopEvent.Set();
            // Join returns after at most waitTimeout milliseconds (100 by default), whether or not
            // the thread has finished its current batch.
            if (notifyThread.ThreadState != System.Threading.ThreadState.Unstarted)
            {
                notifyThread.Join(waitTimeout);
            }

            // Queued changes are discarded, so a later Start begins with an empty queue.
            lock (changeEventsSyncObject)
            {
                changeEvents.Clear();
            }
            stopEvent.Close();
            // Clearing stopEvent lets Start create a new thread later.
            stopEvent = null;
            notifyThread = null;
        }

        #endregion

        /// <summary>
        /// Returns the IIdentifiable Id if the entity has one; otherwise it reads the first public
        /// property marked as an EDM entity key by reflection, or returns null when there is none.
        /// With a composite key, only the first key property found is used.
        /// </summary>
        private object GetObjectId(object obj, string contextDataSource)
        {
            var idObj = obj as IIdentifiable;
            if (idObj != null)
            {
                return idObj.Id;
            }

            // Finds the name of the first property whose EdmScalarPropertyAttribute has
            // EntityKeyProperty set.
            var keyNames = (from property in obj.GetType().GetProperties()
                            where property.GetCustomAttributes(typeof(EdmScalarPropertyAttribute), true)
                                          .Cast<EdmScalarPropertyAttribute>()
                                          .Any(attribute => attribute.EntityKeyProperty)
                            select property.Name).FirstOrDefault();
            if (keyNames == null)
            {
                return null;
            }

            var id = obj.GetType().GetProperty(keyNames).GetValue(obj, null);

            return id;
        }

        /// <summary>
        /// The loop runs until stopEvent is signaled. Each pass takes the queued changes, picks the
        /// listener list and notifies each matching listener.
        /// </summary>
        private void NotifyThreadProc()
        {
            // Index 0 is stopEvent and index 1 is updateEvent, so a return value of 0 means stop.
            var waitHandles = new WaitHandle[]
                                  {
                                      stopEvent,
                                      updateEvent
                                  };

            // This initial value is replaced at the start of every batch.
            List<IContextListener> localListeners = this.tmpListeners;
            List<EntityStateEntry> localChangeEvents;
            bool localNeedUpdateListenersList;

            while (true)
            {
                // The 100 ms timeout means queued changes are still checked about ten times a
                // second even when updateEvent is not signaled.
                var signaledEventIndex = WaitHandle.WaitAny(waitHandles, 100);
                if (signaledEventIndex == 0)
                {
                    // Завершаем активность при сигнале наступления stopEvent
                    break;
                }
                // Repeats until the queue is empty, so changes queued while a batch is being
                // delivered are picked up in the same wake-up.
                while (changeEvents.Count > 0)
                {
                    lock (changeEventsSyncObject)
                    {
                        // Taking a copy and clearing it under the lock lets Update keep queuing
                        // while this batch is delivered outside the lock.
                        localChangeEvents = changeEvents.ToList();

                        changeEvents.Clear();
                    }

                    lock (listenersSyncObject)
                    {
                        // If the flag was set, the live list is copied; otherwise the snapshot is
                        // copied, so this batch does not see concurrent Subscribe or Unsubscribe
                        // calls.
                        localListeners = new List<IContextListener>(needUpdateListenersList ? listeners : tmpListeners);
                        localNeedUpdateListenersList = needUpdateListenersList;
                        needUpdateListenersList = false;
                    }

                    // Logs every change in the batch before any delivery is attempted.
                    foreach (var change in localChangeEvents)
                    {
                        string name;
                        string id;
                        // IIdentifiable entities are logged by short type name and their own Id;
                        // others are logged by full type name and the Id captured at queue time,
                        // or an empty string when it was null.
                        if (change.Entity is IIdentifiable)
                        {
                            name = change.Entity.GetType().Name;
                            id = ((IIdentifiable)change.Entity).Id.ToString();
                        }
                        else
                        {
                            name = ((Object)change.Entity).GetType().FullName;

                            id = change.Id != null ? change.Id.ToString() : string.Empty;
                        }

                        log.Debug("Receive from context - Entity name: " + name + " State: " + change.EntityState + " Id: " + id);
                    }

                    // Pairs each change with every data source value, across all listeners'
                    // LastContext, whose key is the change's entity type and whose ObjectID has
                    // the same string form as the change's Id. For example, a change with Id 42
                    // matches a data source value whose ObjectID is 42.
                    var MustNotification = (from change in localChangeEvents
                                            from queryData in from ctx in localListeners.Select(x => x.LastContext)
                                                              from dataSource in ctx.DataSources
                                                              where dataSource.Key == change.Entity.GetType()
                                                              select dataSource.Value
                                            where change.Id.ToString() == queryData.ObjectID.ToString()
                                            where queryData.EntityState != (change.EntityState) || (queryData.EntityState == (change.EntityState))
                                            select new { change, queryData }).ToList();

                    foreach (var i in MustNotification)
                    {
                        foreach (var x in localListeners)
                        {
                            var context = x.LastContext;
                            // Listeners whose context holds the entity type as a key get the full
                            // event; others fall to the branch that checks the data source's
                            // runtime type.
                            if (context.DataSources.ContainsKey(i.change.Entity.GetType()))
                            {
                                if (i.queryData.Type == i.change.Entity.GetType())
                                {
                                    // With a DataSourceName set, the data source is reloaded from
                                    // the property of that name before the event is built.
                                    if (!string.IsNullOrEmpty(i.queryData.DataSourceName))
                                    {
                                        // The property is read from the data source's own context
                                        // if it is an ObservableContext, and otherwise from the
                                        // listener's context.
                                        var contextForSaveQueryData = context.DataSources[i.change.Entity.GetType()].DataSourceContext as ObservableContext;

                                        var tmpqueryData = contextForSaveQueryData != null ? contextForSaveQueryData.GetType().GetProperty(i.queryData.DataSourceName).GetValue(contextForSaveQueryData, null) as IQueryable<object> :
                                                           context.GetType().GetProperty(i.queryData.DataSourceName).GetValue(context, null) as IQueryable<object>;

                                        i.queryData.Type = i.change.Entity.GetType();
                                        i.queryData.DataSource = tmpqueryData.OfType<object>().AsQueryable();
                                    }
                                    EventDataImplementation EventData = null;
                                    try
                                    {
                                        var y = from f in context.DataSources where f.Key.ToString().Equals(i.queryData.Type.ToString()) select f.Value.ObservableQuery;
                                        // The flag is true when ObjectID equals the single
                                        // ObservableQuery value whose data-source key has the same
                                        // type name as queryData.Type, and that value also equals
                                        // the Id property of the first element. The payload is the
                                        // first element unless the state is Deleted or the source
                                        // is empty.
                                        EventData = new EventDataImplementation(context, i.queryData.EntitiesChange, this.GetType().Name,
                                            (i.queryData.ObjectID.ToString() == y.Single().ToString()) && y.Single().ToString() == (i.queryData.DataSource.ElementAt(0).GetType().GetProperty("Id").GetValue(i.queryData.DataSource.ElementAt(0), null)).ToString(),
                                            i.queryData.EntityState != System.Data.EntityState.Deleted && (i.queryData.DataSource.FirstOrDefault() != null) ? i.queryData.DataSource.ElementAt(0) : null);
                                    }
                                    catch (Exception)
                                    {
                                        // Reached when Single finds zero or several matching
                                        // queries, or another step throws. The flag then compares
                                        // ObjectID only with the first element's Id.
                                        EventData = new EventDataImplementation(context, i.queryData.EntitiesChange, this.GetType().Name,
                                            (i.queryData.ObjectID.ToString() == i.queryData.DataSource.ElementAt(0).GetType().GetProperty("Id").GetValue(i.queryData.DataSource.ElementAt(0), null).ToString()),
                                            i.queryData.EntityState != System.Data.EntityState.Deleted && (i.queryData.DataSource.FirstOrDefault() != null) ? i.queryData.DataSource.ElementAt(0) : null);
                                    }

                                    try
                                    {
                                        // The change's Id is the IIdentifiable Id or the first
                                        // entity-key property, as GetObjectId took it.
                                        x.StateChanged(i.change.Id.ToString(), EventData);
                                    }
                                    catch (ServerException sex)
                                    {
                                        // Only NotSupportSubscriptions is logged; other
                                        // ServerException types are dropped silently, and any
                                        // other exception type is not caught here.
                                        if (sex.ExceptionType == ServerExceptionType.NotSupportSubscriptions)
                                        {
                                            log.Error(sex.Message);
                                        }
                                    }
                                }
                            }

                            else if (context.DataSources.ContainsKey(i.queryData.DataSource.GetType()))
                            {
                                try
                                {
                                    // The ternary takes the whole OR as its condition. It is true
                                    // when the type names match and both states are Deleted, or
                                    // when both are Added, or both are Modified. For example,
                                    // queryData Added with change Added gives EntitiesChange and
                                    // true; otherwise the event carries null and false.
                                    x.StateChanged(i.change.Id.ToString(),
                                        (x.LastContext.DataSources[i.queryData.DataSource.GetType()].ObservableQuery.ElementAt(0).GetType().Name.Equals(i.queryData.DataSource.ElementAt(0).GetType().Name) &&
                                        (i.queryData.EntityState == System.Data.EntityState.Deleted && i.change.EntityState == i.queryData.EntityState)) ||
                                        (i.queryData.EntityState == System.Data.EntityState.Added && i.change.EntityState == i.queryData.EntityState) ||
                                        (i.queryData.EntityState == System.Data.EntityState.Modified && i.change.EntityState == i.queryData.EntityState) ?
                                        new EventDataImplementation(context, i.queryData.EntitiesChange, this.GetType().Name, true, null) : new EventDataImplementation(context, null, this.GetType().Name, false, null));
                                }
                                catch (ServerException sex)
                                {
                                    if (sex.ExceptionType == ServerExceptionType.NotSupportSubscriptions)
                                    {
                                        log.Error(sex.Message);
                                    }
                                }
                            }
                        }
                    }

                    if (localNeedUpdateListenersList)
                    {
                        // The refreshed copy becomes the snapshot, so later batches reuse it until
                        // the flag is raised again.
                        tmpListeners = localListeners;
                    }
                }
            }
        }
    }
}
