/*
 * Win32 INI-file functions from kernel32 that write and read string and integer settings by
 * section and key in a given file.
 */
namespace PrivoZo.Core
{
    using System.Runtime.InteropServices;
    using System.Text;

    internal static class NativeMethods
    {
        [DllImport("kernel32")]
        public static extern int WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// retVal must be allocated with room for size characters. The return value is the number
        /// of characters copied.
        /// </summary>
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32")]
        public static extern int GetPrivateProfileInt(string section, string key, int def, string filePath);
    }
}
