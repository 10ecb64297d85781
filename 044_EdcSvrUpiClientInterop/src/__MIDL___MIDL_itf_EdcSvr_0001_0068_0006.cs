/*
 * Holds a modem entry in a fixed byte layout for marshaling to and from native code.
 */
using System;
using System.Runtime.InteropServices;

namespace EdcSvr.UpiClient.Interop {
    /// <summary>
    /// Pack=1 leaves no padding, so the struct is 4 + 101 + 31 + 5 = 141 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0068_0006
    {
        public Int32 ModemNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=101)]
        public SByte[] ModemDescription;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
        public SByte[] PhonePrefix;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
        public SByte[] ComPort;
    }
}
