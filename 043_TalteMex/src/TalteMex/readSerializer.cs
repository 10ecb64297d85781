using System;
using System.Text;

namespace TalteMex
{
    /// <summary>
    /// Reads back what baseSerializer writes: little-endian numbers, UTF-8 strings behind an Int32
    /// byte count, dates packed as yyyymmdd and date-times as ticks. ReadPosition moves past each
    /// value read.
    /// </summary>
    public class readSerializer
    {
        public int ReadPosition;

        public bool readBool(byte[] buffer)
        {
            return buffer[ReadPosition++] != 0;
        }
        public byte readByte(byte[] buffer)
        {
            return buffer[ReadPosition++];
        }
        public short readInt16(byte[] buffer)
        {
            short i = BitConverter.ToInt16(buffer, ReadPosition);
            ReadPosition += 2;
            return i;
        }
        public int readInt32(byte[] buffer)
        {
            int i = BitConverter.ToInt32(buffer, ReadPosition);
            ReadPosition += 4;
            return i;
        }
        public long readInt64(byte[] buffer)
        {
            long i = BitConverter.ToInt64(buffer, ReadPosition);
            ReadPosition += 8;
            return i;
        }
        public Guid readGuid(byte[] buffer)
        {
            byte[] g = new byte[16];
            Array.Copy(buffer, ReadPosition, g, 0, 16);
            ReadPosition += 16;
            return new Guid(g);
        }
        public bool readString(byte[] buffer, ref string s)
        {
            // false when the prefix or the text runs past the end of the buffer
            if (ReadPosition + 4 > buffer.Length)
                return false;
            int ByteLength = BitConverter.ToInt32(buffer, ReadPosition);
            if (ByteLength < 0 || ReadPosition + 4 + ByteLength > buffer.Length)
                return false;
            s = UTF8Encoding.UTF8.GetString(buffer, ReadPosition + 4, ByteLength);
            ReadPosition += 4 + ByteLength;
            return true;
        }
        public DateTime readDate(byte[] buffer)
        {
            int i = readInt32(buffer);
            return i == 0 ? DateTime.MinValue : new DateTime(i / 10000, i / 100 % 100, i % 100);
        }
        public DateTime readDateTime(byte[] buffer)
        {
            return new DateTime(readInt64(buffer));
        }
    }
}
