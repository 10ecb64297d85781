using System;

namespace ObdaTra
{
    static class ZallenixServiceEx
    {
        /// <summary>
        /// The native eFreq library is a Windows DLL: refuses to go on when the service runs on
        /// Android (which sets ANDROID_ROOT), so no handle is made there.
        /// </summary>
        public static void AndroidCheck()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ANDROID_ROOT")))
            {
                throw new PlatformNotSupportedException("The eFreq library cannot be loaded on Android");
            }
        }
    }
}
