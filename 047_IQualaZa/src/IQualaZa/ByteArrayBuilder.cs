/*
 * Builds a byte buffer by appending values in call order. Each SetBytes overload turns its value
 * into a byte array and passes it to SetBytes(byte[], int). That method inserts the bytes at
 * m_CurrentIndex and then moves the index past them. Because the index starts at zero and grows
 * only by the count inserted, every write lands at the end.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime;
using System.Runtime.CompilerServices;

namespace IQualaZa
{
    [CLSCompliant(false)]
    public class ByteArrayBuilder
    {
        #region Private Variables

        private List<byte> m_ByteData;

        /// <summary>
        /// Insertion point; it always equals the number of bytes written so far.
        /// </summary>
        private int m_CurrentIndex;

        #endregion

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ByteArrayBuilder()
        {
            m_ByteData = new List<byte>();
        }

        #endregion

        #region Properties

        public byte[] GetByteArray
        {
            [MethodImpl(MethodImplOptions.NoInlining )]
            get
            {
                // Returns a new array, so later writes do not change an array already returned.
                return m_ByteData.ToArray();
            }
        }

        #endregion

        #region Public Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBytes(uint newData)
        {
            // BitConverter uses the machine's byte order; on little-endian hardware, 1u becomes 01
            // 00 00 00.
            byte[] data = BitConverter.GetBytes(newData);
            SetBytes(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBytes(ushort newData)
        {
            byte[] data = BitConverter.GetBytes(newData);
            SetBytes(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBytes(short newData)
        {
            byte[] data = BitConverter.GetBytes(newData);
            SetBytes(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBytes(double newData)
        {
            byte[] data = BitConverter.GetBytes(newData);
            SetBytes(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBytes(bool newData)
        {
            byte[] data = BitConverter.GetBytes(newData);

            // Under Check's default settings, a mismatch throws InvalidOperationException before
            // anything is written.
            Check.AssertAreEqual(1, data.Length, "Expecting a bool to map to one byte");

            SetBytes(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBytes(byte newData)
        {
            byte[] data = { newData };
            SetBytes(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBytes(string newData, int length)
        {
            byte[] stringData = new byte[0];

            if (!String.IsNullOrEmpty(newData))
            {

                ASCIIEncoding byteEncoder = new ASCIIEncoding();

                // ASCIIEncoding replaces characters above 0x7F with '?'.
                stringData = byteEncoder.GetBytes(newData);

                // Longer text is cut to length; for example, "HELLO" with length 3 keeps "HEL".
                if (stringData.Length > length)
                {
                    Array.Resize(ref stringData, length);
                }
            }

            // Shorter text is padded with zero bytes; "AB" with length 4 gives 41 42 00 00. Null
            // or empty text gives length zero bytes.
            byte[] stringDataToUse = new byte[length];

            stringData.CopyTo(stringDataToUse, 0);

            SetBytes(stringDataToUse);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBytes(byte[] newData)
        {
            SetBytes(newData, newData.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBytes(byte[] newData, int maxLength)
        {
            int realLength = newData.Length;

            byte[] newArray = new byte[maxLength];

            // maxLength must be between 0 and newData.Length; otherwise Array.Copy throws and
            // nothing is inserted.
            Array.Copy(newData, newArray, maxLength);

            m_ByteData.InsertRange(m_CurrentIndex, newArray);

            m_CurrentIndex += maxLength;
        }

        #endregion

    }
}
