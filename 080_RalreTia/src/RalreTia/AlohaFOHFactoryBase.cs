/*
 * Declares the abstract factory that each front-of-house integration subclasses to hand out its
 * Aloha-side objects, together with Win32 imports for logging on, impersonating, reverting and
 * closing handles. Most getters are abstract, so every concrete factory must supply them. The
 * generic getters take a caller-chosen reference type. The two virtual getters throw
 * NotSupportedException unless a subclass overrides them, so callers of a general factory must
 * expect that exception.
 */
using System;

namespace RalreTia
{
    using System.Runtime.InteropServices;

    using AlohaFOHLib;

    [ComVisible(false)]
    public abstract class AlohaFOHFactoryBase
    {
        /// <summary>
        /// Win32 LogonUser returns nonzero on success and writes a token handle to phToken, which
        /// the caller then owns and must release with CloseHandle. On failure it returns zero and
        /// the error is read through Marshal.GetLastWin32Error, which SetLastError makes available.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern int LogonUser(
            string lpszUsername,
            string lpszDomain,
            string lpszPassword,
            int dwLogonType,
            int dwLogonProvider,
            out IntPtr phToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern int ImpersonateLoggedOnUser(IntPtr hToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int RevertToSelf();

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern int CloseHandle(IntPtr p0);

        public abstract FenviviaDepot GetFenviviaDepot();

        /// <summary>
        /// The type parameter is chosen by the caller and limited to reference types, so the
        /// implementation can return null or cast the result with as.
        /// </summary>
        public abstract IBERFUNCSTYPE GetFenviviaFuncs<IBERFUNCSTYPE>() where IBERFUNCSTYPE : class;

        public abstract IARadRit GetARadRit();

        public abstract RADTYPE GetARadAPI<RADTYPE>() where RADTYPE : class;

        public abstract SybeDorFenviviaHelper GetAtgFenviviaHelper();

        public abstract FenviviaEnum GetFenviviaEnum();

        public abstract InterceptAlohaPeripherals GetInterceptPeripherals();

        public abstract FenviviaPrinter GetFenviviaPrinter();

        /// <summary>Factories of the eFrequency client override these two; the others do not create them.</summary>
        public virtual SybeDorEFreqHelper GetTalleNoFreqHelper()
        {
            // Base behaviour for factories that do not override this getter.
            throw new NotSupportedException("GetTalleNoFreqHelper");
        }

        public virtual IAlohaData GetAlohaData()
        {
            // Same contract as above: without an override, every call throws.
            throw new NotSupportedException("GetAlohaData");
        }
    }
}
