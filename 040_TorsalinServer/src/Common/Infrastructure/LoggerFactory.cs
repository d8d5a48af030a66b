using System;
using Torsalin.Common.Logging;

namespace Torsalin.Common.Infrastructure
{
    /// <summary>
    /// Hands out the loggers of the log manager.
    /// </summary>
    public class LoggerFactory
    {
        public static readonly LoggerFactory DefaultInstance = new LoggerFactory();

        public Logger GetLogger(Type sourceType)
        {
            return LogManager.GetLogger(sourceType);
        }
    }
}
