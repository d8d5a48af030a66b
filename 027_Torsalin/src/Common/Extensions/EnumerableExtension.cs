using System;
using System.Collections.Generic;

namespace Torsalin.Common.Extensions
{
    public static class EnumerableExtension
    {
        /// <summary>
        /// Keeps the first item of each hasher value, in the source order.
        /// </summary>
        public static IEnumerable<T> Distinct<T>(this IEnumerable<T> source, Func<T, int> hasher)
        {
            var seen = new HashSet<int>();
            foreach (var item in source)
            {
                if (seen.Add(hasher(item)))
                    yield return item;
            }
        }
    }
}
