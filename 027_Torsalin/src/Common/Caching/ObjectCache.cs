/*
 * Keeps entities of type T in a fixed-size SimpleCache and looks them up by a key object of type
 * K. Entities arrive through Update, which contexts call with state entries once Subscribe has
 * registered this listener with every context in MetaModel.Contexts. Start launches a background
 * thread that, every 100 ms, hands this listener to MetaModel.ContextExecute until Stop or Dispose
 * sets the stop event. Find matches cached items by comparing their primary-key properties with
 * the key's properties by position.
 */
using System;
using System.Linq;
using System.Reflection;
using Torsalin.Common.Querying;
using System.Threading;
using Torsalin.Common.Logging;

namespace Torsalin.Common.Caching
{
    public class ObjectCache<T, K> : IObjectCache<T, K>, IContextListener, IDisposable
        where T : class
        where K : class
    {
        private Logger log;

        /// <summary>
        /// Counts entities added through Update; it only grows, so after capacity such entities
        /// Update adds nothing more, while direct Add calls are not counted.
        /// </summary>
        private int cacheCapacityCount;

        private SimpleCache cache;

        private int defaultCacheCapacityCount = 0;

        private Thread workThread;

        private ManualResetEvent stopEvent;

        private bool disposed = false;

        private int workTimeoutInterval = 100;

        public ObjectCache(int capacity)
        {
            // Zero is allowed: the SimpleCache then holds nothing and Find returns null.
            if (capacity < 0)
                throw new ArgumentException("Кол-во кешированных объектов не может быть отрицательным");
            this.defaultCacheCapacityCount = capacity;
            this.cacheCapacityCount = 0;
            this.cache = new SimpleCache(this.defaultCacheCapacityCount);

            log = new Logger("ObjectCache");
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                this.Stop();

                disposed = true;
            }
        }
        #endregion


        #region IContextListener Members

        public void Update(EntityStateEntry entry)
        {
            object entity = entry.Entity;
            // Entries for other entity types, and for states other than Added, Modified or Saved,
            // are ignored.
            if (!(entity is T))
                return;

            switch (entry.State)
            {
                case EntityState.Added:
                case EntityState.Modified:
                case EntityState.Saved:
                    {
                        if (cacheCapacityCount < this.defaultCacheCapacityCount)
                        {
                            cacheCapacityCount++;
                            Add((T)entity);
                        }
                        break;
                    }
            }
        }

        #endregion


        #region IObjectCache<T,K> Members

        public T Find(K id)
        {
            object obj = cache.Find(new FindCondition((itemObj) =>
            {
                if (!(itemObj is T))
                    return false;
                T item = (T)itemObj;
                bool res = true;
                // Properties are paired by index: if T's property at position i carries an
                // attribute whose type name is PrimaryKeyAttribute, it is compared with K's
                // property at the same position i read from id. E.g., a key attribute on T's third
                // property is matched against K's third property. An item matches only when every
                // such pair is equal; with no key attributes res stays true and the first cached T
                // is returned.
                PropertyInfo[] pi = typeof(T).GetProperties();

                int i = 0;

                foreach (PropertyInfo p in pi)
                {
                    object[] attribs = p.GetCustomAttributes(true);

                    foreach (object attrib in attribs)
                        if (attrib.GetType().Name == "PrimaryKeyAttribute")
                        {
                            res = typeof(K).GetProperties()[i].GetValue(id, null).Equals(p.GetValue(item, null));
                            if (res == false)
                                return false;
                            break;
                        }

                    ++i;
                }

                return res;
            }));

            return (T)obj;
        }

        public void Add(T obj)
        {
            cache.Add(obj);
        }

        #endregion

        #region IWorkingObject Members

        public void Start()
        {
            if (workThread != null)
                this.Stop();

            stopEvent = new ManualResetEvent(false);
            workThread = new Thread(WorkThreadProc);
            workThread.Start();
        }

        public void Stop(int waitTimeout = 300)
        {
            if (workThread == null)
                return;

            // The worker wakes as soon as the event is set; if it has not exited within
            // waitTimeout milliseconds it is aborted.
            stopEvent.Set();
            if (!workThread.Join(waitTimeout))
                workThread.Abort();

            workThread = null;
        }

        private void WorkThreadProc()
        {
            while (true)
            {
                // WaitOne serves both as the 100 ms pause between passes and as the exit signal.
                if (stopEvent.WaitOne(workTimeoutInterval))
                    break;

                MetaModel.ContextExecute(this);
            }
        }

        #endregion

        public void Subscribe()
        {
            foreach (IContext context in MetaModel.Contexts)
                context.Subscribe(this);
        }
    }
}
