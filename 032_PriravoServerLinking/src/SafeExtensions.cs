using System;

namespace Priravo.Server.Linking
{
    internal static class SafeExtensions
    {
        /// <summary>
        /// Applies the function to the source, or gives the default result when there is no source.
        /// </summary>
        public static TResult Safe<TSource, TResult>(this TSource source, Func<TSource, TResult> func) where TSource : class
        {
            return source == null ? default(TResult) : func(source);
        }
    }
}
