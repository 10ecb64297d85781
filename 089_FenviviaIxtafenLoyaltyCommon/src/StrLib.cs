using Fenvivia.Ixtafen.Loyalty.Common.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;

namespace Fenvivia.Ixtafen.Loyalty.Common
{
    public static class StrLib
    {
        /// <summary>
        /// Output is base64 of a 4-byte header holding the uncompressed UTF-8 byte count, followed
        /// by the gzip stream. Decompress depends on this layout.
        /// </summary>
        public static string Compress(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            var ms = new MemoryStream();
            var output = new MemoryStream();
            byte[] content;
            byte[] final;
            // The stream is left open so that disposing the gzip stream flushes the gzip footer
            // into ms while ms stays readable afterwards.
            using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true))
            {
                zip.Write(bytes, 0, bytes.Length);
            }
            // Rewind before reading; the writes left the position at the end.
            ms.Position = 0;
            content = new byte[ms.Length];

            // Read the stream to a byte array
            ms.Read(content, 0, content.Length);
            final = new byte[content.Length + 4];
            Buffer.BlockCopy(content, 0, final, 4, content.Length);
            // The header uses BitConverter, so its byte order is that of the machine. For a
            // 10-byte input on a little-endian machine the header is 0A 00 00 00.
            Buffer.BlockCopy(BitConverter.GetBytes(bytes.Length), 0, final, 0, 4);
            return Convert.ToBase64String(final);
        }

        public static string Decompress(string compressedText)
        {
            byte[] gzBuffer = Convert.FromBase64String(compressedText);
            using (MemoryStream ms = new MemoryStream())
            {
                // The first four bytes give the size of the output buffer; the rest is the gzip
                // data.
                int msgLength = BitConverter.ToInt32(gzBuffer, 0);
                ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

                byte[] buffer = new byte[msgLength];

                ms.Position = 0;
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
                {
                    // Reads repeat until the buffer for the header length is full or the stream
                    // ends. If the stream ends early, the tail of the buffer stays zero.
                    int offset = 0;
                    int read;
                    while (offset < buffer.Length && (read = zip.Read(buffer, offset, buffer.Length - offset)) > 0)
                    {
                        offset += read;
                    }
                }

                return Encoding.UTF8.GetString(buffer);
            }
        }

        public static List<int> CSVToIntegerList(string csvString)
        {
            return CSVToIntegerList(csvString, false);
        }

        public static List<int> CSVToIntegerList(string csvString, bool failOnInvalidNumericValue)
        {
            int temp;
            var result = new List<int>();

            // Empty entries, such as those from "1,,2" or an empty string, fail TryParse. They are
            // skipped, or they throw when failOnInvalidNumericValue is set.
            string[] items = csvString.Split(",".ToCharArray());
            foreach (string item in items)
            {
                // TryParse accepts leading and trailing whitespace, so " 3" parses as 3.
                if (int.TryParse(item, out temp))
                {
                    result.Add(temp);
                }
                else
                {
                    if (failOnInvalidNumericValue)
                    {
                        throw new InvalidCastException(string.Format("Value '{0}' cannot be converted to type Int32", item));
                    }
                }
            }
            return result;
        }

        /// <summary>
        ///     Interprets the text of the given format statement and replaces any tokens in the source
        ///     string with their matching argument.
        /// </summary>
        /// <param name="format">A string that contains text and tokens.</param>
        /// <param name="args">A param list of arguments that correspond to the tokens in the format string.</param>
        /// <returns>The result of the string formatting operation.</returns>
        public static string Format(string format, params object[] args)
        {
            // Escape sequences in format, such as \t or \n, are turned into real characters before
            // the tokens are replaced.
            return string.Format(Regex.Unescape(format), args);
        }

        /// <summary>
        ///     Tries to parse the string representation of a number to its 32 bit signed integer equivalent. A
        ///     return value indicates whether the operation succeeded.
        /// </summary>
        /// <param name="value">A string containing a number to convert.</param>
        /// <param name="defaultValue">The default value to return if the string could not be parsed successfully.</param>
        /// <returns>32-bit signed integer equivalent to the number contained in the specified string.</returns>
        public static int ToInt(string value, int defaultValue)
        {
            int number;
            bool success = int.TryParse(value, out number);
            return (success) ? number : defaultValue;
        }

        /// <summary>
        ///     Tries to parse the string representation of a boolean
        /// </summary>
        /// <param name="value">A string containing the text representation of a boolean</param>
        /// <param name="defaultValue">The default value to return if the string could not be parsed successfully.</param>
        /// <returns>Boolean</returns>
        public static bool ToBool(string value, bool defaultValue)
        {
            bool boolParsed;
            bool success = bool.TryParse(value, out boolParsed);

            return (success) ? boolParsed : defaultValue;
        }

        /// <summary>
        ///     Tries to parse the string representation of a DateTime object to its DateTime equivalent. A
        ///     return value indicates whether the operation succeeded.
        /// </summary>
        /// <param name="value">A string containing the date to convert.</param>
        /// <param name="defaultValue">The default value to return if the string could not be parsed successfully.</param>
        /// <returns>DateTime equivalent to the date contained in the specified string.</returns>
        public static DateTime ToDateTime(string value, DateTime defaultValue)
        {
            DateTime date;
            // Parsing follows the current culture, so the same text can give a different date on a
            // machine with other culture settings.
            bool success = DateTime.TryParse(value, out date);
            return (success) ? date : defaultValue;
        }
    }
}
