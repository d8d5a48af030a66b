/*
 * Passes each log entry that meets the receiver's level to every registered listener, then writes
 * it to the system event log. Listeners and writers sit in tables keyed by their Name and guarded
 * by a lock on the instance. Log copies the listeners under that lock and calls them outside it.
 * The event source is the journal prefix joined to the writer's name, and it is created in the
 * journal the first time it is missing. Dispose empties both tables.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Sql;

namespace Torsalin.Common.Logging
{
	/// <summary>
	/// Receiver that passes entries on to its listeners and writes them to the system event log
	/// (journal JournalName, source JournalPrefix plus the writer's name).
	/// </summary>
	public class SystemEventLogReceiver : MarshalByRefObject, ILogReceiver, IDisposable
	{
		#region Private members
		
		string name;
		LoggingLevel loggingLevel;
		string description;
		string journalName;
		string journalPrefix;
		Dictionary<string, string> parameters;
		bool disposed;
		Hashtable listeners;
		public Hashtable writers;
	
		#endregion
		
		#region Constructor & Destructor
		
		public SystemEventLogReceiver()
		{
			// By default nothing is filtered out and both the journal and the prefix are
			// "Torsalin" until set.
			loggingLevel = LoggingLevel.Verbose;
			journalName = "Torsalin";
			journalPrefix = "Torsalin";
			parameters = new Dictionary<string, string>();
			listeners = new Hashtable();
			writers = new Hashtable();
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		private void Dispose(bool disposing)
		{
			if (disposed)
				return;
			if (disposing)
			{
				// Takes the same lock as the add and remove methods, so clearing cannot interleave
				// with them.
				lock (this)
				{
					listeners.Clear();
					writers.Clear();
				}
			}
			disposed = true;
		}
		
		#endregion

		#region Public members

		public string Name {
			get { return this.name; }
			set { this.name = value; }
		}

		public Torsalin.Common.Logging.LoggingLevel LoggingLevel {
			get { return loggingLevel; }
			set { loggingLevel = value; }
		}
		public string Description{
			get { return this.description; }
			set { this.description = value; }
		}

		public string JournalName {
			get { return this.journalName; }
			set { this.journalName = value; }
		}

		public string JournalPrefix{
			get { return this.journalPrefix; }
			set { this.journalPrefix = value; }
		}

		public Dictionary<string, string> Parameters {
			get { return this.parameters; }
			private set { this.parameters = value; }
		}

		public void AddWriter(ILogWriter writer)
		{
			// A writer whose Name is already present replaces the earlier one rather than being
			// added twice.
			lock (this)
				writers[writer.Name] = writer;
		}
		public void RemoveWriter(ILogWriter writer)
		{
			lock (this)
				writers.Remove(writer.Name);
		}

			
		public void AddListener(ILogListener listener)
		{
			lock (this)
				listeners[listener.Name] = listener;
		}

		public void RemoveListener(ILogListener listener)
		{
			lock (this)
				listeners.Remove(listener.Name);
		}
		
		/// <summary>
		/// Entries below LoggingLevel are dropped. With safe set a failure of the event log is
		/// swallowed.
		/// </summary>
		public void Log(ILogWriter writer, object message, LoggingLevel loggingLevel, int eventID, bool safe = true)
		{
			// For example, with the level set to Warning an Info entry returns here, as does a
			// null message, before any listener sees it.
			if (loggingLevel < this.loggingLevel || message == null)
				return;
			string sourceName = writer != null ? writer.Name : String.Empty;
			ILogListener[] current;
			// Copying under the lock means listeners added or removed during this call affect only
			// later entries.
			lock (this)
			{
				current = new ILogListener[listeners.Count];
				listeners.Values.CopyTo(current, 0);
			}
			try
			{
				// A listener that throws skips the rest of the listeners and the event log write;
				// with safe set the exception is swallowed.
				foreach (ILogListener listener in current)
					listener.NewMessage(sourceName, loggingLevel, message);

				// With the default prefix, writer "Main" gives source "TorsalinMain", and a null
				// writer gives the prefix alone.
				string source = journalPrefix + sourceName;
				if (!EventLog.SourceExists(source))
					EventLog.CreateEventSource(source, journalName);
				EventLog.WriteEntry(source, message.ToString(), GetEventLogEntryType(loggingLevel), eventID);
			}
			catch
			{
				if (!safe)
					throw;
			}
		}
		
		
		EventLogEntryType GetEventLogEntryType(LoggingLevel loggingLevel)
		{
			// Every level other than Error and Warning, such as Debug or Info, is written as
			// Information.
			switch (loggingLevel)
			{
				case LoggingLevel.Error:
					return EventLogEntryType.Error;
				case LoggingLevel.Warning:
					return EventLogEntryType.Warning;
				default:
					return EventLogEntryType.Information;
			}
		}
		#endregion
	}
}
