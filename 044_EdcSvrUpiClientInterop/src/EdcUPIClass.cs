/*
 * Wraps the UPI client COM object with two calls: one reads the version string and one sends an
 * asynchronous response string. The listed source interfaces let managed code subscribe to events
 * from all four IUPIClient interface versions.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The ComSourceInterfaces string separates interface names with a null character and ends with
    /// a double null, as the attribute requires.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("EdcSvr.UpiClient.Interop.IUPIClient4\0EdcSvr.UpiClient.Interop.IUPIClient3\0EdcSvr.UpiClient.Interop.IUPIClient2\0EdcSvr.UpiClient.Interop.IUPIClient\0\0"), Guid("D8FBC724-BA76-4019-8AA1-D7645E85C95D"), ComImport]
    public class EdcUPIClass : IEdcUPI, EdcUPI, IUPIClient4_Event, IUPIClient3_Event, IUPIClient2_Event, IUPIClient_Event
    {
        /// <summary>
        /// The version comes back through an out BSTR instead of a return value.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetVersion([MarshalAs(UnmanagedType.BStr)] out string versionNumber);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SendResponse([In, MarshalAs(UnmanagedType.BStr)] string asyncResponse);
    }
}
