namespace Torsalin.Common.Logging
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A named log target with its own level threshold and journal naming. It sends messages on to
    /// its writers and listeners.
    /// </summary>
    public interface ILogReceiver : IDisposable
    {
        string Name { get; set; }
        LoggingLevel LoggingLevel { get; set; }

        string Description { get; set; }
        string JournalName { get; set; }
        string JournalPrefix { get; set; }

        Dictionary<string, string> Parameters { get; }

        /// <summary>
        /// Taken from the name, safe presumably tells logging not to throw. It defaults to true.
        /// </summary>
        void Log(ILogWriter writer, object message, LoggingLevel loggingLevel, int eventID, bool safe = true);
        void AddListener(ILogListener listener);
        void RemoveListener(ILogListener listener);

        void AddWriter(ILogWriter writer);
        void RemoveWriter(ILogWriter writer);
    }
}
