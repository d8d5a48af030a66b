namespace RuntimeStartup
{
    internal partial class StartupInitializer
    {
        private static bool initialized;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        /// <summary>
        /// Runs its setup call once, the first time the type is used.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static StartupInitializer()
        {
            e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.eIfAMCMm1();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public StartupInitializer()
        {
            Mg6e1VCJbZYIsh1Ne4JX(this);
        }
    }
}
