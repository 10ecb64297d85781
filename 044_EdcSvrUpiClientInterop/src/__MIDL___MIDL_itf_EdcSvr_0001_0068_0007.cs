/*
 * Holds a numbered connection entry for native marshaling: a 4-byte integer followed by 101 inline
 * bytes, 105 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

namespace EdcSvr.UpiClient.Interop {
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0068_0007
    {
        public Int32 ConnectionNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=101)]
        public SByte[] ConnectionDescription;
    }
}
