/*
 * Scales rectangles from one coordinate space to another. X and width use the width ratio, Y and
 * height use the height ratio, and each result is rounded to the nearest integer.
 * ScaleToAlohaBounds maps from a fixed 640x480 space to the current size of
 * AlohaWindowBounds.AlohaRect.
 */
using RalreTia.POS.UI;
using System.Drawing;

namespace RectangleScaling
{
    class RectangleScaler
    {
        public static Rectangle ScaleToAlohaBounds(Rectangle rect)
        {
            return ScaleRectangle(rect, DEFAULT_SCREEN_SIZE, AlohaWindowBounds.AlohaRect.Size);
        }

        public static Rectangle ScaleRectangle(Rectangle rect, Size unscaledSize, 
            Size scaledSize)
        {
            Rectangle r = new Rectangle(
                ScaleSingleValue(rect.X, unscaledSize.Width, scaledSize.Width),
                ScaleSingleValue(rect.Y, unscaledSize.Height, scaledSize.Height),
                ScaleSingleValue(rect.Width, unscaledSize.Width, scaledSize.Width),
                ScaleSingleValue(rect.Height, unscaledSize.Height, scaledSize.Height));
            return r;
        }

        private static int ScaleSingleValue(int value, int unscaledValue, int scaledValue)
        {
            // A zero source dimension returns 0 instead of dividing by zero.
            if (unscaledValue == 0)
            {
                return 0;
            }
            else
            {
                float f = value;
                f *= scaledValue;
                f /= unscaledValue;
                // Adding 0.5 before truncating rounds halves up for non-negative values. For
                // example, 1*800/640 = 1.25 gives 1.
                return (int)(f + 0.5f);
            }
        }

        private static readonly Size DEFAULT_SCREEN_SIZE = new Size(640, 480);
    }
}
