/*
 * Hosts an Executor as a server service. Initialization builds the executor over the IThreadPool
 * that RC holds under ThreadPoolName and registers it as IExecutor under this service's Name.
 * Start and stop pass straight through, and uninitialization unregisters and disposes it. The pool
 * therefore has to be registered before this service initializes.
 */
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using System.Threading;
using Torsalin.Common.Logging;
using Torsalin.Common.Threading;
using Torsalin.ReferenceCollector;

namespace Torsalin.Server.Services.Threading
{
    public class ExecutorService : ServiceBasis
    {
        private string threadPoolName;
        private Executor executor;
        /// <summary>
        /// Passed unchanged to the Executor constructor; what it controls is decided inside
        /// Executor.
        /// </summary>
        private bool checkUniqueness;

        private readonly Logger log = Logger.GetLogger(typeof (ExecutorService));


        public ExecutorService()
        {
            // Default lookup name, used unless configured; it must equal the Name under which the
            // thread pool service registered its pool.
            threadPoolName = "threadPool";
        }
    
        public string ThreadPoolName
        {
            get { return threadPoolName; }
            set { threadPoolName = value; }
        }
    
        public bool CheckUniqueness
        {
            get { return checkUniqueness; }
            set { checkUniqueness = value; }
        }

        protected override void InitializeService()
        {
            executor = new Executor(RC.Get<IThreadPool>(threadPoolName), checkUniqueness);
            // The executor is registered under the service's Name, so schedulers find it by that name.
            RC.Register<IExecutor>(executor, Name);
        }

        protected override void StartService()
        {
            // The null checks let start, stop and uninitialize run before initialization without
            // throwing.
            if(executor != null)
            {
                // A repeated start is a no-op in the executor itself.
                executor.Start();
            }
        }

        protected override void StopService()
        {
            if(executor != null)
            {
                // Timeout is System.Threading.Timeout here, not a member of this class; Infinite
                // is -1.
                executor.Stop(Timeout.Infinite);
            }
        }

        protected override void UnInitializeService()
        {
            if(executor != null)
            {
                // Unregistering before Dispose stops later lookups by Name from returning a
                // disposed executor.
                RC.Unregister<IExecutor>(Name);
                executor.Dispose();   
            }
        }

        public override List<object> GetState()
        {
            List<object> states = new List<object>();
            // Returns a single-entry list holding the number of the executor's running tasks.
            states.Add(executor.ActiveThreadsCount);
            return states;
        }
    }
}
