using System;
using Torsalin.Common.Logging;

namespace Torsalin.Common.Environment
{
    /// <summary>
    /// Writes client-side errors to the project's log.
    /// </summary>
    public class ClientLogger
    {
        public void LogError(string message, Exception error)
        {
            Logger.GetLogger(typeof(ClientLogger)).Error(message, error);
        }
    }
}
