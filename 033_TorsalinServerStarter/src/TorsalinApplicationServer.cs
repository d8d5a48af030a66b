namespace Torsalin.Server.Starter
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.ServiceProcess;
    using System.Threading;

    using Torsalin.Server;
    using Torsalin.Server.Exceptions;

    /// <summary>
    /// Service host for the application server; it writes startup and shutdown failures to its own
    /// event log.
    /// </summary>
    public class TorsalinApplicationServer : ServiceBase, IApplicationServerListener
    {
        private const string eventLogLog = "TorsalinApplicationServerLog";

        private const string eventLogSource = "Torsalin Application Server Service";

        private EventLog eventLog;

        private IServer server;

        private CultureInfo culture;

        public TorsalinApplicationServer(CultureInfo culture)
        {
            // Stored so that the service thread running OnStart uses the UI culture chosen on the
            // command line.
            this.culture = culture;

            this.InitializeComponent();

            this.eventLog = new EventLog();
            this.eventLog.Log = eventLogLog;
            this.eventLog.Source = eventLogSource;
        }

        protected override void OnStart(string[] args)
        {
            this.StartServer();
        }

        protected override void OnStop()
        {
            this.StopServer();
        }

        protected override void OnShutdown()
        {
            this.StopServer();
        }

        /// <summary>
        /// Called when the Server receives notification of a power status change event.
        /// </summary>
        /// <param name="powerStatus">A <see cref="PowerBroadcastStatus"/> value that specifies how the <see cref="TorsalinApplicationServer"/> should behave in response to the power status change event.</param>
        /// <returns>
        ///     <see langword="true"/> to indicate that the Server handled the notification event of the power status change; otherwise, <see langword="false"/>.
        /// </returns>
        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            // Only a low battery stops the server; every other power event is reported as
            // unhandled.
            if (powerStatus == PowerBroadcastStatus.BatteryLow)
            {
                this.StopServer();

                return true;
            }

            return false;
        }

        private void StartServer()
        {
            try
            {
                Thread.CurrentThread.CurrentUICulture = this.culture;

                // An existing instance is reused, so a start after a failed start does not create
                // a second server.
                if (this.server == null)
                {
                    this.server = new ApplicationServer(this);
                }

                this.server.Start();
            }
            catch (Exception ex)
            {
                this.eventLog.WriteEntry(ex.ToString(), EventLogEntryType.Error);

                // Rethrowing after logging lets the service controller see the start or stop as
                // failed.
                throw;
            }
        }

        private void StopServer()
        {
            try
            {
                // Skips Stop when the server was never created or is not running, so OnStop
                // followed by OnShutdown stops it only once.
                if (this.server != null && this.server.IsStarted)
                {
                    this.server.Stop();
                    this.server = null;
                }
            }
            catch (Exception ex)
            {
                this.eventLog.WriteEntry(ex.ToString(), EventLogEntryType.Error);

                throw;
            }
        }

        #region IApplicationServerListener Members

        /// <summary>
        /// Stopping through ServiceBase.Stop makes the service controller run OnStop, which stops
        /// the server.
        /// </summary>
        public void CriticalServerError(CriticalServerException exception)
        {
            this.Stop();
        }

        public void ServerStart()
        {
            this.eventLog.WriteEntry("Server started.", EventLogEntryType.Information);
        }

        public void ServerStop()
        {
            this.eventLog.WriteEntry("Server stopped.", EventLogEntryType.Information);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Метод генерируется дизайнером, не следует изменять
        /// его содержимое с помощью редактора кода. 
        /// </summary>
        private void InitializeComponent()
        {
            //
            // TorsalinApplicationServer
            // 
            this.AutoLog = false;
            this.CanHandlePowerEvent = true;
            this.CanShutdown = true;
            this.ServiceName = "Torsalin Application Server";
        }

        #endregion

        #endregion
    }
}
