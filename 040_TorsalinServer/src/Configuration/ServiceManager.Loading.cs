namespace Torsalin.Server.Configuration {
	using System;
	using System.Collections.Generic;
	using System.Configuration;
	using System.Globalization;
	using System.Reflection;
	using System.Threading;
	using System.Xml;

	using Torsalin.Common.Types;

	/// <summary>
	/// Loading the services of the server config, their configuration and the service timers.
	/// </summary>
	public partial class ServiceManager {
		private Timer restartTimer;
		private Timer optimizeTimer;

		/// <summary>
		/// Adds the services of the server config and starts them, each after those it depends on.
		/// </summary>
		public void LoadServices(IList<ServiceConfig> configs) {
			foreach (ServiceConfig config in configs) {
				// Like a failed start below, a service whose extra parser cannot be loaded (its
				// module is not beside the exe) is logged; it stays in the container and the others load.
				try {
					if (!this.services.ContainsKey(config.Name))
						this.Add(config);
				}
				catch (Exception e) {
					this.log.Error("Сервис '" + config.Name + "' не загружен.", e);
				}
			}

			foreach (ServiceInfo info in this.services.Values) {
				foreach (string name in info.Config.DependOn) {
					ServiceInfo depend = (ServiceInfo)this.services[name];
					if (depend != null && !info.DependOn.Contains(depend)) {
						info.DependOn.Add(depend);
						depend.DependsOnMe.Add(info);
					}
				}
			}

			List<ServiceInfo> ordered = new List<ServiceInfo>();
			HashSet<ServiceInfo> visited = new HashSet<ServiceInfo>();
			foreach (ServiceInfo info in this.services.Values)
				AddInStartOrder(info, ordered, visited);

			foreach (ServiceInfo info in ordered) {
				try {
					this.Start(info.Config.Name, false);
					this.log.Info("Сервис '" + info.Config.Name + "' запущен: " + (info.Service != null ? info.Service.State.ToString() : "нет"));
				}
				catch (Exception e) {
					this.log.Error("Сервис '" + info.Config.Name + "' не запущен.", e);
				}
			}
		}

		private static void AddInStartOrder(ServiceInfo info, List<ServiceInfo> ordered, HashSet<ServiceInfo> visited) {
			// A service already placed, or met again through a dependency cycle, is skipped.
			if (!visited.Add(info))
				return;

			foreach (ServiceInfo depend in info.DependOn)
				AddInStartOrder(depend, ordered, visited);

			ordered.Add(info);
		}

		/// <summary>
		/// Applies the service's config to it: its parameters by name, then each extra config
		/// through its configurator.
		/// </summary>
		public void InitializeService(IService service) {
			ServiceConfig config = service.ServiceConfig;
			this.Configure(config, service);

			if (config == null)
				return;

			foreach (ServiceConfig.ExtraServiceConfig extra in config.ExtraParameters.Values) {
				if (extra.Parser == null && extra.GetConfigType() == ExtraConfigType.Configurator)
					this.LoadExtraConfigParser(extra);

				if (extra.Parser != null)
					extra.Parser.ConfigureExtraConfig(service, extra.Data);
			}
		}

		/// <summary>
		/// Creates an object of the type named "Class, Assembly".
		/// </summary>
		private static object CreateInstance(string typeName) {
			Type type = Type.GetType(typeName, true);
			return Activator.CreateInstance(type);
		}

		/// <summary>
		/// Restarts all services every day at the RestartTime (HH:mm) of the application settings,
		/// when one is set.
		/// </summary>
		public void StartTimeRestart(DateTime from) {
			this.restartTimer = StartDailyTimer("RestartTime", from, () => {
				this.log.Info("Перезапуск сервисов по расписанию");
				List<ServiceConfig> configs = new List<ServiceConfig>();
				foreach (ServiceInfo info in this.services.Values)
					configs.Add(info.Config);
				this.Stop();
				foreach (ServiceConfig config in configs)
					this.Start(config.Name, false);
			});
		}

		/// <summary>
		/// Every day at the OptimizeTime (HH:mm) of the application settings, when one is set,
		/// runs Optimize on each started service that has it.
		/// </summary>
		public void StartTimeOptimize(DateTime from) {
			this.optimizeTimer = StartDailyTimer("OptimizeTime", from, () => {
				foreach (ServiceInfo info in this.services.Values) {
					MethodInfo optimize = info.Service == null ? null : info.Service.GetType().GetMethod("Optimize", Type.EmptyTypes);
					if (optimize != null && info.Service.State == ServiceState.Started) {
						this.log.Info("Оптимизация БД: " + info.Config.Name);
						optimize.Invoke(info.Service, null);
					}
				}
			});
		}

		private Timer StartDailyTimer(string settingName, DateTime from, Action action) {
			TimeSpan time;
			string setting = ConfigurationManager.AppSettings[settingName];
			if (!TimeSpan.TryParseExact(setting ?? String.Empty, "hh\\:mm", CultureInfo.InvariantCulture, out time))
				return null;

			DateTime next = from.Date + time;
			if (next <= from)
				next = next.AddDays(1);

			return new Timer(state => {
				try { action(); }
				catch (Exception e) { this.log.Error(settingName, e); }
			}, null, next - from, TimeSpan.FromDays(1));
		}
	}
}

namespace Torsalin.Common.Types {
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.Reflection;

	/// <summary>
	/// Sets members from their string form in the config.
	/// </summary>
	public static class StringHelper {
		public static void SetFieldValue(Type type, FieldInfo field, ref object target, string value) {
			field.SetValue(target, FromString(field.FieldType, value));
		}

		public static void SetPropertyValue(PropertyInfo property, ref object target, string value) {
			property.SetValue(target, FromString(property.PropertyType, value), null);
		}

		private static object FromString(Type type, string value) {
			return TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.InvariantCulture, value);
		}
	}
}
