using System.Collections.Generic;

namespace Torsalin.Common.Net.Translation
{
    /// <summary>
    /// Prefixes of the relay's log lines, by direction of the data.
    /// </summary>
    public static class SettinngsCommon
    {
        public enum LogDirection
        {
            READ,
            WRITE,
            OPERATION
        }

        public static readonly Dictionary<LogDirection, string> LogTags = new Dictionary<LogDirection, string>
        {
            { LogDirection.READ, "[READ] " },
            { LogDirection.WRITE, "[WRITE] " },
            { LogDirection.OPERATION, "[OPERATION] " }
        };
    }
}
