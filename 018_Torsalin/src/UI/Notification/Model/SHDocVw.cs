/*
 * Declares the Win32 entry points the taskbar lookup needs: SHAppBarMessage from shell32 for
 * app-bar queries and FindWindow from user32 to find a window by class name.
 */
using System;
using System.Runtime.InteropServices;

namespace Torsalin.UI.Notification.Model
{
    internal static class Shell32
    {
        [DllImport("shell32.dll", SetLastError = true)]
        internal static extern IntPtr SHAppBarMessage(ABM dwMessage, [In] ref APPBARDATA pData);
    }

    internal static class User32
    {
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
    }

}
