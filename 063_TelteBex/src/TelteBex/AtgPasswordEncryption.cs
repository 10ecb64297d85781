using System;
using System.Security.Cryptography;
using System.Text;

namespace TelteBex
{
/// <summary>
/// Encrypts settings passwords and the FOH plug-in list with one key shared by every
/// installation, so text encrypted on the back office decrypts on any terminal. The encrypted
/// bytes travel as Base64 text (settings values, command-line arguments, lines of ATGFOHPL.ins).
/// </summary>
public class AtgPasswordEncryption : IDisposable
{
private static readonly byte[] Key = Encoding.ASCII.GetBytes("AtgTelteBexPasswordKey24");
private static readonly byte[] IV = Encoding.ASCII.GetBytes("AtgPwdIV");

private TripleDESCryptoServiceProvider _crypto = new TripleDESCryptoServiceProvider();

public AtgPasswordEncryption()
{
_crypto.Key = Key;
_crypto.IV = IV;
_crypto.Mode = CipherMode.CBC;
_crypto.Padding = PaddingMode.PKCS7;
}

public String GetEncryptedStringInBase64(String plainText)
{
byte[] plain = Encoding.UTF8.GetBytes(plainText);
using (ICryptoTransform encryptor = _crypto.CreateEncryptor())
{
return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
}
}

/// <summary>
/// Throws FormatException for text that is not Base64 and CryptographicException for text that
/// was not encrypted with this key.
/// </summary>
public String GetDecryptedString(String encryptedBase64)
{
byte[] encrypted = Convert.FromBase64String(encryptedBase64);
using (ICryptoTransform decryptor = _crypto.CreateDecryptor())
{
return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length));
}
}

/// <summary>
/// The block cipher has no length limit, so long values (tokens) take the same path as
/// passwords.
/// </summary>
public String GetEncryptedLongStringInBase64(String plainText)
{
return GetEncryptedStringInBase64(plainText);
}

public String GetDecryptedLongString(String encryptedBase64)
{
return GetDecryptedString(encryptedBase64);
}

public void Dispose()
{
if (_crypto != null)
{
_crypto.Clear();
_crypto = null;
}
}
}
}
