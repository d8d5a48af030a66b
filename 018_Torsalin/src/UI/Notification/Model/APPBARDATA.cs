/*
 * Struct with a size, window handle, callback message, edge, rectangle and an extra int parameter.
 */
using System;
using System.Runtime.InteropServices;

namespace Torsalin.UI.Notification.Model
{
    /// <summary>
    /// Sequential layout keeps the fields in declared order for native interop.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct APPBARDATA
    {
        public UInt32 cbSize;
        public IntPtr hWnd;
        public UInt32 uCallbackMessage;
        public ABE uEdge;
        public RECT rc;
        public Int32 lParam;
    }
}
