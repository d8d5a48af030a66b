using System;
using System.Windows.Threading;
using Torsalin.UI.StartClient;
using Torsalin.UI.Authentication;
using Priravo.Client;
using Utils.Log;

namespace Priravo.Bkpo.UI.Initialization
{
    /// <summary>
    /// Post-authentication step that shows the main window.
    /// </summary>
    public class MainWindowInitialization : IScreenInitialization
    {
        public string Name => "InitializationMainWindow";

        /// <summary>
        /// StartClientForm stops at the first failed post-stage; the main window checks the protection
        /// file again itself, so it is shown only over a file that passes (MapXFileMapInizialization).
        /// </summary>
        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            var mapXFileMap = MapXFileMap.Initialize();
            if (mapXFileMap.Status != MapXFileMapStatus.Ok)
                return new ScreenInitStruct { Result = false, ErrorMessage = mapXFileMap.ErrorMessage };

            ShowMainWindow(form);
            return new ScreenInitStruct { Result = true, WindowShowed = true };
        }

        /// <summary>
        /// Recovery path: continues as Execute does.
        /// </summary>
        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return Execute(form);
        }

        public int Progress => progress;
        private int progress = 1;
        public bool IsPostAuthentication => true;

        public void SettingsLinkClick(IAuthenticationForm form)
        {
            // The connection settings window (TabWindow) of the other version is declared nowhere:
            // the start settings stay in App.config.
            progress = 7;
        }

        private void ShowMainWindow(IAuthenticationForm form)
        {
            trace.log("Начало");
            // The main window takes over from the start form: closing it now ends the program.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                var window = new MainWindow();
                System.Windows.Application.Current.MainWindow = window;
                System.Windows.Application.Current.ShutdownMode = System.Windows.ShutdownMode.OnMainWindowClose;
                window.Show();
                // The start form is closed once the stages it runs have returned.
                System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() => (form as System.Windows.Window)?.Close()));
            }));
        }
    }
}
