/*
 * Runs as a server service that, on initialization, registers a wrapper around its own Logger as
 * the ILog in the RC registry when none is registered yet. On uninitialization it removes that
 * entry only if the registry still holds its own instance. It keeps one level value, which is
 * returned for every source name. Stopping disposes the writers from the LogWriters list and
 * clears it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Torsalin.Common.Logging;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Configuration;
using Torsalin.Server.Services.FileManagement;
using Torsalin.Server.Services.Statistic;
using Torsalin.Statistic;

namespace Torsalin.Server.Services.Logging
{
	public class LoggingService : ServiceBasis, IDisposable
	{

		/// <summary>
		/// Only Dispose(bool) sets this. Once it is true, later Dispose calls do nothing more.
		/// </summary>
		private bool disposed;


		private IStatisticCollector statistic;

		private readonly Logger Log = Logger.GetLogger(typeof(LoggingService));

		/// <summary>
		/// Non-null only while this service is the one that registered the ILog.
		/// UnInitializeService reads it to decide whether to unregister.
		/// </summary>
		private RCLogger rcLogger;

		/// <summary>
		/// The level every receiver reports (set by SetReceiverloggingLevel).
		/// </summary>
		public LoggingLevel GloballoggingLevel { get; set; }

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
		/// sourceName is ignored, so every source gets the same single level.
		/// </summary>
		public LoggingLevel GetReceiverloggingLevel(string sourceName)
		{
			return GloballoggingLevel;
		}

		public void SetReceiverloggingLevel(string sourceName, LoggingLevel loggingLevel)
		{
			// Logs the constant "LoggingLevel: " prefix followed by the level's string form. The
			// level is then stored for all sources.
			Log.Info(string.Concat(GlobalDiagnosticsContextNames.LoggingLevel, loggingLevel));
			GloballoggingLevel = loggingLevel;
		}

		protected override void InitializeService()
		{
			Log.Info("Initializing ");
			// The modules write through the ILog of RC: the server's log, unless one is there.
			if (!RC.IsRegistered<ILog>())
			{
				rcLogger = new RCLogger(Log);
				RC.Register<ILog>(rcLogger);
			}
		}

		protected override void StartService()
		{
			Log.Info("Starting ");
		}

		protected override void StopService()
		{
			Log.Info("Stopping ");
			if (LogWriters != null)
			{
				// Walks from the last writer to the first, so later writers are disposed before
				// earlier ones. Entries that do not implement IDisposable are skipped.
				for (int i = LogWriters.Count - 1; i >= 0; i--)
				{
					var closable = LogWriters[i] as IDisposable;
					if (closable != null)
						closable.Dispose();
				}
				LogWriters.Clear();
			}
		}

		protected override void UnInitializeService()
		{
			// Compares the registered ILog with our instance, so an ILog that someone else put in
			// RC is not removed.
			if (rcLogger != null && RC.Get<ILog>() == rcLogger)
				RC.Unregister<ILog>();
			rcLogger = null;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only sets the flag; it releases no resources.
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

	/// <summary>
	/// Names of the values the logging service writes to the log's global diagnostics context.
	/// </summary>
	public static class GlobalDiagnosticsContextNames
	{
		public const string LoggingLevel = "LoggingLevel: ";
	}
}
