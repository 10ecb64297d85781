/*
 * One packed int, four bytes, used as the type of every field of
 * __MIDL___MIDL_itf_EdcSvr_0001_0067_0001.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0066_0001
    {
        public int ProcessorID;
    }
}
