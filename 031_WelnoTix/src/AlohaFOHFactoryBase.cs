using System;
using AlohaFOHLib;

namespace WelnoTix
{
    /// <summary>
    /// This class is one of two ways that an Fenvivia DLL can get access to 
    /// FOH objects.  In this case, we're still doing late bound COM calls;
    /// however, with the assistance of a few enhanced interop type libraries.
    /// 
    /// This allows us to access everything from POS (Late Bound COM calls)
    /// and a couple of more objects.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class AlohaFOHFactoryBase
    {
        #region LogonUser

         /// <summary> 
        /// This logon type is intended for users who will be interactively using the computer, 
        /// such as a user being logged on by a terminal server, remote shell, or similar process.
        /// This logon type has the additional expense of caching logon information for disconnected operations; 
        /// therefore, it is inappropriate for some client/server applications,
        /// such as a mail server.
        /// </summary>
        const int LOGON32_LOGON_INTERACTIVE = 2;
        /// <summary>
        /// This logon type is intended for high performance servers to authenticate 
        /// plaintext passwords.
        /// The LogonUser function does not cache credentials for this logon type.
        /// </summary>
        const int LOGON32_LOGON_NETWORK = 3;
        /// <summary>
        /// This logon type is intended for batch servers, 
        /// where processes may be executing on behalf of a user without 
        /// their direct intervention. This type is also for higher performance servers that 
        /// process many plaintext authentication attempts at a time, such as mail or Web servers. 
        /// The LogonUser function does not cache credentials for this logon type.
        /// </summary>
        const int LOGON32_LOGON_BATCH = 4;
        /// <summary>
        /// Indicates a service-type logon. The account provided must have the service privilege enabled.
        /// </summary>
        const int LOGON32_LOGON_SERVICE = 5;
        /// <summary>
        /// This logon type is for GINA DLLs that log on users who will be interactively 
        /// using the computer. This logon type can generate a unique audit record 
        /// that shows when the workstation was unlocked. 
        /// </summary>
        const int LOGON32_LOGON_UNLOCK = 7;
        /// <summary> 
        /// This logon type preserves the name and password in the authentication package, 
        /// which allows the server to make connections to other network servers while 
        /// impersonating the client. A server can accept plaintext credentials 
        /// from a client, call LogonUser, verify that the user can access the system 
        /// across the network, and still communicate with other servers.
        /// NOTE: Windows NT:  This value is not supported. 
        /// </summary>
        const int LOGON32_LOGON_NETWORK_CLEARTEXT = 8;
        /// <summary>
        /// This logon type allows the caller to clone its current token and 
        /// specify new credentials for outbound connections. The new logon 
        /// session has the same local identifier but uses different credentials 
        /// for other network connections. 
        /// NOTE: This logon type is supported only by the LOGON32_PROVIDER_WINNT50 logon provider.
        /// NOTE: Windows NT:  This value is not supported. 
        /// </summary>
        const int LOGON32_LOGON_NEW_CREDENTIALS = 9;
 
        /// <summary>
        /// Use the standard logon provider for the system. 
        /// The default security provider is negotiate, unless you pass NULL for the domain name and 
        /// the user name is not in UPN format. In this case, the default provider is NTLM. 
        /// NOTE: Windows 2000/NT:   The default security provider is NTLM.
        /// </summary>
        const int LOGON32_PROVIDER_DEFAULT = 0;


        /// <summary>
        /// Returns nonzero on success; on failure the Win32 error code can be read because
        /// SetLastError is set.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", SetLastError = true)]
        public static extern int LogonUser(
            string lpszUsername,
            string lpszDomain,
            string lpszPassword,
            int dwLogonType,
            int dwLogonProvider,
            out IntPtr phToken
        );

        /// <summary>
        /// Makes the calling thread run under the logged-on token until RevertToSelf is called on
        /// that thread.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", SetLastError = true)]
        public static extern int ImpersonateLoggedOnUser(IntPtr hToken);


        /// <summary>
        /// Ends impersonation on the current thread; it should follow every successful
        /// ImpersonateLoggedOnUser call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", SetLastError = true)]
        static extern int RevertToSelf();


        /// <summary>
        /// Token handles from LogonUser must be released with this call, or they leak for the life
        /// of the process.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        private static extern int CloseHandle(IntPtr hObject);


        #endregion LogonUser

        /// <summary>
        /// Each of these accessors is provided by a concrete factory; AlohaActivityHandler only
        /// passes the factory into AlohaFOHObject.
        /// </summary>
        public abstract FenviviaDepot GetFenviviaDepot();
        
        /// <summary>
        /// The type argument chooses which interop interface the functions object is returned as;
        /// it must be a reference type.
        /// </summary>
        public abstract IBERFUNCSTYPE GetFenviviaFuncs<IBERFUNCSTYPE>() where IBERFUNCSTYPE : class;
        
        public abstract IARadRit GetARadRit();
        
        /// <summary>
        /// The same pattern applies here: the caller picks the interface type for the object
        /// returned.
        /// </summary>
        public abstract RADTYPE GetARadAPI<RADTYPE>() where RADTYPE : class;
        
        public abstract SybeDorFenviviaHelper GetAtgFenviviaHelper();

        public abstract SybeDorEFreqHelper GetTalleNoFreqHelper();
        
        public abstract FenviviaEnum GetFenviviaEnum();                                               

        public abstract InterceptAlohaPeripherals GetInterceptPeripherals();  

        public abstract FenviviaPrinter GetFenviviaPrinter();
    }
}
