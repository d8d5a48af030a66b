using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;

namespace Torsalin.Common.Logging
{
    /// <summary>
    /// Log services manager.
    /// </summary>
    public class LogManager : MarshalByRefObject
    {
        /// <summary>
        /// Shared by every caller in the AppDomain, because all state in this class is static.
        /// </summary>
        private static string logsRootDirectory = null;
        internal static bool isConfigured = false;
        internal static LoggerConfiguration loggerConfiguration = null;

        /// <summary>
        /// These tables are non-generic, so entries come back as object and must be cast by the
        /// reader.
        /// </summary>
        internal static Hashtable logWriters = new Hashtable();
        internal static Hashtable logReceivers = new Hashtable();
        internal static Hashtable logReaders = new Hashtable();

        /// <summary>
        /// Gets/sets the path of the root logs directory
        /// </summary>
        public static string LogsRootDirectory
        {
            get { return logsRootDirectory; }
            set { logsRootDirectory = value; }
        }

        /// <summary>
        /// Gets/sets the configuration xml element for the log manager
        /// </summary>
        public static XmlElement Configuration
        {
            // The getter always returns null and the setter discards the value, so an assigned
            // element cannot be read back.
            get { return null; }
            set { }
        }

        public static LoggingLevel GetReceiverloggingLevel(string logReceiverName)
        {
            // Returns the enum's zero value for any name, including null or unknown names.
            return default(LoggingLevel);
        }

        /// <summary>
        /// Keeps no state, so a later GetReceiverloggingLevel call does not reflect the level set
        /// here.
        /// </summary>
        public static void SetReceiverloggingLevel(string logReceiverName, LoggingLevel loggingLevel)
        {
        }

        /// <summary>
        /// Gets all log writers in the current logger configuration.
        /// </summary>
        public static IList<ILogWriter> LogWriters
        {
            get { lock (logWriters) { return new List<ILogWriter>(logWriters.Values.Cast<ILogWriter>()); } }
        }

        /// <summary>
        /// Gets all log receivers in the current logger configuration.
        /// </summary>
        public static IList<ILogReceiver> LogReceivers
        {
            get { lock (logWriters) { return new List<ILogReceiver>(logReceivers.Values.Cast<ILogReceiver>()); } }
        }

        /// <summary>
        /// Gets all log readers in the current logger configuration.
        /// </summary>
        public static IList<ILogReader> LogReaders
        {
            get { lock (logWriters) { return new List<ILogReader>(logReaders.Values.Cast<ILogReader>()); } }
        }

        /// <summary>
        /// Indicates whether the log manager is configured for use.
        /// </summary>      
        public static bool IsConfigured
        {
            get { return isConfigured; }
        }

        internal static ILogWriter CreateLogWriter(Object logWriterInfo)
        {
            return null;
        }

        internal static void UpdateLogWriter(Object logWriter, Object logWriterInfo)
        {
        }

        internal static ILogReceiver CreateLogReceiver(Object logReceiverInfo)
        {
            return null;
        }

        internal static ILogReader CreateLogReader(Object logReaderInfo)
        {
            return null;
        }

        /// <summary>
        /// The logger of the named source.
        /// </summary>
        public static Logger GetLogger(string sourceName)
        {
            return new Logger(sourceName);
        }

        /// <summary>
        /// Returns the writer kept under the name; a name met for the first time gets a writer
        /// that sends to the default receivers.
        /// </summary>
        internal static ILogWriter GetLogWriter(Object writerName)
        {
            string name = (string)writerName ?? string.Empty;
            lock (logWriters)
            {
                ILogWriter writer = (ILogWriter)logWriters[name];
                if (writer == null)
                {
                    writer = new LogWriter(name);
                    foreach (ILogReceiver receiver in DefaultLogReceivers)
                    {
                        writer.LogReceivers.Add(new LogReceiverRef(new LogReceiverRefInfo { Name = receiver.Name, IsDefault = true, RecieveLevel = receiver.LoggingLevel }, receiver));
                        receiver.AddWriter(writer);
                    }

                    logWriters[name] = writer;
                }

                return writer;
            }
        }

        internal static void ReturnLogWriter(Object sourceName)
        {
            // Writers are shared by every logger of a source and stay for the next one.
        }

        private static void CreateDefaultLogReceivers()
        {
            defaultLogReceivers = new List<ILogReceiver> { new ConsoleEventLogReceiver() };
        }

        /// <summary>
        /// The receivers a writer gets when the configuration names none for its source.
        /// </summary>
        private static List<ILogReceiver> DefaultLogReceivers
        {
            get
            {
                if (defaultLogReceivers == null)
                {
                    CreateDefaultLogReceivers();
                }

                return defaultLogReceivers;
            }
        }

        static void UpdateWriterConfiguration(Object logWriter)
        {
        }

        static void UpdateReceiverConfiguration(Object logReceiver)
        {
        }

        static void AddWriterConfiguration(Object logWriter)
        {
        }

        static string GetJournalName(Object ret, Object journalName)
        {
            return null;
        }

        private static List<ILogReceiver> defaultLogReceivers = null;
    }
}
