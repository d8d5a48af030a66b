using System;
using System.Linq;

namespace ELNOVIK
{
    /// <summary>
    /// Small string and value helpers the ELNOVIK code calls as extensions.
    /// </summary>
    public static class CommonExtensions
    {
        /// <summary>
        /// With trim, a string of white space only also counts as empty.
        /// </summary>
        public static bool IsNullOrEmpty(this string value, bool trim)
        {
            return trim ? string.IsNullOrWhiteSpace(value) : string.IsNullOrEmpty(value);
        }

        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static bool In<T>(this T value, params T[] values)
        {
            return values.Contains(value);
        }
    }

    /// <summary>
    /// Argument checks: a false condition throws with the message.
    /// </summary>
    public static class Require
    {
        public static void That(bool condition, string message)
        {
            if (!condition)
                throw new ArgumentException(message);
        }
    }
}
