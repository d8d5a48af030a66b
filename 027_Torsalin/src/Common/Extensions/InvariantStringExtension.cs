using System;

namespace Torsalin.Common
{
    /// <summary>
    /// Name comparison used by the metadata lookups, and formatting.
    /// </summary>
    public static class InvariantStringExtension
    {
        /// <summary>
        /// Equal ignoring case under the invariant culture; two nulls are equal.
        /// </summary>
        public static bool InvariantEqual(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// string.Format with this string as the format.
        /// </summary>
        public static string Fmt(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
