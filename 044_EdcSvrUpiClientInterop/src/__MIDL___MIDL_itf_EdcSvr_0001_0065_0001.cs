/*
 * Holds 1000 inline 8-byte entries followed by NumProcessors, 8004 bytes in all; the whole array
 * is copied on every marshal, whatever value NumProcessors holds.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0065_0001
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x3e8)]
        public __MIDL___MIDL_itf_EdcSvr_0001_0064_0001[] ProcessorEntries;
        public int NumProcessors;
    }
}
