using System;
using System.Text;

namespace HexCodec
{
    /// <summary>
    /// Provides features for dealing with simple string params.
    /// </summary>
    internal abstract class HexCodecBase
    {
        /// <summary>
        /// Formats the number into hexadecimal string with a prefixed number of zeroes.
        /// </summary>
        /// <param name="sb">String builder receiving the formatted string at the end.</param>
        /// <param name="length">Total length.</param>
        /// <param name="hex">Hexadeacimal (integer) value.</param>
        protected static void AppendHex(StringBuilder sb, int length, int hex)
        {
            // Digits are written from the right, and bits beyond length*4 are dropped: length 4
            // and 0x12345 give "2345". The shift is arithmetic, so -1 with length 8 gives
            // "FFFFFFFF".
            int begin = sb.Length;
            sb.Append('0', length);
            for (int index = length - 1; index >= 0;index --, hex >>= 4)
            {
                int digit = hex & 0xF;
                sb[begin + index] = (char)(digit < 10 ? '0' + digit : 'A' + digit - 10);
            }
        }

        /// <summary>
        /// Parses the hexadecimal number on specified offset, modifies the offset and returns back the parse number.
        /// </summary>
        /// <param name="raw">A string containing hexadecimal avlue.</param>
        /// <param name="length">Expected length of received hexadecimal string.</param>
        /// <param name="offset">Offset of first symbol on entry, offset of the first unparsed character on exit.</param>
        /// <returns>Parsed hexadecimal value.</returns>
        /// <remarks>This method includes basic validation routine.</remarks>
        protected static int ParseHex(string raw, int length, ref int offset)
        {
            // Reading stops at the end of the string without error, so a short string yields fewer
            // digits. Eight digits above 7FFFFFFF wrap to negative, which mirrors AppendHex.
            int end = Math.Min(offset + length, raw.Length);
            int value = 0;
            for (; offset < end; ++offset)
            {
                char ch = raw[offset];
                // The unsigned cast turns characters below '0' into large values, so one
                // comparison checks the whole range. Only uppercase A to F pass. On a bad
                // character, offset is left pointing at it.
                if ((uint)(ch - '0') <= ('9' - '0'))
                    value = ((value << 4) + (ch - '0'));
                else
                    if ((uint)(ch - 'A') <= ('F' - 'A'))
                    value = ((value << 4) + (ch - 'A' + 10));
                else
                        throw new ArgumentException("Character '" + ch + "' on index " + offset
                            + " is not recognized hex digit. String: " + raw);
            }
            return value;
        }
    }
}
