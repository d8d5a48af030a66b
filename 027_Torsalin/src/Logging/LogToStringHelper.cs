/*
 * Extension method that renders a byte sequence as Base64 for log output, optionally appending its
 * length.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torsalin.Logging
{
    public static class LogToStringHelper
    {
        public static string ToLogString(this IEnumerable<byte> bytes, bool printSize = true)
        {
            var value = Convert.ToBase64String(bytes.ToArray());
            // With printSize on, three bytes give their Base64 text followed by " (bytes count -
            // 3)".
            return printSize ? value + " (bytes count - " + bytes.Count() + ")" : value;
        }
    }
}
