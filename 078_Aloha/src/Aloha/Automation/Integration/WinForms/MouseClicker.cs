/*
 * Simulates a left mouse click at a screen point: it moves the cursor there, then sends
 * button-down and button-up through the Win32 mouse_event call.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using log4net;

namespace Aloha.Automation.Integration.WinForms
{
    public class MouseClicker
    {
        [Flags]
        public enum MouseEventFlags
        {
            LEFTDOWN = 0x00000002,
            LEFTUP = 0x00000004,
            MIDDLEDOWN = 0x00000020,
            MIDDLEUP = 0x00000040,
            MOVE = 0x00000001,
            ABSOLUTE = 0x00008000,
            RIGHTDOWN = 0x00000008,
            RIGHTUP = 0x00000010
        }

        [DllImport("user32.dll")]
        extern private static void mouse_event(int dwFlags, int dx, int dy, int dwData, int dwExtraInfo);

        public static void LeftClick(int x, int y)
        {
            Cursor.Position = new System.Drawing.Point(x, y);
            // Neither MOVE nor ABSOLUTE is set and the offsets are zero, so both events land at
            // the cursor position just set.
            mouse_event((int)(MouseEventFlags.LEFTDOWN), 0, 0, 0, 0);
            mouse_event((int)(MouseEventFlags.LEFTUP), 0, 0, 0, 0);
        }
    }
}
