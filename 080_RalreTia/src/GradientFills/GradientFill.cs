/*
 * Wraps a GDI+ brush that paints either one solid colour or a vertical fade between two colours,
 * and picks which one once, in the constructor, from the colours and height passed in. The
 * constructor stores each setting through its setter first and then reads the stored values back
 * to choose the brush. Callers borrow the brush through GetBrush and dispose the fill to release
 * it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace GradientFills
{
    internal class GradientFill : IDisposable
    {





        // Private Field
        private System.Drawing.Brush brush;


        // Private Field
        private System.Drawing.Color startColor;


        // Private Field
        private System.Drawing.Color endColor;


        // Private Field
        private System.Drawing.Color reservedColor;


        // Private Field
        private int reservedX;


        // Private Field
        private int reservedY;


        // Private Field
        private bool reversed;


        // Private Field
        private int height;






        /// <summary>
        /// A single colour is passed as both ends, so the two colours compare equal and the fill is
        /// solid.
        /// </summary>
        public GradientFill(System.Drawing.Color color)
            : this(color, color)
        {
        }

        /// <summary>
        /// A height of 0 yields a solid brush of startColor, even when the two colours differ.
        /// </summary>
        public GradientFill(System.Drawing.Color startColor, System.Drawing.Color endColor)
            : this(startColor, endColor, 0)
        {
        }

        public GradientFill(System.Drawing.Color startColor, System.Drawing.Color endColor, int height)
        {
            // These setters must run before the IsGradient check below, because that check reads
            // the stored fields rather than the parameters.
            SetStartColor(startColor);
            SetEndColor(endColor);
            SetReservedColor(System.Drawing.Color.Empty);
            SetReversed(false);
            SetHeight(height);

            // A zero height would put both gradient points at the origin, and LinearGradientBrush
            // rejects two equal points.
            if (IsGradient() && height != 0)
            {
                var start = System.Drawing.Point.Empty;
                // The fade runs straight down from y = 0 to y = height. With height 40, row 0 gets
                // the start colour and row 40 gets the end colour.
                var end = new System.Drawing.Point(0, height);
                // Beyond the given height, the brush's default tiling repeats the fade, so it
                // restarts at y = height, y = 2 × height and so on.
                SetBrush(new System.Drawing.Drawing2D.LinearGradientBrush(start, end,
                    GetStartColor(), GetEndColor()));
            }
            else
            {
                // Uses the parameter, which equals the stored start colour at this point.
                SetBrush(new System.Drawing.SolidBrush(startColor));
            }
        }






        /// <summary>
        /// Returns null once the fill has been disposed. Changing the colours or height after
        /// construction does not rebuild this brush.
        /// </summary>
        public System.Drawing.Brush GetBrush()
        {
            return brush;
        }

        private void SetBrush(System.Drawing.Brush value)
        {
            brush = value;
        }

        public System.Drawing.Color GetStartColor()
        {
            return startColor;
        }

        public void SetStartColor(System.Drawing.Color value)
        {
            startColor = value;
        }

        public System.Drawing.Color GetEndColor()
        {
            return endColor;
        }

        public void SetEndColor(System.Drawing.Color value)
        {
            endColor = value;
        }

        private System.Drawing.Color GetReservedColor()
        {
            return reservedColor;
        }

        private void SetReservedColor(System.Drawing.Color value)
        {
            reservedColor = value;
        }

        private int GetReservedX()
        {
            return reservedX;
        }

        private void SetReservedX(int value)
        {
            reservedX = value;
        }

        private int GetReservedY()
        {
            return reservedY;
        }

        private void SetReservedY(int value)
        {
            reservedY = value;
        }

        public bool IsReversed()
        {
            return reversed;
        }

        public void SetReversed(bool value)
        {
            reversed = value;
        }

        public int GetHeight()
        {
            return height;
        }

        public void SetHeight(int value)
        {
            height = value;
        }

        /// <summary>
        /// A false result means the brush is a SolidBrush of the start colour, as the constructor
        /// builds it for equal colours or a zero height.
        /// </summary>
        public bool IsGradient()
        {
            // Color equality also compares how a colour was named, so Color.Red and
            // Color.FromArgb(255, 0, 0) count as different and still give a gradient.
            return GetStartColor() != GetEndColor() && GetHeight() != 0;
        }

        public void Dispose()
        {
            Dispose(true);
            // Keeps the finalizer from running again once the brush has been released here.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Clearing the field after disposal turns a second Dispose call into a no-op.
            if (GetBrush() != null)
            {
                GetBrush().Dispose();
                SetBrush(null);
            }
        }

        ~GradientFill()
        {
            // Runs only if Dispose was never called, and releases the brush during finalization.
            Dispose(false);
        }
    }
}
