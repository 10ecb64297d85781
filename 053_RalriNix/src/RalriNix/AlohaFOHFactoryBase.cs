/*
 * Declares the creation methods a till factory must supply, one per COM component. The class
 * constraint on the two generic ones lets implementations cast with as and return null when no
 * interface matches. It also imports Win32 functions for logon, impersonation, reverting and
 * closing handles.
 */
using System;
using System.Runtime.InteropServices;

using AlohaFOHLib;


namespace RalriNix
{
	[ComVisible(false)]
	public abstract class AlohaFOHFactoryBase
	{
		/// <summary>
		/// SetLastError lets Marshal.GetLastWin32Error report the cause after a zero return. On
		/// success, phToken receives a token handle that must later go to CloseHandle.
		/// </summary>
		[DllImport("advapi32.dll", EntryPoint = "LogonUser", SetLastError = true)]
		public static extern int LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, out IntPtr phToken);

		[DllImport("advapi32.dll", EntryPoint = "ImpersonateLoggedOnUser", SetLastError = true)]
		public static extern int ImpersonateLoggedOnUser(IntPtr hToken);

		[DllImport("advapi32.dll", EntryPoint = "RevertToSelf", SetLastError = true)]
		private static extern int RevertToSelf();

		[DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
		private static extern int CloseHandle(IntPtr handle);

		public abstract FenviviaDepot GetFenviviaDepot();

		public abstract IBERFUNCSTYPE GetFenviviaFuncs<IBERFUNCSTYPE>() where IBERFUNCSTYPE : class;

		public abstract IARadRit GetARadRit();

		public abstract RADTYPE GetARadAPI<RADTYPE>() where RADTYPE : class;

		public abstract SybeDorFenviviaHelper GetAtgFenviviaHelper();

		public abstract FenviviaEnum GetFenviviaEnum();

		public abstract InterceptAlohaPeripherals GetInterceptPeripherals();

		public abstract FenviviaPrinter GetFenviviaPrinter();

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected AlohaFOHFactoryBase()
		{
		}
	}
}
