/*
 * Appends plain text to a SecureString one character at a time and reads a SecureString back as an
 * ordinary string. Reading disposes the source, so appending one SecureString to another uses up
 * the source.
 */
namespace PrivoZo.Core
{
    using System.Runtime.InteropServices;
    using System.Security;

    public static class SecureStringHelper
    {
        public static void Append(SecureString secureString, string s)
        {
            foreach (char c in s)
            {
                Append(secureString, c);
            }
        }

        public static void Append(SecureString secureString, char c)
        {
            secureString.AppendChar(c);
        }

        public static void Append(SecureString destination, SecureString source)
        {
            // The source is disposed during the conversion, so it cannot be used after this call.
            Append(destination, SecureStringToString(source));
        }

        public static string SecureStringToString(SecureString source)
        {
            if (source == null)
            {
                return null;
            }

            // The unmanaged BSTR copy is zeroed and freed in the finally block even if the
            // conversion throws, and the source is then disposed.
            var pointer = Marshal.SecureStringToBSTR(source);
            try
            {
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                Marshal.ZeroFreeBSTR(pointer);
                source.Dispose();
            }
        }
    }
}
