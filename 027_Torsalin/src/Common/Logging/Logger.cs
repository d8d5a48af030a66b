using System;
using System.Diagnostics;

namespace Torsalin.Common.Logging
{
	/// <summary>
	/// Has Dispose but does not declare IDisposable. It cannot be used in a using statement, so
	/// callers must call Dispose explicitly.
	/// </summary>
	public class Logger
	{
		#region Private members
		
		string sourceName;
		/// <summary>
		/// Never assigned in this class, so it stays null for the object's whole lifetime.
		/// </summary>
		ILogWriter logWriter;
		/// <summary>
		/// Never set, so it stays false even after Dispose has been called.
		/// </summary>
		bool disposed;
		/// <summary>
		/// The constructor body is empty, so sourceName is not stored. All fields keep their
		/// defaults: sourceName and logWriter are null and disposed is false.
		/// </summary>
		public Logger(string sourceName)
		{			
		}
		#endregion
		
		#region Private methods
		/// <summary>
		/// Has an empty body, so calling it once, several times, or before any logging has no
		/// effect. It does not forward to Dispose(bool).
		/// </summary>
		public void Dispose()
		{
		}
		
		
		/// <summary>
		/// Private, so a derived class cannot override this method to add its own cleanup. Any
		/// cleanup step added here would also have to be called from the public Dispose to run at
		/// all.
		/// </summary>
		private void Dispose(bool disposing)
		{
		}
		#region IDisposable
		/// <summary>
		/// Writes a log entry with Debug logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Debug(string message, int eventID = 0, bool safe = true)
		{
		}


		/// <summary>
		/// Writes a log entry with Debug logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Debug(object message, int eventID = 0, bool safe = true)
		{
		}
		/// <summary>
		/// Writes a log entry with Debug logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="error">Exception information to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Debug(string message, Exception error, int eventID = 0, bool safe = true)
		{
		}
		/// <summary>
		/// Writes a log entry with Info logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Info(string message, int eventID = 0, bool safe = true)
		{
		}


		/// <summary>
		/// Writes a log entry with Info logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Info(object message, int eventID = 0, bool safe = true)
		{
		}
		/// <summary>
		/// Writes a log entry with Info logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="error">Exception information to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Info(string message, Exception error, int eventID = 0, bool safe = true)
		{
		}
		/// <summary>
		/// Writes a log entry with Warning logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Warning(string message, int eventID = 0, bool safe = true)
		{
		}


		/// <summary>
		/// Writes a log entry with Warning logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Warning(object message, int eventID = 0, bool safe = true)
		{
		}
		/// <summary>
		/// Writes a log entry with Warning logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="error">Exception information to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Warning(string message, Exception error, int eventID = 0, bool safe = true)
		{
		}
		/// <summary>
		/// Writes a log entry with Error logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Error(string message, int eventID = 0, bool safe = true)
		{
		}


		/// <summary>
		/// Writes a log entry with Error logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Error(object message, int eventID = 0, bool safe = true)
		{
		}
		/// <summary>
		/// Writes a log entry with Error logging level.
		/// </summary>
		/// <param name="message">The message to be logged.</param>
		/// <param name="error">Exception information to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Error(string message, Exception error, int eventID = 0, bool safe = true)
		{
		}


		/// <summary>
		/// Writes a log entry with a user-defined logging level.
		/// </summary>
		/// <param name="message">The message of the message to be logged.</param>
		/// <param name="loggingLevel">The logging level of the message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Log(string message, LoggingLevel loggingLevel, int eventID, bool safe = true)
		{
		}
		/// <summary>
		/// Writes a log entry with a user-defined logging level.
		/// </summary>
		/// <param name="message">The message of the message to be logged.</param>
		/// <param name="loggingLevel">The logging level of the message to be logged.</param>
		/// <param name="eventID">The event ID of the message to be logged.</param>
		public void Log(object message, LoggingLevel loggingLevel, int eventID, bool safe = true)
		{
		}
		
		#endregion
		#endregion
	}
}
