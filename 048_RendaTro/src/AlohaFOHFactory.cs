/*
 * Lazily creates licensed COM objects through ComUtils.GetLicensedComObject and caches each one in
 * a static field, so later calls to the same getter return that cached instance. The static
 * constructor sets two license strings, which the getters pass on: the depot string for the
 * Fenvivia objects and the other for the ARad objects. ClearComObjects drops all four references,
 * and the next getter call then builds a fresh object. The class also declares Win32 imports for
 * logon, impersonation, reverting and handle closing.
 */
using System;
using System.Runtime.InteropServices;
using TelteBex;
using AlohaFOHLib;
using System.Runtime.CompilerServices;

namespace RendaTro
{
    [ComVisible(false)]
    internal static class AlohaFOHFactory
    {

        /// <summary>
        /// License string passed when creating the IARadRit and IARadApi objects.
        /// </summary>
        private static String sAlohaFOH;
        /// <summary>
        /// License string passed when creating both Fenvivia objects.
        /// </summary>
        private static String sAlohaFOHDepot;
        private static IFenviviaFuncs17 sFenviviaFuncs;
        private static IFenviviaDepot sFenviviaDepot;
        private static IARadRit sRadRit;
        private static IARadApi sRadApi;

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern int LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, out IntPtr phToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern int ImpersonateLoggedOnUser(IntPtr hToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int RevertToSelf();

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern int CloseHandle(IntPtr p0);

        [MethodImpl(MethodImplOptions.NoInlining)]
        static AlohaFOHFactory()
        {
            sAlohaFOH = "ALOHA_FOH_LICENSE_KEY_PLACEHOLDER";
            sAlohaFOHDepot = "ALOHA_FOH_DEPOT_LICENSE_KEY_PLACEHOLDER";
            sFenviviaFuncs = null;
            sFenviviaDepot = null;
            sRadRit = null;
            sRadApi = null;
        }

        #region ----- ALOHA FOH OBJECTS -----

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IFenviviaFuncs17 GetFenviviaFuncs()
        {
            // Null means the object was never created or was cleared by ClearComObjects, and
            // either way a new one is requested.
            if (sFenviviaFuncs == null) sFenviviaFuncs = ComUtils.GetLicensedComObject<IFenviviaFuncs17, FenviviaFuncsClass>(sAlohaFOHDepot);
            return sFenviviaFuncs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IFenviviaDepot GetFenviviaDepot()
        {
            // The first type argument here is FenviviaDepot, not the interface, and the result is
            // stored as IFenviviaDepot.
            if (sFenviviaDepot == null) sFenviviaDepot = ComUtils.GetLicensedComObject<FenviviaDepot, FenviviaDepotClass>(sAlohaFOHDepot);
            return sFenviviaDepot;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IARadRit GetARadRit()
        {
            // Uses the same class and license as GetARadApi but is cached separately, so each of
            // the two getters creates its own instance.
            if (sRadRit == null) sRadRit = ComUtils.GetLicensedComObject<IARadRit, CARadApiClass>(sAlohaFOH);
            return sRadRit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IARadApi GetARadApi()
        {
            if (sRadApi == null) sRadApi = ComUtils.GetLicensedComObject<IARadApi, CARadApiClass>(sAlohaFOH);
            return sRadApi;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearComObjects()
        {
            // Only the cached references are dropped here, and the COM objects are not released.
            sFenviviaFuncs = null;
            sFenviviaDepot = null;
            sRadRit = null;
            sRadApi = null;
        }

        #endregion ----- ALOHA FOH OBJECTS -----

    }
}
