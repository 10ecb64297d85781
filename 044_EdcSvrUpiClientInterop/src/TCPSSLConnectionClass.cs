/*
 * A COM-imported class created from the CLSID in its Guid attribute, whose extern methods the
 * runtime forwards to the unmanaged object by dispatch ID. SendTCPMessage, GetResponse and
 * DefaultSendReceiveMessage each return a bool and hand back text only through out BSTR
 * parameters. The managed side keeps no connection state of its own.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), Guid("1838C2D6-99C5-4CFD-A990-86214C0D2476"), TypeLibType(2), ComImport]
    public class TCPSSLConnectionClass : ITCPSSLConnection, TCPSSLConnection
    {
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool SendTCPMessage([MarshalAs(UnmanagedType.BStr), In] string MsgToSend, [MarshalAs(UnmanagedType.BStr)] out string ErrorMessage);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        public virtual extern bool GetResponse([MarshalAs(UnmanagedType.BStr)] out string ResponseBuffer, [MarshalAs(UnmanagedType.BStr)] out string ErrorMessage);
        /// <summary>
        /// This method has the same parameter list as
        /// ModemConnectionClass.DefaultSendReceiveMessage, so calling code written for that
        /// signature fits either class, though no shared interface is declared here.
        /// </summary>
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool DefaultSendReceiveMessage([MarshalAs(UnmanagedType.BStr), In] string MessageToSend, [MarshalAs(UnmanagedType.BStr)] out string ResponseMessage, [MarshalAs(UnmanagedType.BStr)] out string ErrorMessage);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        public virtual extern bool Disconnect();
    }
}
