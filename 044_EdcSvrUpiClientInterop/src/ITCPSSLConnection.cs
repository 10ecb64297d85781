/*
 * Declares a dual COM interface for a TCP or SSL connection. It has separate send and receive
 * calls, a combined send-and-receive call, and Disconnect. Each call reports success as a bool and
 * returns failure text in an ErrorMessage out string.
 */
namespace EdcSvr.UpiClient.Interop;

using System.Runtime.InteropServices;

[ComImport, TypeLibType(4288), Guid("E06D3BBE-C3D2-43B7-8DE1-CAD3C4FF9313")]
public interface ITCPSSLConnection
{
    [DispId(5)]
    bool SendTCPMessage([In, MarshalAs(UnmanagedType.BStr)] string MsgToSend, [Out, MarshalAs(UnmanagedType.BStr)] out string ErrorMessage);
    [DispId(6)]
    bool GetResponse([Out, MarshalAs(UnmanagedType.BStr)] out string ResponseBuffer, [Out, MarshalAs(UnmanagedType.BStr)] out string ErrorMessage);
    [DispId(7)]
    bool DefaultSendReceiveMessage([In, MarshalAs(UnmanagedType.BStr)] string MessageToSend, [Out, MarshalAs(UnmanagedType.BStr)] out string ResponseMessage, [Out, MarshalAs(UnmanagedType.BStr)] out string ErrorMessage);
    [DispId(8)]
    bool Disconnect();
}
