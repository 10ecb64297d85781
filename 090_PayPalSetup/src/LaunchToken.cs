using System;
using System.Globalization;
using TelteBex;

namespace PayPalSetup
{
    /// <summary>
    /// The tool is started by the PayPal plug-in with one argument: the local start time, encrypted
    /// and in base64 (AtgPasswordEncryption). A start without that argument, with one that does not
    /// decrypt to a time, or with a time older than MaxAge is refused.
    /// </summary>
    public static class LaunchToken
    {
        public static readonly TimeSpan MaxAge = TimeSpan.FromMinutes(1);

        public static bool IsValid(string[] args, DateTime now)
        {
            if (args == null || args.Length != 1) return false;
            try
            {
                string plain;
                using (AtgPasswordEncryption pe = new AtgPasswordEncryption())
                    plain = pe.GetDecryptedString(args[0]);
                DateTime started;
                if (!DateTime.TryParse(plain, CultureInfo.CurrentCulture, DateTimeStyles.None, out started)) return false;
                TimeSpan age = now - started;
                return age >= TimeSpan.Zero && age <= MaxAge;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
