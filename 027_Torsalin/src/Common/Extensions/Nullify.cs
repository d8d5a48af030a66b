using System;

namespace Torsalin.Common.Extensions
{
    /// <summary>
    /// Walks a chain of members and yields the default of the result (null for references)
    /// as soon as a step gives null, instead of throwing.
    /// </summary>
    public static class Nullify
    {
        public static TResult Get<T1, TResult>(T1 source, Func<T1, TResult> step)
        {
            return source == null ? default(TResult) : step(source);
        }

        public static TResult Get<T1, T2, TResult>(T1 source, Func<T1, T2> step1, Func<T2, TResult> step2)
        {
            if (source == null)
                return default(TResult);
            T2 value = step1(source);
            return value == null ? default(TResult) : step2(value);
        }

        public static TResult Get<T1, T2, T3, TResult>(T1 source, Func<T1, T2> step1, Func<T2, T3> step2, Func<T3, TResult> step3)
        {
            if (source == null)
                return default(TResult);
            T2 value = step1(source);
            if (value == null)
                return default(TResult);
            T3 value2 = step2(value);
            return value2 == null ? default(TResult) : step3(value2);
        }
    }
}
