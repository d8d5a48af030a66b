using System.Windows.Forms;
using System.Runtime.CompilerServices;

internal class ModuleBootstrap
{
    static ModuleBootstrap()
    {
        // Makes sure the shared initializer has run before anything else in this module uses this
        // class.
        e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.eIfAMCMm1();
    }
}
