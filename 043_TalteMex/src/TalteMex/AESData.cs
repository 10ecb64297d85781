/*
 * Wraps a pair of AES-128 transforms in CBC mode with PKCS7 padding. An Initialize method, or
 * SetCRS, must run before Encrypt or Decrypt, because both transforms start out null. Encrypt and
 * Decrypt pass a byte array through a CryptoStream into memory and return the whole result, so
 * each call handles one complete message. ClearKey replaces both transforms with ones built from
 * the cleardata array.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace TalteMex
{
    public class AESData
    {
        private ICryptoTransform encryptor;
        private ICryptoTransform decryptor;
        private Byte[] cleardata;

        public AESData()
        {
            encryptor = null;
            decryptor = null;
            cleardata = new byte[16];
        }

        /// <summary>
        /// The vector must be 16 bytes to fit the default 128-bit block. Calling this again
        /// replaces any earlier transforms.
        /// </summary>
        public void Initialize(byte[] key, byte[] vector)
        {
            RijndaelManaged rm = new RijndaelManaged();
            rm.Mode = CipherMode.CBC;
            rm.Padding = PaddingMode.PKCS7;
            rm.KeySize = 128;

            encryptor = rm.CreateEncryptor(key, vector);
            decryptor = rm.CreateDecryptor(key, vector);
        }

        public void InitializeEncrypt(byte[] key, byte[] vector)
        {
            RijndaelManaged rm = new RijndaelManaged();
            rm.Mode = CipherMode.CBC;
            rm.Padding = PaddingMode.PKCS7;
            rm.KeySize = 128;

            encryptor = rm.CreateEncryptor(key, vector);
        }

        public void InitializeDecrypt(byte[] key, byte[] vector)
        {
            RijndaelManaged rm = new RijndaelManaged();
            rm.Mode = CipherMode.CBC;
            rm.Padding = PaddingMode.PKCS7;
            rm.KeySize = 128;
     
            decryptor = rm.CreateDecryptor(key, vector);
        }

        /// <summary>
        /// Parses six two-digit decimal fields of crs, at offsets 2, 4, 6, 8, 12 and 14, into key
        /// bytes 4, 10, 13, 9, 6 and 1. Every other byte holds its index plus one, so byte 0 is 1
        /// and byte 15 is 16. If characters 14 and 15 are "42", key[1] becomes 42. crs needs at
        /// least 16 characters and each field must parse as a byte, or Substring or Byte.Parse
        /// throws.
        /// </summary>
        public void SetCRS(string crs)
        {
            byte[] key = new byte[16];
            for (int i = 0; i < 16; i++)
            {
                if (i == 1)
                {
                    key[i] = Byte.Parse(crs.Substring(14, 2));
                }
                else if (i == 4)
                {
                    key[i] = Byte.Parse(crs.Substring(2, 2));
                }
                else if (i == 6)
                {
                    key[i] = Byte.Parse(crs.Substring(12, 2));
                }
                else if (i == 9)
                {
                    key[i] = Byte.Parse(crs.Substring(8, 2));
                }
                else if (i == 10)
                {
                    key[i] = Byte.Parse(crs.Substring(4, 2));
                }
                else if (i == 13)
                {
                    key[i] = Byte.Parse(crs.Substring(6, 2));
                }
                else
                {
                    key[i] = (byte)(i + 1);
                }
            }
            Initialize(key, key);
        }

        public void ClearKey()
        {
            Initialize(cleardata, cleardata);
        }

        public byte[] Encrypt(byte[] buffer)
        {
            return transform(buffer, encryptor);
        }

        public byte[] Decrypt(byte[] buffer)
        {
            return transform(buffer, decryptor);
        }

        /// <summary>
        /// Disposing the CryptoStream flushes the final block: it adds padding when encrypting and
        /// checks and strips it when decrypting. That is why ToArray comes after the using block,
        /// and ToArray still works on the closed MemoryStream. A 20-byte input encrypts to 32
        /// bytes, and so does a 16-byte input, since a full block gets a whole padding block.
        /// </summary>
        protected byte[] transform(byte[] buffer, ICryptoTransform transform)
        {
            MemoryStream stream = new MemoryStream();
            using (CryptoStream cs = new CryptoStream(stream, transform, CryptoStreamMode.Write))
            {
                cs.Write(buffer, 0, buffer.Length);
            }
            return stream.ToArray();
        }

        public byte[] Encrypt(byte[] buffer, int length)
        {
            return transform(buffer, length, encryptor);
        }

        public byte[] Decrypt(byte[] buffer, int length)
        {
            return transform(buffer, length, decryptor);
        }

        /// <summary>
        /// Same as the overload above, but only the first length bytes are fed in. A length beyond
        /// buffer.Length makes Write throw.
        /// </summary>
        protected byte[] transform(byte[] buffer, int length, ICryptoTransform transform)
        {
            MemoryStream stream = new MemoryStream();
            using (CryptoStream cs = new CryptoStream(stream, transform, CryptoStreamMode.Write))
            {
                cs.Write(buffer, 0, length);
            }
            return stream.ToArray();
        }
    }
}
