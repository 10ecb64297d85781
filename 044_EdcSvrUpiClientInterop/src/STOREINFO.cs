/*
 * Defines a packed record of six inline signed-byte arrays, 5, 21, 31, 31, 19 and 3 bytes long,
 * for a fixed size of 110 bytes.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// No padding is inserted, so City starts at byte 88 and state at byte 107.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Pack=1)]
    public struct STOREINFO
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
        public sbyte[] Unit;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x15)]
        public sbyte[] Name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x1f)]
        public sbyte[] Addr1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x1f)]
        public sbyte[] Addr2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x13)]
        public sbyte[] City;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
        public sbyte[] state;
    }
}
