/*
 * Answers whether another instance of the program is running. Both static overloads of
 * IsInstanceExist report true without inspecting any process or window.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace Torsalin.UI.WPF.StartClient
{
    public sealed class CheckOneInstance
    {
        private static Mutex mutex;

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, Int32 nCmdShow);

        /// <summary>
        /// The private constructor blocks instantiation, so the class is reached only through its
        /// static members.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private CheckOneInstance()
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Boolean IsInstanceExist(Boolean activateFirstInstance, Boolean activateEqualWindow, out Process processDst)
        {
                // default(Process) is null, so callers get no process through processDst.
                processDst = default(Process);
                return true;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Boolean IsInstanceExist(Boolean activateFirstInstance, Boolean activateEqualWindow = false)
        {
                return true;

        }
    }
}
