using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Torsalin.Common.Logging
{
    /// <summary>
    /// The log file names and the line written for each record.
    /// </summary>
    public partial class FileLogReceiver
    {
        /// <summary>
        /// A file over this size is renamed aside and a new one begun.
        /// </summary>
        private const long MaxLogFileSize = 1024 * 1024;

        /// <summary>
        /// The file name depends on JournalPrefix and JournalName, so it is made again once the
        /// properties of the logging XML are set.
        /// </summary>
        public override LogReceiverBase Init(Hashtable properties)
        {
            base.Init(properties);
            currentFileName = GetNewFileName();
            return this;
        }

        /// <summary>
        /// The name a full log file is renamed to: its own name with the time, e.g.
        /// Server_20240131_101500.log, and a counter when that is taken.
        /// </summary>
        private string GetNewFileName(string fileName)
        {
            string dir = Path.GetDirectoryName(fileName);
            string stem = Path.GetFileNameWithoutExtension(fileName) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
            string result = Path.Combine(dir, stem + ".log");
            for (int i = 1; File.Exists(result); i++)
                result = Path.Combine(dir, stem + "_" + i + ".log");
            return result;
        }

        private enum FileTypeEnum
        {
            TextFile
        }

        private static class FileManager
        {
            /// <summary>
            /// Makes the file's folder; the file itself is made by the first write.
            /// </summary>
            public static void EnsureFile(string fileName, FileTypeEnum fileType)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            }

            public static IEnumerable<FileInfo> GetFilesFromDirectory(string dir, string searchPattern)
            {
                return new DirectoryInfo(dir).GetFiles(searchPattern);
            }
        }

        private static class FileType
        {
            /// <summary>
            /// The full path of a log file pattern: "$$" stands for the current time, a relative
            /// path lies under LogManager.LogsRootDirectory (else the program's folder) and the
            /// name ends with ".log".
            /// </summary>
            public static string ParseFilePath(string pattern)
            {
                string path = (pattern ?? String.Empty).Replace("$$", DateTime.Now.ToString("yyyyMMdd_HHmmss"));
                if (String.IsNullOrEmpty(Path.GetFileName(path)))
                    path = Path.Combine(path, "Torsalin");
                if (!path.EndsWith(".log", StringComparison.OrdinalIgnoreCase))
                    path += ".log";
                if (!Path.IsPathRooted(path))
                    path = Path.Combine(LogManager.LogsRootDirectory ?? AppDomain.CurrentDomain.BaseDirectory, path);
                return path;
            }
        }

        /// <summary>
        /// One record of the log file: time|level|source|journal|event id|message.
        /// </summary>
        private class LogEvent
        {
            private readonly DateTime time = DateTime.Now;
            private readonly string source;
            private readonly string journal;
            private readonly LoggingLevel loggingLevel;
            private readonly object message;
            private readonly int eventID;

            public LogEvent(string source, string journal, LoggingLevel loggingLevel, object message, int eventID)
            {
                this.source = source;
                this.journal = journal;
                this.loggingLevel = loggingLevel;
                this.message = message;
                this.eventID = eventID;
            }

            public override string ToString()
            {
                return String.Join("|", time.ToString("yyyy-MM-dd HH:mm:ss.fff"), loggingLevel, source, journal, eventID, message);
            }
        }
    }
}
