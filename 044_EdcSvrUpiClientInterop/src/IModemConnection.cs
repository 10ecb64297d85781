/*
 * Declares a dual COM interface through which managed code drives a native modem connection:
 * dialling, sending and receiving text or single characters, waiting for characters with a
 * timeout, and hanging up. Every call returns a bool result, and text crosses the boundary as
 * BSTRs.
 */
namespace EdcSvr.UpiClient.Interop;

using System.Runtime.InteropServices;

[ComImport, Guid("1F40AD45-BC21-4B06-A2A0-0CCB56BF9BD6"), TypeLibType(4288)]
public interface IModemConnection
{
    /// <summary>
    /// The runtime calls these members through vtable slots in declaration order, not by DispId, so
    /// reordering or inserting members here breaks calls into the native object.
    /// </summary>
    [DispId(5)]
    bool Hangup();
    [DispId(7)]
    bool ReceiveData([Out, MarshalAs(UnmanagedType.BStr)] out string buffer);
    [DispId(8)]
    bool SendChar([In] sbyte character);
    [DispId(9)]
    bool SendData([In, MarshalAs(UnmanagedType.BStr)] string data);
    [DispId(10)]
    bool WaitForChar([In] int timeout, [In] sbyte character);
    [DispId(11)]
    bool WaitForChars([In] int timeout, [In, MarshalAs(UnmanagedType.BStr)] string characters, [Out] out sbyte character);
    /// <summary>
    /// Settling and the two object arguments are passed through as given; on failure the
    /// ErrorString out value carries the native error text.
    /// </summary>
    [DispId(12)]
    bool Connect([In, MarshalAs(UnmanagedType.BStr)] string PhoneNumber, [In, MarshalAs(UnmanagedType.IUnknown)] object IModemParameters, [In, MarshalAs(UnmanagedType.IUnknown)] object IModemProtocol, [In] bool Settling, [Out, MarshalAs(UnmanagedType.BStr)] out string ErrorString);
    [DispId(13)]
    bool DefaultSendReceiveMessage([In, MarshalAs(UnmanagedType.BStr)] string MessageToSend, [Out, MarshalAs(UnmanagedType.BStr)] out string ResponseMessage, [Out, MarshalAs(UnmanagedType.BStr)] out string ErrorMessage);
}
