/*
 * Supplies default look values for one element: a shape picked from the point-of-sale major
 * version, a fixed background color, enabled, 129 by 30 in size, level 1 and 0.8 opacity.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using TelteBex;
using ShapeKinds;

namespace EgiDefaults
{
    internal class DefaultEgiStyle
    {
        /// <summary>
        /// Read from the shared AtgSettings.Instance in the constructor, so that instance must be
        /// ready before any of these is built.
        /// </summary>
        public ShapeKind Layout;
        public Color BackColor;
        public float Opacity;
        public bool Enabled;
        public double Width;
        public double Height;
        public ushort Level;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DefaultEgiStyle()
        {
            // The shape depends on the point-of-sale major version: above 6 gives the rounded
            // rectangle, otherwise the square.
            Layout = AtgSettings.Instance.POSVersion.Major > 6 ? ShapeKind.RoundedRectangle : ShapeKind.Square;
            BackColor = Color.FromArgb(-4144960);
            Enabled = true;
            Width = 129;
            Height = 30;
            Level = 1;
            Opacity = 0.8F;
        }
    }
}
