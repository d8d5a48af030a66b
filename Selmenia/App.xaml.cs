using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Priravo.Client.Interfaces;
using Priravo.Client.Logic;
using Torsalin.Common.Notification;
using Torsalin.Environment;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.Logging.Nlog;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Notification;
using Torsalin.UI.StartClient;

namespace Selmenia
{
    /// <summary>
    /// Клиент: регистрирует службы, выполняет шаги запуска в окне StartClientForm, последний шаг
    /// открывает главное окно.
    /// </summary>
    public partial class App : Torsalin.UI.App, IAppManager
    {
        private void ApplicationStartup(object sender, StartupEventArgs e)
        {
            // One instance: a second start brings the running one forward and ends.
            if (CheckOneInstance.IsInstanceExist(CheckOneInstance.MutexInstance.SystemInstance))
            {
                CheckOneInstance.DoActiveInstance();
                Shutdown();
                return;
            }

            RC.Register<ILog>(new Nlogger());
            RC.Register<IPathManager>(new PathManager());
            RC.Register<IEntityMonitor>(new EntityMonitor());
            RC.Register<IAppManager>(this);
            // services the screens take from RC
            RC.Register<Torsalin.GenUI.Interfaces.IEventDispatcher>(new Torsalin.GenUI.Services.EventDispatcher());
            RC.Register<Torsalin.GenUI.Interfaces.IUIImageResolver>(new Torsalin.GenUI.Helper.WPFImageResolver());
            RC.Register<Torsalin.GenUI.Interfaces.IActionManager>(new Torsalin.GenUI.Services.ActionManager());
            var editorManager = new Torsalin.GenUI.Services.EditorManager();
            RC.Register<Torsalin.GenUI.Interfaces.IEditorManager>(editorManager);
            RC.Register<Torsalin.GenUI.Interfaces.IEditorBuilder>(editorManager);
            // the rights the lists and cards check (read from the server on the first check of a type)
            RC.Register(new Priravo.Common.Logic.UIAccessManager());
            // the updater (008's UpdaterManager takes both from RC)
            RC.Register<Torsalin.Updater.Loader.ILoader>(new Torsalin.Updater.Loader.Loader(new System.Uri(ConfigurationManager.AppSettings["UpdateServer"]), null));
            RC.Register(new Torsalin.Updater.Loader.UpdateSystem.UpdateProgramInfo { ProgramName = "Selmenia", Version = ResourceAssembly.GetName().Version.ToString() });

            var startForm = new StartClientForm(StartSteps.Create(e.Args.Contains("/changedb"), Dispatcher));
            startForm.ApplicationName = "Selmenia";
            startForm.Server = ConfigurationManager.AppSettings["RootWcfAddress"];
            startForm.GetUser = () => RC.IsRegistered<IUser>() ? RC.Get<IUser>() : null;
            // Until the main window opens, closing the start form ends the program.
            MainWindow = startForm;
            startForm.Closed += (s, a) => { if (MainWindow == startForm) Shutdown(); };
            startForm.Show();
        }

        public string ShowDbSettings(Window owner)
        {
            var form = new Priravo.Controls.ServiceControls.ConnectionString.ConnectionStringForm(ConfigurationManager.AppSettings["DefaultConnectionString"]) { Owner = owner };
            return form.ShowDialog() == true ? form.ConnectionString : null;
        }

        public System.Uri ShowIasIpSettings(Window owner, System.Uri current)
        {
            var address = ConnectionStringWindow.Ask(owner, current != null ? current.ToString() : null, "Адрес сервера приложений");
            System.Uri uri;
            return address != null && System.Uri.TryCreate(address, System.UriKind.Absolute, out uri) ? uri : null;
        }

        public void ApplicationShutdown(string message)
        {
            if (!string.IsNullOrEmpty(message))
                MessageBox.Show(message, "Selmenia", MessageBoxButton.OK, MessageBoxImage.Information);
            Dispatcher.Invoke(() => Shutdown());
        }

        /// <summary>Another user: the client starts again with the login.</summary>
        public void ChangeUser()
        {
            Restart(string.Empty);
        }

        /// <summary>Another database: the client starts again asking for the database settings.</summary>
        public void ChangeDb()
        {
            Restart("/changedb");
        }

        private void Restart(string arguments)
        {
            Process.Start(ResourceAssembly.Location, arguments);
            Dispatcher.Invoke(() => Shutdown());
        }
    }
}
