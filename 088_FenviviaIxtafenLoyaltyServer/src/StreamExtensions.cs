using System;
using System.IO;

namespace Fenvivia.Ixtafen.Loyalty.Server
{
	/// <summary>
	/// Extension methods for Stream
	/// </summary>
	internal static class StreamExtensions
	{

		#region Methods

		/// <summary>
		/// Writes a null terminated string, with charaters limited to 1 byte.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="value">The value.</param>
		public static void WriteAsciiZString(this Stream stream, string value)
		{
			byte[] buffer = new byte[value.Length + 1];
			// Encoding.ASCII writes '?' for characters outside 0-127, so each character is exactly
			// one byte and the terminator index equals value.Length.
			System.Text.Encoding.ASCII.GetBytes(value, 0, value.Length, buffer, 0);
			buffer[value.Length] = 0;
			foreach (byte oneByte in buffer)
			{
				stream.WriteByte(oneByte);
			}
		}

		/// <summary>
		/// Reads a null-terminated string from the stream.
		/// </summary>
		/// <param name="stream">The Stream to read from.</param>
		/// <returns>The string read.</returns>
		public static string ReadAsciiZString(this Stream stream)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			byte[] byteHolder = new byte[1];

			int theByte = stream.ReadByte();
			// This stops at the 0 terminator or at end of stream (-1). End of stream returns the
			// text read so far without error.
			while (theByte > 0)
			{
				byteHolder[0] = (byte)theByte;
				builder.Append(System.Text.Encoding.ASCII.GetString(byteHolder));
				theByte = stream.ReadByte();
			}
			return builder.ToString();
		}

		/// <summary>
		/// Writes an INet-type address as used by Internet Protocols.  A one byte value
		/// indicating the length (4 for IPv4, 16 for IPv6), followed by the address
		/// in network order (MSB first).
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="address">The address.</param>
		public static void WriteINetAddress(this Stream stream, byte[] address)
		{
			if (address.Length != 4) throw new ArgumentException("IP Address must be 4 bytes in length");
			stream.WriteByte((byte)4);
			stream.Write(address, 0, 4);
		}

		/// <summary>
		/// Reads an INet-type address as used by Internet Protocols.  A one byte value
		/// indicating the length (4 for IPv4, 16 for IPv6), followed by the address
		/// in network order (MSB first).
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <returns>The array of bytes.</returns>
		public static byte[] ReadINetAddress(this Stream stream)
		{
			byte[] address = new byte[4];
			stream.ReadByte();
			stream.receive(address);
			return address;
		}

		/// <summary>
		/// Writes the string.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="value">The value.</param>
		/// <exception cref="System.IO.IOException">Maximum string length is 4096</exception>
		/// <remarks>Note that this implementation should not emit strings
		/// larger than 4096 bytes.</remarks>
		public static void WriteString(this Stream stream, string value)
		{
			if (value.Length > 4096) throw new IOException("Maximum string length is 4096");
			if (value.Length == 0) { stream.WriteShort(0); return; }

			// The prefix counts UTF-16 characters, not bytes. For example, "abc" gives a 2-byte
			// prefix of 3 followed by 6 text bytes, 8 bytes in all.
			byte[] buffer = new byte[(value.Length * 2) + 2];
			// BitConverter uses host byte order, and the reader decodes it with the same call.
			BitConverter.GetBytes((short)value.Length).CopyTo(buffer, 0);
			System.Text.Encoding.Unicode.GetBytes(value, 0, value.Length, buffer, 2);
			foreach (byte oneByte in buffer)
			{
				stream.WriteByte(oneByte);
			}
		}

		/// <summary>
		/// Reads the string.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <returns>The string.</returns>
		/// <exception cref="System.IO.IOException">Maximum string length exceeded.</exception>
		public static string ReadString(this Stream stream)
		{
			byte[] buffer = new byte[2] { 0, 0 };
			int length = ReadShort(stream);
			// A prefix of -1 (0xFFFF) reads back as null rather than as a string.
			if (length == -1) return null;

			if (length > 4096) throw new IOException("Maximum string length exceeded.");
			// The prefix is a character count, so a prefix of 3 reads 6 bytes.
			buffer = new byte[length * 2];

			stream.receive(buffer);
			return System.Text.Encoding.Unicode.GetString(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Writes the short.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="value">The value.</param>
		public static void WriteShort(this Stream stream, Int16 value)
		{
			// The value is written in host byte order, matching ReadShort and
			// BitConverter.ToInt16.
			stream.Write(BitConverter.GetBytes(value), 0, 2);
		}

		/// <summary>
		/// Reads the short.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <returns></returns>
		public static Int16 ReadShort(this Stream stream)
		{
			byte[] buffer = new byte[2];
			stream.receive(buffer);
			return BitConverter.ToInt16(buffer, 0);
		}

		/// <summary>
		/// Writes the int.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="value">The value.</param>
		public static void WriteInt(this Stream stream, int value)
		{
			stream.Write(BitConverter.GetBytes(value), 0, 4);
		}

		/// <summary>
		/// Reads the int.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <returns></returns>
		public static int ReadInt(this Stream stream)
		{
			byte[] buffer = new byte[4];
			stream.receive(buffer);
			return BitConverter.ToInt32(buffer, 0);
		}

		/// <summary>
		/// Receives the specified available data to the stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="buffer">The buffer.</param>
		/// <exception cref="System.IO.IOException">Premature end of file reached.</exception>
		public static void receive(this Stream stream, byte[] buffer)
		{
			int start = 0;
			while (start < buffer.Length)
			{
				// Read may return fewer bytes than asked for, so this loops until the buffer is
				// full. A return of 0 means end of stream and throws rather than leaving the
				// buffer part-filled. An empty buffer returns at once.
				int nRead = stream.Read(buffer, start, buffer.Length - start);
				if (nRead <= 0) throw new IOException("Premature end of file reached.");
				start += nRead;
			}
		}

		/// <summary>
		/// Copies all remaining of an input data stream to the specified output data stream.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="output">The output.</param>
		public static void Copy(this Stream stream, Stream output)
		{
			int theByte = stream.ReadByte();
			// Only -1 means end of stream, so 0 bytes are copied like any other byte.
			while (theByte != -1)
			{
				output.WriteByte((byte)theByte);
				theByte = stream.ReadByte();
			}
		}

		#endregion Methods
	}
}
