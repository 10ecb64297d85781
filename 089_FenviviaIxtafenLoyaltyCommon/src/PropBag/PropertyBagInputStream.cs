/*
 * Decodes primitive values from a stream in little-endian order. Integers are assembled byte by
 * byte; a string is a 16-bit character count followed by UTF-16 code units; times and dates are
 * integers turned into TimeOfDay and DateTime. Every read goes through readBytes or readByte,
 * which throw EndOfStreamException instead of returning short data, so a truncated stream never
 * yields a partial value.
 */
namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
	using System;
	using System.IO;

	using Fenvivia.Ixtafen.Loyalty.Common.DataTypes;

	/// <summary>
	/// Reads what PropertyBagOutputStream writes, in the same byte order and encodings.
	/// </summary>
	public class PropertyBagInputStream : PropertyBagStream
	{
		private Stream m_source;
		private int m_version;

		public PropertyBagInputStream(Stream source, int version)
		{
			m_source = source;
			m_version = version;
		}

		private byte[] readBytes(int count)
		{
			byte[] bytes = new byte[count];
			int read = 0;
			while(read < count)
			{
				// Read may return fewer bytes than asked for, so the loop keeps filling the rest
				// of the buffer until count bytes have arrived.
				int n = m_source.Read(bytes, read, count - read);
				if(n <= 0)
					throw new EndOfStreamException("Unexpected end of PropertyBag stream.");
				read += n;
			}
			return bytes;
		}

		public bool readBoolean()
		{
			return readByte() != 0;
		}

		/// <summary>
		/// A length of -1 reads as null.
		/// </summary>
		public string readString()
		{
			short length = readShort();
			// Any negative length reads as null, not only -1; the length counts characters, so a
			// length of 3 reads 6 bytes.
			if(length < 0)
				return null;
			if(length > MAX_STRING)
				throw new IOException("Maximum string length exceeded.");
			return System.Text.Encoding.Unicode.GetString(readBytes(length * 2));
		}

		/// <summary>
		/// Minutes since midnight; -1 reads as null.
		/// </summary>
		public TimeOfDay readTime()
		{
			int time = readInt();
			if(time == -1)
				return null;
			// Example: 605 gives 10 hours and 5 minutes.
			return new TimeOfDay(time / 60, time % 60, 0);
		}

		/// <summary>
		/// Seconds since midnight; -1 reads as null.
		/// </summary>
		public TimeOfDay readTimeEx()
		{
			int time = readInt();
			if(time == -1)
				return null;
			// Example: 3725 gives 1 hour, 2 minutes and 5 seconds.
			return new TimeOfDay(time / 3600, (time / 60) % 60, time % 60);
		}

		public char readChar()
		{
			return System.Text.Encoding.Unicode.GetChars(readBytes(2))[0];
		}

		public byte readByte()
		{
			int b = m_source.ReadByte();
			if(b < 0)
				throw new EndOfStreamException("Unexpected end of PropertyBag stream.");
			return (byte)b;
		}

		public short readShort()
		{
			byte[] bytes = readBytes(2);
			// bytes[0] is the low byte, so 0x34, 0x12 give 0x1234; the cast to short keeps the
			// sign, so 0xFF, 0xFF give -1.
			return (short)(bytes[0] | (bytes[1] << 8));
		}

		public uint readUint()
		{
			// Reuses the same 32 bits unsigned, so a stored -1 reads as 4294967295.
			return (uint)readInt();
		}

		public int readInt()
		{
			byte[] bytes = readBytes(4);
			return bytes[0] | (bytes[1] << 8) | (bytes[2] << 16) | (bytes[3] << 24);
		}

		public long readLong()
		{
			byte[] bytes = readBytes(8);
			long val = 0;
			// The loop starts at the highest byte and shifts it up, so bytes[0] ends up as the
			// lowest byte, the same order readInt uses.
			for(int i = 7; i >= 0; i--)
				val = (val << 8) | bytes[i];
			return val;
		}

		public float readFloat()
		{
			return BitConverter.ToSingle(readBytes(4), 0);
		}

		public double readDouble()
		{
			return BitConverter.ToDouble(readBytes(8), 0);
		}

		/// <summary>
		/// Whole days from Dec 30 1899, so 0 reads as that date.
		/// </summary>
		public DateTime readDate()
		{
			return new DateTime(1899, 12, 30, 0, 0, 0, 0).AddDays(readInt());
		}
	}
}
