/*
 * Writes log messages to per-level daily text files and passes each message on to registered
 * listeners. Log prefixes the event id for the five named levels, then, under a lock on the file
 * map, asks getFile for the writer of that level and day, appends a timestamped line and flushes
 * it. getFile keeps one FL entry per level folder and opens a new file when the stored date text
 * differs from today's. When it opens one, it creates the folder or, at most once per configured
 * interval, prunes old .txt files, and writes a header with process details and parameters.
 * Listeners are kept by name and receive messages whose level is at or above their own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Collections;

namespace Torsalin.Common.Logging
{
    public class FileLogExtReceiver : ILogReceiver, IDisposable
    {
        private bool disposed;

        /// <summary>
        /// Keyed by listener Name, so adding a second listener with the same name replaces the
        /// first.
        /// </summary>
        private Hashtable listeners;

        private object lockObject;

        /// <summary>
        /// Keyed by the "level/prefix" text from getFile; each entry holds the open writer and the
        /// date text it was opened for.
        /// </summary>
        private Dictionary<string, FL> files;

        /// <summary>
        /// Папка хранения логов
        /// </summary>
        private string logPath;

        /// <summary>
        /// Текущий уровень логирования
        /// </summary>
        private LoggingLevel logLevel;

        /// <summary>
        /// Отображаемое имя ресивера
        /// </summary>
        private string name;

        /// <summary>
        /// Название журнала событий
        /// </summary>
        private string journalName;

        /// <summary>
        /// Префикс логов в файле
        /// </summary>
        private string logPrefix;

        /// <summary>
        /// Written into the header of each newly opened file, with the "journal" entry's value
        /// replaced by an event log entry type name.
        /// </summary>
        private Dictionary<string, string> parameters;

        /// <summary>
        /// Дата/время последней чистки старых логов
        /// </summary>
        DateTime lastLogClearTime;
        /// <summary>
        /// Интервал минут между чистками старых логов
        /// </summary>
        int lastLogClearIntervalMin;

        #region Properties
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        public LoggingLevel LoggingLevel
        {
            get
            {
                return this.logLevel;
            }

            set
            {
                this.logLevel = value;
            }
        }

        public string Description
        {
            get;
            set;
        }

        public string JournalName
        {
            get
            {
                return this.journalName;
            }

            set
            {
                this.journalName = value;
            }
        }

        public string JournalPrefix
        {
            get
            {
                return this.logPrefix;
            }

            set
            {
                this.logPrefix = value;
            }
        }

        public Dictionary<string, string> Parameters
        {
            get
            {
                return this.parameters;
            }

            private set
            {
                this.parameters = value;
            }
        }

        #endregion

        #region Methods

        public FileLogExtReceiver()
        {
            this.listeners = new Hashtable();
            this.files = new Dictionary<string, FL>();
            this.lockObject = new object();
        }

        /// <summary>
        /// Only sets the disposed flag; after that, Log ignores every call.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!this.disposed)
                    this.disposed = true;
            }
        }

        public void AddWriter(ILogWriter writer)
        {
        }

        public void RemoveWriter(ILogWriter writer)
        {
        }

        /// <summary>
        /// The indexer assignment overwrites an existing entry instead of throwing on a duplicate
        /// name.
        /// </summary>
        public void AddListener(ILogListener listener)
        {
            listeners[listener.Name] = listener;
        }

        public void RemoveListener(ILogListener listener)
        {
            if (listeners.ContainsKey(listener.Name))
                listeners.Remove(listener.Name);
        }

        /// <summary>
        /// message.ToString() is called before anything else, so a null message throws here.
        /// </summary>
        public void Log(ILogWriter writer, object message, LoggingLevel loggingLevel, int eventID, bool safe = true)
        {
            if (!this.disposed)
            {
                String messageString = message.ToString();
                // Other levels, such as DEBUG2, are written without the id; for example, eventID
                // 42 and message "x" give "[42] x".
                if (loggingLevel == LoggingLevel.FATAL || loggingLevel == LoggingLevel.ERR || loggingLevel == LoggingLevel.WARN || loggingLevel == LoggingLevel.INFO || loggingLevel == LoggingLevel.DEBUG)
                    messageString = "[" + eventID.ToString() + "] " + messageString;

                lock (files)
                {
                    var sw = getFile(loggingLevel);
                    // The line time comes from DateTimeExt.Now, while the file's day is decided by
                    // DateTime.Now in getFile.
                    sw.WriteLine(ExpressionBuilder.Common.DateTimeExt.Now().ToString("dd.MM.yyyy HH:mm:ss") + "|" + messageString);
                    sw.Flush();
                }

                // Listeners get the message without the id prefix and are filtered by enum order;
                // this loop runs outside the file lock.
                foreach (var listener in listeners.Values)
                {
                    var logLI = (ILogListener)listener;
                    if (loggingLevel >= logLI.LoggingLevel)
                        logLI.Log(message.ToString(), loggingLevel, eventID);
                }
            }
        }

        private StreamWriter getFile(LoggingLevel loggingLevel)
        {
            StreamWriter sw;
            // With level text "err" and prefix "app", this gives "err/app", which is both the map
            // key and the subfolder under logPath.
            string suffix = getPrefixByLevel(loggingLevel) + "/" + logPrefix;
            FL lo;
            lock (files)
            {
                DateTime nowDate = DateTime.Now.Date;
                bool newFileCreated = false;
                // The stored date is DateTime.Now.Date turned into text with the current culture,
                // so a new writer is made when there is no entry or the day has changed.
                if (!files.TryGetValue(suffix, out lo) || lo.fileName == null || !((string)lo.fileName).Equals("" + nowDate, StringComparison.CurrentCultureIgnoreCase))
                {
                    string dir = Path.Combine(logPath, suffix);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    else
                    {
                        // Pruning happens only for an existing folder, and lastLogClearTime is
                        // shared by all levels, so one pass covers only the folder of the level
                        // that triggered it.
                        if ((DateTime.Now - lastLogClearTime).TotalMinutes > lastLogClearIntervalMin)
                        {
                            lastLogClearTime = DateTime.Now;
                            DeleteOldLogs(dir);
                        }
                    }
                    // The file is named prefix_level.yyyy-MM-dd.txt and opened in append mode, so
                    // a restart on the same day continues the same file.
                    lo = new FL
                    {
                        fileName = "" + nowDate,
                        sw = new StreamWriter(Path.Combine(dir, logPrefix + "_" + getPrefixByLevel(loggingLevel) + "." + nowDate.ToString("yyyy-MM-dd") + ".txt"), true, Common.Utils.DefaultEncoding)
                    };
                    files[suffix] = lo;
                    newFileCreated = true;
                }
                // The writer is taken under the lock; Log writes and flushes it under the same lock.
                sw = ((StreamWriter)lo.sw);
                if (newFileCreated)
                {
                    StringBuilder sb = new StringBuilder();
                    // The header is written once per newly opened file, before the first message
                    // line that Log adds.
                    sb.AppendLine("Proc started: " + Process.GetCurrentProcess().ProcessName + " ProcId=" + Process.GetCurrentProcess().Id + " or " + Process.GetCurrentProcess().MachineName + "@" + Process.GetCurrentProcess().StartTime.ToString() + "@" + Process.GetCurrentProcess().Threads[0].StartTime.ToString() + "@" + Process.GetCurrentProcess().TotalProcessorTime.ToString());
                    sb.Append("Log files parameters:");
                    foreach (var p in this.parameters)
                        if (p.Key != "journal")
                            sb.Append("" + p.Key + "=" + p.Value + ";");
                        else
                            sb.Append("" + p.Key + "=" + (loggingLevel == LoggingLevel.FATAL ? ExpressionBuilder.EnumExt.EnumToString(EventLogEntryType.Error) : ExpressionBuilder.EnumExt.EnumToString(EventLogEntryType.Information)) + ";");
                    sb.AppendLine("");
                    sw.WriteLine("" + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + "|" + sb.ToString());
                    sw.Flush();
                }
            }
            return sw;
        }

        /// <summary>
        /// Удаление старых логов
        /// </summary>
        private void DeleteOldLogs(string curLogFileName)
        {
            // Searches the folder and its subfolders, and deletes every .txt file last written
            // more than 9 days ago; the sort order does not change which files are removed.
            var baseDir = new DirectoryInfo(curLogFileName);
            var files = System.IO.Directory.GetFiles("" + baseDir, "*.txt", System.IO.SearchOption.AllDirectories);
            // Files are matched by the .txt pattern, as this class names its files with .txt.
            List<FileInfo> logsSortedDesc = files.Select(f => new FileInfo(f)).OrderByDescending(q => new FileInfo(q.FullName).LastWriteTime).ToList();
            DateTime nowDateTime = DateTime.Now;
            logsSortedDesc.Where(f => (nowDateTime - f.LastWriteTime).TotalDays > 9).ToArray()
                .ForEach(f => f.Delete());
        }

        /// <summary>
        /// If EnumToString gives a different name from ToString, the level is parsed back from that
        /// name. When the receiver level is DEBUG and the message is DEBUG2, or the reverse, the
        /// receiver level's name is used unchanged so both share one folder. Otherwise the
        /// lowercased level name is returned.
        /// </summary>
        private string getPrefixByLevel(LoggingLevel loggingLevel)
        {
            var lLevel = loggingLevel;
            if (loggingLevel.ToString() != ExpressionBuilder.EnumExt.EnumToString(loggingLevel))
                lLevel = (LoggingLevel)Enum.Parse(typeof(LoggingLevel), ExpressionBuilder.EnumExt.EnumToString(loggingLevel));
            return ((logLevel == LoggingLevel.DEBUG && lLevel == LoggingLevel.DEBUG2)
                    || (logLevel == LoggingLevel.DEBUG2 && lLevel == LoggingLevel.DEBUG)) ? ExpressionBuilder.EnumExt.EnumToString(logLevel)
                : ExpressionBuilder.EnumExt.EnumToString(lLevel).ToLower();
        }

        #endregion


        /// <summary>
        /// Holds the writer and the date text as object; getFile casts them back when reading.
        /// </summary>
        private class FL
        {
            public object sw;
            public object fileName;
        }
    }
}
