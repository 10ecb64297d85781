using System;
using System.Security.Cryptography;
using System.Text;

namespace VelroTec
{
    /// <summary>
    /// Static helper to turn a string into a lowercase hex MD5 digest.
    /// </summary>
    public class MD5ChecksumUtils
    {
        /// <summary>
        /// Only use private constructor so we can't instantiate. Do not use "static"
        /// keyword which allows instantiation but gets you a nasty CA code analysis
        /// warning about "empty default constructor" that we can't suppress from
        /// declaration source.
        /// </summary>
        private MD5ChecksumUtils() 
        { 
        }

        /// <summary>
        /// Input is hashed as UTF-8, so the same text always gives the same digest whatever the
        /// machine code page.
        /// </summary>
        public static string ComputeMd5Hash(string input)
        {
            // Create a new instance of the MD5CryptoServiceProvider object
            // and allow it to dispose itself when done.
            // See http://msdn.microsoft.com/en-us/library/mztee7w0.aspx for example.
            using (MD5 md5Hash = MD5.Create())
            {
                // Convert the input string to a byte array and compute the hash.
                byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

                // Create a new Stringbuilder to collect the bytes
                // and create a string.
                StringBuilder sBuilder = new StringBuilder();

                // Loop through each byte of the hashed data 
                // and format each one as a hexadecimal string.
                for (int i = 0; i < data.Length; i++)
                {
                    // "x2" gives two lowercase hex digits per byte, so a 16-byte MD5 gives a
                    // 32-character string.
                    sBuilder.Append(data[i].ToString("x2"));
                }

                // Return the hexadecimal string.
                return sBuilder.ToString();
            }
        }
    }
}
