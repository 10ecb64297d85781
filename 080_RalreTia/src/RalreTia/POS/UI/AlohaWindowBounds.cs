/*
 * Reports the window rectangle from the ALOHALEFT, ALOHATOP, ALOHAXRES and ALOHAYRES environment
 * variables, which are read again on each access.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace RalreTia.POS.UI
{
    public static class AlohaWindowBounds
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int TryGetInt(string n, int d) { int i; if (int.TryParse(Environment.GetEnvironmentVariable(n), out i)) return i; return d; }
        public static Rectangle AlohaRect
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                int left = TryGetInt("ALOHALEFT", 0);
                int top = TryGetInt("ALOHATOP", 0);
                int width = TryGetInt("ALOHAXRES", Screen.PrimaryScreen.Bounds.Width);
                int height = TryGetInt("ALOHAYRES", Screen.PrimaryScreen.Bounds.Height);
                return new Rectangle(left, top, width, height);
            }
        }
    }
}
