using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Fenvivia.Ixtafen.Loyalty.Common.Threading.MailSlot
{
    /// <summary>
    /// The kernel32 mailslot calls LocalServer makes.
    /// </summary>
    internal static class ServerExternal
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern SafeFileHandle CreateMailslot(string lpName, int nMaxMessageSize, int lReadTimeout, IntPtr lpSecurityAttributes);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool GetMailslotInfo(SafeFileHandle hMailslot, out IntPtr lpMaxMessageSize, out IntPtr lpNextSize, out IntPtr lpMessageCount, out IntPtr lpReadTimeout);

        /// <summary>
        /// Closes the slot through its SafeHandle, so a handle closed twice is released once.
        /// </summary>
        internal static void CloseHandle(SafeFileHandle handle)
        {
            if (handle != null)
                handle.Close();
        }
    }
}
