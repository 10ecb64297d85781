/*
 * Serializes values into a byte stream, one write call per value, so a reader must read them back
 * in the same order and with the same types. Integers are written low byte first by shifting,
 * while floats, doubles and the address length use BitConverter in the machine's byte order.
 * Strings and chars are UTF-16 little-endian, and each string carries a 16-bit character count in
 * front. A null string or time is written as -1, and a null date as 0.
 */
namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
	using System;
	using System.Text;
    using System.IO;

	using Fenvivia.Ixtafen.Loyalty.Common.DataTypes;

	public class PropertyBagOutputStream : PropertyBagStream
	{
		private System.IO.Stream m_sink;
		private int m_version;

		public PropertyBagOutputStream(System.IO.Stream sink, int version)
		{
			m_sink = sink;
			m_version = version;
		}

		public void writeBoolean(bool val)
		{
			// True is written as 0xff and false as 0, one byte either way.
			if(val)
				m_sink.WriteByte((byte)0xff);
			else
				m_sink.WriteByte((byte)0);
		}

		public void writeString(string val)
		{
			// Length -1 with no bytes after it marks a null string.
			if(val == null)
				writeShort(-1);
			else
			{
				if(val.Length > MAX_STRING)
					throw new System.IO.IOException("Maximum string length exceeded.");
			
				// The prefix counts characters, not bytes; each character takes two bytes, so "ab"
				// is written as 02 00 61 00 62 00.
				writeShort((short)val.Length);
				m_sink.Write(System.Text.Encoding.Unicode.GetBytes(val), 0, val.Length * 2);
			}
		}

		public void writeTime(TimeOfDay val)
		{
			if(val == null)
				writeInt(-1);
			else
			{
				// Minutes since midnight, so 13:45 becomes 825 and seconds are dropped.
				int time = (val.getHour() * 60) + val.getMinute();
				writeInt(time);
			}
		}

		public void writeTimeEx(TimeOfDay val)
		{
			if(val == null)
				writeInt(-1);
			else
			{
				// Seconds since midnight, so 13:45:30 becomes 49530.
				int time = (val.getHour() * 3600) + (val.getMinute() * 60) + (val.getSecond());
				writeInt(time);
			}
		}

		public void writeChar(char val)
		{
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(new System.String( new char[] { val } ));
			foreach (byte b in bytes )
				m_sink.WriteByte(b);
		}

		public void writeByte(byte val)
		{
			m_sink.WriteByte(val);
		}

		public void writeShort(short val)
		{
			byte[] bytes = new byte[2];
			// Low byte first, so -1 becomes ff ff.
			bytes[0] = (byte)( (val)       & 0xff);
			bytes[1] = (byte)((val >> 8) & 0xff);
			m_sink.Write(bytes, 0, 2);
		}

		public void writeUint(uint val)
		{
			byte[] bytes = new byte[4];
			bytes[0] = (byte)( (val)       & 0xff);
			bytes[1] = (byte)((val >>  8) & 0xff);
			bytes[2] = (byte)((val >> 16) & 0xff);
			bytes[3] = (byte)((val >> 24) & 0xff);
			m_sink.Write(bytes, 0, 4);
		}

		public void writeInt(int val)
		{
			byte[] bytes = new byte[4];
			bytes[0] = (byte)( (val)       & 0xff);
			bytes[1] = (byte)((val >>  8) & 0xff);
			bytes[2] = (byte)((val >> 16) & 0xff);
			bytes[3] = (byte)((val >> 24) & 0xff);
			m_sink.Write(bytes, 0, 4);
		}

		public void writeLong(long val)
		{
			byte[] bytes = new byte[8];
			bytes[0] = (byte)( (val)       & 0xff);
			bytes[1] = (byte)((val >>  8) & 0xff);
			bytes[2] = (byte)((val >> 16) & 0xff);
			bytes[3] = (byte)((val >> 24) & 0xff);

			bytes[4] = (byte)((val >> 32) & 0xff);
			bytes[5] = (byte)((val >> 40) & 0xff);
			bytes[6] = (byte)((val >> 48) & 0xff);
			bytes[7] = (byte)((val >> 56) & 0xff);
			m_sink.Write(bytes, 0, 8);
		}

		public void writeInetAddress(InetAddress val)
		{
			byte[] bytes = val.getAddress();
			if(bytes.Length != 4) // not IPv4 - don't support IPv6!
				throw new System.IO.IOException("Unsupported InetAddress type.");

			m_sink.Write(System.BitConverter.GetBytes(bytes.Length), 0, 4);
			m_sink.Write(bytes, 0, 4);
		}

		public void writeFloat(float val)
		{
			m_sink.Write(System.BitConverter.GetBytes(val), 0, 4);
		}

		public void writeDouble(double val)
		{
			m_sink.Write(System.BitConverter.GetBytes(val), 0, 8);
		}

		public void writeDate(DateTime? val)
		{
			int days = 0;

			if(!val.HasValue || !val.HasValue)
				writeInt(days);
			else
			{
				// all dates are from Dec 30 1899.
				TimeSpan t = val.Value.Subtract(new DateTime(1899, 12, 30, 0, 0, 0, 0));
				// The cast truncates toward zero and drops the time of day: 1900-01-01 12:00 gives
				// 2.5 days, which is written as 2.
				days = (int)t.TotalDays;
				writeInt(days);
			}
		}
	}
}
