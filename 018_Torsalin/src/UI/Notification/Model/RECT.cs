/*
 * Four int edges in left, top, right, bottom order, kept in that order by sequential layout.
 */
using System.Runtime.InteropServices;

namespace Torsalin.UI.Notification.Model
{
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
