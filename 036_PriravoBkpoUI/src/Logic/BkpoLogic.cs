using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows;
using Data.Gis.Model.Gps;
using Data.Gis.Model.MapController;
using Torsalin.Common.Notification;
using Torsalin.ReferenceCollector;

namespace Priravo.Bkpo.UI.Logic
{
	/// <summary>
	/// Клиент, принимающий параметры подключения к серверу
	/// </summary>
	public interface IConfigurable
	{
		void Configure(ConfigurationContainer configuration);
	}

	/// <summary>
	/// Параметры подключения к серверу окна (адрес из appSettings RootWcfAddress)
	/// </summary>
	public class ConfigurationContainer
	{
		public string Server { get; set; } = ConfigurationManager.AppSettings["RootWcfAddress"];

		public void ConfigureClient(IConfigurable client)
		{
			client.Configure(this);
		}
	}

	/// <summary>
	/// Контекст клиентов: значения по типу и действие над каждым созданным клиентом
	/// </summary>
	public class BkpoClientContext
	{
		private readonly Dictionary<Type, object> values = new Dictionary<Type, object>();

		/// <summary>
		/// Вызывается для каждого клиента, созданного через CreateClient
		/// </summary>
		public Action<object, BkpoClientContext> ClientCreated { get; set; }

		/// <summary>
		/// Значение контекста; при первом чтении создаётся
		/// </summary>
		public T GetValue<T>() where T : class, new()
		{
			lock (values)
			{
				object value;
				if (!values.TryGetValue(typeof(T), out value)) values[typeof(T)] = value = new T();
				return (T)value;
			}
		}

		public T CreateClient<T>() where T : new()
		{
			var client = new T();
			ClientCreated?.Invoke(client, this);
			return client;
		}
	}

	/// <summary>
	/// Карта БКПО: клиенты ГИС
	/// </summary>
	public class BkpoGeoMap
	{
		public BkpoClientContext Gis { get; } = new BkpoClientContext();
	}

	/// <summary>
	/// Логика БКПО главного окна
	/// </summary>
	public class BkpoLogic
	{
		public BkpoGeoMap GeoMap { get; } = new BkpoGeoMap();
		public TrackProcessManager TrackProcessManager => TrackProcessManager.Current;
		public AstroInformationLogic AstroInformationLogic { get; } = new AstroInformationLogic();
	}

	/// <summary>
	/// Поставщик навигационных данных окна: подписывает получателей на навигационные данные монитора сущностей
	/// и, пока они есть, передаёт монитору каждую новую точку менеджера GPS-источников
	/// </summary>
	public static class DataProvider
	{
		private static readonly List<IEntityMonitorSubscriber<NavigationData>> subscribers = new List<IEntityMonitorSubscriber<NavigationData>>();
		private static IGpsSourceManager gpsSource;

		public static void Subscribe(IEntityMonitorSubscriber<NavigationData> subscriber)
		{
			lock (subscribers)
			{
				if (subscribers.Contains(subscriber)) return;
				subscribers.Add(subscriber);
				if (gpsSource == null && (gpsSource = RC.GetUnsafe<IGpsSourceManager>()) != null)
					gpsSource.OnNewNavigationData += Publish;
			}
			RC.GetUnsafe<IEntityMonitor>()?.Subscribe(subscriber);
		}

		private static void Publish(NavigationData data)
		{
			RC.GetUnsafe<IEntityMonitor>()?.Notify(EntityMonitorEvent.Updated, data);
		}

		/// <summary>
		/// Останов: все получатели отписываются
		/// </summary>
		public static void StopDataProviderLoop()
		{
			IEntityMonitorSubscriber<NavigationData>[] all;
			lock (subscribers)
			{
				all = subscribers.ToArray();
				subscribers.Clear();
				if (gpsSource != null) gpsSource.OnNewNavigationData -= Publish;
				gpsSource = null;
			}
			var monitor = RC.GetUnsafe<IEntityMonitor>();
			if (monitor == null) return;
			foreach (var subscriber in all) monitor.Unsubscribe(subscriber);
		}
	}

	/// <summary>
	/// Запись трека: пока трекинг включён, каждая навигационная точка с координатами добавляется в трек
	/// </summary>
	public class TrackProcessManager : IEntityMonitorSubscriber<NavigationData>
	{
		public static TrackProcessManager Current { get; } = new TrackProcessManager();

		private readonly List<NavigationData> track = new List<NavigationData>();

		/// <summary>
		/// Трек или состояние трекинга изменились
		/// </summary>
		public event Action UpdateDisplayActions;

		public bool IsTracking { get; private set; }

		public IList<NavigationData> Track
		{
			get { lock (track) return track.ToArray(); }
		}

		/// <summary>
		/// Кнопка трекинга: включает выключенный трекинг и выключает включённый
		/// </summary>
		public static void ChangeTrackButtonState()
		{
			if (Current.IsTracking) StopTracking();
			else Current.StartTracking();
		}

		public static void StopTracking()
		{
			if (!Current.IsTracking) return;
			Current.IsTracking = false;
			Current.UpdateDisplayActions?.Invoke();
		}

		private void StartTracking()
		{
			lock (track) track.Clear();
			IsTracking = true;
			DataProvider.Subscribe(this);
			UpdateDisplayActions?.Invoke();
		}

		public void Notify(EntityMonitorEvent monitorEvent, ICollection<NavigationData> entities)
		{
			if (!IsTracking) return;
			var points = entities.Where(d => d != null && d.GgaData != null && d.GgaData.Position != null).ToList();
			if (points.Count == 0) return;
			lock (track) track.AddRange(points);
			UpdateDisplayActions?.Invoke();
		}
	}

	/// <summary>
	/// Текущие навигационные данные для сервера: последняя точка трека.
	/// The onboard-to-server message channel is not part of this program: the data chosen is kept in LastSent.
	/// </summary>
	public class AstroInformationLogic
	{
		public NavigationData LastSent { get; private set; }

		public void SendCurrentData()
		{
			var last = TrackProcessManager.Current.Track.LastOrDefault();
			if (last != null) LastSent = last;
		}
	}

	/// <summary>
	/// Значок в трее: свёрнутое главное окно уходит с панели задач
	/// </summary>
	public static class TrayManager
	{
		private static bool initialized;

		public static void Initialize()
		{
			if (initialized) return;
			initialized = true;
			var window = Application.Current.MainWindow;
			window.StateChanged += (s, e) => window.ShowInTaskbar = window.WindowState != WindowState.Minimized;
		}
	}

	/// <summary>
	/// Всплывающие сообщения об ошибках главного окна
	/// </summary>
	public class UIExceptionManager
	{
		public event Action OnPopUpCalled;

		public void PopUp(string message)
		{
			OnPopUpCalled?.Invoke();
			MessageBox.Show(message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
		}
	}

	/// <summary>
	/// Режим работы карты (навигация или планирование)
	/// </summary>
	public class MapBinder
	{
		public WorkMode WorkMode { get; set; }
	}

	/// <summary>
	/// Настройки интерфейса БКПО (пользовательские настройки приложения)
	/// </summary>
	public class BkpoUiSettings
	{
		/// <summary>
		/// Расчёт времени до точки (иначе - по путевым точкам)
		/// </summary>
		public bool IsTimeCompute
		{
			get { return Properties.Settings.Default.IsTimeCompute; }
			set { Properties.Settings.Default.IsTimeCompute = value; }
		}

		public void Save()
		{
			Properties.Settings.Default.Save();
		}
	}

	/// <summary>
	/// Состояние БКПО
	/// </summary>
	public class BkpoState
	{
		public BkpoState(BkpoUiSettings settings)
		{
			Settings = settings;
		}

		public BkpoUiSettings Settings { get; private set; }
	}

	/// <summary>
	/// Поправки карты по широте и долготе
	/// </summary>
	public class MapVersionsManager
	{
		public double LatPower { get; set; } = Properties.Settings.Default.MapLatPower;
		public double LonPower { get; set; } = Properties.Settings.Default.MapLonPower;
	}

	/// <summary>
	/// Панель помощи: показ и скрытие; действие доступно, пока панель есть
	/// </summary>
	public class HelpPaneManager
	{
		public UIElement Pane { get; set; }

		public bool AllowAction => Pane != null;

		public void ManageVisibility(bool? visible)
		{
			if (Pane == null) return;
			Pane.Visibility = visible == true ? Visibility.Visible : Visibility.Collapsed;
		}
	}

	/// <summary>
	/// Менеджер интерфейса БКПО главного окна
	/// </summary>
	public class BkpoUiManager
	{
		public Window MainManager { get; set; }
		public BkpoUiSettings Settings { get; } = new BkpoUiSettings();
		public MapVersionsManager MapVersionsManager { get; } = new MapVersionsManager();
		public HelpPaneManager HelpPaneManager { get; } = new HelpPaneManager();
	}
}
