/*
 * Twenty-six packed ints, 104 bytes, with the same order and names as REPORTPARMSTRUCT, so the two
 * layouts match field for field; keep them in step when editing either.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0068_0004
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
        /// <summary>
        /// SortBy starts at offset 84, after the twenty-one ints before it.
        /// </summary>
        public int SortBy;
        public int SortBy2;
        public int SortByStore;
        public int SortByTerm;
        public int AllEmployees;
    }
}
