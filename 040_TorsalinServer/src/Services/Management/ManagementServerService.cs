/*
 * Runs the management server as a hosted service. Initialization looks up the WCF host manager
 * registered in RC under ServiceHostName. Start publishes a WCFManagementServer around
 * Server.ManagementServer at AddressName and then starts that server on a pool thread. Stop closes
 * the endpoint while the server stops in the background. Each lifecycle method reports through the
 * matching Raise...Completed call of ServiceBasis, and hostManager carries state from
 * initialization into start and stop, so InitializeService must run first.
 */
using System;
using System.ServiceModel;
using System.Threading;
using Torsalin.Common.Management;
using Torsalin.Common.Logging;
using Torsalin.Common.WCF;
using Torsalin.ReferenceCollector;

namespace Torsalin.Server.Services.Management
{
    public class ManagementServerService : ServiceBasis
    {
        string serviceHostName;

        public string ServiceHostName 
        {
            get
            {
                return serviceHostName;
            }
            set
            {
                serviceHostName = value;
            }
        }

        string bindingName;

        public string BindingName 
        {
            get
            {
                return bindingName;
            }
            set
            {
                bindingName = value;
            }
        }

        string behaviorName;

        public string BehaviorName 
        {
            get
            {
                return behaviorName;
            }
            set
            {
                behaviorName = value;
            }
        }

        /// <summary>
        /// Used both to publish and to close the endpoint, so it must keep the same value between
        /// StartService and StopService.
        /// </summary>
        string addressName;

        public string AddressName 
        {
            get
            {
                return addressName;
            }
            set
            {
                addressName = value;
            }
        }

        Logger log;
        ServiceHostManager hostManager;
        WCFManagementServer wcfManagementServer;

        public ManagementServerService()
        {
            // The logger is named after the runtime type, so a subclass logs under its own full
            // name.
            log = LogManager.GetLogger(this.GetType().FullName);
        }

        protected override void InitializeService()
        {
            // The cast throws InvalidCastException if RC holds some other IServiceHostManager
            // implementation; any lookup failure goes to RaiseInitiateCompleted(ex) instead of a
            // normal completion.
            try
            {
                // the host manager service registers itself in RC when it starts, before this one
                hostManager = (ServiceHostManager)RC.Get<IServiceHostManager>(ServiceHostName);
            }
            catch (Exception ex)
            {
                RaiseInitiateCompleted(ex);
                return;;
            }

            RaiseInitiateCompleted();
        }

        protected override void StartService()
        {
            // Without a host manager, start is only logged and then reported as completed with no
            // error argument.
            if (hostManager == null)
            {
                log.Error("Host manager not initialized");
                RaiseStartServiceCompleted();
                return;
            }

            try
            {
                // The endpoint exposes IRemoteManagementServer through a new WCFManagementServer
                // that forwards to Server.ManagementServer; the binding, behavior and address
                // names are handed to the host manager as configured.
                hostManager.PublishEndpoint(typeof(IRemoteManagementServer), new WCFManagementServer(Server.ManagementServer), BindingName, BehaviorName, AddressName);
            }
            catch (Exception ex)
            {
                log.Error("Error starting up service: " + ex.Message);
                RaiseStartServiceCompleted();
                return;
            }

            // Start runs on a pool thread, so StartService returns at once. Completion is raised
            // from that thread only after Start and the lookup finish, and both success and
            // failure call RaiseStartServiceCompleted with no error.
            ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        log.Info("Start management server service.");

                        Server.ManagementServer.Start();

                        // The cast throws if the object registered as RemoteServer is not a
                        // WCFManagementServer; the catch below turns that into a log entry.
                        wcfManagementServer = (WCFManagementServer)Server.ManagementServer.GetManageableObject("RemoteServer");

                        log.Info("Management server service started.");
                    }
                    catch (Exception ex)
                    {
                        log.Error("Error starting management server service: " + ex.Message);
                        RaiseStartServiceCompleted();
                        return;
                    }

                    RaiseStartServiceCompleted();
                });
        }

        protected override void StopService()
        {
            try
            {
                // Stop is queued and not awaited, so CloseEndpoint and RaiseStopServiceCompleted
                // can run before Stop finishes, and Stop errors are only logged on the pool
                // thread.
                ThreadPool.QueueUserWorkItem(state =>
                    {
                        try
                        {
                            Server.ManagementServer.Stop();
                        }
                        catch (Exception ex)
                        {
                            log.Error("Error stopping management server service: " + ex.Message);
                        }
                    });

                // If InitializeService failed, hostManager is null here and the resulting
                // exception is logged by the outer catch.
                hostManager.CloseEndpoint(AddressName);
            }
            catch (Exception ex)
            {
                log.Error("Error stopping service: " + ex.Message);
            }

            RaiseStopServiceCompleted();
        }

        protected override void UnInitializeService()
        {
            try
            {
                // With the reference dropped, a later StartService takes the no-host-manager
                // branch until InitializeService runs again.
                hostManager = null;
            }
            catch (Exception ex)
            {
                log.Error("Error uninitializing service: " + ex.Message);
            }

            RaiseUnInitiateCompleted();
        }
    }
}
