using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace Bootstrap;

using e9CfQtWSpHKQRefoYV;
internal partial class RuntimeInitializer
{
    /// <summary>
    /// Has an empty body; the attribute keeps each call as a real call, so the static constructor
    /// below still runs before it returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void EnsureInitialized()
    {
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public RuntimeInitializer()
    {
        a55VCK1GdfNURA2a3G57(this);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    static RuntimeInitializer()
    {
        // Runs once per AppDomain, before the first instance or static member of this class is
        // used.
        e8Q9fCe5Zu4VSjVMpx.eIfAMCMm1();
    }

    private static bool initialized;
}
