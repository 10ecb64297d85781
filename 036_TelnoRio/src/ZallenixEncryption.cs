/*
 * Provides symmetric string encryption for the setup data file through one shared RijndaelManaged
 * instance, which the static constructor configures once as AES-256 in CBC mode with a fixed key
 * and IV. EncryptString encrypts text and returns the bytes as Base64, and DecryptString reverses
 * both steps. Because the key and IV never change, the same input always gives the same output,
 * and data can only be read back with the same values. Both methods return null instead of
 * throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace TelnoRio
{
    internal static class ZallenixEncryption
    {
        /// <summary>
        /// Both methods share this instance, and each call creates its own transform from it.
        /// </summary>
        private static RijndaelManaged RMCrypto;
        private static byte[] _key;
        private static byte[] _iv;
        
        /// <summary>
        /// If configuration throws, the empty catch can leave RMCrypto null, and every later call
        /// then fails inside its own try and returns null.
        /// </summary>
        static ZallenixEncryption()
        {
            try
            {
                // placeholder key (256 bits/32 byte), replace with the real key
                _key = new byte[]{ 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                // placeholder initialization vector (128 bits/16 byte), replace with the real one
                _iv = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                RMCrypto = new RijndaelManaged();
                RMCrypto.BlockSize = 128;
                RMCrypto.KeySize = 256;
                // Padding keeps the class default (PKCS7), so ciphertext length is always a
                // multiple of 16 bytes.
                RMCrypto.Mode = CipherMode.CBC;
                RMCrypto.Key = _key;
                RMCrypto.IV = _iv;
            }
            catch
            {
            }
        }

        public static string EncryptString(string input)
        {
            try
            {
                ICryptoTransform encryptor = RMCrypto.CreateEncryptor();
                using (MemoryStream ms = new MemoryStream())
                
                {
                    using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    
                    {
                        using (StreamWriter sw = new StreamWriter(cs))
                        
                            sw.Write(input);
                    }

                    // The ciphertext is read here, after the writer and CryptoStream have been
                    // disposed, because disposing them writes the final padded block, and reading
                    // the buffer earlier would lose that tail.
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
            catch
            {
                return null;
            }
        }
        public static string DecryptString(string input)
        {
            try
            {
                ICryptoTransform decryptor = RMCrypto.CreateDecryptor();
                // Input that is not valid Base64 throws here and ends in a null result.
                var cipherBytes = Convert.FromBase64String(input);

                using (MemoryStream ms = new MemoryStream(cipherBytes))
                {
                    using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                    {
                        // A wrong key or damaged ciphertext normally shows up as a padding error
                        // during this read and also returns null.
                        using (StreamReader sr = new StreamReader(cs))
                        
                            return sr.ReadToEnd();
                    }
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
