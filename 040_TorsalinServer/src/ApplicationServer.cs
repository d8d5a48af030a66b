using System;
using System.IO;
using System.Xml;
using Torsalin.Common;
using Torsalin.Common.Management;
using Torsalin.Server.Commands;
using Torsalin.Server.Configuration;
using Torsalin.Server.Exceptions;
using System.Linq;
using Torsalin.Server.Management.Services;
using Torsalin.Server.Services;
using Torsalin.Server.Services.Basic;
using Torsalin.Server.Services.Client;
using Torsalin.Server.Services.Remote;
using Torsalin.Server.Timers;
using Torsalin.Common.Logging;

namespace Torsalin.Server {

	[Manageable]
    public partial class ApplicationServer : IServer
    {
		private ManagementServer managementServer;
		private RemoteManager remoteManager;
		private IServiceManager serviceManager;
		private IConfigManager configManager;
		private IConfigLoader configLoader;

		public ServerState serverState = ServerState.Stopped;
        private DateTime? startDate = null;

        public const string servicesConfigMask = "*.*.config";
        public const string serverConfigPath = "Torsalin.Server.config";

        // Папка сервисов рядом с сервером
        public static readonly string servicesFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Services");

		private Logger log;
		private IApplicationServerListener owner;

		public ApplicationServer(IApplicationServerListener owner) {
			this.log = new Logger();
			this.owner = owner;

			this.serverState = ServerState.Starting;

			Helper.ReportProgress(serverState);

			this.remoteManager = new RemoteManager();

			this.managementServer = new ManagementServer(this);

			this.serviceManager = new ServiceManager(servicesFolder, managementServer, this);

			this.configManager = new ConfigManager(this, servicesFolder, servicesConfigMask);
			this.configLoader = new ServiceConfigLoader(serviceManager);
			this.configManager.RegisterLoader(configLoader);
		}

        public void Start()
        {
			// The log path is written into the settings file before anything else starts, so the
			// log configuration read during startup sees the current path.
			ChangeSetting("Torsalin.Server.dll.config", "LogPath", "\\" + Globals.LogPath);

			serverState = ServerState.Starting;

			Logger.MainLog.Info("Запуск ип");

			Helper.ReportProgress(serverState);

            try
            {
                // Загрузка конфигурации сервера
				ServerConfig config = LoadServerConfig();

				// Инициализация параметров конфигурации
				configManager.InitServerConfig(config);

				// Модули находят сервер управления через RC при своём запуске
				Torsalin.ReferenceCollector.RC.Register<IManagementServer>(managementServer);

				// Загружаем сервисы
				while (serviceManager.Services.Count == 0) {
					// Сервисы загружаются из конфигурации
					serviceManager.LoadServices(config.Services);
				}

				if (config.PowerManagement.IsEnabled) {
					Logger.MainLog.Info("Включено управление энергоресурсами");
					// Power management is started on the main thread, not on the thread calling
					// Start.
					Helper.CallInMainThread(() => Power.PowerManagement.Run());
				} else {
					Logger.MainLog.Info("Управление энергоресурсами выключено");
				}

                managementServer.Start();

                // Клиенты запускают и останавливают сервисы и сохраняют их конфигурацию через "ServiceManager"
                managementServer.RegisterManageableObject("ServiceManager", serviceManager);

                // Запускаем таймер перезапуска
                serviceManager.StartTimeRestart(DateTime.Now);

                // Запускаем таймер оптимизации БД
                serviceManager.StartTimeOptimize(DateTime.Now);

				int? remotePort = config.RemoteAccessPort;

                // The remote endpoint is added only when a port is configured, and it is bound to
                // localhost; remoteManager.Start still runs when no port is set.
                if (remotePort != null)
                {
					remoteManager.AddEndPoint(new IpEndpoint("localhost", remotePort ?? 0));                
                }

                remoteManager.Start();

                serverState = ServerState.Started;
                startDate = DateTime.Now;
            }
            catch (Exception e)
            {
                // Any startup failure resets the state to Stopped and rethrows, so
                // owner.ServerStart is called only after a full start.
                serverState = ServerState.Stopped;
                throw;
            }

            // Оповещаем что сервер полностью запущен
            Helper.CallInMainThread(() => owner.ServerStart());

            Helper.ReportProgress(serverState);
		}

        public void Stop()
        {
            // ServerState has no Stopping; the server counts as stopped from the start of Stop.
            serverState = ServerState.Stopped;
			Logger.MainLog.Info("Остановка управления энергоресурсами");

			// Power management is shut down whether or not it was enabled in the configuration.
			Power.PowerManagement.ShutDown();

			Helper.ReportProgress(serverState);

			Logger.MainLog.Info("Остановка сервисов");

			serviceManager.PrepareStop();
			serviceManager.Stop();
			  
			ExceptionTimer.Stop();

            // Уничтожаем таймеры
            ExceptionTimer.ShutDown();

            // Уничтожаем менеджер сервиса удаленного доступа
            remoteManager.ShutDown();

			// Выключаем сервер управления
			managementServer.Stop();
			Torsalin.ReferenceCollector.RC.Unregister<IManagementServer>();

			Logger.MainLog.Info("Остановка завершена");

			// Переходим в остановленное состояние
			serverState = ServerState.Stopped;
            // Clearing the start date keeps StartDate non-null only while the server is Started.
            startDate = null;

            // Сообщаем, что произошла остановка сервера
            Helper.CallInMainThread(() => owner.ServerStop());

            Helper.ReportProgress(serverState);

            // Отключаем клиентский лог
            ClientLogger.ShutDown();
        }

		public ManagementServer ManagementServer {
			get { return managementServer; }
		}

		/// <summary>
		/// Despite its name, this property returns the configuration manager, not the service
		/// manager.
		/// </summary>
		public IConfigManager ServiceManager {
			get {
				return configManager;
			}
		}

        public bool IsStarted
        {
            get { return serverState == ServerState.Started; }
        }

        public ServerState ServerState
        {
            get { return serverState; }
        }

        public DateTime? StartDate
        {
            get { return startDate; }
        }

        public void CriticalServerError(CriticalServerException exception)
        {
            // Stop runs before the owner is told about the error, so the owner sees the server
            // already in the Stopped state.
            Stop();
            Helper.CallInMainThread(() => owner.CriticalServerError(exception));
        }

		/// <summary>
		/// Reads the server element of serverConfigPath beside the server: its name and its
		/// parameter name/value pairs. The services come from the files of servicesConfigMask,
		/// loaded by the config manager.
		/// </summary>
		private static ServerConfig LoadServerConfig() {
			XmlDocument document = new XmlDocument();
			document.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, serverConfigPath));

			XmlElement server = (XmlElement)document.SelectSingleNode("configuration/server");
			System.Collections.Hashtable parameters = new System.Collections.Hashtable();
			foreach (XmlElement parameter in server.SelectNodes("parameter")) {
				parameters[parameter.GetAttribute("name")] = parameter.GetAttribute("value");
			}

			ServerConfig config = new ServerConfig(server.GetAttribute("name"), parameters);
			return config;
		}

		/// <summary>
		/// Sets the appSettings value of the key in the given config file beside the server, when
		/// the file is there.
		/// </summary>
		private static void ChangeSetting(string configFileName, string key, string value) {
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configFileName);
			if (!File.Exists(path)) {
				return;
			}

			XmlDocument document = new XmlDocument();
			document.Load(path);
			XmlElement setting = (XmlElement)document.SelectSingleNode("configuration/appSettings/add[@key='" + key + "']");
			if (setting != null && setting.GetAttribute("value") != value) {
				setting.SetAttribute("value", value);
				document.Save(path);
			}
		}
    }
}
