/*
 * Checks that the server can be reached before the start-up sequence goes on. Execute shows a
 * waiting message, resolves the server manager, then asks the service to check the connection.
 * Success gives a true result. A missing endpoint or a failed check shows a message box and shuts
 * the application down. TryRepair resets the settings and reports success. Name and Progress are
 * plain stored values, and the settings link does nothing.
 */
using System;
using System.Windows;

using Torsalin.UI.Authentication;

using Torsalin.Server.Management;
using System.ServiceModel;

#nullable enable

namespace Torsalin.UI.StartClient
{
    public class IASConnection : IScreenInitialization
    {
        private string _name = string.Empty;
        private int _progress;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            form.SetErrorMessage(StartClientStrings.WaitConnectionToServer);
            try
            {
                Server.Management.ServerManager.Resolve();
            }
            catch (EndpointNotFoundException)
            {
                MessageBox.Show(StartClientStrings.ServerNotFoundText,
                    StartClientStrings.AbortCaption, MessageBoxButton.OK);

                ApplicationState.Shutdown();
            }

            // This line is also reached after the EndpointNotFoundException branch, because that
            // branch does not return after Shutdown.
            if (ServerManager.Service.CheckConnection())
                return new ScreenInitStruct { Result = true };

            form.SetErrorMessage(StartClientStrings.ServerNotFoundText);
#pragma warning disable WPF0001 // Currently unsupported with multithreading apartment model
            MessageBox.Show(StartClientStrings.ServerNotFoundText
                            , StartClientStrings.AbortCaption, MessageBoxButton.OK);
#pragma warning restore WPF0001 // Currently unsupported with multithreading apartment model

            ApplicationState.Shutdown();
            // Result is left false, so a failed check reports failure with empty messages.
            return new ScreenInitStruct { ErrorMessage = "", DescriptionMessage = "" };
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            ApplicationState.RepairSettings();
            return new ScreenInitStruct { Result = true };
        }

        public int Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
            }
        }

        public bool IsPostAuthentication => true;

        public void SettingsLinkClick(IAuthenticationForm form) { }

    }
}
