/*
 * Holds a title and message pair as two inline 300-byte buffers, 600 bytes with no padding, for
 * native marshaling.
 */
using System;
using System.Runtime.InteropServices;

namespace EdcSvr.UpiClient.Interop {
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0068_0008
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=300)]
        public SByte[] Title;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=300)]
        public SByte[] Message;
    }
}
