using System;
using System.Collections.Generic;
using System.ServiceModel;
using Torsalin.Common.WCF;
using Torsalin.Common;
using Torsalin.Common.Logging;
using System.ServiceModel.Description;

namespace Torsalin.Server.Services.Management
{
    public class WCFManagementAuthenticationService : ServiceBasis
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

        string dataSource;

        public string DataSource 
        {
            get
            {
                return dataSource;
            }
            set
            {
                dataSource = value;
            }
        }

        public static IEnumerable<Type> GetKnownTypes()
        {
            return typeof(Common.Management.OperationInfo).Assembly.GetTypes();
        }

        Logger log;
        ServiceHostManager hostManager;
        WCFManagementAuthentication wcfAuthentication;

        public WCFManagementAuthenticationService()
        {
            log = LogManager.GetLogger(this.GetType().FullName);
        }

        protected override void  InitializeService()
        {
            try
            {
                hostManager = new ServiceHostManager();
                hostManager.HostProvider += (sender, e) =>
                {
                    e.Host = new ServiceHost(typeof(WCFManagementAuthentication));
                    e.Host.AddServiceEndpoint(typeof(ISessionManagement), new NetTcpBinding(bindingName), addressName);

                    ((ServiceBehaviorAttribute)e.Host.Description.Behaviors[typeof(ServiceBehaviorAttribute)]).InstanceContextMode = InstanceContextMode.Single;

                    e.Host.Description.Behaviors[typeof(ServiceBehaviorAttribute)].GetType().InvokeMember("SetDataSource",
                                                                                                          System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.InvokeMethod, null, e.Host.Description.Behaviors[typeof(ServiceBehaviorAttribute)], new object[] {dataSource});
                };
            }
            catch (Exception ex)
            {
                RaiseInitiateCompleted(ex);
                return;
            }

            RaiseInitiateCompleted();
        }

        protected override void StartService()
        {
            try
            {
                hostManager.Start();
            }
            catch (Exception ex)
            {
                log.Error("Error starting up service: " + ex.Message);
            }

            RaiseStartServiceCompleted();
        }

        protected override void StopService()
        {
            try
            {
                hostManager.Stop();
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
                hostManager = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            catch (Exception ex)
            {
                log.Error("Error uninitializing service: " + ex.Message);
            }

            RaiseUnInitiateCompleted();
        }
    }
}
