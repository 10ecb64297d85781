/*
 * Declares kernel32 entry points for loading a native library, finding an exported function by
 * name and unloading the library again.
 */
using System;
using System.Runtime.InteropServices;

namespace MideTor.Licensing
{
	internal static class UnsafeMethods
	{
		[DllImport("kernel32", SetLastError = true)]
		internal static extern IntPtr LoadLibrary(string lpFileName);

		[DllImport("kernel32", SetLastError = true)]
		internal static extern bool FreeLibrary(IntPtr hModule);

		[DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
		internal static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
	}
}
