/*
 * Wraps a COM HTTP connection object. Host, IPPort and timeout are COM properties whose get and
 * set each go to the COM object. Headers and the HTTP version are added through their own calls. A
 * message goes out either through SendHTTPMessage followed by GetResponse, or through
 * DefaultSendReceiveMessage in one call. Every sending method returns a bool and passes any error
 * text back as an out string.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [ClassInterface(ClassInterfaceType.None), Guid("EC1D46A8-412E-454A-AE86-D52379431C4C"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport]
    public class HTTPSSLConnectionClass : IHTTPSSLConnection, HTTPSSLConnection
    {
        /// <summary>
        /// Each property accessor is a separate COM call, so reading Host twice makes two calls to
        /// the object.
        /// </summary>
        [DispId(1)]
        public virtual extern string Host { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(2)]
        public virtual extern int IPPort { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddRequestHeader([In, MarshalAs(UnmanagedType.BStr)] string newHeader, [In, MarshalAs(UnmanagedType.BStr)] string newVal);
        [DispId(4)]
        public virtual extern int timeout { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void SetHttpVersion([MarshalAs(UnmanagedType.BStr), In] string MajorVersionNumber, [MarshalAs(UnmanagedType.BStr)] string MinorVersionNumber);
        /// <summary>
        /// Sends the message only; the reply is read separately with GetResponse.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        public virtual extern bool SendHTTPMessage([MarshalAs(UnmanagedType.BStr), In] string MsgToSend, [MarshalAs(UnmanagedType.BStr)] out string ErrorMessage);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        public virtual extern bool GetResponse([MarshalAs(UnmanagedType.BStr)] out string ResponseBuffer, [MarshalAs(UnmanagedType.BStr)] out string ErrorMessage);
        /// <summary>
        /// Sends and receives in one call, returning the reply and any error text through two out
        /// BSTRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern bool DefaultSendReceiveMessage([MarshalAs(UnmanagedType.BStr), In] string MessageToSend, [MarshalAs(UnmanagedType.BStr)] out string ResponseMessage, [MarshalAs(UnmanagedType.BStr)] out string ErrorMessage);
    }
}
