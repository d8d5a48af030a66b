internal class ModuleStartup
{
    /// <summary>
    /// Runs the same setup call as the other static constructors, the first time this type is used.
    /// </summary>
    static ModuleStartup()
    {
        e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.eIfAMCMm1();
    }
}
