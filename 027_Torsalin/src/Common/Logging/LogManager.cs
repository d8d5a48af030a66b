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
            // Setting parses the logging-receivers/logging-writers XML and routes every writer,
            // also those already handed to loggers, to the receivers it names.
            get { return configuration; }
            set
            {
                LoggerConfiguration parsed = LoggerConfigurationParser.Parse(value, loggerConfiguration);
                lock (logWriters)
                {
                    Hashtable oldReceivers = logReceivers;
                    logReceivers = new Hashtable();
                    foreach (DictionaryEntry entry in parsed.LogReceivers)
                    {
                        ((ILogReceiver)entry.Value).Name = (string)entry.Key;
                        logReceivers[entry.Key] = entry.Value;
                    }
                    logReaders = parsed.LogReaders;
                    // A receiver marked is-default in any writer is given to every writer.
                    defaultRefs = parsed.LogWriters.Values.Cast<LogWriter>().SelectMany(w => w.Info.LogReceivers)
                        .Where(r => r.IsDefault).GroupBy(r => r.Name).Select(g => g.First()).ToList();
                    loggerConfiguration = parsed;
                    foreach (LogWriter writer in parsed.LogWriters.Values)
                    {
                        if (!logWriters.ContainsKey(writer.Name))
                            logWriters[writer.Name] = writer;
                    }
                    foreach (ILogWriter writer in logWriters.Values)
                    {
                        Route(writer);
                    }
                    // Receivers the new configuration no longer names are closed.
                    foreach (DictionaryEntry entry in oldReceivers)
                    {
                        if (!logReceivers.ContainsKey(entry.Key))
                            ((ILogReceiver)entry.Value).Dispose();
                    }
                    configuration = value;
                    isConfigured = true;
                }
            }
        }

        /// <summary>
        /// Gives the writer the receivers the configuration names for it, after the default ones;
        /// a writer left with none gets the built-in default receivers.
        /// </summary>
        private static void Route(ILogWriter writer)
        {
            LogWriter configured = loggerConfiguration.LogWriters[writer.Name] as LogWriter;
            IList<LogReceiverRefInfo> own = configured != null ? configured.Info.LogReceivers : new List<LogReceiverRefInfo>();
            List<LogReceiverRef> refs = defaultRefs.Where(d => !own.Any(r => r.Name == d.Name)).Concat(own)
                .Select(r => new LogReceiverRef(r, (ILogReceiver)logReceivers[r.Name])).ToList();
            if (refs.Count == 0)
            {
                refs = DefaultLogReceivers.Select(r => new LogReceiverRef(new LogReceiverRefInfo { Name = r.Name, IsDefault = true, RecieveLevel = r.LoggingLevel }, r)).ToList();
            }
            foreach (LogReceiverRef old in writer.LogReceivers)
            {
                old.Receiver.RemoveWriter(writer);
            }
            writer.LogReceivers = refs;
            foreach (LogReceiverRef receiverRef in refs)
            {
                receiverRef.Receiver.AddWriter(writer);
            }
        }

        public static LoggingLevel GetReceiverloggingLevel(string logReceiverName)
        {
            // An unknown name gives the enum's zero value.
            ILogReceiver receiver = logReceiverName == null ? null : (ILogReceiver)logReceivers[logReceiverName];
            return receiver != null ? receiver.LoggingLevel : default(LoggingLevel);
        }

        /// <summary>
        /// Sets the level of the named receiver; an unknown name changes nothing.
        /// </summary>
        public static void SetReceiverloggingLevel(string logReceiverName, LoggingLevel loggingLevel)
        {
            ILogReceiver receiver = logReceiverName == null ? null : (ILogReceiver)logReceivers[logReceiverName];
            if (receiver != null)
                receiver.LoggingLevel = loggingLevel;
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
        /// The logger whose source is the type's full name.
        /// </summary>
        public static Logger GetLogger(Type sourceType)
        {
            return Logger.GetLogger(sourceType);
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
                    if (isConfigured)
                        Route(writer);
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
        private static XmlElement configuration = null;
        private static List<LogReceiverRefInfo> defaultRefs = new List<LogReceiverRefInfo>();
    }
}
