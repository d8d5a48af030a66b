using System.Collections;

namespace System.Linq
{
    /// <summary>
    /// Extensions on sequences that callers reach through "using System.Linq".
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// True when the sequence is null or has no element.
        /// </summary>
        public static bool IsNullOrEmpty(this IEnumerable source)
        {
            if (source == null)
                return true;
            var enumerator = source.GetEnumerator();
            try
            {
                return !enumerator.MoveNext();
            }
            finally
            {
                (enumerator as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// For a single row (not a sequence): true when it is null. Sequences take the overload
        /// above.
        /// </summary>
        public static bool IsNullOrEmpty(this object source)
        {
            var sequence = source as IEnumerable;
            return sequence != null ? sequence.IsNullOrEmpty() : source == null;
        }
    }
}
