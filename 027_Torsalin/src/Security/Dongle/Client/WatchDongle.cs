using System;
using System.Collections.Generic;
using System.Linq;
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
		/// Set when the watch starts; AppWasLaunched reads and writes it.
		/// </summary>
		private bool appWasLaunched;

		private bool disposed;

		/// <summary>
		/// How often the key is asked, in milliseconds.
		/// </summary>
		private const int PingPeriod = 10000;

		/// <summary>
		/// The key's content is compared with the first read on every tenth check.
		/// </summary>
		private const int CheckContentEvery = 10;

		public bool AppWasLaunched
		{
			get
			{
				return appWasLaunched;
			}
			set
			{
				appWasLaunched = value;
			}
		}

		public WatchDongle()
		{
			md5 = System.Security.Cryptography.MD5.Create();
		}

		public WatchDongle(Type authType, string authConnString) : this()
		{
			authenticationType = authType;
			authenticationConnString = authConnString;
		}

		/// <summary>
		/// Starts asking the key at once and then every PingPeriod; the key device is the
		/// IDongleWrapper registered in RC. Without a key (none registered, or one that does not
		/// answer or was replaced) dongleRemovedDelegate gets the error and the watch stops.
		/// </summary>
		public void StartWatchDongle(Action<string> dongleRemovedDelegate)
		{
			lock (lockRoot)
			{
				this.dongleRemovedDelegate = dongleRemovedDelegate;
				dongleWrapper = RC.GetUnsafe<IDongleWrapper>();
				appWasLaunched = true;
				if (timer == null)
					timer = new System.Threading.Timer(PingDongleCallback, null, 0, PingPeriod);
			}
		}

		public void StopWatchDongle()
		{
			lock (lockRoot)
			{
				if (timer != null)
				{
					timer.Dispose();
					timer = null;
				}
			}
		}

		private void PingDongleCallback(object state)
		{
			lock (lockRoot)
			{
				// A check still running (the timer fires on pool threads) lets this tick pass.
				if (isPingBusy || timer == null)
					return;
				isPingBusy = true;
			}
			try
			{
				if (CheckDongle() != null)
					ReportDongleAbsent();
			}
			finally
			{
				isPingBusy = false;
			}
		}

		private void ReportDongleAbsent()
		{
			string error = GetDongleError();
			StopWatchDongle();
			var handler = dongleRemovedDelegate;
			if (handler != null)
				handler(error);
		}

		/// <summary>
		/// The server asks for a check (ChkQ): the key is asked at once.
		/// </summary>
		public void Notify(EntityMonitorEvent monitorEvent, ICollection<ChkQ> entities)
		{
			if (appWasLaunched)
				PingDongleCallback(null);
		}

		/// <summary>
		/// Null while the key answers and holds the content first read from it; otherwise the
		/// error.
		/// </summary>
		internal string CheckDongle()
		{
			if (dongleWrapper == null || !dongleWrapper.Ping())
				return GetDongleError();
			if (dongleDataMd5 == null || ++checkContentCounter % CheckContentEvery == 0)
			{
				byte[] hash = md5.ComputeHash(dongleWrapper.ReadDongleData() ?? new byte[0]);
				if (dongleDataMd5 == null)
					dongleDataMd5 = hash;
				else if (!hash.SequenceEqual(dongleDataMd5))
					return "Ключ защиты заменён.";
			}
			return null;
		}

		internal string GetDongleError()
		{
			if (dongleWrapper == null)
				return "Ключ защиты не найден.";
			return dongleWrapper.GetDongleError() ?? "Ключ защиты не отвечает.";
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
				return;
			if (disposing)
			{
				StopWatchDongle();
				md5.Dispose();
			}
			disposed = true;
		}
	}
}
