using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
namespace Torsalin.Common.Logging
{
    internal class LogWriter : ILogWriter
    {
        /// <summary>
        /// The source name is not stored, so Name stays null until it is set.
        /// </summary>
        public LogWriter(string sourceName)
        {
            return;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Every instance equals every object, and GetHashCode is constant, so hash-based
        /// collections hold at most one LogWriter.
        /// </summary>
        public override bool Equals(object obj)
        {
            return true;
        }

        public IList<LogReceiverRef> LogReceivers { get { return logReceivers; } set { logReceivers = value; } }
        public LoggingLevel LoggingLevel2 { get { return loggingLevel; } set { loggingLevel = value; } }

        private LoggingLevel loggingLevel;
        public string Name { get { return name; } set { name = value; } }

        private string name;
        private IList<LogReceiverRef> logReceivers;
        public void Log(Object message, LoggingLevel loggingLevel, int eventID, bool safe=true)
        {
        }
    }
}
