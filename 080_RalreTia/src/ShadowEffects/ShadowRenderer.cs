/*
 * Renders a button's background shape into an offscreen bitmap and, for enabled styles, gives it a
 * raised, lit look before copying it onto the target Graphics. DrawShadow controls the flow: it
 * draws the fill, then ApplyBlur paints a white copy of the same shape, softens it with
 * GaussianBlur and passes it to ApplyLighting as a height map. ApplyLighting shades the button
 * pixels from the slopes of that height map. Pixel work runs on locked 32bpp premultiplied-ARGB
 * buffers, so blur and lighting undo the premultiplied alpha before changing colour and apply it
 * again afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using EgiDefaults;
using PixelAccess;
using ShapeKinds;

namespace ShadowEffects
{
    internal class ShadowRenderer
    {
        /// <summary>
        /// Light direction, 129 degrees around the image plane; together with the elevation it
        /// fixes the light vector built in ApplyLighting.
        /// </summary>
        private readonly double m_angleRadians;
        /// <summary>
        /// Elevation of the light above the image plane; its sine sets the brightness that flat
        /// areas receive.
        /// </summary>
        private readonly double m_declineRadians;
        /// <summary>
        /// Divides 1530 in ApplyLighting, so a larger depth shrinks the flat normal component and
        /// makes slopes count for more.
        /// </summary>
        private readonly ushort m_depthPixels;

        public ShadowRenderer()
        {
            m_angleRadians = DegreesToRadians(129.0d);
            m_declineRadians = DegreesToRadians(30.0d);
            m_depthPixels = 1;
        }

        private static double DegreesToRadians(double degrees)
        {
            return degrees*(Math.PI/180);
        }

        public void DrawShadow(Graphics g, Rectangle rect, DefaultEgiStyle style)
        {
            SetHighQuality(g);

            // draw the actual ring
            int ringThickness = 2;
            // Growing by 2 on each side and then shifting by 2 makes the bitmap large enough that
            // the blur has margin. For example, (10,10,100,40) becomes (10,10,104,44), giving a
            // 114x54 bitmap.
            rect.Inflate(ringThickness, ringThickness);

            // calculate the relative offset for the edge of the button
            rect.Offset(ringThickness, ringThickness);
            // Creating the bitmap from g gives it the target's resolution.
            using (var img = new Bitmap(rect.Right, rect.Bottom, g))
            {
                using (Graphics g2 = Graphics.FromImage(img))
                {
                    SetHighQuality(g2);
                    // DrawButton shrinks the rectangle by 2 again, so the example fill lands at
                    // (12,12,100,40).
                    DrawButton(g2, rect, style);
                    // Disabled styles skip the lighting and show only the flat fill.
                    if (style.Enabled)
                        ApplyBlur(img, rect.Left, rect.Top, g, style);
                    // The -2 offset cancels the earlier shift, so the example fill is drawn at its
                    // original (10,10,100,40).
                    g.DrawImageUnscaled(img, new Point(-ringThickness, -ringThickness));
                }
            }
        }

        private void DrawButton(Graphics g, Rectangle rect, DefaultEgiStyle style)
        {
            rect.Inflate(-2, -2);
            var sz = new SizeF(rect.Width, rect.Height);
            var pt = new PointF(rect.Left, rect.Top);
            var r = new RectangleF(pt, sz);
            using (var br = new SolidBrush(style.BackColor))
            {
                // Shape kinds not listed in the switch draw nothing.
                DrawControlShape(style.Layout, g, r, br);
            }
        }

        public void ApplyBlur(Bitmap b, int dx, int dy, Graphics g, DefaultEgiStyle style)
        {
            // The buffer locks b from (dx,dy) to its lower-right corner. The shadow bitmap gets
            // the same size so both buffers cover the same pixels.
            using (var data = new BitmapBuffer(b, dx, dy))
            using (var bmpShadow = new Bitmap(data.Width, data.Height, g))
            {
                // Produces a blurred white copy of the shape whose brightness serves as height.
                BlurImage(bmpShadow, style);

                // light the image using the blurred shape as its height map
                using (var shadowData = new BitmapBuffer(bmpShadow, 0, 0))
                {
                    // The source and destination are the same array. This works because each pixel
                    // is read before it is written at the same index, and neighbouring values come
                    // only from the separate height map.
                    ApplyLighting(m_depthPixels, shadowData.Pixels, shadowData.Stride, data.Pixels, data.Pixels, data.Stride, data.Width, data.Height);
                    // Copies the shaded bytes back while the bitmap is still locked; disposing the
                    // buffer unlocks it afterwards.
                    data.WriteBack();
                }
            }
        }

        private void DrawControlShape(ShapeKind shape, Graphics g, RectangleF rect, Pen drawPen)
        {
            switch (shape)
            {
                case ShapeKind.Elliptical:
                    g.DrawEllipse(drawPen, rect);
                    break;
                case ShapeKind.RoundedRectangle:
                case ShapeKind.SmartRoundedRectangle:
                    using (GraphicsPath p = CreateRoundRect(rect))
                    {
                        g.DrawPath(drawPen, p);
                    }
                    break;
                case ShapeKind.Square:
                case ShapeKind.Trapezoid:
                    // Square and Trapezoid are both drawn as a plain rectangle.
                    g.DrawRectangles(drawPen, new[] {rect});
                    break;
            }
        }

        private void DrawControlShape(ShapeKind shape, Graphics g, RectangleF rect, Brush fillBrush)
        {
            switch (shape)
            {
                case ShapeKind.Elliptical:
                    g.FillEllipse(fillBrush, rect);
                    break;
                case ShapeKind.RoundedRectangle:
                case ShapeKind.SmartRoundedRectangle:
                    using (GraphicsPath p = CreateRoundRect(rect))
                    {
                        g.FillPath(fillBrush, p);
                    }
                    break;
                case ShapeKind.Square:
                case ShapeKind.Trapezoid:
                    g.FillRectangle(fillBrush, rect);
                    break;
            }
        }

        private GraphicsPath CreateRoundRect(RectangleF rect)
        {
            float right = rect.Right;
            float bottom = rect.Bottom;
            const float curveSize = 20.0F;

            var providedRectShape = new GraphicsPath();
            // Corners use 20-pixel arcs, added clockwise from the top-right. The path joins each
            // arc to the next with a straight segment, and CloseFigure closes the shape.
            providedRectShape.AddArc(right - curveSize, rect.Y, curveSize, curveSize, 270, 90);
            providedRectShape.AddArc(right - curveSize, bottom - curveSize, curveSize, curveSize, 0, 90);
            providedRectShape.AddArc(rect.X, bottom - curveSize, curveSize, curveSize, 90, 90);
            providedRectShape.AddArc(rect.X, rect.Y, curveSize, curveSize, 180, 90);
            providedRectShape.AddLine(rect.X + curveSize, rect.Y, right - (curveSize/2), rect.Y);
            providedRectShape.CloseFigure();

            return providedRectShape;
        }

        private void BlurImage(Bitmap b, DefaultEgiStyle style)
        {
            var recto = new RectangleF(0, 0, b.Width, b.Height);
            using (Graphics g = Graphics.FromImage(b))
            {
                // Clearing to transparent means everything outside the shape has zero alpha and
                // acts as height 0.
                g.Clear(Color.Transparent);
                SetHighQuality(g);
                // Shrinking by 6 and shifting by 2 leaves a margin of 2 pixels at the top and left
                // and 4 at the right and bottom.
                recto.Size -= new SizeF(6, 6);
                recto.Offset(2, 2);
                DrawControlShape(style.Layout, g, recto, Brushes.White);
                // A radius of 5 becomes rowRadius 2, giving a 5x5 window.
                GaussianBlur(b, 5);
            }
        }

        private void GaussianBlur(Bitmap b, int radius)
        {
            int width = b.Width;
            int height = b.Height;
            // Every sample in the window has the same weight, so the result is a plain average.
            var rowRadius = radius/2;

            var bmData = b.LockBits(
                new Rectangle(0, 0, width, height),
                ImageLockMode.ReadWrite,
                PixelFormat.Format32bppPArgb);
            // Stride is in bytes, so dividing by 4 gives one int per pixel, padding included.
            var dstBuffer = new int[BitmapBuffer.GetByteCount(bmData)/4]; // pixels are 4-byte
            var srcBuffer = new int[BitmapBuffer.GetByteCount(bmData)/4];
            Marshal.Copy(bmData.Scan0, srcBuffer, 0, srcBuffer.Length);
            // Row 0 and column 0 are never written by the loops, so this copy keeps their original
            // values.
            Array.Copy(srcBuffer, dstBuffer, dstBuffer.Length);
            var stride = bmData.Stride/4;
            for (int y = 1; y < height; y++)
            {
                for (int x = 1; x < width; x++)
                {
                    int r = 0;
                    int a = 0;
                    int n = 0;

                    // Samples outside rows 1..height-1 or columns 1..width-1 are skipped. The
                    // centre pixel is always counted, so n is at least 1 at the divisions below.
                    for (int i = -rowRadius; i <= rowRadius; i++)
                    {
                        int oy = y + i;
                        if (oy <= 0 || oy >= height)
                        {
                            continue;
                        }
                        int ox = x - rowRadius;
                        // The read position starts at the left edge of the window and advances on
                        // every j, including skipped samples, so it stays aligned with sampleX.
                        int sReadPos = (oy*stride) + ox;
                        for (int j = -1*rowRadius; j <= rowRadius; j++, sReadPos++)
                        {
                            int sampleX = x + j;
                            if (sampleX <= 0 || sampleX >= width)
                            {
                                continue;
                            }
                            // Only the lowest byte (blue) and alpha are read. The output writes
                            // the averaged value into all three colour bytes, so the result is
                            // grey.
                            var argb = (uint) srcBuffer[sReadPos];

                            // & 0xff; blue
                            int ir = (int) (argb & 255);

                            // >> 24; alpha
                            int ia = (int) ((argb & 0xFF000000) >> 24);
                            if (ia > 0 && ia < 255)
                            {
                                // Undoes the premultiplied alpha. For example, blue 128 with alpha
                                // 128 gives 255.
                                ir = ir*255/ia;
                            }

                            r += ir;
                            a += ia;
                            ++n;
                        }
                    }
                    r /= n;
                    a /= n;

                    if (a > 0 && a < 255)
                    {
                        // Applies alpha again with rounding. With 10 opaque white and 15
                        // transparent samples, r and a both average to 102, and r becomes
                        // (int)(102*102/255f+0.5) = 41.
                        r = (int) ((Math.Min(r, 255)*a/255f + 0.5F));
                    }

                    // When a is 255 the shift overflows into the sign bit, but only the bit
                    // pattern matters for the copy back.
                    int rgba = (r + (r << 8) + (r << 16) + (a << 24));
                    dstBuffer[y*stride + x] = rgba;
                }
            }

            Marshal.Copy(dstBuffer, 0, bmData.Scan0, dstBuffer.Length);
            b.UnlockBits(bmData);
        }

        #region smoother graphics

        private static void SetHighQuality(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.CompositingMode = CompositingMode.SourceOver;
        }

        #endregion

        #region Lighting

        /// <summary>
        /// Shades the pixels with a light source, using the edges of the height map
        /// to work out how much light falls on each pixel
        /// </summary>
        public void ApplyLighting(ushort depth, byte[] heightMap, int heightStride, byte[] srcPixels, byte[] dstPixels,
            int stride, int width, int height)
        {
            // light direction scaled to the byte range
            long lightX = (long) (Math.Cos(m_angleRadians)*Math.Cos(m_declineRadians)*255.9);
            // The cast truncates toward zero. With 129 and 30 degrees this gives lightX -139,
            // lightY 172 and lightZ 127; the vector is about 255 long, so the shades computed
            // below fit in a byte.
            long lightY = (long) (Math.Sin(m_angleRadians)*Math.Cos(m_declineRadians)*255.9);
            long lightZ = (long) (Math.Sin(m_declineRadians)*255.9);

            // With depth 1, normalZ is 1530 and flatLight is 194310. For a flat normal,
            // 194310/1530 gives 127, which equals background, so flat areas keep their colour.
            long normalZ = 1530/depth;
            long normalZSquared = normalZ*normalZ;
            long flatLight = normalZ*lightZ;
            byte background = (byte) lightZ;

            // The outer one-pixel border is left unchanged, because the 3x3 neighbourhood needs a
            // pixel on every side.
            for (int y = 1; y < height - 1; y++)
            {
                // neighbouring rows in the height map, one pixel in from the left
                int top = (y - 1)*heightStride + 4;
                int middle = top + heightStride;
                int bottom = middle + heightStride;
                int pos = y*stride + 4;

                for (int x = 1; x < width - 1; x++)
                {
                    // nx is the left column minus the right column, and ny is the bottom row minus
                    // the top row, of the 3x3 neighbourhood. Each reads the first byte of the
                    // height-map pixel.
                    long nx = heightMap[top - 4] + heightMap[middle - 4] + heightMap[bottom - 4]
                              - heightMap[top + 4] - heightMap[middle + 4] - heightMap[bottom + 4];
                    long ny = heightMap[bottom - 4] + heightMap[bottom] + heightMap[bottom + 4]
                              - heightMap[top - 4] - heightMap[top] - heightMap[top + 4];

                    byte shade;
                    long dot;
                    if (nx == 0 && ny == 0)
                    {
                        // No slope gives the same shade as the flat formula, without the square
                        // root.
                        shade = background;
                    }
                    else if ((dot = nx*lightX + ny*lightY + flatLight) < 0)
                    {
                        // Slopes facing away from the light go black.
                        shade = 0;
                    }
                    else
                    {
                        // For example, nx 100 and ny 0 gives 180410/sqrt(2350900), about 117,
                        // which darkens colours by 117/127.
                        shade = (byte) (dot/Math.Sqrt((double) nx*nx + (double) ny*ny + normalZSquared));
                    }

                    int blue = srcPixels[pos];
                    int green = srcPixels[pos + 1];
                    int red = srcPixels[pos + 2];
                    int alpha = srcPixels[pos + 3];
                    bool partlyTransparent = alpha > 0 && alpha < 255;

                    // undo the premultiplied alpha
                    if (partlyTransparent)
                    {
                        blue = blue*255/alpha;
                        green = green*255/alpha;
                        red = red*255/alpha;
                    }

                    // Scales each colour by the ratio of shade to background, so shades above 127
                    // brighten and shades below it darken. The result is capped at 255 below.
                    double newBlue = (double) (blue*shade)/background;
                    double newGreen = (double) (green*shade)/background;
                    double newRed = (double) (red*shade)/background;

                    // premultiply the alpha again
                    if (partlyTransparent)
                    {
                        newBlue = Math.Min(newBlue, 255d)*alpha/255d + 0.5;
                        newGreen = Math.Min(newGreen, 255d)*alpha/255d + 0.5;
                        newRed = Math.Min(newRed, 255d)*alpha/255d + 0.5;
                    }

                    dstPixels[pos] = (byte) Math.Min(newBlue, 255d);
                    dstPixels[pos + 1] = (byte) Math.Min(newGreen, 255d);
                    dstPixels[pos + 2] = (byte) Math.Min(newRed, 255d);
                    // Alpha is kept, so lighting never changes the shape's coverage.
                    dstPixels[pos + 3] = (byte) alpha;

                    pos += 4;
                    top += 4;
                    middle += 4;
                    bottom += 4;
                }
            }
        }

        #endregion
    }
}
