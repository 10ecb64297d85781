/*
 * Turns raw cursor-resource bytes into a Windows Forms Cursor by having user32 build a cursor
 * handle from them and wrapping that handle, or throws ApplicationException when no handle comes
 * back.
 */
using System;using System.Runtime.CompilerServices;using System.Runtime.InteropServices;

namespace Interop.Cursors
{
    class EmbeddedCursorLoader
    {
        [DllImport("user32.dll", EntryPoint = "CreateIconFromResource")]
        static extern IntPtr CreateIconFromResource(byte[] resource, uint res, bool fIcon, uint cur);
    
        [DllImport("user32.dll", EntryPoint = "DestroyIcon", SetLastError = true)]
        static extern bool DestroyIcon(IntPtr handle);
    
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Forms.Cursor CreateCursorFromBytes(byte[] cursorBytes)
        {
            // Passing false for fIcon asks for a cursor rather than an icon, and the whole array
            // length is given as the resource size; the version argument evaluates to 0x00030000.
            IntPtr mp = CreateIconFromResource(cursorBytes, (uint)cursorBytes.Length, false, 0x0003 << 16);
    
            if (!IntPtr.Zero.Equals(mp))
            {
                return new System.Windows.Forms.Cursor(mp);
            }
    
            throw new System.ApplicationException("Could not create cursor from Embedded resource ");
        }
    }
}
