using Torsalin.Common.Threading;
using Torsalin.ReferenceCollector;

namespace Torsalin.Server.Services.Processing.MessageDriven
{
    /// <summary>
    /// Hosts one message-driven processing center over the named processing center: creates and
    /// configures it on initialize, starts it with the named executor service, and removes both
    /// links on uninitialize. The center is found under the service's name.
    /// </summary>
    public class MessageDrivenProcessingCenterService : ServiceBasis
    {
        private string processingCenterName;
        private string executorServiceName;

        private Torsalin.Common.Logging.Logger log = Torsalin.Common.Logging.Logger.GetLogger(typeof(MessageDrivenProcessingCenterService));
        private IProcessingCenter localProcessingCenter;
        private IExecutor localExecutor;
        private MessageDrivenProcessingCenter messageDrivenProcessingCenter;
        public string configuration;

        public string ProcessingCenterName
        {
            get
            {
                return processingCenterName;
            }
            set
            {
                processingCenterName = value;
            }
        }

        public string ExecutorServiceName
        {
            get
            {
                return executorServiceName;
            }
            set
            {
                executorServiceName = value;
            }
        }

        /// <summary>
        /// The tasks by subject: "Subject=Task type, Assembly" separated by ";".
        /// </summary>
        public string Configuration
        {
            get
            {
                return configuration;
            }
            set
            {
                configuration = value;
            }
        }

        public MessageDrivenProcessingCenter MessageDrivenProcessingCenter
        {
            get
            {
                return messageDrivenProcessingCenter;
            }
        }

        protected override void InitializeService()
        {
            // Throws when the processing center is not registered: the service depends on it.
            localProcessingCenter = RC.Get<IProcessingCenter>(ProcessingCenterName);
        }

        protected override void StartService()
        {
            // Without an executor name the tasks run on the thread that delivers the message.
            localExecutor = ExecutorServiceName != null && RC.IsRegistered<IExecutor>(ExecutorServiceName) ? RC.Get<IExecutor>(ExecutorServiceName) : null;
            messageDrivenProcessingCenter = new MessageDrivenProcessingCenter(Name, localProcessingCenter, localExecutor) { Configuration = Configuration };
            // Published under the service's name so other parts (the modules' MessageDrivenServiceName) find it.
            RC.Register(messageDrivenProcessingCenter, Name);
            // Started last, after it is given the executor.
            messageDrivenProcessingCenter.Start();
        }

        protected override void StopService()
        {
            messageDrivenProcessingCenter.Stop();
            RC.Unregister<MessageDrivenProcessingCenter>(Name);
        }

        /// <summary>
        /// Drops the links InitializeService and StartService made.
        /// </summary>
        protected override void UnInitializeService()
        {
            localExecutor = null;
            localProcessingCenter = null;
            messageDrivenProcessingCenter = null;
        }
    }
}
