/*
 * Reads the taskbar's docked edge and screen rectangle once, at construction. It finds the
 * Shell_TrayWnd window and queries it with SHAppBarMessage.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Torsalin.UI.Notification.Model
{
    public sealed class Taskbar
    {
        public Taskbar()
        {
            IntPtr taskbarHandle = User32.FindWindow("Shell_TrayWnd", null);

            APPBARDATA data = new APPBARDATA();
            // The structure's size must be filled in with its marshalled size before the call.
            data.cbSize = (uint)Marshal.SizeOf(data);
            data.hWnd = taskbarHandle;

            IntPtr result = Shell32.SHAppBarMessage(ABM.GetTaskbarPos, ref data);
            // A zero result means the query failed, so construction throws instead of leaving
            // Bounds and Position unset.
            if (result == IntPtr.Zero)
                throw new InvalidOperationException();

            Position = (TaskbarPosition)data.uEdge;
            // RECT holds edges, so width is right minus left. For example, left 0 and right 1920
            // give a width of 1920.
            Bounds = new Rectangle(data.rc.left, data.rc.top, data.rc.right - data.rc.left, data.rc.bottom - data.rc.top);
        }

        public Rectangle Bounds { get; private set; }

        public TaskbarPosition Position { get; private set; }

        /// <summary>
        /// Always reports true; the setter discards its value.
        /// </summary>
        public Boolean AutoHide { get { return true; } private set { } }

    }

    public static class ABS
    {
        public const Int32 Autohide = 0x0000001;
        public const Int32 AlwaysOnTop = 0x0000002;
    }
}
