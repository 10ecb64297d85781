/*
 * A COM-imported class. Creating an instance starts the unmanaged object whose CLSID is in the
 * Guid attribute. Every method is extern, and the runtime forwards each call to that object by the
 * dispatch ID shown. Strings cross as BSTRs, and each call returns a bool, with any text coming
 * back through out parameters. The managed class holds no state and checks no call order, so any
 * sequence the object needs is enforced only inside the object.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), Guid("A21279DC-3E02-4D14-8C6D-4FABD1A28917"), ComImport]
    public class ModemConnectionClass : IModemConnection, ModemConnection
    {
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Hangup();
        /// <summary>
        /// Both object parameters are passed as raw IUnknown pointers, so any COM object is
        /// accepted here and its type is checked only by the callee; ErrorString is filled through
        /// an out BSTR.
        /// </summary>
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool Connect([In, MarshalAs(UnmanagedType.BStr)] string PhoneNumber, [In, MarshalAs(UnmanagedType.IUnknown)] object IModemParameters, [In, MarshalAs(UnmanagedType.IUnknown)] object IModemProtocol, [In] bool Settling, [MarshalAs(UnmanagedType.BStr)] out string ErrorString);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool DefaultSendReceiveMessage([MarshalAs(UnmanagedType.BStr), In] string MessageToSend, [MarshalAs(UnmanagedType.BStr)] out string ResponseMessage, [MarshalAs(UnmanagedType.BStr)] out string ErrorMessage);
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool WaitForChars([In] int timeout, [In, MarshalAs(UnmanagedType.BStr)] string characters, out sbyte character);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool ReceiveData([MarshalAs(UnmanagedType.BStr)] out string buffer);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool SendChar([In] sbyte character);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool SendData([In, MarshalAs(UnmanagedType.BStr)] string data);
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool WaitForChar([In] int timeout, [In] sbyte character);
    }
}
