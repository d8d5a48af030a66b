/*
 * Implements ILog on top of NLog: each logging method ends in a call to LogWithFlush, passing an
 * NLog call wrapped in a lambda together with a safe flag, and the exception overloads route
 * through LogError with an optional prefix and LogOptions. The class also sets process-wide
 * diagnostic context values and describes where the current NLog configuration writes its output.
 */
using System;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;

namespace Torsalin.Logging.Nlog
{
    public partial class Nlogger : ILog
    {
        public bool IsGlobalDiagnosticContextSupported
        {
            get { return true; }
        }

        public void SetGlobalDiagnosticContextParameter(string key, string value)
        {
            // NLog keeps this key/value pair process-wide, so layouts can read it for messages
            // from any logger.
            GlobalDiagnosticsContext.Set(key, value);
        }

        public void Error(string message, bool safe = true)
        {
            LogWithFlush(safe, logger => logger.Error(message));
        }

        public void Error(Exception exception, bool safe = true)
        {
            // A null prefix means the exception is logged without leading text, using
            // LogOptions.Default.
            Error(null, exception, safe);
        }

        public void Error(string prefix, Exception exception, bool safe = true)
        {
            LogWithFlush(safe, logger => LogError(prefix, exception, logger, LogOptions.Default));
        }

        public void Error(Exception exception, LogOptions logOptions, bool safe = true)
        {
            LogWithFlush(safe, logger => LogError(null, exception, logger, logOptions));
        }

        public void Info(string message, bool safe = true)
        {
            LogWithFlush(safe, logger => logger.Info(message));
        }

        public void Info(string message, params object[] args)
        {
            // This overload has no safe parameter and always passes true; the Warn params overload
            // does the same.
            LogWithFlush(true, logger => logger.Info(message, args));
        }

        public void Debug(string message, bool safe = true)
        {
            // Passes false to LogWithFlush whatever value safe holds; the params overload below
            // does the same.
            LogWithFlush(false, logger => logger.Debug(message));
        }  

        public void Debug(string message, params object[] args)
        {
            LogWithFlush(false, logger => logger.Debug(message, args));
        }

        public void Warn(string message, bool safe = true)
        {
            LogWithFlush(safe, logger => logger.Warn(message));
        }

        public void Warn(string message, params object[] args)
        {
            LogWithFlush(true, logger => logger.Warn(message, args));
        } 

        public string GetWriterInfo()
        {
            // Targets are checked in configuration order, and the first memory or file target
            // decides the result.
            foreach (var target in LogManager.Configuration.AllTargets)
            {
                if (target is MemoryTarget)
                {
                    return "Source - MemoryTarget";
                }

                if (target is FileTarget)
                {
                    var fileTarget = (FileTarget)target;
                    // Only a SimpleLayout exposes a literal file name here; any other layout is
                    // reported as "CLayout".
                    var filename = fileTarget.FileName is SimpleLayout
                        ? ((SimpleLayout)fileTarget.FileName).Text
                        : "CLayout";
                    return "Source - FileTarget. Filename - " + filename;
                }
            }

            // Reached when no target is a MemoryTarget or FileTarget; for example, two console
            // targets give a count of 2.
            return "???? " + LogManager.Configuration.AllTargets.Count;
        }
    }
}
