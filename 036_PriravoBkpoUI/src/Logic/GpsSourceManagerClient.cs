using System;
using System.Threading;
using Data.Gis.Model.Gps;
using Torsalin.Common.Management;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;

namespace Priravo.Bkpo.UI.Logic
{
	/// <summary>
	/// Менеджер GPS-источников сервера через менеджмент: операции вызываются у объекта управления
	/// GpsSourceManagerInstance (устройства - xml-строками, как их принимает менеджер), а навигационные
	/// данные (NavData) опрашиваются раз в секунду, пока на них есть подписчики
	/// </summary>
	public class GpsSourceManagerClient : IGpsSourceManager
	{
		public const string ManageableObjectName = "GpsSourceManagerInstance";

		private readonly Func<IManagementServer> connect;
		private IManagementServer server;
		private Action<NavigationData> onNewNavigationData;
		private Timer pollTimer;
		private DateTime lastFixTime;

		public GpsSourceManagerClient(Func<IManagementServer> connect)
		{
			this.connect = connect;
		}

		/// <summary>
		/// Like the server's manager, raised for each new RMC fix (a new RmcData.TimeOfFix)
		/// </summary>
		public event Action<NavigationData> OnNewNavigationData
		{
			add
			{
				lock (this)
				{
					onNewNavigationData += value;
					if (pollTimer == null) pollTimer = new Timer(Poll, null, 0, 1000);
				}
			}
			remove
			{
				lock (this)
				{
					onNewNavigationData -= value;
					if (onNewNavigationData != null || pollTimer == null) return;
					pollTimer.Dispose();
					pollTimer = null;
				}
			}
		}

		private IManagementServer Server
		{
			get { lock (connect) return server ?? (server = connect()); }
		}

		private object Invoke(string operationName, params object[] parameters)
		{
			return Server.InvokeOperation(ManageableObjectName, operationName, parameters);
		}

		private void Poll(object state)
		{
			try
			{
				var data = Server.GetProperty(ManageableObjectName, "NavData")?.Value as NavigationData;
				if (data == null || data.RmcData == null || data.RmcData.TimeOfFix == lastFixTime) return;
				lastFixTime = data.RmcData.TimeOfFix;
				onNewNavigationData?.Invoke(data);
			}
			catch (Exception ex)
			{
				RC.GetUnsafe<ILog>()?.Error(ex, false);
			}
		}

		public void Start() { Invoke("Start"); }
		public void Stop() { Invoke("Stop"); }
		public void SetGpsDataReceiveMode(GpsSourceType gpsDataReceiveMode) { Invoke("SetGpsDataReceiveMode", gpsDataReceiveMode); }
		public void AddGpsDevice(string xmlgpsDeviceConfigure) { Invoke("AddGpsDevice", xmlgpsDeviceConfigure); }
		public void RemoveGpsDevice(string xmlgpsDeviceConfigure) { Invoke("RemoveGpsDevice", xmlgpsDeviceConfigure); }
		public string GetDevices() { return (string)Invoke("GetDevices"); }
		public void StartGetData(string xmlgpsDeviceConfigure) { Invoke("StartGetData", xmlgpsDeviceConfigure); }
		public void StopGetData(string xmlgpsDeviceConfigure) { Invoke("StopGetData", xmlgpsDeviceConfigure); }
		public bool HasGpsData(string xmlgpsDeviceConfigure) { return (bool)Invoke("HasGpsData", xmlgpsDeviceConfigure); }
	}
}
