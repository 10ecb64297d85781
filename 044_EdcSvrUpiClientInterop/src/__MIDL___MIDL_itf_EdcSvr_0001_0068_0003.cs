/*
 * A single packed int, four bytes, named Number.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0068_0003
    {
        public int Number;
    }
}
