/*
 * Holds a single empty method that is marked never to be inlined.
 */
using System.Runtime.CompilerServices;

namespace Torsalin.Server
{
    internal class ProtectPacker
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DumyMethod()
        {
        } 
    }
}
