using System.Net.Sockets;
using Torsalin.Server.Services.WCF;
using Torsalin.Common;
using Torsalin.Common.Configuration;
using Torsalin.Common.Infrastructure;
using Torsalin.Common.Logging;
using Torsalin.Server.Configuration;


namespace Torsalin.Server.Services.WebServer
{
    /// <summary>
    /// This service serves a virtual path in the device. It contains support for (only) GET and POST methods.
    /// </summary>
    public class WebServerService : AsynchronousServiceBasis
    {
        private int port;
        private string virtualPath;
        private string physicalPath;
        private string authenticationServiceDataSource;

        private Logger log = LoggerFactory.DefaultInstance.GetLogger(typeof(WebServerService));

        private ASPWebServer webServer;

        /// <summary>
        /// Get or sets the port the web server listens on.
        /// </summary>
        public int Port
        {
            get { return this.port; }
            set
            {
                // Only the sign is checked. No upper bound is enforced, so a value above 65535
                // reaches ASPWebServer unchanged.
                Check.NotNegative(value, "value");

                this.port = value;
            }
        }
        /// <summary>
        /// Get or sets the virtual path of the ASP Files.
        /// </summary>
        public string VirtualPath
        {
            get { return this.virtualPath; }
            set
            {
                Check.NotNull(value, "value");

                this.virtualPath = value;
            }
        }

        /// <summary>
        /// Get or sets the physical path of the ASP Files.
        /// </summary>
        public string PhysicalPath
        {
            get { return this.physicalPath; }
            set
            {
                Check.NotNull(value, "value");

                this.physicalPath = value;
            }
        }

        /// <summary>
        /// Gets or sets the authentication service data source
        /// </summary>
        public string AuthenticationServiceDataSource
        {
            get { return this.authenticationServiceDataSource; }
            set
            {
                Check.Argument.IsNotEmpty(value, "value");

                this.authenticationServiceDataSource = value;
            }
        }

        /// <summary>
        /// Initializes the service.
        /// </summary>
        protected override void InitializeService()
        {
            // Values are assigned through the property setters, so configuration values pass the
            // same checks as direct assignment. A rejected value throws here, before any server is
            // built, and leaves the properties assigned before it already set.
            WebConfiguration configuration
                = ConfigurationSerializer.Deserialize<WebConfiguration>(this.ConfigurationContext.CurrentSection);

            this.Port = configuration.Port;
            this.VirtualPath = configuration.VirtualPath;
            this.PhysicalPath = configuration.PhysicalPath;
            this.AuthenticationServiceDataSource = configuration.AuthenticationServiceDataSource;
        }

        /// <summary>
        /// Starts the Service. This method may return before the service is actually started.
        /// </summary>
        protected override void StartService()
        {
            this.log.InfoFormat("Starting the Web Server. Waiting for client requests at port {0}.", this.Port);
           
            // Create and start the webserver.
            this.webServer = new ASPWebServer(this.Port, this.VirtualPath, this.PhysicalPath,
                                                            this.AuthenticationServiceDataSource);

            // The new instance has just replaced any earlier one in the field. Status becomes
            // Running only after Start returns; if Start throws, the status is left unchanged.
            this.webServer.Start();
            this.SetStatus(ServiceStatus.Running);

            this.log.InfoFormat("The Web Server Completed Successfully. Request Count: {0}, MaximumNumberWorkerThreads: {1}",
                        this.webServer.RequestCount,
                        this.webServer.MaximumNumberWorkerThreads);
        }

        /// <summary>
        /// Stops the service. This method may return before the service is actually stopped. The called must Pool
        /// the Status property to verify if the service is actually stopped.
        /// </summary>
        protected override void StopService()
        {
            // If still running, stop it.
            if (this.webServer != null)
            {
                // The field is not cleared afterwards, so a later stop calls Stop again on the
                // same instance.
                this.webServer.Stop();
            }

            // Reported as Stopped even when no server was ever started, since webServer is then
            // null.
            this.SetStatus(ServiceStatus.Stopped);
        }

        /// <summary>
        /// Uninitialize service.
        /// </summary>
        protected override void UnInitializeService()
        {
            // No configurations to uninitialize
        }
    }
}
