/*
 * Encrypts and decrypts byte arrays with a Rijndael cipher whose key and IV are rebuilt on every
 * call from a SHA-1 hash of a per-call extended key joined to a base key fixed at construction.
 * Encrypt and Decrypt each go through GetAlgorithm, which calls GetKey. Both sides therefore get
 * the same key and IV as long as they share the base key, the extended key and the text encoding.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using TelteBex;

namespace GuestManagerInterface.API
{
    public class WebCrypt
    {
        private string m_BaseKey;
        private Encoding m_Encoder;

        public WebCrypt(string BaseKey, Encoding Encoder)
        {
            m_BaseKey = BaseKey;
            m_Encoder = Encoder;
        }

        /// <summary>
        /// The output buffer is sized to the ciphertext, which padding makes at least as long as
        /// the plaintext.
        /// </summary>
        public byte[] Decrypt(byte[] Data, string ExtendedKey)
        {
            ICryptoTransform transform = GetAlgorithm(ExtendedKey).CreateDecryptor();
            MemoryStream ms = new MemoryStream(Data);
            CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Read);
            byte[] OutputBuffer = new byte[Data.Length];
            cs.Read(OutputBuffer, 0, OutputBuffer.Length);
            return OutputBuffer;
        }

        public byte[] Encrypt(byte[] Data, string ExtendedKey)
        {
            ICryptoTransform transform = GetAlgorithm(ExtendedKey).CreateEncryptor();
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write);
            cs.Write(Data, 0, Data.Length);
            // FlushFinalBlock writes the padded last block; without it the returned array would
            // lack the final block.
            cs.FlushFinalBlock();
            return ms.ToArray();
        }

        private SymmetricAlgorithm GetAlgorithm(string ExtendedKey)
        {
            byte[] IV = null;
            byte[] Key = GetKey(ExtendedKey, out IV);
            return new RijndaelManaged() { KeySize = 128, Key = Key, IV = IV };
        }

        private byte[] GetKey(string ExtendedKey, out byte[] IV)
        {
            SHA1 sha = SHA1.Create();
            string keyStr = ExtendedKey + m_BaseKey;
            // SHA-1 yields 20 bytes, so the key takes hash bytes 0-15 and the IV takes hash bytes
            // 4-19 of the same hash.
            byte[] keyBlock = sha.ComputeHash(m_Encoder.GetBytes(keyStr));
            byte[] key = new byte[16];
            IV = new byte[16];
            Array.Copy(keyBlock, key, 16);                              // first 16 bytes of hash is KEY
            Array.Copy(keyBlock, keyBlock.Length - 16, IV, 0, 16);      // last 16 bytes of hash is IV
            return key;
        }
    }
}
