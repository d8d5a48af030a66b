using System;

namespace Torsalin.Common.Scheduling
{
    /// <summary>
    /// Escapes the fields of a schedule string, so a value may hold the ';' separator.
    /// </summary>
    internal static class URIHelper
    {
        /// <summary>
        /// null gives an empty field.
        /// </summary>
        public static string EncodeParameter(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }

        /// <summary>
        /// An empty field gives null.
        /// </summary>
        public static string DecodeParameter(string value)
        {
            return string.IsNullOrEmpty(value) ? null : Uri.UnescapeDataString(value);
        }
    }
}
