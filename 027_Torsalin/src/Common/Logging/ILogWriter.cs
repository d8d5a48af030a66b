namespace Torsalin.Common.Logging
{
    using System.Collections.Generic;

    /// <summary>
    /// Source that sends messages on to the log receivers it refers to.
    /// </summary>
    public interface ILogWriter
    {
        string Name { get; set; }
        IList<LogReceiverRef> LogReceivers { get; set; }

        void Log(object obj, LoggingLevel loggingLevel, int eventID, bool safe = true);
    }
}
