using System.Configuration;
using System.Windows;
using Priravo.Bkpo.UI.Initialization;
using Priravo.Bkpo.UI.Logic;
using Torsalin.UI.StartClient;

namespace Priravo.Bkpo.UI
{
	/// <summary>
	/// Приложение БКПО: запускает шаги загрузки в окне StartClientForm, последний из них открывает главное окно
	/// </summary>
	public partial class App : Application
	{
		/// <summary>
		/// Компоненты, зависящие от клиентского контекста
		/// </summary>
		public static GlobalLogicContext GlobalLogicContext { get; } = new GlobalLogicContext();

		private void ApplicationStartup(object sender, StartupEventArgs e)
		{
			var startForm = new StartClientForm(StartSteps.Create());
			startForm.ApplicationName = "Priravo.Bkpo.UI";
			startForm.Server = ConfigurationManager.AppSettings["RootWcfAddress"];
			MainWindow = startForm;
			// Until MainWindowInitialization shows the main window, the start form is the main window: closing it ends the program.
			startForm.Closed += (s, a) => { if (MainWindow == startForm) Shutdown(); };
			startForm.Show();
		}

		private void ApplicationExit(object sender, ExitEventArgs e)
		{
			GlobalLogicContext.Stop();
		}
	}
}
