using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Sql;

namespace Torsalin.Common.Logging
{
	/// <summary>
	/// Has the signature of a receiver that passes entries on to writers, listeners and the system
	/// event log. Every member returns a default value, and every setter, add and remove call
	/// discards its argument.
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
		/// <summary>
		/// Public, unlike listeners, so code outside the class can reach this table directly.
		/// </summary>
		public Hashtable writers;
	
		#endregion
		
		#region Constructor & Destructor
		
		public SystemEventLogReceiver()
		{
		}


		public void Dispose()
		{
		}


		private void Dispose(bool disposing)
		{
		}
		
		#endregion

		#region Public members

		public string Name {
			get { return null; }
			set { }
		}

		public Torsalin.Common.Logging.LoggingLevel LoggingLevel {
			// Returns a fresh default LoggingLevel on every call, not the loggingLevel field, so a
			// value given to the setter is never read back.
			get { return new LoggingLevel(); }
			set { }
		}
		public string Description{
			get { return null; }
			set { }
		}

		public string JournalName {
			get { return null; }
			set { }
		}

		public string JournalPrefix{
			get { return null; }
			set { }
		}

		public Dictionary<string, string> Parameters {
			get { return null; }
			private set { }
		}

		public void AddWriter(ILogWriter writer)
		{
		}
		public void RemoveWriter(ILogWriter writer)
		{
		}

			
		public void AddListener(ILogListener listener)
		{
		}

		public void RemoveListener(ILogListener listener)
		{
		}
		
		public void Log(ILogWriter writer, object message, LoggingLevel loggingLevel, int eventID, bool safe = true)
		{
		}
		
		
		EventLogEntryType GetEventLogEntryType(LoggingLevel loggingLevel)
		{
			// The enum's zero value for every input level, whatever loggingLevel is passed.
			return new EventLogEntryType();
		}
		#endregion
	}
}
