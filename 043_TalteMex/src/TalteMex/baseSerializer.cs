/*
 * Builds a binary message in a growable byte array. Each write appends a value at OutputLength and
 * advances it, enlarging OutputBuffer in 4096-byte steps when the value would not fit. Numbers go
 * through BitConverter, so their byte order is the machine's, and strings and byte arrays carry a
 * 4-byte length prefix. Callers reset OutputLength to reuse the buffer, and only the first
 * OutputLength bytes form the message.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TalteMex
{
    public class baseSerializer
    {
        public byte[] OutputBuffer;
        public int OutputLength;
        /// <summary>
        /// Read cursor for decoding, kept here so payload types receiving this serializer can both
        /// read and write through one object.
        /// </summary>
        public readSerializer readSerializer;

        public baseSerializer()
        {
            OutputBuffer = new byte[4096];
            OutputLength = 0;

            readSerializer = new readSerializer();
            readSerializer.ReadPosition = 0;
        }

        public void writeBool (bool b)
        {
            // Fixed-size writes need at most 16 bytes, so one 4096-byte growth step always makes
            // room.
            if (OutputLength + 1 > OutputBuffer.Length)
            {
                Array.Resize<byte>(ref OutputBuffer, OutputBuffer.Length + 4096);
            }
            BitConverter.GetBytes(b).CopyTo(OutputBuffer, OutputLength);
            OutputLength++;
        }
        public void writeByte (byte b)
        {
            if (OutputLength + 1 > OutputBuffer.Length)
            {
                Array.Resize<byte>(ref OutputBuffer, OutputBuffer.Length + 4096);
            }

            OutputBuffer[OutputLength] = b;
            OutputLength++;
        }
		public void writeInt16 (Int16 i)
		{
			if (OutputLength + 2 > OutputBuffer.Length)
			{
				Array.Resize<byte>(ref OutputBuffer, OutputBuffer.Length + 4096);
			}

			BitConverter.GetBytes(i).CopyTo(OutputBuffer, OutputLength);
			OutputLength += 2;
		}
        public void writeInt32(int i)
        {
            if (OutputLength + 4 > OutputBuffer.Length)
            {
                Array.Resize<byte>(ref OutputBuffer, OutputBuffer.Length + 4096);
            }

            BitConverter.GetBytes(i).CopyTo(OutputBuffer, OutputLength);
            OutputLength += 4;
        }
        public void writeInt64(long i)
        {
            if (OutputLength + 8 > OutputBuffer.Length)
            {
                Array.Resize<byte>(ref OutputBuffer, OutputBuffer.Length + 4096);
            }

            BitConverter.GetBytes(i).CopyTo(OutputBuffer, OutputLength);
            OutputLength += 8;
        }
        public void writeString (string s)
		{
			// The prefix is the UTF-8 byte count, not the character count, so a two-byte character
			// such as é counts as 2.
			int ByteLength = UTF8Encoding.UTF8.GetByteCount(s);
			if (OutputLength + ByteLength + 4 > OutputBuffer.Length)
			{
				int resizevalue = 4096;
				// Grows in 4096-byte steps until the prefix and string fit. For example, a
				// 10000-byte string written into an empty 4096-byte buffer adds 8192, giving
				// 12288.
				while (OutputLength + ByteLength + 4 > OutputBuffer.Length + resizevalue)
				{
					resizevalue += 4096;
				}
				Array.Resize<byte>(ref OutputBuffer, OutputBuffer.Length + resizevalue);
			}

            BitConverter.GetBytes(ByteLength).CopyTo(OutputBuffer, OutputLength);
            OutputLength+=4;
			UTF8Encoding.UTF8.GetBytes (s).CopyTo (OutputBuffer, OutputLength);
			OutputLength += ByteLength;
		}
		public void writeGuid (Guid g)
		{
			if (OutputLength + 16 > OutputBuffer.Length)
			{
				Array.Resize<byte>(ref OutputBuffer, OutputBuffer.Length + 4096);
			}

			g.ToByteArray().CopyTo(OutputBuffer, OutputLength);
			OutputLength += 16;
        }
        public void writeDate(DateTime dt)
        {
            // Packs the date into the decimal digits yyyymmdd and drops the time of day. This
            // 4-byte form is what ParseBusinessDate checks room for.
            int i = dt.Year * 10000 + dt.Month * 100 + dt.Day;
            this.writeInt32(i);
        }
        public void writeDateTime(DateTime dt)
        {
            // Unlike writeDate, this keeps the full tick count, including the time of day.
            long i = dt.Ticks;
            this.writeInt64(i);
        }
		public void writeBytes (byte [] bytes)
		{
			int bytelength = bytes.Length + 4;
			if (OutputLength + bytelength > OutputBuffer.Length)
			{
				int resizevalue = 4096;
				// Grows by at least the whole prefixed array, rounded up to 4096. For example,
				// 5000 bytes needs 5004 and grows by 8192.
				while (resizevalue < bytelength)
				{
					resizevalue += 4096;
				}
				Array.Resize<byte>(ref OutputBuffer, OutputBuffer.Length + resizevalue);
			}

			bytelength = bytes.Length;
			BitConverter.GetBytes (bytelength).CopyTo (OutputBuffer, OutputLength);
			OutputLength += 4;

			// An empty array writes only the zero length prefix.
			if (bytes.Length > 0)
			{
				bytes.CopyTo (OutputBuffer, OutputLength);
				OutputLength += bytes.Length;
			}
		}
    }
}
