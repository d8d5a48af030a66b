using Torsalin.Common;
using Torsalin.Common.Collections;
using Torsalin.Common.Configuration;
using Torsalin.Common.Management;
using Torsalin.Common.Querying;
using Torsalin.Common.Threading;
using Torsalin.Server.Management;
using System.Collections.Generic;
using System.Xml;

namespace Torsalin.Server.Services.Processing.MessageDriven
{
    /// <summary>
    /// Hosts one processing center: creates and configures it on initialize, registers it with the
    /// named executor service on start, and removes both links on uninitialize.
    /// </summary>
    public class MessageDrivenProcessingCenterService : ServiceBasis
    {
        private string processingCenterName;
        private string executorServiceName;

        private Torsalin.Common.Logging.Logger log = new Torsalin.Common.Logging.Logger(typeof(MessageDrivenProcessingCenterService));
        private IProcessingCenter localProcessingCenter;
        private IExecutor localExecutor;
        private MessageDrivenProcessingCenter messageDrivenProcessingCenter;
        public XmlElement configuration;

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

        public XmlElement Configuration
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

        protected override void InitializeService()
        {
            // A center already built by an earlier initialize is reused instead of recreated and
            // reconfigured.
            if (localProcessingCenter == null)
            {
                localProcessingCenter = (IProcessingCenter)ConfigurationTools.ConfigureClass(Manager, ProcessingCenterName);
                localProcessingCenter.Configure(Configuration);
            }

            // Created on every initialize, so it always points at the current local center;
            // LocalExecutor is set only later in StartService.
            messageDrivenProcessingCenter = new MessageDrivenProcessingCenter { ProcessingCenterName = ProcessingCenterName, LocalProcessingCenter = localProcessingCenter };

            if (Manager != null)
            {
                // Publishes the center under "ProcessingCenter." plus its name so other parts can
                // find it; two services with the same name overwrite each other here.
                Manager.Settings["ProcessingCenter." + ProcessingCenterName] = localProcessingCenter;
            }
        }

        protected override void StartService()
        {
            // Without an executor name the center still starts but is never registered and the
            // message-driven center gets no executor.
            if (ExecutorServiceName != null)
            {
                // Throws if the named service is not present in Manager.Services; a runner that is
                // not an IExecutor yields null and skips registration.
                localExecutor = ((IServiceManager)Manager.Services[ExecutorServiceName]).Service.Runner as IExecutor;
                if (localExecutor != null)
                {
                    localExecutor.RegisterProcessingCenter(ProcessingCenterName, localProcessingCenter);
                }
                messageDrivenProcessingCenter.LocalExecutor = localExecutor;
            }

            // Started last, after it is registered with the executor.
            localProcessingCenter.Start();
        }

        protected override void StopService()
        {
        }

        /// <summary>
        /// Reverses StartService and InitializeService registration; the center itself is not
        /// stopped here and StopService does nothing.
        /// </summary>
        protected override void UnInitializeService()
        {
            if (localExecutor != null)
            {
                localExecutor.UnregisterProcessingCenter(ProcessingCenterName, localProcessingCenter);
                localExecutor = null;
            }
            if ((Manager != null) && (Manager.Settings.ContainsKey("ProcessingCenter." + processingCenterName)))
            {
                Manager.Settings.Remove("ProcessingCenter." + processingCenterName);
            }
        }
    }
}
