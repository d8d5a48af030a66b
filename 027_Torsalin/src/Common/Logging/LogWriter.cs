using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
namespace Torsalin.Common.Logging
{
    internal class LogWriter : ILogWriter
    {
        /// <summary>
        /// A writer for the source name with no receivers yet.
        /// </summary>
        public LogWriter(string sourceName)
        {
            this.name = sourceName;
            this.logReceivers = new List<LogReceiverRef>();
        }

        /// <summary>
        /// A writer of the logging XML; LogManager joins it to the receivers its info names.
        /// </summary>
        public LogWriter(LogWriterInfo info)
            : this(info.Name)
        {
            this.Info = info;
        }

        internal LogWriterInfo Info { get; private set; }

        public override int GetHashCode()
        {
            return name == null ? 0 : name.GetHashCode();
        }

        /// <summary>
        /// Writers are the same when they have the same name.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is LogWriter && ((LogWriter)obj).name == name;
        }

        public IList<LogReceiverRef> LogReceivers { get { return logReceivers; } set { logReceivers = value; } }
        public LoggingLevel LoggingLevel2 { get { return loggingLevel; } set { loggingLevel = value; } }

        private LoggingLevel loggingLevel;
        public string Name { get { return name; } set { name = value; } }

        private string name;
        private IList<LogReceiverRef> logReceivers;
        /// <summary>
        /// Passes the message to every receiver whose receive level it reaches; a receiver that
        /// fails is skipped unless the message is at or above its failure level.
        /// </summary>
        public void Log(Object message, LoggingLevel loggingLevel, int eventID, bool safe=true)
        {
            foreach (LogReceiverRef receiverRef in new List<LogReceiverRef>(logReceivers))
            {
                if (loggingLevel < receiverRef.RecieveLevel)
                {
                    continue;
                }

                try
                {
                    receiverRef.Receiver.Log(this, message, loggingLevel, eventID, safe);
                }
                catch
                {
                    if (loggingLevel >= receiverRef.FailureRecieveLevel && !safe)
                    {
                        throw;
                    }
                }
            }
        }
    }
}
