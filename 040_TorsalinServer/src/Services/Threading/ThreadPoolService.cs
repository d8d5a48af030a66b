using Torsalin.Common.Logging;
using Torsalin.Common.Threading;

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
        /// Stored and exposed but not passed to the pool.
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
            pool = new FixedThreadPool(maxPoolSize, queueCapacity);
            // The pool takes the service's Name, so other services can find it by that name.
            pool.Name = Name;
        }

        protected override void StartService()
        {
            if(pool != null)
            {
                // A pool that is already running is not started again.
                if(pool.State != ServiceState.Running)
                {
                    pool.Start();
                }
            }
        }

        protected override void StopService()
        {
            if (pool != null)
            {
                if (pool.State == ServiceState.Running)
                {
                    pool.Stop();
                }
            }
        }

        protected override void UnInitializeService()
        {
            if (pool != null)
            {
                // Uninitializing only stops a running pool; the pool reference is kept afterwards.
                if (pool.State == ServiceState.Running)
                {
                    pool.Stop();
                }
            }
        }
    }
}
