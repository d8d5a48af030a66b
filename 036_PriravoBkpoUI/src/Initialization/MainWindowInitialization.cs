using System;
using System.Windows.Threading;
using Torsalin.UI.StartClient;
using Torsalin.UI.Authentication;
using Priravo.Client;
using Utils.Log;
using Torsalin.UI.Windows;
using Torsalin.UI.Primitives.Events;

namespace Priravo.Bkpo.UI.Initialization
{
    /// <summary>
    /// Post-authentication step that readies the client gateway and then shows the main window.
    /// </summary>
    public class MainWindowInitialization : IScreenInitialization
    {
        public string Name => "InitializationMainWindow";

        /// <summary>
        /// The gateway manager is requested for its effect only; its result is discarded.
        /// </summary>
        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            ((IClient)Data.Description.DataDescription.Client).Client.GetGateManager();

            ShowMainWindow();
            return new ScreenInitStruct { Result = true };
        }

        /// <summary>
        /// Recovery path: builds a fresh client instead of reusing the existing one, then continues
        /// as Execute does.
        /// </summary>
        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            Data.Description.DataDescription.Client.CreateClient(null);

            ShowMainWindow();
            return new ScreenInitStruct { Result = true };
        }

        public int Progress => progress;
        private int progress = 1;
        public bool IsPostAuthentication => true;

        public void SettingsLinkClick(IAuthenticationForm form)
        {
            progress = 7;
            TabWindow tabWindow = new TabWindow(form) { Owner = null };
            // The window is shown through the WPF dispatcher because it must be created and shown
            // on the UI thread.
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, (System.Windows.Forms.MethodInvoker)delegate { tabWindow.Show(); });

            //Работа с документом не работает в потоке отличном от потока создавшего объект
        }

        private void ShowMainWindow()
        {
            trace.log("Начало");
            // The main window takes over from the start form: closing it now ends the program.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                var window = new MainWindow();
                System.Windows.Application.Current.MainWindow = window;
                System.Windows.Application.Current.ShutdownMode = System.Windows.ShutdownMode.OnMainWindowClose;
                window.Show();
            }));
        }
    }
}
