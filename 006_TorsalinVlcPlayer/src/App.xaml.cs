/*
 * Starts the player by hooking a process-wide handler for unhandled exceptions, building the VLC
 * video manager from the saved user-settings string, registering it with RC and showing the
 * WinForm-hosted main window. Startup failures split two ways. A UIException shows its own
 * message, while anything else is logged through the ILog taken from RC and a generic notice is
 * shown. Both paths then shut the application down. The unhandled-exception handler logs only when
 * RC returns a logger, and it always ends with Shutdown.
 */
using Torsalin.ReferenceCollector;
using Torsalin.VlcPlayer.Properties;
using System;
using System.Windows;

namespace Torsalin.VlcPlayer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void ApplicationStartup1(object sender, StartupEventArgs e)
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            // Until the manager is built, the application can end only through an explicit
            // Shutdown call. The mode switches to last-window-close just before the main window is
            // shown.
            Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            try
            {
                // The constructor throws UIException when the VideoLib folder is missing, which
                // lands in the first catch. The default saved string is empty, and XmlStr2Obj
                // turns an empty string into a fresh default settings object rather than null.
                RC.Register<VlcVideoManager>(new VlcVideoManager(VlcControlType.WinForm)
                {
                    VlcManagerSettings = VlcManagerSettings.XmlStr2Obj<VlcManagerSettings>(Settings.Default.VlcManagerSettings)
                });
                Application.Current.ShutdownMode = ShutdownMode.OnLastWindowClose;

                new MainVideoWinFormWindow().Show();
            }
            catch (Exceptions.UIException ex)
            {
                MessageBox.Show(ex.UIMessage, "Непредвиденная ошибка",
                   MessageBoxButton.OK, MessageBoxImage.Error);

                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                // The exception is logged with the flag true, and the message below points the
                // user to this log.
                RC.Get<Interfaces.Logging.ILog>().Error(ex, true);
                MessageBox.Show("Произошла непредвиденная ошибка. " +
                    "Подробности для программиста в логе.\n" +
                    "Дальнейшая работа может быть нестабильна, " +
                    "поэтому приложение будет закрыто.", "Непредвиденная ошибка",
                   MessageBoxButton.OK, MessageBoxImage.Error);

                Application.Current.Shutdown();
            }
        }

        private void CurrentDomain_UnhandledException(object sender,
                                                UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception, in which case ex is null and is still
            // passed to the logger.
            Exception ex = e.ExceptionObject as Exception;
            var logger = RC.Get<Interfaces.Logging.ILog>();
            if (logger != null)
            {
                logger.Error("Необработанная ошибка", ex, true);
            }

            MessageBox.Show("Произошла непредвиденная ошибка. " +
                "Подробности для программиста в логе.\n" +
                "Дальнейшая работа может быть нестабильна, " +
                "поэтому приложение будет закрыто.", "Непредвиденная ошибка",
               MessageBoxButton.OK, MessageBoxImage.Error);

            Application.Current.Shutdown();
        }
    }
}
