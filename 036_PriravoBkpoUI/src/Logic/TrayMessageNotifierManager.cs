using System;
using System.Collections.Generic;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Notification;

namespace Priravo.Bkpo.UI.Logic
{
	/// <summary>
	/// Уведомления о прохождении сообщений главного окна БКПО: число полученных сообщений показывается на значке в трее.
	/// (Logic/MessageNotifierManager.cs holds another version, the dispatch hall's pop-ups, and stays out.)
	/// </summary>
	public class MessageNotifierManager : IEntityMonitorSubscriber<DataMessage>, IDisposable
	{
		private readonly NotificationTrayIcon trayIcon;
		private int count;

		public MessageNotifierManager(NotificationTrayIcon trayIcon)
		{
			this.trayIcon = trayIcon;
			RC.GetUnsafe<IEntityMonitor>()?.Subscribe<DataMessage>(this);
		}

		/// <summary>
		/// Число сообщений с последнего сброса
		/// </summary>
		public int Count => count;

		public void Notify(EntityMonitorEvent monitorEvent, ICollection<DataMessage> entities)
		{
			if (monitorEvent != EntityMonitorEvent.Added || entities.Count == 0) return;
			var shown = System.Threading.Interlocked.Add(ref count, entities.Count);
			trayIcon.Dispatcher.BeginInvoke((Action)(() => trayIcon.ShowCount(shown, System.Drawing.Color.Red)));
		}

		/// <summary>
		/// Сообщения просмотрены: счётчик на значке сбрасывается
		/// </summary>
		public void Reset()
		{
			count = 0;
			trayIcon.Dispatcher.BeginInvoke((Action)(() => trayIcon.ShowCount(0, System.Drawing.Color.Red)));
		}

		public void Dispose()
		{
			RC.GetUnsafe<IEntityMonitor>()?.Unsubscribe<DataMessage>(this);
		}
	}
}
