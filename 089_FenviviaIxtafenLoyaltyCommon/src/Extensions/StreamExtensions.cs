using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    /// <summary>
    /// This library provides read and write primatives for various data types used in defining the binary format of network data.
    /// </summary>
    public static class StreamExtensions
    {
        /// <summary>
        /// Writes a CString.  CStrings are a null-terminating ASCII string.
        /// </summary>
        /// <param name="stream">Stream to write to.</param>
        /// <param name="value">String to write.</param>
        public static void WriteAsciiZString(this Stream stream, string value)
        {
            // Each character becomes exactly one ASCII byte, and the extra slot holds the
            // terminator. For example, "AB" gives three bytes, the last one zero.
            Byte[] data = new Byte[value.Length + 1];
            ASCIIEncoding.ASCII.GetBytes(value, 0, value.Length, data, 0);
            // The zero byte is what ReadAsciiZString stops on. The string itself must not contain
            // a zero character, or readers will stop early.
            data[value.Length] = 0;
            foreach (Byte b in data)
            {
                stream.WriteByte(b);
            }
        }

        /// <summary>
        /// Writes an I Net Address as defined by iServer.  NOTE:  Only IP V4 currently supported.
        /// </summary>
        /// <param name="stream">Stream to write to.</param>
        /// <param name="address">I Net Address to write.</param>
        public static void WriteINetAddress(this Stream stream, Byte[] address)
        {
            // Anything other than four bytes throws before any byte is written, so the stream is
            // left untouched.
            if (address.Length != 4) throw new ArgumentException("IP Address must be 4 bytes in length");
            // A leading byte of 4 comes before the address bytes, so one address takes five bytes
            // on the stream.
            stream.WriteByte(4);  // In the future we may have \006 for Ip6 address...
            stream.Write(address, 0, 4);
        }

        /// <summary>
        /// Writes a non-ASCIIZ string.  The string is a Unicode string whose length is defined by the first two bytes.
        /// </summary>
        /// <param name="stream">Stream to write to.</param>
        /// <param name="value">String to write.</param>
        public static void WriteString(this Stream stream, string value)
        {
            // The limit counts characters and matches the one ReadString enforces. It is checked
            // before anything is written.
            if (value.Length > 4096) throw new IOException("Maximum string length is 4096");
            // An empty string writes only the length prefix, which is zero.
            if (value.Length == 0) { stream.WriteShort(0); return; }

            // The buffer holds a two-byte length followed by two bytes per UTF-16 character. For
            // example, "abc" takes 2 + 6 = 8 bytes.
            Byte[] buffer = new Byte[value.Length * 2 + 2];
            // The prefix counts characters, not bytes. BitConverter uses the host byte order.
            BitConverter.GetBytes((short)value.Length).CopyTo(buffer, 0);
            // Encoding.Unicode is UTF-16 little-endian, and GetBytes adds no byte-order mark.
            UnicodeEncoding.Unicode.GetBytes(value, 0, value.Length, buffer, 2);
            foreach (Byte c in buffer)
            {
                stream.WriteByte(c);
            }
        }

        /// <summary>
        /// Writes a short in little-endian format.
        /// </summary>
        /// <param name="stream">Stream to write to.</param>
        /// <param name="value">Value to write.</param>
        public static void WriteShort(this Stream stream, short value)
        {
            stream.Write(BitConverter.GetBytes(value), 0, 2);
        }

        /// <summary>
        /// Writes an integer in little-endian format.
        /// </summary>
        /// <param name="stream">Stream to write to.</param>
        /// <param name="value">Value to write.</param>
        public static void WriteInt(this Stream stream, int value)
        {
            stream.Write(BitConverter.GetBytes(value), 0, 4);
        }










        /// <summary>
        /// Reads a CString.  CStrings are ASCII strings that are null-terminated.
        /// </summary>
        /// <param name="stream">Stream to read from.</param>
        /// <returns>CString read from stream.</returns>
        public static string ReadAsciiZString(this Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            Byte[] buffer = new Byte[1];
            // The loop ends on a zero byte or at end of stream (-1). A missing terminator
            // therefore returns the text read so far without error. The terminator is consumed.
            for (int ch = stream.ReadByte(); ch > 0; ch = stream.ReadByte())
            {
                buffer[0] = (Byte)ch;
                // Each byte is decoded on its own, and ASCIIEncoding turns bytes above 127 into
                // '?'.
                sb.Append(ASCIIEncoding.ASCII.GetString(buffer));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads an I Net Address.
        /// </summary>
        /// <param name="stream">Stream to read from.</param>
        /// <returns>4 byte IP address.</returns>
        public static Byte[] ReadINetAddress(this Stream stream)
        {
            Byte[] data = new Byte[4];
            // The length byte that WriteINetAddress puts first is skipped, then exactly four
            // bytes are read; IOException is thrown if the stream ends first.
            stream.ReadByte();
            receive(stream, data);
            return data;
        }

        /// <summary>
        /// Reads a non-ASCIIZ string formatted as generated from WriteString.
        /// </summary>
        /// <param name="stream">Stream to read from.</param>
        /// <returns>String read from stream.</returns>
        public static string ReadString(this Stream stream)
        {
            Byte[] buffer = new Byte[2];
            Int32 length = ReadShort(stream);
            // A length of -1 means null, which is distinct from an empty string.
            if (length == -1) return null;
            if (length > 4096) throw new IOException("Maximum string length exceeded.");
            
            // The length is in characters, two bytes each. For example, a length of 3 reads 6
            // bytes.
            buffer = new Byte[length * 2];
            receive(stream, buffer);
            return UnicodeEncoding.Unicode.GetString(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Reads a 16-bit integer in little-endian format.
        /// </summary>
        /// <param name="stream">Stream to read from.</param>
        /// <returns>16-bit integer.</returns>
        public static Int16 ReadShort(this Stream stream)
        {
            Byte[] buffer = new Byte[2];
            receive(stream, buffer);
            return BitConverter.ToInt16(buffer, 0);
        }

        /// <summary>
        /// Reads a 32-bit integer in little-endian format.
        /// </summary>
        /// <param name="stream">Stream to read from.</param>
        /// <returns>32-bit integer read from stream.</returns>
        public static Int32 ReadInt(this Stream stream)
        {
            Byte[] buffer = new Byte[4];
            receive(stream, buffer);
            return BitConverter.ToInt32(buffer, 0);
        }

        /// <summary>
        /// Read the exact amount of data that is required to fill the passed buffer.  Throws an exception if amount read is less than what was required.
        /// </summary>
        /// <param name="stream">Stream to read from.</param>
        /// <param name="buffer">Buffer to write data into.</param>
        /// <exception cref="IOException">Thrown if amount read was less than what was required.</exception>
        public static void receive(this Stream stream, Byte[] buffer)
        {
            Int32 index = 0;
            while (index < buffer.Length)
            {
                // Read may return fewer bytes than requested, so the loop repeats until the buffer
                // is full. A return of zero means end of stream.
                Int32 rc = stream.Read(buffer, index, buffer.Length - index);
                if (rc <= 0) throw new IOException("Premature end of file reached.");
                index += rc;
            }
        }

        /// <summary>
        /// Copies all data from the passed stream into the output stream.
        /// </summary>
        /// <param name="stream">Stream to read from.</param>
        /// <param name="output">Stream to write to.</param>
        public static void Copy(this Stream stream, Stream output)
        {
            // This copies from the current position to end of stream. Neither stream is rewound or
            // closed.
            for (int b = stream.ReadByte(); b != -1; b = stream.ReadByte())
            {
                output.WriteByte((Byte)b);
            }
        }
    }
}
