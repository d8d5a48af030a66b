using System;
using System.Diagnostics;

namespace Torsalin.Common.Logging
{
	/// <summary>
	/// Writes the messages of one source through the log writer LogManager keeps under that
	/// source's name. Has Dispose but does not declare IDisposable. It cannot be used in a using
	/// statement, so callers must call Dispose explicitly.
	/// </summary>
	public class Logger
	{
		#region Private members
		
		string sourceName;
		/// <summary>
		/// Taken from LogManager for the source name; null once the logger is disposed.
		/// </summary>
		ILogWriter logWriter;
		/// <summary>
		/// Set by Dispose; a disposed logger writes nothing.
		/// </summary>
		bool disposed;
		/// <summary>
		/// Stores the source name and takes the log writer configured for it.
		/// </summary>
		public Logger(string sourceName)
		{			
			this.sourceName = sourceName ?? string.Empty;
			this.logWriter = LogManager.GetLogWriter(this.sourceName);
		}

		/// <summary>
		/// The logger of the main log source.
		/// </summary>
		public Logger() : this(MainLogName)
		{
		}

		/// <summary>
		/// Source name of the main log.
		/// </summary>
		public const string MainLogName = "Main";

		private static Logger mainLog;

		/// <summary>
		/// The shared logger of the main log source.
		/// </summary>
		public static Logger MainLog
		{
			get { return mainLog ?? (mainLog = new Logger(MainLogName)); }
		}

		/// <summary>
		/// Returns a logger for the named source.
		/// </summary>
		public static Logger GetLogger(string sourceName)
		{
			return new Logger(sourceName);
		}

		/// <summary>
		/// Returns a logger whose source is the type's full name.
		/// </summary>
		public static Logger GetLogger(Type sourceType)
		{
			return new Logger(sourceType.FullName);
		}

		/// <summary>
		/// Writes a formatted Info entry to the main log.
		/// </summary>
		public static void Inform(string format, params object[] args)
		{
			MainLog.Info(string.Format(format, args));
		}

		/// <summary>
		/// Gets the source name of this logger.
		/// </summary>
		public string SourceName
		{
			get { return sourceName; }
		}
		#endregion
		
		#region Private methods
		/// <summary>
		/// Has an empty body, so calling it once, several times, or before any logging has no
		/// effect. It does not forward to Dispose(bool).
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}
		
		
		/// <summary>
		/// Private, so a derived class cannot override this method to add its own cleanup. Any
		/// cleanup step added here would also have to be called from the public Dispose to run at
		/// all.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				logWriter = null;
				LogManager.ReturnLogWriter(sourceName);
				disposed = true;
			}
		}
		#region IDisposable
		/// <summary>
		/// Writes a log entry with Debug logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Debug(string message, int eventID = 0, bool safe = true)
		{
			Log(message, LoggingLevel.Debug, eventID, safe);
		}


		/// <summary>
		/// Writes a log entry with Debug logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Debug(object message, int eventID = 0, bool safe = true)
		{
			Log(message, LoggingLevel.Debug, eventID, safe);
		}
		/// <summary>
		/// Writes a log entry with Debug logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="error">Exception information to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Debug(string message, Exception error, int eventID = 0, bool safe = true)
		{
			Log(error == null ? message : message + System.Environment.NewLine + error, LoggingLevel.Debug, eventID, safe);
		}
		/// <summary>
		/// Writes a log entry with Info logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Info(string message, int eventID = 0, bool safe = true)
		{
			Log(message, LoggingLevel.Info, eventID, safe);
		}


		/// <summary>
		/// Writes a log entry with Info logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Info(object message, int eventID = 0, bool safe = true)
		{
			Log(message, LoggingLevel.Info, eventID, safe);
		}
		/// <summary>
		/// Writes a log entry with Info logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="error">Exception information to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Info(string message, Exception error, int eventID = 0, bool safe = true)
		{
			Log(error == null ? message : message + System.Environment.NewLine + error, LoggingLevel.Info, eventID, safe);
		}
		/// <summary>
		/// Writes a log entry with Warning logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Warning(string message, int eventID = 0, bool safe = true)
		{
			Log(message, LoggingLevel.Warning, eventID, safe);
		}


		/// <summary>
		/// Writes a log entry with Warning logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Warning(object message, int eventID = 0, bool safe = true)
		{
			Log(message, LoggingLevel.Warning, eventID, safe);
		}
		/// <summary>
		/// Writes a log entry with Warning logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="error">Exception information to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Warning(string message, Exception error, int eventID = 0, bool safe = true)
		{
			Log(error == null ? message : message + System.Environment.NewLine + error, LoggingLevel.Warning, eventID, safe);
		}
		/// <summary>
		/// Writes a log entry with Error logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Error(string message, int eventID = 0, bool safe = true)
		{
			Log(message, LoggingLevel.Error, eventID, safe);
		}


		/// <summary>
		/// Writes a log entry with Error logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		/// <param name="withUserMessageBox">Also shows the message to the user as a message box, where a progress monitor is registered.</param>
		public void Error(object message, int eventID = 0, bool safe = true, bool withUserMessageBox = false)
		{
			Log(message, LoggingLevel.Error, eventID, safe);
			if (withUserMessageBox && message != null)
				Torsalin.ReferenceCollector.RC.GetUnsafe<Torsalin.Common.Querying.Progress.IProgressWrappingMonitor>()?.ShowMessageBox((message as Exception)?.Message ?? message.ToString());
		}
		/// <summary>
		/// Writes a log entry with Error logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="error">Exception information to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Error(string message, Exception error, int eventID = 0, bool safe = true)
		{
			Log(error == null ? message : message + System.Environment.NewLine + error, LoggingLevel.Error, eventID, safe);
		}


		/// <summary>
		/// Writes a log entry with a user-defined logging level.
		/// </summary>
		/// <param name="message">The message of the message to be logged.</param>
		/// <param name="loggingLevel">The logging level of the message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Log(string message, LoggingLevel loggingLevel, int eventID, bool safe = true)
		{
			Log((object)message, loggingLevel, eventID, safe);
		}
		/// <summary>
		/// Writes a log entry with a user-defined logging level.
		/// </summary>
		/// <param name="message">The message of the message to be logged.</param>
		/// <param name="loggingLevel">The logging level of the message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Log(object message, LoggingLevel loggingLevel, int eventID, bool safe = true)
		{
			ILogWriter writer = logWriter;
			if (disposed || writer == null)
			{
				return;
			}

			try
			{
				writer.Log(message, loggingLevel, eventID, safe);
			}
			catch
			{
				// A safe call never lets a logging failure reach the caller.
				if (!safe)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Writes a Debug entry with the state it is about.
		/// </summary>
		public void Debug(string message, object data)
		{
			Log(data == null ? message : message + " " + data, LoggingLevel.Debug, 0);
		}

		/// <summary>
		/// Formatted entries: <c>log.Error("Error getting {0}: {1}", name, ex.Message)</c>.
		/// </summary>
		public void Debug(string format, params object[] args)
		{
			Log(string.Format(format, args), LoggingLevel.Debug, 0);
		}

		public void Info(string format, params object[] args)
		{
			Log(string.Format(format, args), LoggingLevel.Info, 0);
		}

		public void Warning(string format, params object[] args)
		{
			Log(string.Format(format, args), LoggingLevel.Warning, 0);
		}

		public void Error(string format, params object[] args)
		{
			Log(string.Format(format, args), LoggingLevel.Error, 0);
		}

		public void InfoFormat(string format, params object[] args)
		{
			Info(format, args);
		}

		public void ErrorFormat(string format, params object[] args)
		{
			Error(format, args);
		}

		public void WarnFormat(string format, params object[] args)
		{
			Warning(format, args);
		}

		public void Warn(string format, params object[] args)
		{
			Warning(format, args);
		}

		/// <summary>
		/// Writes an entry for an error the program cannot go on from, at Error level.
		/// </summary>
		public void Fatal(string message)
		{
			Log(message, LoggingLevel.Error, 0);
		}

		/// <summary>
		/// Writes a Debug entry whose text is built only when the entry is written.
		/// </summary>
		public void Md(Func<object> message)
		{
			Log(message(), LoggingLevel.Debug, 0);
		}

		/// <summary>
		/// Writes an Error entry, e.g. <c>log.Er(() =&gt; exception)</c>.
		/// </summary>
		public void Er(Func<object> error)
		{
			Log(error(), LoggingLevel.Error, 0);
		}
		
		#endregion
		#endregion
	}
}
