/*
 * Copies me into a new dictionary of type T, then overlays each of the others in order. On a
 * duplicate key the last dictionary wins, null entries in others are skipped, and me itself is
 * left unchanged.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Extensions
{
    public static class DictionaryExtension
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T MergeLeft<T, TK, TV>(this T me, params IDictionary<TK, TV>[] others) where T : IDictionary<TK, TV>, new()
        {
            T result = new T();
            foreach (KeyValuePair<TK, TV> pair in me)
                result[pair.Key] = pair.Value;

            foreach (IDictionary<TK, TV> other in others)
            {
                if (other == null)
                    continue;
                foreach (KeyValuePair<TK, TV> pair in other)
                    result[pair.Key] = pair.Value;
            }
            return result;
        }
    }
}
