using System;
using System.Collections.Generic;
using Torsalin.Common.Notification;
using Torsalin.ReferenceCollector;
using Torsalin.Security.Dongle.Model;

namespace Torsalin.Security.Dongle.Client
{
	/// <summary>
	/// Receives ChkQ change notifications through Notify as an entity monitor subscriber, and is
	/// IDisposable so it can be released.
	/// </summary>
	public class WatchDongle : IWatchDongle, IDisposable, IEntityMonitorSubscriber<ChkQ>
	{
		private Type authenticationType;

		private string authenticationConnString;

		private IDongleWrapper dongleWrapper;

		private bool isPingBusy;

		private System.Threading.Timer timer;

		private Action<string> dongleRemovedDelegate;

		/// <summary>
		/// Dedicated private lock object, so outside code cannot lock on it and block this
		/// instance.
		/// </summary>
		private object lockRoot = new object();

		private byte[] dongleDataMd5;

		private System.Security.Cryptography.MD5 md5;

		private int checkContentCounter = 0;

		/// <summary>
		/// The public AppWasLaunched property neither reads nor writes this field.
		/// </summary>
		private bool appWasLaunched;

		private bool disposed;

		public bool AppWasLaunched
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		public WatchDongle()
		{
		}

		public WatchDongle(Type authType, string authConnString)
		{
		}

		public void StartWatchDongle(Action<string> dongleRemovedDelegate)
		{
		}

		public void StopWatchDongle()
		{
		}

		private void PingDongleCallback(object state)
		{
		}

		private void ReportDongleAbsent()
		{
		}

		public void Notify(EntityMonitorEvent monitorEvent, ICollection<ChkQ> entities)
		{
		}

		internal string CheckDongle()
		{
			return null;
		}

		internal string GetDongleError()
		{
			return null;
		}

		public void Dispose()
		{
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
