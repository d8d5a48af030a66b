namespace Torsalin.Server.Services.Logging
{
    using Torsalin.Server;
    using Torsalin.Common;
    using Torsalin.Common.Logging;
    using Torsalin.Common.WCF;
    using System.ServiceProcess;

    /// <summary>
    /// Hosts the log-receiving WCF service for the lifetime of the server service; the host manager
    /// exists only between InitializeService and UnInitializeService.
    /// </summary>
    public class NLogRecieverServicePublisher : ServiceBasis
    {
        #region - Local Variable(s) -
        private Logger log;
        private ServiceHostManager hostManager;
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
        protected  override void InitializeService()
        {
            base.InitializeService();
            // Built from the configured name properties, so they must be set before
            // initialization; the host is only prepared here and starts listening in StartService.
            this.hostManager = new ServiceHostManager(this.ServiceHostName, null, this.BindingName, this.BehaviorName, this.AddressName);
            // The receiver type and authentication name are passed through as strings.
            this.hostManager.InitializeHost(logRecieverType, authenticationServeName);
        }

        protected  override void StartService()
        {
            base.StartService();
            this.hostManager.StartHost();
        }

        protected  override void StopService()
        {
            // Base stop runs before the host is closed, so the listener can still accept calls
            // while the base class stops.
            base.StopService();
            this.hostManager.CloseHost();
        }

        protected override void UnInitializeService()
        {
            base.UnInitializeService();
            // Dropping the manager means StartService or StopService after uninitialization throws
            // until InitializeService runs again.
            this.hostManager = null;
        }
        #endregion
    }
}
