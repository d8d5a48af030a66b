using System;

namespace Torsalin.Common.Logging.Exceptions
{
    /// <summary>
    /// How serious a reported fault is.
    /// </summary>
    public enum SeverityLevel
    {
        Warn,
        Error,
    }

    /// <summary>
    /// Fault of the message queue service; the message is built from a format and its arguments.
    /// </summary>
    public class MsgQueueException : Exception
    {
        public MsgQueueException(SeverityLevel level, string format, params object[] args)
            : base(string.Format(format, args))
        {
            Level = level;
        }

        public SeverityLevel Level { get; private set; }
    }
}
