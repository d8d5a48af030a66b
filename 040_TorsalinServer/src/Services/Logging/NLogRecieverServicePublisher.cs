/*
 * Hosts an NLog log receiver as a service endpoint through a named host manager. InitializeService
 * resolves the host manager and creates the receiver object from a configured type name.
 * StartService publishes that object under the NLog ILogReceiverServer contract with the
 * configured binding, behavior and address names. StopService closes the endpoint by address, and
 * UnInitializeService drops the host manager. Start and Stop both use the host manager, so
 * InitializeService must run before them.
 */
namespace Torsalin.Server.Services.Logging
{
    using Torsalin.Server;
    using Torsalin.Common;
    using Torsalin.Common.Logging;
    using Torsalin.Common.WCF;
    using System.ServiceProcess;

    public class NLogRecieverServicePublisher : ServiceBasis
    {
        #region - Local Variable(s) -
        private Logger log;
        private ServiceHostManager hostManager;
        /// <summary>
        /// Held as object because its type is known only at run time from LogRecieverType;
        /// UnInitializeService leaves it set.
        /// </summary>
        private object reciever;
        private string serviceHostName;
        private string bindingName;
        private string behaviorName;
        private string addressName;
        private string logRecieverType;
        private string authenticationServeName;
        #endregion
        #region - Public Properties -

        public string ServiceHostName
        {
            get { return this.serviceHostName; }
            set { this.serviceHostName = value; }
        }

        public string BindingName
        {
            get { return this.bindingName; }
            set { this.bindingName = value; }
        }

        public string BehaviorName
        {
            get { return this.behaviorName; }
            set { this.behaviorName = value; }
        }

        public string AddressName
        {
            get { return this.addressName; }
            set { this.addressName = value; }
        }

        public string LogRecieverType
        {
            get { return this.logRecieverType; }
            set { this.logRecieverType = value; }
        }

        public string AuthenticationServeName
        {
            get { return this.authenticationServeName; }
            set { this.authenticationServeName = value; }
        }
        #endregion

        #region - Public Service Methods -
        /// <summary>
        /// The cast to ServiceHostManager throws if the registered implementation is another type.
        /// Type.GetType with true throws when the type name cannot be resolved, and the type needs
        /// a constructor that accepts the authentication name.
        /// </summary>
        protected  override void InitializeService()
        {
            // The host manager is found by its configured name; the receiver is only prepared here
            // and starts listening in StartService.
            this.hostManager = (ServiceHostManager)Torsalin.ReferenceCollector.RC.Get<IServiceHostManager>(this.ServiceHostName);
            // The receiver type is created with the authentication name.
            this.reciever = System.Activator.CreateInstance(System.Type.GetType(logRecieverType, true), authenticationServeName);
        }

        protected  override void StartService()
        {
            // StopService closes by the current AddressName value, so it must still match the one
            // used here.
            this.hostManager.PublishEndpoint(typeof(NLog.LogReceiverService.ILogReceiverServer), this.reciever, this.BindingName, this.BehaviorName, this.AddressName);
        }

        protected  override void StopService()
        {
            this.hostManager.CloseEndpoint(this.AddressName);
        }

        protected override void UnInitializeService()
        {
            // Does not close the endpoint; that is left to StopService.
            this.hostManager = null;
        }
        #endregion
    }
}
