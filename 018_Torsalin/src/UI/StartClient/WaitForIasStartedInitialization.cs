/*
 * Waits during client start-up until the "IIAS" item of a ManagementContext reports started,
 * returning a failure ScreenInitStruct with a resource message once a configured timeout passes.
 * Execute and TryRepair both get their context through GetManagementContext, which retries while
 * the service is unavailable. Execute then polls IsStarted and updates Progress as a share of the
 * time elapsed since the form loaded. TryRepair starts the items that are not running and then
 * fetches and refreshes a new context. The timeout and the poll delay come from appSettings.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Threading;

using Torsalin.UI.Authentication;

using System.Configuration;
using Torsalin.Server.Management.Client;
using System.Windows;
using System.Drawing.Imaging;

#pragma warning disable CS1591

namespace Torsalin.UI.StartClient
{
    public class WaitForIasStartedInitialization : IScreenInitialization
    {
        TimeSpan maxWaitTime;
        String rootWcfAddress;
        String devLogin;
        String devPass;
        Int32 aag;

        public String Name
        {
            get
            {
                return UI.StartClient.Properties.Resources.WaitForIasStartedInitialization;
            }
        }

        public WaitForIasStartedInitialization(String rootWcfAddress)
        {
            // Int32.Parse throws if the setting is missing or not numeric. For example, "30" sets
            // a 30-second limit that applies to both the connection retries and the IIAS poll.
            this.maxWaitTime = TimeSpan.FromSeconds(Int32.Parse(ConfigurationManager.AppSettings["IasStartInitializationTimeoutSeconds"]));
            this.devLogin = ConfigurationManager.AppSettings["DevLogin"];
            this.devPass = ConfigurationManager.AppSettings["DevPass"];
            this.rootWcfAddress = rootWcfAddress;
            this.aag = Int32.Parse(ConfigurationManager.AppSettings["AutoAdmitAcl"]);
        }

        /// <summary>
        /// This constructor takes the credentials from the caller, where the other one reads them
        /// from the DevLogin and DevPass settings.
        /// </summary>
        public WaitForIasStartedInitialization(String rootWcfAddress, String userName, String userPass)
        {
            this.maxWaitTime = TimeSpan.FromSeconds(Int32.Parse(ConfigurationManager.AppSettings["IasStartInitializationTimeoutSeconds"]));
            this.devLogin = userName;
            this.devPass = userPass;
            this.rootWcfAddress = rootWcfAddress;
            this.aag = Int32.Parse(ConfigurationManager.AppSettings["AutoAdmitAcl"]);
        }

        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            ManagementContext mServer;
            try
            {
                mServer = GetManagementContext();
            }
            catch (ServiceUnavailableException ex)
            {
                return new ScreenInitStruct(UI.StartClient.Properties.Resources.IasNotStartError, ex, false);
            }

            while (!mServer.Items["IIAS", false].IsStarted)
            {
                // The deadline is measured from form.TimeFormLoaded, not from this call, so time
                // already spent in GetManagementContext counts against it.
                if (DateTime.Now - form.TimeFormLoaded > maxWaitTime)
                {
                    return new ScreenInitStruct(UI.StartClient.Properties.Resources.IasNotStartError, null, false);
                }

                Thread.Sleep(Int32.Parse(ConfigurationManager.AppSettings["QuerySystemStatusDelay"]));

                // For example, with a 60-second limit and 15 seconds since load, this gives 25.
                // The value is not clamped, so it can pass 100 just before the next check returns
                // the error.
                this.Progress = (int)(100.0 * (DateTime.Now - form.TimeFormLoaded).TotalMilliseconds / maxWaitTime.TotalMilliseconds);
            }

            int rag = 0;

            //тк все здесь все запущено уже и нет результата работы нормального...только дев режим
            if (!String.IsNullOrEmpty(devLogin) || !String.IsNullOrEmpty(devPass))
            {
                return new ScreenInitStruct("Ок", null, true, rag, "");
            }

            return new ScreenInitStruct("Ок", null, true, rag, "");
        }

        ManagementContext GetManagementContext()
        {
            ManagementContext mServer = null;
            // The start time is taken per call, so each call of this method gets its own full
            // maxWaitTime.
            DateTime started = DateTime.Now;

            // Retries while the management service throws ServiceUnavailableException, until
            // maxWaitTime has passed; that last one and any other exception leave this loop and
            // propagate to the caller.
            while (mServer == null)
            {
                try
                {
                    // The delay comes before each attempt, so even a first attempt that succeeds
                    // waits one QuerySystemStatusDelay interval, in milliseconds.
                    Thread.Sleep(Int32.Parse(ConfigurationManager.AppSettings["QuerySystemStatusDelay"]));
                    mServer = new ManagementContext();
                    if (mServer.Items["IIAS", false].IsStarted)
                        mServer.Refresh("IIAS");
                }
                catch (ServiceUnavailableException)
                {
                    // Setting mServer back to null keeps the loop running, and the next attempt
                    // builds a new context.
                    if (DateTime.Now - started > maxWaitTime)
                        throw;
                    mServer = null;
                }
            }

            return mServer;
        }

        Int32 GetStoppedServiceCount()
        {
            ManagementContext mServer = GetManagementContext();

            // ManagementService is excluded from this count, and any other item that is not
            // started is counted.
            return mServer.Items.Where(x => x.Name != "ManagementService" && !x.IsStarted).Count();
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            ManagementContext mServer;
            try
            {
                mServer = GetManagementContext();
            }
            catch (ServiceUnavailableException ex)
            {
                return new ScreenInitStruct(UI.StartClient.Properties.Resources.IasNotStartError, ex, false);
            }

            try
            {
                // ToList fixes the set of stopped items before any start is attempted. An
                // InvalidOperationException from one start skips the remaining items.
                mServer.Items.
                    Where(x => !x.IsStarted).
                    ToList().
                    ForEach(z => z.StartService());
            }
            catch (InvalidOperationException ex)
            {
                return new ScreenInitStruct(UI.StartClient.Properties.Resources.CannotStartServices, ex, false);
            }

            // A new context is fetched, which again waits at least one delay, and Refresh is
            // called with no name, unlike the IIAS-only refresh.
            mServer = GetManagementContext();
            mServer.Refresh();

            return new ScreenInitStruct("Ок", null, true);
        }

        Int32 progress = 0;
        public Int32 Progress
        {
            get
            {
                return progress;
            }
            // Only Execute changes this value.
            private set
            {
                progress = value;
            }
        }

        /// <summary>
        /// This is always true, so this step is reported as running after authentication.
        /// </summary>
        public Boolean IsPostAuthentication
        {
            get
            {
                return true;
            }
        }

        public void SettingsLinkClick(IAuthenticationForm form)
        {
        }
    }
}
