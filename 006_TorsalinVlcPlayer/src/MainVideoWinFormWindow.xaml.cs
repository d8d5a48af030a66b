/*
 * Main player window. On load it initializes the hosted vlcCtr, copies its title and has the
 * manager announce the last opened media without playing it. On closing it releases everything and
 * writes the manager's settings as XML into user settings. Load failures show a message and shut
 * the application down, with non-UI exceptions logged first.
 */
using Torsalin.ReferenceCollector;
using Torsalin.VlcPlayer.Properties;
using System;
using System.ComponentModel;
using System.Windows;

namespace Torsalin.VlcPlayer
{
    /// <summary>
    /// Interaction logic for MainVideoWinFormWindow.xaml
    /// </summary>
    public partial class MainVideoWinFormWindow : Window
    {
        public MainVideoWinFormWindow()
        {
            InitializeComponent();
            this.Loaded += MainWindowLoaded;
            Closing += MainWindowClosing;
            Application.Current.MainWindow = this;
        }

        private void MainWindowLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                vlcCtr.PageContentLoaded();
                Title = vlcCtr.GetPageTitle();
                // With false, LoadLastMedia only raises MediaBaseOpening for the remembered
                // location or existing file; nothing starts playing here.
                RC.Get<VlcVideoManager>().LoadLastMedia(false);
            }
            catch (Exceptions.UIException ex)
            {
                MessageBox.Show(this, ex.UIMessage, "Ошибка",
                 MessageBoxButton.OK, MessageBoxImage.Error);

                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                RC.Get<Interfaces.Logging.ILog>().Error(ex, true);
                MessageBox.Show(this, "Нераспозанная ошибка. Подробности в лог-файле.",
                    "Ошибка",
                 MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
            }
        }

        private void MainWindowClosing(object sender, CancelEventArgs e)
        {
            vlcCtr.PageContentUnloaded();
            // The manager is taken before DisposeAll, which also clears RC's registrations.
            var vlcVideoManager = RC.Get<VlcVideoManager>();
            RC.DisposeAll();

            // The XML is taken from the manager captured above, after disposal, so it reflects the
            // final LastPath, LastLocation, LastUrls and translation options.
            Settings.Default.VlcManagerSettings = vlcVideoManager
                                                     .VlcManagerSettings.Save();

            // Without this call the updated string would stay in memory and be lost at exit.
            Settings.Default.Save();
        }
    }
}
