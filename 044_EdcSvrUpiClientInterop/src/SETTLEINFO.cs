/*
 * Defines a packed record of five inline arrays of 16-bit units, 137 elements or 274 bytes in all.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// CharSet.Ansi applies only to string and char fields, so the ushort arrays are copied as raw
    /// 16-bit values with no conversion.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Pack=1)]
    public struct SETTLEINFO
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x65)]
        public ushort[] ProcessorName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
        public ushort[] SettleDate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
        public ushort[] SettleTime;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
        public ushort[] TxnDate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
        public ushort[] TxnTime;
    }
}
