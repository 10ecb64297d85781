/*
 * Byte-array helpers that copy a slice into a new array and render bytes as one hex string.
 */
using System;

namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    public static class ByteArrayExtensions
    {
        public static byte[] GetSubset(this byte[] buffer, int offset, int length)
        {
            byte[] data = new byte[length];
            // BlockCopy throws if offset plus length runs past the end of the buffer.
            System.Buffer.BlockCopy(buffer, offset, data, 0, length);
            return data;
        }

        public static string ToHexString(this byte[] source)
        {
            // BitConverter gives "0A-FF" for { 10, 255 }, and removing the dashes leaves "0AFF".
            return BitConverter.ToString(source).Replace("-", "");
        }


    }
}
