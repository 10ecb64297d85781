namespace RalreTia
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// List view whose scroll bars are hidden while it keeps scrolling: callers scroll it with
    /// WM_VSCROLL/WM_HSCROLL messages from their own buttons.
    /// </summary>
    public class ListViewWithoutScrollBar : ListView
    {
        private const int WM_NCCALCSIZE = 0x83;
        private const int SB_BOTH = 3;

        [DllImport("user32.dll")]
        private static extern bool ShowScrollBar(IntPtr hWnd, int wBar, bool bShow);

        protected override void WndProc(ref Message m)
        {
            // Windows shows the bars again whenever the non-client area is recalculated.
            if (m.Msg == WM_NCCALCSIZE && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                ShowScrollBar(Handle, SB_BOTH, false);
            }
            base.WndProc(ref m);
        }
    }
}
