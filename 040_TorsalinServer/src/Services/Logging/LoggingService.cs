using System;
using System.Collections.Generic;
using System.Xml;
using Torsalin.Common.Communication.Notification;
using Torsalin.Common.Communication.ServerEventsDataTransfer;
using Torsalin.Common.Logging;
using Torsalin.Configuration;
using Torsalin.Server.Configuration;
using Torsalin.Server.Services.FileManagement;
using Torsalin.Statistic;

namespace Torsalin.Server.Services.Logging
{
	public class LoggingService : ServiceBasis, IDisposable
	{

		private bool disposed;


		private StatisticCollector statistic;

		public XmlElement Configuration
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public bool IsConfigured
		{
			get
			{
				return true;
			}
		}

		public IList<ILogWriter> LogWriters
		{
			get
			{
				return null;
			}
		}

		public IList<ILogReceiver> LogReceivers
		{
			get
			{
				return null;
			}
		}

		public IList<ILogReader> LogReaders
		{
			get
			{
				return null;
			}
		}



		public LoggingService()
		{
		}

		/// <summary>
		/// The source name is ignored; every receiver reports the global level.
		/// </summary>
		public LoggingLevel GetReceiverloggingLevel(string sourceName)
		{
			return GloballoggingLevel;
		}

		/// <summary>
		/// Any receiver's change overwrites the global level for all sources.
		/// </summary>
		public void SetReceiverloggingLevel(string sourceName, LoggingLevel loggingLevel)
		{
			Log.Info(string.Concat(GlobalDiagnosticsContextNames.LoggingLevel, loggingLevel));
			GloballoggingLevel = loggingLevel;
		}

		protected override void InitializeService()
		{
			Log.Info("Initializing ");
		}

		protected override void StartService()
		{
			Log.Info("Starting ");
		}

		/// <summary>
		/// Writers are closed in reverse order of addition, then the list is emptied. The null
		/// check matters because LogWriters currently returns null, so this block is skipped.
		/// </summary>
		protected override void StopService()
		{
			Log.Info("Stopping ");
			if (LogWriters != null)
			{
				for (int i = LogWriters.Count - 1; i >= 0; i--)
				{
					LogWriters[i].Close();
				}
				LogWriters.Clear();
			}
		}

		protected override void UnInitializeService()
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The flag makes repeated calls harmless; nothing else is released here.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				disposed = true;
			}
		}

		public string LogsRootDirectory
		{
			get;
			set;
		}
	}
}
