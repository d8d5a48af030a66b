using System;
using System.Diagnostics;
using ELNOVIK.Migrator.Framework.Loggers;

namespace ELNOVIK.Migrator.Framework.LoggerProviders
{
    /// <summary>
    /// The runner's logger when none is given: writes to System.Diagnostics.Trace.
    /// </summary>
    public class TraceMigrationLogger : IMigrationLogger
    {
        public void Info(string message)
        {
            Trace.TraceInformation(message);
        }

        public void Error(string message, Exception exception)
        {
            Trace.TraceError("{0}: {1}", message, exception);
        }
    }
}
