/*
 * Declares an internal static class with only an empty static constructor.
 */
using System.Linq.Expressions;

namespace System.Linq.Dynamic
{
    internal static class Res
    {
        static Res()
        {
            
        }
    }
}
