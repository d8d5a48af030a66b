/*
 * Publishes a sign-in service over WCF as a hosted service. Initialization resolves the host
 * manager from RC and builds an IAuthentication instance by type name, with DataSource as its only
 * constructor argument. It then makes sure RC holds an IUserSession and wraps both objects in a
 * WCFManagementAuthentication. Start publishes that object as IWcfAuthentication at AddressName,
 * and stop closes the same address. Start and stop always report completion, logging failures
 * rather than passing them on.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Torsalin.Common.WCF;
using Torsalin.Common;
using Torsalin.Common.Logging;
using System.ServiceModel.Description;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Permission;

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

        /// <summary>
        /// Returns every type declared in the assembly that contains WCFManagementAuthentication,
        /// so the list grows with that assembly.
        /// </summary>
        public static IEnumerable<Type> GetKnownTypes()
        {
            return typeof(WCFManagementAuthentication).Assembly.GetTypes();
        }

        /// <summary>
        /// Assembly-qualified, so Type.GetType can load the type from the named assembly at run
        /// time.
        /// </summary>
        const string AuthenticationTypeName = "Torsalin.Permission.BaseAuthentication, Torsalin.Permission";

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
                // The sign-in is published through the WCF host service named ServiceHostName, over
                // 028's BaseAuthentication on DataSource (028 builds above this assembly, so it is
                // loaded by name); the sessions are kept in the IUserSession of RC.
                hostManager = (ServiceHostManager)RC.Get<IServiceHostManager>(serviceHostName);
                // Type.GetType with true throws instead of returning null when the type cannot be
                // found. CreateInstance needs a public constructor taking one string, and the cast
                // throws if the type is not an IAuthentication. A null DataSource is passed as the
                // empty string, and every failure here goes to RaiseInitiateCompleted(ex).
                IAuthentication authentication = (IAuthentication)Activator.CreateInstance(Type.GetType(AuthenticationTypeName, true), dataSource ?? string.Empty);

                // A session store is registered only if RC has none, so a store registered earlier
                // by another service is shared. The second Get returns whichever instance RC then
                // holds.
                if (RC.Get<IUserSession>() == null)
                {
                    RC.Register<IUserSession>(new UserSession());
                }

                wcfAuthentication = new WCFManagementAuthentication(authentication, RC.Get<IUserSession>());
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
                // If initialization failed, hostManager or wcfAuthentication is null and the error
                // is only logged; completion is raised either way.
                hostManager.PublishEndpoint(typeof(IWcfAuthentication), wcfAuthentication, bindingName, behaviorName, addressName);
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
                hostManager.CloseEndpoint(addressName);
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
                // After the host manager is dropped, a full collection runs, then the code waits
                // for the finalizers that collection queued. A second collection follows so
                // objects released by those finalizers are reclaimed too.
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
