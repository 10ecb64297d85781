/*
 * Hands out the terminal's COM interface objects through static getters, each passing the key for
 * its interface family to ComUtils.GetLicensedComObject, except the enumerator, which is
 * constructed directly. The three keys and the context name are static fields that the static
 * constructor fills before any getter can run, so callers never supply a key. The string-taking
 * instance constructor writes the same static context name, so the most recently built instance
 * sets it for the whole process. Win32 entry points for logon, impersonation, reverting and
 * closing handles are also declared here.
 */
using System;

namespace AlohaComInterop
{
    /// <summary>
    /// Static factory for the terminal's COM interfaces. Every getter except CreateFenviviaEnum passes
    /// the license key for its interface family to ComUtils.GetLicensedComObject.
    /// </summary>
    internal class ComObjectFactory         // Aloha Class & Method Loader
    {
        /// <summary>
        /// Read only by GetRadApi; assigned once in the static constructor.
        /// </summary>
        private static string radApiLicenseKey;
        /// <summary>
        /// Shared by GetFenviviaFuncs, GetFenviviaFuncs12 and GetFenviviaDepot, so those three
        /// objects use one key.
        /// </summary>
        private static string fenviviaLicenseKey;
        /// <summary>
        /// Read only by GetPeripherals.
        /// </summary>
        private static string peripheralsLicenseKey;
        /// <summary>
        /// Static, so all instances share one value: the static constructor sets it empty and each
        /// call of the string constructor overwrites it.
        /// </summary>
        private static string contextName;

        // native methods
        [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "LogonUser", SetLastError = true)]
        public static extern int LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        /// <summary>
        /// Returns nonzero on success; because SetLastError is set, a failure's Win32 error code
        /// can be read with Marshal.GetLastWin32Error right after the call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "ImpersonateLoggedOnUser", SetLastError = true)]
        public static extern int ImpersonateLoggedOnUser(IntPtr token);

        /// <summary>
        /// Ends impersonation on the calling thread and returns it to the process identity; it is
        /// the counterpart of ImpersonateLoggedOnUser.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "RevertToSelf", SetLastError = true)]
        private static extern int RevertToSelf();

        /// <summary>
        /// Releases a kernel handle, such as the token that LogonUser returns through its out
        /// parameter.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
        private static extern int CloseHandle(IntPtr handle);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AlohaFOHLib.IARadApi7 GetRadApi()  // Get IARadApi
        {
            return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.IARadApi7, AlohaFOHLib.CARadApiClass>(radApiLicenseKey);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AlohaFOHLib.FenviviaFuncs GetFenviviaFuncs()      // Get FenviviaFuncs
        {
            return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.FenviviaFuncs, AlohaFOHLib.FenviviaFuncsClass>(fenviviaLicenseKey);
        }

        /// <summary>
        /// Same coclass and license key as GetFenviviaFuncs; only the interface it is requested through
        /// differs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AlohaFOHLib.IFenviviaFuncs12 GetFenviviaFuncs12()   // Get IFenviviaFuncs12
        {
            return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.IFenviviaFuncs12, AlohaFOHLib.FenviviaFuncsClass>(fenviviaLicenseKey);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AlohaFOHLib.FenviviaEnum CreateFenviviaEnum()       // Create FenviviaEnum
        {
            // Built with new instead of GetLicensedComObject, so no key is involved and each call
            // produces its own enumerator object.
            return new AlohaFOHLib.FenviviaEnumClass();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AlohaFOHLib.FenviviaDepot GetFenviviaDepot()      // Get FenviviaDepot
        {
            return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.FenviviaDepot, AlohaFOHLib.FenviviaDepotClass>(fenviviaLicenseKey);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static AlohaFOHLib.InterceptAlohaPeripherals GetPeripherals()  // Get InterceptAlohaPeripherals
        {
            return TelteBex.ComUtils.GetLicensedComObject<AlohaFOHLib.InterceptAlohaPeripherals, AlohaFOHLib.InterceptAlohaPeripheralsClass>(peripheralsLicenseKey);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ComObjectFactory()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ComObjectFactory(string context)
        {
            // Writes the static field, so every instance sees the context given to the most
            // recently built instance.
            contextName = context;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ComObjectFactory()
        {
            // Runs once, before the first static member or instance is used, so each getter
            // already has its key.
            radApiLicenseKey = "<RADAPI_LICENSE_KEY>";
            fenviviaLicenseKey = "<FENVIVIA_LICENSE_KEY>";
            peripheralsLicenseKey = "<PERIPHERALS_LICENSE_KEY>";
            contextName = "";
        }
    }
}
