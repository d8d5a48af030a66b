/*
 * Brings the existing main window back on screen. It resolves the window from the service factory,
 * arranges for it to be centred once loaded, turns a maximized state into normal and makes it
 * visible unless it is minimized.
 */
using Torsalin.UI.Authentication;

#nullable enable

namespace Torsalin.UI.StartClient
{
    /// <summary>
    /// Инициализатор для зачищенной главной формы
    /// </summary>
    public class CleanMainWindowInitialization : BaseInitialization
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public CleanMainWindowInitialization()
            : base(StartClientStrings.TrySettingScreen, StartClientStrings.TryRepairScreen, StartClientStrings.DescriptionScreen)
        {
        }

        /// <inheritdoc />
        protected override void executeWithoutTryCatch(IAuthenticationForm form)
        {
            var mainWindow = ServiceFactory.Instance.Resolve<AbstractMainWindowProvider>().MainWindow;

            var mainWindowPosition = new WindowPosition(arrangementName: "Torsalin.Main", desirableSize: WindowPosition.DefaultSize, isScalable: false);

            // Centring is tied to the Loaded event, so it runs when the window loads rather than
            // at this point.
            mainWindow.Loaded += delegate { mainWindowPosition.MoveToCenter(); };

            if (mainWindow.WindowState == System.Windows.WindowState.Maximized)
                mainWindow.WindowState = System.Windows.WindowState.Normal;
            // A minimized window keeps its state, and its visibility is not changed.
            if (mainWindow.WindowState != System.Windows.WindowState.Minimized)
                mainWindow.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
