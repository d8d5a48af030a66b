namespace Torsalin.Server.Configuration {
	using System;
	using System.IO;
	using System.Threading;
	using System.Configuration;
	
	using System.Reflection;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;

	using Torsalin.Common.Types;
	using Torsalin.Common.Logging;
	using Torsalin.Server.Management;
	using Torsalin.Server.Exceptions;
	using Torsalin.Common.Management;

	[Torsalin.Common.Management.Manageable]
	public partial class ServiceManager : MarshalByRefObject, IServiceManager {
		#region Variables for inner usage.
		private Hashtable services;
		private Logger log;
		private ArrayList suspendedServices;
		private string servicesFolder;

		private IManagementServer managementServer;

		private IServer owner;

		/// <summary>
		/// The count is only read in the shown code. It is declared volatile so a read on one
		/// thread sees writes made on other threads.
		/// </summary>
		private volatile int asincThreadCount = 0;
		private object asincThreadCountLock;

		private bool servicesStateChecked;
		#endregion

		#region CTor. | It initialize full container of services with it dependencies.
		/// <summary>
		/// Ctor.
		/// </summary>
		[Torsalin.Common.Management.Manageable(false)]
		public ServiceManager(string servicesFolder, IManagementServer managementServer, IServer owner) {
			
			#region Variables initialization.
			this.services = new Hashtable();
			this.suspendedServices = new ArrayList();

			this.asincThreadCount = 0;
			this.asincThreadCountLock = new object();

			this.servicesFolder = servicesFolder;

			this.servicesStateChecked = false;
			
			this.managementServer = managementServer;

			this.owner = owner;
			#endregion

			#region Create log for service manager.
			this.log = new Logger("ServiceManager");
			#endregion
		}
		#endregion
		#region This is region for service container functions.
		/// <summary>
		/// Add a Service into container.
		/// </summary>
		[Torsalin.Common.Management.Manageable(false)]
		public void Add(ServiceConfig config) {
			// Names are unique keys. A duplicate throws, and nothing is added.
			if (this.services.ContainsKey(config.Name))
				throw (new Exceptions.InvalidUsageException("Service manager contains other service with same Name.", null, null)); 
		
			ServiceConfig serviceConfig = null;

			// When the extra config file exists, it replaces the given config. The key is still
			// config.Name.
			if (config.Extra != null) {
				if (!String.IsNullOrWhiteSpace(config.Extra.ConfigPath))
					if (File.Exists(config.Extra.ConfigPath))
						serviceConfig = new ServiceConfig(config.Extra.ConfigPath);
			}

			ServiceInfo info = new ServiceInfo() {
				Config = (serviceConfig != null) ? serviceConfig : config,
				DependOn = new List<ServiceInfo>(),
				DependsOnMe = new List<ServiceInfo>()
			};

			// The entry is added before the extra parser runs. If the parser throws, the service
			// stays in the container.
			this.services.Add(config.Name, info);

			// Loading extra configuration parser here for making possible read service's config.
			this.LoadExtraConfigParser(config.Extra);

			#region Service manager add service.
			if (serviceConfig != null)			
				this.log.Debug("Service manager load service config.", serviceConfig);
				
			this.log.Debug("Service manager add service.", serviceConfig); 
			#endregion
		}
		
		/// <summary>
		/// Remove a Service from container.
		/// </summary>
		[Torsalin.Common.Management.Manageable(false)]
		public void Remove(ServiceConfig config) {
			if (this.services.ContainsKey(config.Name)) {
				this.services.Remove(config.Name);

				#region 
				this.log.Debug("Service manager remove service."); 
				#endregion
			}
		}
		#endregion
		#region This is region for service container commands.
		/// <summary>
		/// Start service from list of services, based on found info in hashtable.
		/// </summary>
		/// <param name="config">Found info in hashtable.</param>
		[Torsalin.Common.Management.Manageable(false)]
		public void Start(ServiceConfig config) {
			// Unknown services throw here, unlike the string overload, which returns silently.
			if (!this.services.Contains(config.Name)) {
				throw (new Exceptions.InvalidUsageException("Service Manager can't find service: " + config.Name, this, null));
			}

			// The states saved at the last stop are loaded before the first start.
			if (!this.servicesStateChecked)
				this.LoadServicesState();

			ServiceInfo info = (ServiceInfo)this.services[config.Name];

			// Only never-instantiated or Stopped services are started. In any other state, the
			// call only logs. A service stopped by Stop(name, true) is left UnInitialized, and it
			// starts again too.
			if (info.Service != null) {
				if (info.Service.State != ServiceState.Stopped && info.Service.State != ServiceState.UnInitialized) {
					this.log.Debug("Service manager service '" + config.Name + "' state is not 'Stopped' if you need restart service, please use restart command.", config);

					return;
				}
			}

			// The config is re-read from the file on every start, so edits take effect without
			// re-adding the service.
			if (info.Config.Extra != null) {
				// Always it is necessary to load config from file service.
				if (!String.IsNullOrWhiteSpace(info.Config.Extra.ConfigPath))
					info.Config = new ServiceConfig(info.Config.Extra.ConfigPath);
			}
			// Creating instance of Service.
			IService instance = CreateInstance(info.Config.Type) as IService;
			// A new instance replaces any earlier Stopped one.
			info.Service = instance;

			#region Initialization of Service.
			info.Service.Name = info.Config.Name;
			info.Service.ServiceConfig = info.Config;
			info.Service.ServiceManager = this;
			info.Service.Server = this.owner;
			// The service takes its configuration through InitializeService here.
			info.Service.Initialize();
			// The service is managed under its name; a new instance replaces an earlier one.
			managementServer.UnregisterManageableObject(info.Service.Name);
			managementServer.RegisterManageableObject(info.Service.Name, info.Service);
			#endregion
			#region Testing service for state continer. // Only for start, if service stopped in suspended state - need try restore.
			// State is restored only for names loaded from the state file. Any exception from
			// RestoreState is swallowed so the service can still start. The name is then removed,
			// so the restore happens at most once.
			if (this.suspendedServices.Contains(info.Service.Name)) {
				try {
					info.Service.RestoreState();
				}
				catch { }

				this.suspendedServices.Remove(info.Service.Name);
			}
			#endregion			
			#region Starting of service, analysing of result.
			// Starting extended configuration (before Starting ECM7DatabaseService was not configured, because Configuration apply after enabling).
			if (info.Service.GetType().FullName == "Torsalin.Server.Implementations.ECM7DatabaseService") {
				this.Configure(config, info.Service);
			}

			// When the service is disabled, an instance is still created and assigned. A
			// ServiceBasis is then marked Failed instead of being started.
			if (info.Config.Enable == true) {					 
				// Is it Necessary to check dependency services first ?
				if (info.Config.StartDependedSync == true) {
					// Checking depended service, is it must to be started?
					if (info.Config.Depend != null && info.Config.Depend.Length > 0) {						
						// Depend is a ';'-separated list of service names. For example, "A;B"
						// starts A and then B, in that order, before this service. Names that are
						// not in the container are skipped, because Start(string, bool) returns
						// for them.
						string[] serviceNames = info.Config.Depend.Split(';');
						
						foreach (string serviceName in serviceNames) {
							this.log.Debug("Service manager service '" + info.Service.Name + "' need sinc start dependeted service '" + serviceName + "'.", config);

							// This is recursive. Each dependency runs the same Start path, and
							// that may start its own dependencies first.
							this.Start(serviceName, true);
						}
					}
				}

				info.Service.Start();
			}
			else {
				if (info.Service is ServiceBasis) {
					ServiceBasis service = info.Service as ServiceBasis;
					service.Failed();
				}
				// A disabled service is not managed, so the clients don't wait for it among the
				// stopped ones (021 WaitForStartServices).
				managementServer.UnregisterManageableObject(info.Service.Name);

				this.log.Debug("Service manager service '" + info.Service.Name + "' do not enable.", config);
			}
			#endregion
		}

		/// <summary>
		/// Stop service from list of services, based on given config.
		/// </summary>
		/// <param name="config">Service config.</param>
		[Torsalin.Common.Management.Manageable(false)]
		public void Stop(ServiceConfig config) {
			this.Stop(config.Name);
		}

		/// <summary>
		/// Starting mecanism, start need service, may find config and other dependencies.
		/// </summary>
		/// <param name="serviceName">Name of service.</param>
		public void Start(string serviceName, bool weakUpDependedService) {
			ServiceInfo info = null;

			#region Check, may service is waiting service is executing last call.
			if (this.services.Contains(serviceName)) {
				info = (ServiceInfo)this.services[serviceName];

				if (info.Service != null) {
					ServiceState state = info.Service.State;

					if (state == ServiceState.Stopped || state == ServiceState.UnInitialized) {
					}
					else {
						this.log.Debug("Service manager service '" + serviceName + "' state response is '" + state.ToString() + "' if you need restart service, please use restart command.", info);

						return;
					}
				}

				// need found parents.
				if (info.DependsOnMe.Count != 0) {
					foreach (ServiceInfo item in info.DependOn) {
						if (item.Service != null) {
							// waits while a parent is still starting; a started parent lets the start go on
							if (item.Service.State == ServiceState.Starting) {
								this.log.Debug("Service manager controller for service '" + info.Config.Name + "' delay execution of command service start, because sevice '" + item.Config.Name + "' is working.");
								Thread.Sleep(400);
								this.Start(serviceName, weakUpDependedService);
							}
						}
					}
				}
			}
			else {
				// Unknown names are ignored without an error. The config overload throws instead.
				return;
			}
			#endregion

			#region Find And load service config.
			// A service.config file under the services folder, in a subfolder named after the
			// service, takes priority over the config held in the container.
			string fullServicePath = this.servicesFolder + "/" + serviceName + "/" + Torsalin.Server.Configuration.ServiceConfig.CONFIG_FILE_STATIC_NAME;			
			string serviceConfig = null;
			ServiceConfig config = null;

			if (File.Exists(fullServicePath)) {
				// Applying configuration from service location.
				config = new ServiceConfig(fullServicePath);
				serviceConfig = File.ReadAllText(config.FILE_LOCATION_PATH);
			}
			else {
				if (info != null) {
					// Applying configuration from service configuration.
					config = info.Config;
				}
			}

			#endregion

			// config is never null at this point, because unknown names have already returned and
			// info.Config is the fallback.
			this.Start(config);
			// Start parents
			if (weakUpDependedService) {
				// info is non-null here, for the same reason. Only dependencies that have never
				// been instantiated are started. Stopped instances are left alone.
				foreach (ServiceInfo item in info.DependOn) {
					if (item.Service == null)
						this.Start(item.Config);
				}
			}

			#region Applying service config, starting process.
			this.log.Debug("Service manager find and load service, config to buffer.", config);
			#endregion
		}

		/// <summary>
		/// Stop service from list of services, based on found info in hashtable.
		/// </summary>
		/// <param name="serviceName">Found info in hashtable.</param>
		public void Stop(string serviceName) {
			this.Stop(serviceName, true);
		}

		/// <summary>
		/// Save service config into file service.config into same place hosting dll of service.
		/// </summary>
		/// <param name="serviceName">Name of service config.</param>
		public void SaveServiceConfig(string serviceName) {
			if (!services.ContainsKey(serviceName))
				throw new InvalidUsageException("No service with such name.", this);

			ServiceInfo info = (ServiceInfo)services[serviceName];
			info.Config.Save();
		}
		
		/// <summary>
		/// Start mecanism, configured and designed for working in asincronus thread during starting sequence, controlled by server. implementation by design.
		/// </summary>
		/// <param name="serviceName">Name of service.</param>
		/// <param name="weakUpService">If true, than server config allow start async service before other sequence started, if false and service stated async and allow than service show send its started state to command controller.</param>
		/// <param name="weakUpDependsOnMeService">May be it the best mecanism for starting, in most casses it is true, because dependest service, cant work if neccessary services is not available.</param>
		[Torsalin.Common.Management.Manageable(false)]
		public void Start(string serviceName, bool weakUpService, bool weakUpDependsOnMeService) {
			this.Start(serviceName, weakUpService);
		}

		/// <summary>
		/// Know = mecanism, by design this is sequence of service starting for start and preapare services, using asincronus process. When service controller need start service, it use this mecanism, for every service. And this mecanism also depend on
		/// elements, Starting config for service, whait from service event state Is is Started, State is Starting, State is Stoping, State is Stoped, State is Error, State is Suspended, AfterError.
		/// </summary>
		/// <param name="serviceName">service name, for starting.</param>
		public void BeginStartAsynchronousService(string serviceName) {
			this.log.Debug("Service manager Serrvice controller, checking async service for plan start.", String.Format("Service name: {0}, wile services count: {1}/0.", serviceName, asincThreadCount));

			// The start runs on its own thread. This method does not wait for it.
			new Thread(() => {
				try { this.Start(serviceName, false); }
				catch (Exception e) { this.log.Error(serviceName, e); }
			}) { IsBackground = true }.Start();

			// asincThreadCount is not changed here, so with a zero count the end is reported as
			// processed straight away, before the background start finishes.
			if (asincThreadCount == 0)
				this.EndStartAsynchronousService(serviceName, true);

			this.log.Debug("Service xxx XXXThis is from service manager.", asincThreadCount);
		}

		/// <summary>
		/// End of asychronus starting mecanism..
		/// </summary>
		/// <param name="serviceName">service name for ending.</param>
		/// <param name="processed">Report, was it processed, or not.</param>
		public void EndStartAsynchronousService(string serviceName, bool processed) {
			// Only an unprocessed end is logged, at Fatal level. A processed end does nothing.
			if (processed == false) {
				this.log.Fatal("Service controller: EndStartAsynchronousService. For service: '" + serviceName + "' WITHOUT PROCESSED. ");
				return;
			}
		}
		#endregion
		#region CriticalServiceError
		/// <summary>
		/// Called by any service, for critical erors.
		/// </summary>
		/// <param name="exception">Critical exception.</param>
		public void CriticalServiceError(CriticalServerException exception) {
			// This bubbles up to the main Service host.
			this.owner.CriticalServerError(exception);
		}
		#endregion

		#region Stopping mecanism, disable config could be applied. :)
		/// <summary>
		/// Stop service from list of services, based on found info in hashtable and config.
		/// The clients stop a service through management with (name, true).
		/// </summary>
		/// <param name="serviceName">Found info in hashtable.</param>
		[Torsalin.Common.Management.Manageable(true)]
		public void Stop(string serviceName, bool sleepDownService = true) {
			// Unknown names are ignored. Only a service in the Started state, or one without an
			// instance, goes further.
			if (this.services.Contains(serviceName)) {
				ServiceInfo info = (ServiceInfo)this.services[serviceName];

				if (info.Service != null) {
					if (info.Service.State != ServiceState.Started) {
						this.log.Debug("Service manager service '" + serviceName + "' state is not 'Started' if you need restart service, please use restart command." , info); 
						return;
					}
				}

				// need found children: the services that depend on this one stop before it.
				foreach (ServiceManager.ServiceInfo item in this.services.Values.Cast<ServiceInfo>().Where(s => s.DependOn.Contains(info)).ToList()) {
					if (item.Service != null) {
						if (item.Service.State != ServiceState.Stopped) {
							this.log.Debug("Service manager controller for service '" + info.Config.Name + "' first stops sevice '" + item.Config.Name + "', which depends on it.");
							this.Stop(item.Config.Name, sleepDownService);
						}
					}
				}
				// The config is reloaded from the extra config file, so that file's Enable value
				// decides whether the stop below happens.
				if (info.Config.Extra != null) {
					// Always it is necessary to load config from file service.
					if (!String.IsNullOrWhiteSpace(info.Config.Extra.ConfigPath))
						info.Config = new ServiceConfig(info.Config.Extra.ConfigPath);
				}

				// Stop is always followed by Shutdown, in that order, and only for enabled
				// services.
				if (info.Service != null && info.Config.Enable == true) {
					if (info.Service.State == ServiceState.Started) {																	
						info.Service.Stop();

						info.Service.UnInitialize();
					}
					
					// Passing sleepDownService false marks a ServiceBasis as Failed after it stops.
					// Stop() for all services uses false.
					if (info.Service is ServiceBasis && sleepDownService == false) {
						ServiceBasis service = info.Service as ServiceBasis;
						service.Failed();
					}
				}
			}
		}
		#endregion
		#region Primetive methods for services without awnsering.
		/// <summary>
		/// Start all services, read from config implementation.
		/// </summary>
		[Torsalin.Common.Management.Manageable(false)]
		public void Start() {			
			// Despite the name, this starts nothing. It reloads each config, drops the instance of
			// disabled services, and logs enabled services that have no instance.
			foreach (string serviceName in services.Keys) {
				ServiceInfo info = (ServiceInfo)services[serviceName];

				if (info.Config.Extra != null) {
					// Always it is necessary to load config from file service.
					if (!String.IsNullOrWhiteSpace(info.Config.Extra.ConfigPath))
						info.Config = new ServiceConfig(info.Config.Extra.ConfigPath);
				}

				if (info.Config.Enable == false) {
					this.log.Debug("Service manager service '" + info.Config.Name + "' is not enabled.", info);
					info.Service = null; // remove service, becouse owned service is not enabled! // Incorrect service state.
					continue;
				}

				if (info.Service==null) {
					this.log.Debug("Service manager service '" + info.Config.Name + "' not started by server. (Most possible service was not exceptiosuly terminated.)", info);					
				}
			}
		}
		/// <summary>
		/// Do after server fully loaded all controlled services.
		/// </summary>
		[Torsalin.Common.Management.Manageable(false)]
		public void ServerStarted() {
			this.Start();
		}

		/// <summary>
		/// Event from server, that all service with asinc enabled started.
		/// </summary>
		[Torsalin.Common.Management.Manageable(false)]
		public void ServerAllAsincServicesStarted() {	
			// This blocks the calling thread for 3.5 seconds.
			Thread.Sleep(3500);
		}

		/// <summary>
		/// Stop all services.
		/// </summary>
		[Torsalin.Common.Management.Manageable(false)]
		public void Stop() {
			// An InvalidUsageException is written to the log, and the loop goes on. Any
			// other exception leaves the loop, and the state is not saved.
			foreach (ServiceInfo info in services.Values) {
				if (info.Service != null && info.Service.State != ServiceState.Stopped) {
					try {
						this.Stop(info.Config.Name, false);
					}
					catch (Exceptions.InvalidUsageException e) {
						this.log.Error(e.Message, e);
					}	
				}
			}
			// This runs after the stops, so it records only services that are still not Stopped.
			SaveServicesState();
		}

		/// <summary>
		/// Prepare services for stopping.
		/// </summary>
		[Torsalin.Common.Management.Manageable(false)]
		public void PrepareStop() {
			foreach (ServiceInfo info in services.Values) {
				if (info.Service != null && info.Service.State == ServiceState.Started)
					info.Service.PrepareStopCallback();
			}
		}
		#endregion
		#region Service states, saving loading.

		/// <summary>
		/// Load services states.
		/// </summary>
		private void LoadServicesState() {
			// The file holds, per service, its name and type each prefixed with '@' and then its
			// saved state, as SaveServicesState writes them. A name that is not in the
			// container gives a null info, and the code below fails on it.
			string beforeStatePath = this.servicesFolder + "/_service.state";

			if (File.Exists(beforeStatePath)) {
				string[] lines = File.ReadAllLines(beforeStatePath);
				List<string> suspended = new List<string>();
				for (int i = 0; i + 1 < lines.Length; i++) {
					if (lines[i].StartsWith("@") && lines[i + 1].StartsWith("@")) {
						suspended.Add(lines[i].Substring(1));
						i++;
					}
				}

				foreach (string serviceName in suspended) { 
					this.suspendedServices.Add(serviceName);
					this.log.Debug("Service manager load states service '" + serviceName + "' start him initialize first.", serviceName);
					
					ServiceInfo info = (ServiceInfo)this.services[serviceName];
					// Loaded services are forced to be enabled so that the later start does not
					// mark them Failed.
					info.Config.Enable = true;

					// Creating instance of Service.
					IService instance = CreateInstance(info.Config.Type) as IService;
					info.Service = instance;

					#region Initialization of Service.
					info.Service.Name = info.Config.Name;
					info.Service.ServiceConfig = info.Config;
					info.Service.ServiceManager = this;
					info.Service.Server = this.owner;
					#endregion
				}

				// The file is deleted after loading, so saved state is applied only once.
				File.Delete(beforeStatePath);
			}

			this.servicesStateChecked = true;
		}

		/// <summary>
		/// Save services states.
		/// </summary>
		private void SaveServicesState() {
			string beforeStatePath = this.servicesFolder + "/_service.state"; 

			foreach (ServiceInfo info in this.services.Values) {
				if (info.Service != null && info.Service.State != ServiceState.Stopped) {					
					// Each service appends three lines: its name prefixed with '@', its type
					// prefixed with '@', and then its saved state. Because lines are appended, an
					// earlier file that was not deleted keeps its lines.
					File.AppendAllLines(beforeStatePath, new string[] { "@" + info.Config.Name, "@" + info.Config.Type, info.Service.SaveState() });
					this.log.Debug("Service manager drain states service '" + info.Config.Type + "'.");
				}
			}
		}

		/// <summary>
		/// Check all services states and error log status..
		/// </summary>
		[Torsalin.Common.Management.Manageable(false)]
		public void CheckServicesState(bool mainThread) {
			// Test only for MainThread.
			if (mainThread) {
			}
		}

		#endregion
		#region Service configuration.

		/// <summary>
		/// Configure service dependetn from service type.
		/// </summary>
		/// <param name="config">Configuration to be applyed.</param>
		/// <param name="target">Service instance.</param>
		public void Configure(ServiceConfig config, object target) {
			// A null config means there is nothing to apply.
			if (config == null)
				return;
			
			foreach (property p in config.Properties) {				
				// A public property is looked up first, then a public field. If neither exists, an
				// exception is thrown and later settings are not applied.
				// A property hidden by one of the same name in a derived class is taken from the most
				// derived class.
				PropertyInfo pi = null;
				for (Type t = target.GetType(); pi == null && t != null; t = t.BaseType)
					pi = t.GetProperty(p.NAME, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
								
				#region If Property not exist first then Field exist Condition Exception.
				if (pi == null) {
					FieldInfo fi = target.GetType().GetField(p.NAME);

					#region If Field not exist to then Exception.
					if (fi == null) {
						throw new Exception("Try apply config for Running service thrown Exception. Property or Fild: '" + p.NAME + "'not exist in '" + target.GetType().Name + "' object.");
					}
					else {
						StringHelper.SetFieldValue(target.GetType(), fi, ref target, p.VALUE);
						continue;
					}
					#endregion
				}
				#endregion

				// A property whose name equals Sava is not set on the target. Its value is stored
				// into config.Sava instead.
				if (config.Sava == p.NAME) {
					config.Sava = p.VALUE;
					continue;
				}

				StringHelper.SetPropertyValue(pi, ref target, p.VALUE);
			}
		}

		/// <summary>
		/// Fill config from running service.
		/// </summary>
		/// <param name="config">Special configuration container.</param>
		/// <param name="target">Service instance.</param>
		[Torsalin.Common.Management.Manageable(false)]
		public void FillConfiguration(ServiceConfig config, object target) {
			// Every public property is appended. Existing entries are not cleared, so calling this
			// twice duplicates them.
			PropertyInfo[] PIs = target.GetType().GetProperties();
			foreach (PropertyInfo pi in PIs) {
				property p = new property() {
					NAME = pi.Name,
					VALUE = Convert.ToString(pi.GetValue(target, null))
				};

				config.Properties.Add(p);
			}
		}
		#endregion

		/// <summary>
		/// Suspendded services.
		/// </summary>
		public ArrayList SuspendedServices {
			// This returns the live list, not a copy.
			get { return this.suspendedServices; }
		}

		/// <summary>
		/// Returns services container.
		/// </summary>
		public Hashtable Services {
			// This returns the live table, keyed by service name, with ServiceInfo values.
			get { return services; }
		}

		/// <summary>
		/// This only is workaround, In Future will be designed Extra config parsers...
		/// </summary>
		/// <param name="extraConfig"></param>
		private void LoadExtraConfigParser(ServiceConfig.ExtraServiceConfig extraConfig) {
			if (extraConfig != null) {
				switch (extraConfig.GetConfigType()) {
					// An Invalid extra config type throws, so Add fails after the entry has been
					// stored.
					case ExtraConfigType.Invalid: throw (new Exceptions.InvalidUsageException("Config", "Invalid Extra config. Specified Type: '" + extraConfig.GetConfigType() + "'", null)); break;
					case ExtraConfigType.Configurator: {
						// The configurator class named by the extra config applies its XML in InitializeService.
						extraConfig.Parser = (IExtraServiceConfigurator)CreateInstance(extraConfig.ParserClassName + (String.IsNullOrEmpty(extraConfig.ParserAssemblyName) ? "" : ", " + extraConfig.ParserAssemblyName));
						break;
					}
#if ECM7
					// ECM7 entity-model editing comes from another version: ECM7ExtraServiceConfig,
					// EntityModelEditingParser and their management registration are nowhere in the program.
					case ExtraConfigType.ECM7PhysicalDB: {
						// The management is registered before the entity model parser runs.
						managementServer.RegisterECM7Management();

						EntityModelEditingParser parser = new EntityModelEditingParser((ECM7ExtraServiceConfig)extraConfig);
						parser.Add(EntityModelEditingParser.ENTITY_BASE_NAMESPACE, "Torsalin.Server.Entity.Model");
						parser.Execute();
						break; 
					};
					case ExtraConfigType.NoSqlDB: {
						managementServer.RegisterNoSqlManagement();
						break;
					}
#endif
				}	
			}
		}

		/// <summary>
		/// Service container item: config, running instance and dependencies.
		/// </summary>
		internal class ServiceInfo {
			private ServiceConfig config;
			private IService service;
			private IList<ServiceManager.ServiceInfo> dependOn;
			private IList<ServiceManager.ServiceInfo> dependsOnMe;

			/// <summary>
			/// Ctor.
			/// </summary>
			public ServiceInfo() {
			}

			/// <summary>
			/// Service configuration.
			/// </summary>
			public ServiceConfig Config {
				get { return this.config; }
				set { this.config = value; }
			}

			/// <summary>
			/// Service instance.
			/// </summary>
			public IService Service {
				get { return this.service; }
				set { this.service = value; }
			}

			/// <summary>
			/// Services this service depends on.
			/// </summary>
			public IList<ServiceManager.ServiceInfo> DependOn {
				get { return this.dependOn; }
				set { this.dependOn = value; }
			}

			/// <summary>
			/// Services depending on this service.
			/// </summary>
			public IList<ServiceManager.ServiceInfo> DependsOnMe {
				get { return this.dependsOnMe; }
				set { this.dependsOnMe = value; }
			}
		}

	}
}
