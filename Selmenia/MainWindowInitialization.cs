using System.Windows;
using Torsalin.Common.Querying;
using Torsalin.MetaData.Interfaces;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Authentication;
using Torsalin.UI.MainWindow;
using Torsalin.UI.StartClient;

namespace Selmenia
{
    /// <summary>
    /// Последний шаг запуска: открывает главное окно и закрывает окно запуска.
    /// </summary>
    public class MainWindowInitialization : IScreenInitialization
    {
        private int progress;

        public string Name { get { return "Загрузка главного окна..."; } }

        public int Progress { get { return progress; } }

        public bool IsPostAuthentication { get { return true; } }

        /// <summary>
        /// The main window opens only over a signed-in user (DbConnect) and a passed licence check
        /// (DbDisconnect registers the association only then), as 036's opens only over a
        /// protection file that passes its check.
        /// </summary>
        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            if (form.User == null || !RC.IsRegistered<Priravo.Common.Interfaces.IPriravoAssociation>())
                return new ScreenInitStruct { Result = false, ErrorMessage = "Вход пользователя или проверка лицензии не пройдены." };

            ShowMainWindow(form);
            progress = 100;
            return new ScreenInitStruct { Result = true, WindowShowed = true };
        }

        private void ShowMainWindow(IAuthenticationForm form)
        {
            // The main window builds its ribbon from the server's menu layout read through the
            // configuration manager of the main data context.
            var context = RC.GetUnsafe<IClientContext>();
            if (context != null && !RC.IsRegistered<IGenUIConfigurationManager>())
                RC.Register<IGenUIConfigurationManager>(context);
            // Settings (Data.Common.Model.Adjustment) are kept through the common data context.
            var commonContext = RC.GetUnsafe<IClientContext>("Common");
            if (commonContext != null && !RC.IsRegistered<Torsalin.Interfaces.Environment.IAdjustmentSaver>())
                RC.Register<Torsalin.Interfaces.Environment.IAdjustmentSaver>(new Torsalin.UI.Adjustment.AdjustmentSaver(commonContext));
            // The map screens, lists and quick drawers find their map controllers through one resolver.
            if (!RC.IsRegistered<Torsalin.GisLogic.IMapResolver>())
            {
                var mapResolver = new Torsalin.GisLogic.MapResolver();
                RC.Register(mapResolver);
                RC.Register<Torsalin.GisLogic.IMapResolver>(mapResolver);
            }
            // The lists' map and "send to abonent" menus are built by these two.
            if (!RC.IsRegistered<Priravo.Controls.GisControls.GisMenuCreator>())
                RC.Register(new Priravo.Controls.GisControls.GisMenuCreator());
            if (!RC.IsRegistered<Priravo.Controls.AbonentControls.AbonentMenuCreator>())
                RC.Register(new Priravo.Controls.AbonentControls.AbonentMenuCreator());
            // Queued, not waited for: the start form's thread is busy running the stages.
            Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
            {
                var window = new GeneralWindow { ArrangementName = "default" };
                Application.Current.MainWindow = window;
                Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
                window.Show();
                (form as Window)?.Close();
            }));
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return Execute(form);
        }

        public void SettingsLinkClick(IAuthenticationForm form) { }
    }
}
