/*
 * Reads and writes key/value settings in one INI-style file whose path is fixed at construction,
 * passing every call through to NativeMethods profile functions along with that path. String reads
 * go through a 255-character buffer, and the int, bool and double readers build on those reads,
 * falling back to caller-given defaults. Dispose does nothing, so a using block holds no resource
 * here.
 */
using System;
using System.Text;
using System.IO;

namespace PrivoZo.Core
{
    public sealed class IniFile: IDisposable
    {
        private string _path;

        public IniFile(string iniPath)
        {
            _path = iniPath;
        }

        public bool Exists()
        {
            return File.Exists(_path);
        }

        public void WriteValue(string section, string key, string value)
        {
            NativeMethods.WritePrivateProfileString(section, key, value, _path);
        }

        public string ReadValue(string section, string key)
        {
            // The same 255 is passed as the buffer's capacity on the next line, so the two numbers
            // must be changed together.
            var buffer = new StringBuilder(255);
            NativeMethods.GetPrivateProfileString(section, key, "", buffer, 255, _path);
            return buffer.ToString();
        }
        
        public string ReadValue(string section, string key, string defValue)
        {
            var buffer = new StringBuilder(255);
            NativeMethods.GetPrivateProfileString(section, key, defValue, buffer, 255, _path);
            return buffer.ToString();
        }

        public int ReadIntValue(string section, string key)
        {
            return NativeMethods.GetPrivateProfileInt(section, key, 0, _path);
        }
        
        public int ReadIntValue(string section, string key, int defValue)
        {
            return NativeMethods.GetPrivateProfileInt(section, key, defValue, _path);
        }

        public bool ReadBoolValue(string section, string key, int defValue)
        {
            int ret = NativeMethods.GetPrivateProfileInt(section, key, defValue, _path);
            // Any nonzero result counts as true, so 1, 2 or -1 all give true.
            if (ret == 0)
                return false;
            else
                return true;
        }

        public bool ReadBoolValue(string section, string key, string defValue)
        {
            string ret = ReadValue(section, key, defValue);
            // Only the text "true", in any letter case, gives true; "1" or "yes" give false.
            if(ret.ToLower() == "true")
                return true;
            else
                return false;
        }

        /// <summary>
        /// defValue is the text used when the key is read as absent, while defaultValue is returned
        /// when that text fails to convert, so "abc" yields defaultValue.
        /// </summary>
        public double ReadDoubleValue(string section, string key, string defValue, double defaultValue)
        {
            //
            // Read and convert; return a default value if it fails
            //
            
            string ret = ReadValue(section, key, defValue);
            double dRet = defaultValue;

            try
            {
                dRet = Convert.ToDouble(ret);
            }
            catch (Exception)
            {
                dRet = defaultValue;
            }

            return dRet;
        }
        public void Dispose()
        {
        }
    }
}
