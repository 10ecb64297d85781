/*
 * Defines a packed block of twenty-six ints, 104 bytes, passed in exactly this order. Its fields
 * match __MIDL___MIDL_itf_EdcSvr_0001_0068_0004 one for one, so the two share a layout, and
 * changing one without the other breaks that match.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct REPORTPARMSTRUCT
    {
        public int MC;
        public int VISA;
        public int AMEX;
        public int Diners;
        public int Discover;
        public int Enroute;
        public int JCB;
        public int Military;
        public int PRIVATE1;
        public int PRIVATE2;
        public int PRIVATE3;
        public int PRIVATE4;
        public int PRIVATE5;
        public int Debit;
        public int GCPAYMENTECH;
        public int GCVALUELINK;
        public int GCSTOREDVALUESYSTEMS;
        public int GCFIFTHTHIRDBANK;
        public int GCPRIVATELABEL;
        public int ebtCash;
        public int ebtStamps;
        public int SortBy;
        public int SortBy2;
        public int SortByStore;
        public int SortByTerm;
        public int AllEmployees;
    }
}
