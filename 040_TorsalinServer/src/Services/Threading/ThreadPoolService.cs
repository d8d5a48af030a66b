using Torsalin.Common.Logging;
using Torsalin.Common.Threading;
using Torsalin.ReferenceCollector;

namespace Torsalin.Server.Services.Threading
{
    /// <summary>
    /// Hosted service that owns one fixed-size thread pool, named after this service.
    /// </summary>
    public class ThreadPoolService : ServiceBasis
    {
        private IThreadPool pool;

        private uint maxPoolSize;
        private uint queueCapacity;

        /// <summary>
        /// How long stopping waits for the pool's tasks.
        /// </summary>
        private int waitTimeout;

        private Logger log = Logger.GetLogger(typeof (ThreadPoolService));


        public ThreadPoolService()
        {
        }

        public uint MaxPoolSize
        {
            get { return maxPoolSize; }
            set { maxPoolSize = value; }
        }

        public uint QueueCapacity
        {
            get { return queueCapacity; }
            set { queueCapacity = value; }
        }

        public int WaitTimeout
        {
            get { return waitTimeout; }
            set { waitTimeout = value; }
        }

        protected override void InitializeService()
        {
            // Size and capacity are read only here, so setting them after initialization does not
            // resize the pool.
            pool = new ThreadPool(maxPoolSize, queueCapacity);
            // The pool is registered under the service's Name, so other services can find it by that name.
            RC.Register<IThreadPool>(pool, Name);
        }

        protected override void StartService()
        {
            // The pool's workers start with the tasks given to it.
        }

        protected override void StopService()
        {
            if (pool != null)
            {
                pool.Shutdown(waitTimeout);
            }
        }

        protected override void UnInitializeService()
        {
            if (pool != null)
            {
                // Uninitializing stops the pool; the pool reference is kept afterwards.
                RC.Unregister<IThreadPool>(Name);
                pool.Dispose();
            }
        }
    }
}
