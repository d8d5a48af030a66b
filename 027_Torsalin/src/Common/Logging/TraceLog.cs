using System;

namespace Torsalin.Common.Logging
{
    /// <summary>
    /// Writes the errors of a named operation to the main log.
    /// </summary>
    public static class TraceLog
    {
        public static void ErrorTrace(string operation, Exception error)
        {
            Logger.MainLog.Error(operation, error);
        }
    }
}
