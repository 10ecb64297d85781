/*
 * Computes the standard CRC-32 checksum of a stream, or of a string's ASCII bytes, through a
 * 256-entry table built in the constructor; CalculateCRC32 builds a new instance, and so a new
 * table, per call.
 */
using System;
using System.IO;
using System.Text;

namespace ObdaTra
{
    public class CRC32
    {
        private readonly uint[] table;

        public CRC32()
        {
            // The table of the standard reflected polynomial 0xEDB88320.
            table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint entry = i;
                for (int bit = 0; bit < 8; bit++)
                {
                    entry = (entry & 1) != 0 ? (entry >> 1) ^ 0xEDB88320 : entry >> 1;
                }
                table[i] = entry;
            }
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string CalculateCRC32(string data)
        {

            CRC32 crc = new CRC32();
            uint hash =
                crc.GetCrc32(new MemoryStream(Encoding.ASCII.GetBytes(data)));
            return String.Format("{0:X}", hash);

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public uint GetCrc32(Stream stream)
        {
            // Starting at all ones and inverting at the end gives the usual CRC-32 result; an
            // empty stream returns ~0xFFFFFFFF, which is 0.
            uint crc32 = 0xffffffff;
            byte[] buffer = new byte[1024];
            int amt = 1024;
            int readSize = stream.Read(buffer, 0, amt);
            while (readSize > 0)
            {
                for (int i = 0; i < readSize; i++)
                {
                    // & binds tighter than ^, so the index is buffer[i] ^ (crc32 & 0xFF), the low
                    // register byte mixed with the input byte.
                    crc32 = (crc32 >> 8) ^ table[buffer[i] ^ crc32 & 0xFF];
                }
                readSize = (stream.Read(buffer, 0, amt));
            }

            return ~crc32;
        }
    }
}
