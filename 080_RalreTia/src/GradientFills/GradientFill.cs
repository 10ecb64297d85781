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






        public GradientFill(System.Drawing.Color b)
            : this(b, b)
        {
        }

        public GradientFill(System.Drawing.Color b, System.Drawing.Color c)
            : this(b, c, 0)
        {
        }

        /// <summary>
        /// The brush is built only here, so later calls to SetStartColor, SetEndColor or SetHeight
        /// do not change the brush GetBrush returns.
        /// </summary>
        public GradientFill(System.Drawing.Color b, System.Drawing.Color c, int e)
        {
            SetStartColor(b);
            SetEndColor(c);
            SetReservedColor(System.Drawing.Color.Empty);
            SetReversed(false);
            SetHeight(e);

            // Color equality also compares names, so Color.Red and Color.FromArgb(255, 0, 0) count
            // as different and take the gradient path.
            if (IsGradient() && e != 0)
            {
                var g = System.Drawing.Point.Empty;
                // The fade runs straight down from y = 0 to y = e. With e = 40, row 0 gets the
                // start colour and row 40 gets the end colour.
                var h = new System.Drawing.Point(0, e);
                SetBrush(new System.Drawing.Drawing2D.LinearGradientBrush(g, h,
                    GetStartColor(), GetEndColor()));
            }
            else
            {
                // Equal colours need no height, so the one-colour constructor can pass 0.
                SetBrush(new System.Drawing.SolidBrush(b));
            }
        }






        /// <summary>
        /// This instance owns the brush, so callers should not dispose it. It returns null after
        /// Dispose.
        /// </summary>
        public System.Drawing.Brush GetBrush()
        {
            return brush;
        }

        private void SetBrush(System.Drawing.Brush b)
        {
            brush = b;
        }

        public System.Drawing.Color GetStartColor()
        {
            return startColor;
        }

        public void SetStartColor(System.Drawing.Color b)
        {
            startColor = b;
        }

        public System.Drawing.Color GetEndColor()
        {
            return endColor;
        }

        public void SetEndColor(System.Drawing.Color b)
        {
            endColor = b;
        }

        private System.Drawing.Color GetReservedColor()
        {
            return reservedColor;
        }

        private void SetReservedColor(System.Drawing.Color b)
        {
            reservedColor = b;
        }

        private int GetReservedX()
        {
            return reservedX;
        }

        private void SetReservedX(int b)
        {
            reservedX = b;
        }

        private int GetReservedY()
        {
            return reservedY;
        }

        private void SetReservedY(int b)
        {
            reservedY = b;
        }

        public bool IsReversed()
        {
            return reversed;
        }

        public void SetReversed(bool b)
        {
            reversed = b;
        }

        public int GetHeight()
        {
            return height;
        }

        public void SetHeight(int b)
        {
            height = b;
        }

        /// <summary>
        /// A false result means the brush is a SolidBrush of the start colour, as the constructor
        /// builds it for equal colours or a zero height.
        /// </summary>
        public bool IsGradient()
        {
            return GetStartColor() != GetEndColor() && GetHeight() != 0;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool b)
        {
            if (GetBrush() != null)
            {
                GetBrush().Dispose();
                // Clearing the field makes a second Dispose, or the finalizer running after
                // Dispose, do nothing.
                SetBrush(null);
            }
        }

        ~GradientFill()
        {
            Dispose(false);
        }
    }
}
