/*
 * A rectangle stored as left, top, right and bottom edges in a sequential layout, with X and Y as
 * aliases of Left and Top. Width and Height are computed from the edges, and their setters move
 * only the right or bottom edge. It converts implicitly to and from System.Drawing.Rectangle.
 * Empty is all zeros, and Default spans 800 by 600 from the origin.
 */
namespace RalreTia
{
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sequential layout keeps the four ints in memory in declared order: left, top, right, bottom.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [ComVisible(false)]
    public struct AtgWindowRect
    {
        /// <summary>
        /// Both are fixed in the static constructor; being readonly, their properties cannot be set
        /// from outside it.
        /// </summary>
        public static readonly AtgWindowRect Empty;
        public static readonly AtgWindowRect Default;
        int m_left;
        int m_top;
        int m_right;
        int m_bottom;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static AtgWindowRect()
        {
            Empty.Top = 0;
            Empty.Left = 0;
            Empty.Bottom = 0;
            Empty.Right = 0;

            Default.Top = 0;
            Default.Left = 0;
            Default.Bottom = 600;
            Default.Right = 800;
        }

        /// <summary>
        /// Reads and writes the same field as Left, so changing X also moves the left edge and
        /// changes Width.
        /// </summary>
        public int X
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_left; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_left = value; }
        }

        public int Y
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_top; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_top = value; }
        }

        public int Left
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_left; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_left = value; }
        }

        public int Top
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_top; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_top = value; }
        }

        public int Right
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_right; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_right = value; }
        }

        public int Bottom
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_bottom; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_bottom = value; }
        }

        /// <summary>
        /// Derived from the edges, never stored. The setter keeps Top and moves Bottom: Top 100
        /// with Height 50 gives Bottom 150. Setting Top afterwards does not move Bottom, so Height
        /// changes.
        /// </summary>
        public int Height
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_bottom - this.m_top;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.m_bottom = value + this.m_top;
            }
        }

        /// <summary>
        /// Same rule as Height: with Left 10, Width 30 gives Right 40, and a later Left change
        /// alters Width.
        /// </summary>
        public int Width
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_right - this.m_left;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.m_right = value + this.m_left;
            }
        }

        /// <summary>
        /// The setter moves only the left and top edges, so the size changes: a 0,0 to 800,600 rect
        /// set to (100, 50) becomes 700 by 550.
        /// </summary>
        public Point Location
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new Point(this.Left, this.Top);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.m_left = value.X;
                this.m_top = value.Y;
            }
        }

        /// <summary>
        /// Rectangle takes an origin and a size, so the edges are turned back into Width and Height
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static implicit operator Rectangle(AtgWindowRect rect)
        {
            return new Rectangle(rect.Left,
                                 rect.Top,
                                 rect.Width,
                                 rect.Height);
        }

        /// <summary>
        /// The initializer order matters: Left and Top must be set before Width and Height, whose
        /// setters add the current left and top. Rectangle(10, 20, 30, 40) gives Right 40 and
        /// Bottom 60; with Width first, Right would be 30.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static implicit operator AtgWindowRect(Rectangle rect)
        {
            return new AtgWindowRect()
                {
                    Left = rect.Left,
                    Top = rect.Top,
                    Width = rect.Width,
                    Height = rect.Height
                };
        }
    }
}
