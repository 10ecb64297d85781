using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace PixelAccess
{
    /// <summary>
    /// Locks a bitmap region as 32bpp premultiplied ARGB and holds a managed copy; the bits stay
    /// locked until Dispose, so the bitmap cannot be locked again or drawn meanwhile.
    /// </summary>
    internal class BitmapBuffer : IDisposable
    {
        private BitmapData m_bitmapData;
        private Bitmap m_bitmap;
        private byte[] m_rgbValues;

        public byte[] Pixels
        {
            get { return m_rgbValues; }
            private set { m_rgbValues = value; }
        }

        public int Stride
        {
            get { return m_bitmapData.Stride; }
        }

        public int Height
        {
            get { return m_bitmapData.Height; }
        }

        public int Width
        {
            get { return m_bitmapData.Width; }
        }

        /// <summary>
        ///  Locks the bits and copies the data. It actually instantiates the
        /// bytes into memory.
        /// </summary>
        /// <param name="bitmap"></param>
        public BitmapBuffer(Bitmap bitmap, int dx, int dy)
        {
            m_bitmap = bitmap;
            // Lock the bitmap into memory to operate on.
            m_bitmapData = LockBitmap(bitmap, dx, dy);
            // Stride × Height bytes, including any row padding.
            Pixels = new byte[GetByteCount(m_bitmapData)];
            Marshal.Copy(m_bitmapData.Scan0, Pixels, 0, Pixels.Length);
        }

        /// <summary>
        /// Writes back in the data after its instantiation
        /// </summary>
        public void WriteBack()
        {
            // Changes to Pixels reach the bitmap only through this call, and only while still
            // locked.
            Marshal.Copy(Pixels, 0, m_bitmapData.Scan0, Pixels.Length);
        }

        /// <summary>
        /// Locks the part of the bitmap from the given offset to its lower right corner.
        /// </summary>
        /// <param name="bmp">taken in bitmap</param>
        /// <returns>returns the bitmap data</returns>
        public static BitmapData LockBitmap(Bitmap bmp, int dx, int dy)
        {
            // The region runs from (dx, dy) to the bitmap's bottom-right, so Pixels index 0 is
            // pixel (dx, dy); dx or dy past the size gives a non-positive size and LockBits
            // throws.
            var lockRect = new Rectangle(dx, dy, bmp.Width - dx, bmp.Height - dy);
            return bmp.LockBits(
                lockRect,
                ImageLockMode.ReadWrite,
                PixelFormat.Format32bppPArgb);
        }

        public static int GetByteCount(BitmapData bmData)
        {
            return bmData.Stride*bmData.Height;
        }

        public void Dispose()
        {
            // Must run exactly once per lock; unlocking discards writes not made through
            // WriteBack.
            m_bitmap.UnlockBits(m_bitmapData);
        }
    }
}
