namespace Torsalin.Server.Services.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Torsalin.Common.Logging;

    /// <summary>
    /// Reads the server's log files (the *.log files of the log folder beside the server, oldest
    /// first) as one rolling sequence of records: record N is the N-th record of all the files.
    /// A record is a line "time|level|source|journal|event id|message" as the file log receiver
    /// writes it; the lines after it that do not start a record (an exception's text) belong to it.
    /// </summary>
    internal static class NLogHelper
    {
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss.fff";

        public static List<SystemEventInfo> ReadFatalFrom(int rollingSequence, out int lastRollingSequence)
        {
            return ReadFrom(rollingSequence, LoggingLevel.Error, out lastRollingSequence);
        }

        public static List<SystemEventInfo> ReadErrorFrom(int rollingSequence, out int lastRollingSequence)
        {
            return ReadFrom(rollingSequence, LoggingLevel.Error, out lastRollingSequence);
        }

        public static List<SystemEventInfo> ReadWarningFrom(int rollingSequence, out int lastRollingSequence)
        {
            return ReadFrom(rollingSequence, LoggingLevel.Warning, out lastRollingSequence);
        }

        public static List<SystemEventInfo> ReadInfoFrom(int rollingSequence, out int lastRollingSequence)
        {
            return ReadFrom(rollingSequence, LoggingLevel.Info, out lastRollingSequence);
        }

        public static List<SystemEventInfo> ReadAllFrom(int rollingSequence, out int lastRollingSequence)
        {
            return ReadFrom(rollingSequence, LoggingLevel.Verbose, out lastRollingSequence);
        }

        /// <summary>
        /// The records from the given sequence number on whose level is at least the given one;
        /// lastRollingSequence is the sequence number of the last one. Null when there is no log.
        /// </summary>
        private static List<SystemEventInfo> ReadFrom(int rollingSequence, LoggingLevel level, out int lastRollingSequence)
        {
            lastRollingSequence = rollingSequence - 1;
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Torsalin.Server.Commands.Globals.LogPath);
            if (!Directory.Exists(folder))
                return null;

            var result = new List<SystemEventInfo>();
            int index = -1;
            SystemEventInfo current = null;
            foreach (FileInfo file in new DirectoryInfo(folder).GetFiles("*.log").OrderBy(f => f.LastWriteTime).ThenBy(f => f.Name))
            {
                string[] lines;
                using (var stream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                using (var reader = new StreamReader(stream))
                    lines = reader.ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                current = null;
                foreach (string line in lines)
                {
                    string[] fields = line.Split(new[] { '|' }, 6);
                    DateTime time;
                    LoggingLevel lineLevel;
                    if (fields.Length == 6 && DateTime.TryParseExact(fields[0], TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
                        && Enum.TryParse(fields[1], out lineLevel))
                    {
                        index++;
                        current = null;
                        if (index >= rollingSequence && lineLevel >= level)
                        {
                            current = new SystemEventInfo { Index = index, Timestamp = time, LogLevel = fields[1], Source = fields[2], Message = fields[5] };
                            result.Add(current);
                            lastRollingSequence = index;
                        }
                    }
                    else if (current != null && line.Length > 0)
                    {
                        current.Message = current.Message + Environment.NewLine + line;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A field of a record by the reader's column name: LEVEL, DATE, LOGGER, MESSAGE (the first
        /// line of the text) or EXCEPTION (the lines after it).
        /// </summary>
        public static object RetriveValue(this SystemEventInfo info, string name)
        {
            string text = Convert.ToString(info.Message) ?? String.Empty;
            int lineEnd = text.IndexOf(Environment.NewLine, StringComparison.Ordinal);
            switch (name)
            {
                case "LEVEL": return info.LogLevel;
                case "DATE": return info.Timestamp.ToString("yyyy.MM.dd HH:mm:ss");
                case "LOGGER": return info.Source;
                case "MESSAGE": return lineEnd < 0 ? text : text.Substring(0, lineEnd);
                case "EXCEPTION": return lineEnd < 0 ? String.Empty : text.Substring(lineEnd + Environment.NewLine.Length);
                default: return null;
            }
        }

        /// <summary>
        /// True when the value is not its type's default (a reference is set, a date is given).
        /// </summary>
        public static bool IsAssigned<T>(this T value)
        {
            return !EqualityComparer<T>.Default.Equals(value, default(T));
        }

        public static bool IsNull<T>(this T value) where T : class
        {
            return value == null;
        }
    }
}
