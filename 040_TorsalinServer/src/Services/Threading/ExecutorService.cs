using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using Torsalin.Common.Exceptions;
using Torsalin.Common.Logging;
using Torsalin.Common.Threading;
using Torsalin.Common.Workflow;

namespace Torsalin.Server.Services.Threading
{
    /// <summary>
    /// Hosted service that owns one Executor bound to a named thread pool and forwards its
    /// lifecycle calls to it.
    /// </summary>
    public class ExecutorService : ServiceBasis
    {
        private string threadPoolName;
        private Executor executor;
        private bool checkUniqueness;

        private readonly Logger log = Logger.GetLogger(typeof (ExecutorService));


        public ExecutorService()
        {
            // Default pool name, used whenever ThreadPoolName is left unset before initialization.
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
            // The pool name is read only here, so changing ThreadPoolName after initialization has
            // no effect on the running executor.
            executor = new Executor(threadPoolName);
            // Configure is skipped when the configuration is absent or has no child nodes, leaving
            // the executor on its defaults.
            if (Instance.Configuration != null && Instance.Configuration.ChildNodes.Count > 0)
            {
                executor.Configure(Instance.Configuration);
            }
            executor.Initialize();
        }

        protected override void StartService()
        {
            if(executor != null)
            {
                // The state check makes a repeated start a no-op instead of starting the executor
                // twice.
                if(executor.State != ServiceState.Running)
                {
                    executor.Start();
                }
            }
        }

        protected override void StopService()
        {
            if(executor != null)
            {
                if(executor.State == ServiceState.Running)
                {
                    executor.Stop();
                }
            }
        }

        protected override void UnInitializeService()
        {
            // Stops a running executor before uninitializing it, so teardown works whether or not
            // StopService ran first.
            if(executor != null)
            {
                if (executor.State == ServiceState.Running)
                {
                    executor.Stop();
                }
                executor.UnInitialize();   
            }
        }

        public override List<object> GetState()
        {
            List<object> states = new List<object>();
            // Returns a single-entry list holding the executor's own state.
            states.Add(executor.GetState());
            return states;
        }
    }
}
