using System;
using Torsalin.Interfaces.Logging;
using NLog;

namespace Torsalin.Logging.Nlog
{
    /// <summary>
    /// The writing part of Nlogger: each call goes to the NLog logger and is flushed at once.
    /// </summary>
    public partial class Nlogger
    {
        private static readonly Logger nlog = LogManager.GetLogger("Torsalin");

        /// <summary>
        /// Runs the write and flushes the targets; with safe, a failure of NLog is swallowed.
        /// </summary>
        private static void LogWithFlush(bool safe, Action<Logger> write)
        {
            try
            {
                write(nlog);
                LogManager.Flush();
            }
            catch
            {
                if (!safe)
                    throw;
            }
        }

        /// <summary>
        /// Writes the exception after the prefix, with its stack trace when logOptions asks for it.
        /// </summary>
        private static void LogError(string prefix, Exception exception, Logger logger, LogOptions logOptions)
        {
            string text = exception == null ? String.Empty : exception.ToString();
            if (exception != null && (logOptions & LogOptions.StackTrace) == 0)
                text = exception.GetType().FullName + ": " + exception.Message;
            logger.Error(String.IsNullOrEmpty(prefix) ? text : prefix + " " + text);
        }
    }
}
