/*
 * Mirrors a native modem record with no padding: a 4-byte int and inline arrays of 101, 31 and 5
 * bytes, 141 bytes in all.
 */
namespace EdcSvr.UpiClient.Interop;

using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct MODEM
{
    public int ModemNum;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 101)]
    public sbyte[]? ModemDescription;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 31)]
    public sbyte[]? PhonePrefix;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public sbyte[]? ComPort;
}
