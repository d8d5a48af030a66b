/*
 * Null-propagating helpers for reference types. Each method hands a non-null input to its delegate
 * and short-circuits on null, so a chain such as o.With(...).If(...).Do(...) stops at the first
 * null without throwing.
 */
using System;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Extensions
{
    public static class Maybe
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TResult With<TInput, TResult>(this TInput o, Func<TInput, TResult> evaluator) where TInput : class where TResult : class
        {
            return o == null ? null : evaluator(o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TResult Return<TInput, TResult>(this TInput o, Func<TInput, TResult> evaluator, TResult failureValue) where TInput : class
        {
            // Unlike With, the result may be a value type, so failureValue is what comes back for
            // a null input.
            return o == null ? failureValue : evaluator(o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ReturnSuccess<TInput>(this TInput o) where TInput : class
        {
            return o != null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TInput If<TInput>(this TInput o, Predicate<TInput> evaluator) where TInput : class
        {
            // A null input and a false predicate both give null, which ends any further chained
            // calls.
            return o == null ? null : evaluator(o) ? o : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TInput Do<TInput>(this TInput o, Action<TInput> action) where TInput : class
        {
            if (o == null)
                return null;
            action(o);
            return o;
        }
    }
}
