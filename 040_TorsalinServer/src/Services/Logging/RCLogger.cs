/*
 * Adapts the server's Logger to the ILog interface by forwarding the Error, Info, Debug and Warn
 * calls to the matching Logger methods. The safe flags and LogOptions are accepted but ignored.
 * The Error overload that takes a prefix checks IsSimple(): when it is true it logs only the
 * prefix and the exception message, and otherwise the whole exception. The same IsSimple result
 * answers whether the global diagnostic context is supported. Setting context parameters does
 * nothing, and writer info is null.
 */
using System;
using Torsalin.Common.Logging;
using Torsalin.Interfaces.Logging;

#pragma warning disable 1591

namespace Torsalin.Server.Services.Logging
{
	public partial class RCLogger : ILog
	{

		private Logger logger;

		public RCLogger()
		{
		}

		public void Error(string message, bool safe = true)
		{
			logger.Error(message);
		}

		public void Error(Exception exception, bool safe = true)
		{
			logger.Error(exception);
		}

		public void Error(string prefix, Exception exception, bool safe = true)
		{

			if (IsSimple())
			{
				// With prefix "Load" and message "Not found", this logs "Load: Not found" and
				// drops the stack trace.
				logger.Error(prefix + ": " + exception.Message);
			}
			else
			{
				logger.Error(exception);
			}
		}

		public void Error(Exception exception, LogOptions logOptions, bool safe = true)
		{
			logger.Error(exception);
		}

		public void Info(string message, bool safe = true)
		{
			logger.Info(message);
		}

		public void Info(string message, params object[] args)
		{
			logger.Info(message, args);
		}

		public void Debug(string message, bool safe = true)
		{
			logger.Debug(message);

		}

		public void Debug(string message, params object[] args)
		{
			logger.Debug(message, args);
		}

		public void Warn(string message, bool safe = true)
		{
			logger.Warn(message);

		}

		public void Warn(string message, params object[] args)
		{

			logger.Warn(message, args);
		}

		public bool IsGlobalDiagnosticContextSupported
		{

			get
			{
				return IsSimple();
			}
		}

		public void SetGlobalDiagnosticContextParameter(string key, string value)
		{
		}

		public string GetWriterInfo()
		{
			return null;
		}
	}
}
