using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace Torsalin.UI.Notification
{
    /// <summary>
    /// Popup whose window stays above all other windows while IsTopmost is set, and drops back
    /// when it is cleared.
    /// </summary>
    public class PopupTopMost : Popup
    {
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        private const uint SWP_NOSIZE = 0x0001, SWP_NOMOVE = 0x0002, SWP_NOACTIVATE = 0x0010;

        private bool isTopmost;

        public bool IsTopmost
        {
            get => this.isTopmost;
            set { this.isTopmost = value; this.ApplyTopmost(); }
        }

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            this.ApplyTopmost();
        }

        private void ApplyTopmost()
        {
            var source = this.Child == null ? null : PresentationSource.FromVisual(this.Child) as HwndSource;
            if (source != null)
                SetWindowPos(source.Handle, this.isTopmost ? HWND_TOPMOST : HWND_NOTOPMOST, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE);
        }

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);
    }
}
