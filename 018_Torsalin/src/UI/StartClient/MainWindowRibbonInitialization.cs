using System.Windows;
using Torsalin.UI.Authentication;
using Torsalin.Server.Management;
using System.ServiceModel;
using System.ServiceModel.Channels;

#nullable enable

namespace Torsalin.UI.StartClient
{
    /// <summary>
    /// Инициализатор формы-обертки
    /// </summary>
    public class MainWindowRibbonInitialization : BaseInitialization
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public MainWindowRibbonInitialization()
                : base(StartClientStrings.TrySettingScreen, StartClientStrings.TryRepairScreen, StartClientStrings.DescriptionScreen)
        {
        }

        /// <inheritdoc />
        protected override void executeWithoutTryCatch(IAuthenticationForm form)
        {
            // The ribbon application is started here; any exception is handled by the base class,
            // since this override runs without its own try/catch.
            ApplicationState.StartRibbonApplication();
            // The step counts as done only at full progress.
            progress = 100;
        }
    }
}
