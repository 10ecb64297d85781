/*
 * Reads and writes Windows INI files through the kernel32 profile-string functions. Reads pass a
 * space-filled string as the output buffer for the native call to write into, then split the
 * result at null characters. Writes pass straight through, and their return value is ignored.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Fenvivia.Ixtafen.Loyalty.Common.Configuration.Custom
{
    public static class IniHelper
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetPrivateProfileStringW", SetLastError = true, ExactSpelling = true)]
        private static extern int GetPrivateProfileString(
                        string lpAppName,
                        string lpKeyName,
                        string lpDefault,
                        string lpReturnString,
                        int nSize,
                        string lpFilename);

        [DllImport("KERNEL32.DLL", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "WritePrivateProfileStringW", SetLastError = true, ExactSpelling = true)]
        private static extern int WritePrivateProfileString(
                        string lpAppName,
                        string lpKeyName,
                        string lpString,
                        string lpFilename);


     
        public static List<string> GetCategories(string iniFile)
        {
            string returnString = new string(' ', 16384);
            
            // With a null section and key, the call lists every section name, each ending in a
            // null, plus one extra null after the last; 16384 is the buffer length in characters.
            GetPrivateProfileString(null, null, null, returnString, 16384, iniFile);
            List<string> returnStrings = new List<string>(returnString.Split('\0'));
            // The buffer "Main\0Db\0\0" plus leftover spaces splits into Main, Db, an empty string
            // and the spaces; removing the last two entries leaves Main and Db.
            returnStrings.RemoveRange(returnStrings.Count - 2, 2);
            return returnStrings;
        }

        public static List<string> GetKeys(string iniFile, string category)
        {
            string returnString = new string(' ', 16384);
            // A null key lists the keys of this section in the same null-separated form, trimmed
            // as in GetCategories.
            GetPrivateProfileString(category, null, null, returnString, 16384, iniFile);
            List<string> returnStrings = new List<string>(returnString.Split('\0'));
            returnStrings.RemoveRange(returnStrings.Count - 2, 2);
            return returnStrings;
        }

        public static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string returnString = new string(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, returnString, 1024, iniFile);
            // Only the text before the first null is kept; if the key is absent, the call copies
            // defaultValue instead.
            return returnString.Split('\0')[0];
        }



        public static void SetIniFileString(string iniFile, string category, string key, string value)
        {
            WritePrivateProfileString(category, key, value, iniFile);
        }
    }
}
