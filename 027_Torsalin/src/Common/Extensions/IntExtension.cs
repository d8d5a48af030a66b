/*
 * InRange checks inclusive bounds, so 5.InRange(5, 10) is true; Min returns the smaller value.
 */
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Extensions
{
    public static class IntExtension
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool InRange(this int value, int from, int to)
        {
            return value >= from && value <= to;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Min(this int value, int secondValue)
        {
            return value < secondValue ? value : secondValue;
        }
    }
}
