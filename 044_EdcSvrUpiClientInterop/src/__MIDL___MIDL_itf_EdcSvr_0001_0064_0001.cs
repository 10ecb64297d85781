/*
 * Two packed ints, eight bytes, used as the element type of ProcessorEntries in
 * __MIDL___MIDL_itf_EdcSvr_0001_0065_0001.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0064_0001
    {
        public int ProcessorID;
        public int processorindex;
    }
}
