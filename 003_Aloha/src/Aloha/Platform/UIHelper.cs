/*
 * Static WinForms helpers: thin reads of margins, font height and handle state, a per-color brush
 * cache, and conversion of packed integers to opaque colors.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Aloha.Platform {
    public static class UIHelper {
        private delegate IntPtr GetHandleDelegate();
        private static readonly Dictionary<Color, Brush> Brushes = new Dictionary<Color, Brush>();

        public static void Beep(int frequency, int duration) {
            Console.Beep(frequency, duration);
        }

        /// <summary>
        /// Control margins are integers and are widened to float here.
        /// </summary>
        public static float GetMarginLeft(Control control) {
            return control.Margin.Left;
        }

        public static float GetMarginRight(Control control) {
            return control.Margin.Right;
        }

        public static int GetFontHeight(Font font) {
            return font.Height;
        }

        /// <summary>
        /// Returns one SolidBrush per color for the life of the process; callers share it and must
        /// not dispose it, or later callers would receive the disposed brush.
        /// </summary>
        public static Brush GetBrush(Color color) {
            if (Brushes.ContainsKey(color)) {
                return Brushes[color];
            }
            Brush brush = new SolidBrush(color);
            Brushes.Add(color, brush);
            return brush;
        }

        public static bool IsHandleCreated(Control ctrl) {
            return ctrl.IsHandleCreated;
        }

        public static Color ColorFromRGB(int color) {
            // Any alpha in the high byte is replaced with 255, so 0x00FF0000 gives opaque red
            // rather than a transparent color.
            return Color.FromArgb(255, Color.FromArgb(color));
        }
    }
}
