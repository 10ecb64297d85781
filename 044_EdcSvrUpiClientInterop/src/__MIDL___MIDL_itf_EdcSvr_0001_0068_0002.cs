/*
 * A packed record of two ints, a 101-byte Filename, a 31-byte date and a trailing int, 144 bytes
 * in all; Number starts at offset 140.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0068_0002
    {
        public int processor;
        public int processorindex;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x65)]
        public sbyte[] Filename;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x1f)]
        public sbyte[] date;
        public int Number;
    }
}
