/*
 * Lays out twenty-two four-byte ProcessorID wrappers back to back, 88 bytes in all, with one named
 * slot each.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0067_0001
    {
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 MC;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 VISA;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 AMEX;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 Diners;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 Discover;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 Enroute;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 JCB;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 Military;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 PRIVATE1;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 PRIVATE2;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 PRIVATE3;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 PRIVATE4;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 PRIVATE5;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 Debit;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 GCPAYMENTECH;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 GCVALUELINK;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 GCSTOREDVALUESYSTEMS;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 GCFIFTHTHIRDBANK;
        /// <summary>
        /// Unlike REPORTPARMSTRUCT, this struct has ChipPin between GCFIFTHTHIRDBANK and
        /// GCPRIVATELABEL, and it ends with EBT and CARDSMITH where that struct has ebtCash and
        /// ebtStamps. Offsets therefore differ from this slot onward: for example, GCPRIVATELABEL
        /// is at byte 76 here but at byte 72 there, so one cannot be copied onto the other.
        /// </summary>
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 ChipPin;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 GCPRIVATELABEL;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 EBT;
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 CARDSMITH;
    }
}
