using System;
using System.Security.Cryptography;
using System.Text;
using TelteBex;

namespace TelmeRix.Consumers
{
    /// <summary>
    /// AES-256 (CBC, PKCS7 padding) for the car images written to the file server.
    /// </summary>
    public static class Aes256
    {
        /// <summary>
        /// A key or IV of the given length: the key text's UTF-8 bytes, repeated to fill it.
        /// </summary>
        public static byte[] CreateCryptoVector(string key, int length)
        {
            var keyBytes = Encoding.UTF8.GetBytes(key);
            var result = new byte[length];
            for (var i = 0; i < length; i++)
            {
                result[i] = keyBytes[i % keyBytes.Length];
            }
            return result;
        }

        public static byte[] Encrypt(byte[] data, byte[] key, byte[] iv, ILogWriter debout)
        {
            try
            {
                using (var aes = new RijndaelManaged { KeySize = 256, BlockSize = 128, Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7, Key = key, IV = iv })
                using (var encryptor = aes.CreateEncryptor())
                {
                    return encryptor.TransformFinalBlock(data, 0, data.Length);
                }
            }
            catch (Exception ex)
            {
                debout.WriteException("Aes256.Encrypt", ex);
                throw;
            }
        }
    }
}
