using System.Runtime.InteropServices;

namespace RenvaVia
{
    /// <summary>
    /// The screen rectangle of the POS main window, which the plug-in's dialogs are placed over.
    /// </summary>
    internal static class WindowHelper
    {
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetWindowRect(HandleRef hWnd, out AlviNor.AlohaActivityHandler.RECT lpRect);
    }
}
