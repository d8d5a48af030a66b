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

        /// <summary>
        /// Set union under the given equality and hash: of equal items the first met is kept, so items of
        /// first win over equal items of second.
        /// </summary>
        public static IEnumerable<T> Union<T>(this IEnumerable<T> first, IEnumerable<T> second, Func<T, T, bool> equality, Func<T, int> hash)
        {
            return System.Linq.Enumerable.Union(first, second, new LambdaComparer<T>(equality, hash));
        }

        /// <summary>
        /// Removes every item the predicate matches; returns how many were removed.
        /// </summary>
        public static int RemoveWhere<T>(this ICollection<T> source, Func<T, bool> predicate)
        {
            var matched = new List<T>();
            foreach (var item in source)
                if (predicate(item))
                    matched.Add(item);
            foreach (var item in matched)
                source.Remove(item);
            return matched.Count;
        }

        private sealed class LambdaComparer<T> : IEqualityComparer<T>
        {
            private readonly Func<T, T, bool> equality;
            private readonly Func<T, int> hash;

            public LambdaComparer(Func<T, T, bool> equality, Func<T, int> hash)
            {
                this.equality = equality;
                this.hash = hash;
            }

            public bool Equals(T x, T y)
            {
                return equality(x, y);
            }

            public int GetHashCode(T obj)
            {
                return hash(obj);
            }
        }
    }
}
