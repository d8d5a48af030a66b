using System.Collections.Generic;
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
			// The protection file step comes first: without it the main window is never shown.
			var startForm = new StartClientForm(new List<IScreenInitialization>
			{
				new MapXFileMapInizialization(),
				new MainWindowInitialization()
			});
			startForm.ApplicationName = "Priravo.Bkpo.UI";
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
