/*
 * A packed int followed by a 251-byte inline buffer, 255 bytes in all; ConditionDescription starts
 * at offset 4.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0068_0005
    {
        public int nCondition;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0xfb)]
        public sbyte[] ConditionDescription;
    }
}
