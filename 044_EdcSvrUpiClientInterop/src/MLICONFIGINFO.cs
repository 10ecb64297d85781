/*
 * Lays out a configuration block byte for byte for native code, with no padding because of Pack =
 * 1. That gives 4 + 201 + 201 + 21 × 4 = 490 bytes.
 */
namespace EdcSvr.UpiClient.Interop;

using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct MLICONFIGINFO
{
    public int UseSSL;
    /// <summary>
    /// ByValArray embeds the array inline, so each array must be allocated at exactly its SizeConst
    /// length, for example new sbyte[201] here.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 201)]
    public sbyte[]? szIPAddress1;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 201)]
    public sbyte[]? szIPAddress2;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
    public sbyte[]? szPortNumber1;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
    public sbyte[]? szPortNumber2;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
    public sbyte[]? szCustomerID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
    public sbyte[]? szMessageFormat;
}
