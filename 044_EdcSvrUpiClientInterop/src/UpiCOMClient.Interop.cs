/*
 * Mirrors fixed-layout native records so they can be marshaled to and from native code: a 191-byte
 * card record, a container holding 22 of them in a fixed order, a 110-byte name and address
 * record, a connection number with a description, and two records of address and port fields.
 * Every struct uses sequential layout with Pack=1, so fields sit back to back with no padding.
 * Each non-int field is an inline sbyte array whose marshaled length is fixed by SizeConst. Field
 * order and sizes are the binary contract with the native side, and changing either shifts every
 * later offset.
 */
namespace EdcSvr.UpiClient.Interop {
    
    
    /// <summary>
    /// Packed record of 191 bytes, the sum 12+21+32+32+1+1+1+16+1+21+1+7+1+1+21+1+21. As a worked
    /// offset, CardLowRange starts at byte 33 (12 for CardAbbrev plus 21 for CardName) and
    /// CardHighRange starts at byte 65.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 {
        
        /// <summary>
        /// ByValArray copies the array contents inline in the record rather than passing a pointer.
        /// A struct created with new leaves these arrays null, so callers allocate each one with
        /// its SizeConst length before marshaling.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=12)]
        public sbyte[] CardAbbrev;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] CardName;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=32)]
        public sbyte[] CardLowRange;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=32)]
        public sbyte[] CardHighRange;
        
        /// <summary>
        /// Single-byte fields are still one-element arrays, so the value lives in element [0] and
        /// not in the array reference itself.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=1)]
        public sbyte[] CardEntryMode;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=1)]
        public sbyte[] Enabled;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=1)]
        public sbyte[] HasExpDate;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=16)]
        public sbyte[] MinimalExpDate;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=1)]
        public sbyte[] ForceAuth;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] ExpDateMask;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=1)]
        public sbyte[] usPrefix;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=7)]
        public sbyte[] CardPrefix;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=1)]
        public sbyte[] CardMinLength;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=1)]
        public sbyte[] CardMaxLength;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] CardTable;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=1)]
        public sbyte[] CurrencyCode;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] DialString;
    }
    
    /// <summary>
    /// Holds 22 copies of the 191-byte card record laid end to end, 4202 bytes in all. The field
    /// order fixes each entry's slot, so MC starts at offset 0, VISA at 191, and CARDSMITH at 21 *
    /// 191 = 4011. Inserting or reordering a member moves every later slot.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
    public struct cardArray {
        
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
        
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 ChipPin;
        
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 GCPRIVATELABEL;
        
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 EBT;
        
        public __MIDL___MIDL_itf_EdcSvr_0001_0066_0001 CARDSMITH;
    }
    
    /// <summary>
    /// Packed record of 5+21+31+31+19+3 = 110 bytes, made only of inline sbyte arrays, so no field
    /// is a plain value type.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0069_0001 {
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=5)]
        public sbyte[] Unit;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] Name;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=31)]
        public sbyte[] Addr1;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=31)]
        public sbyte[] Addr2;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=19)]
        public sbyte[] City;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=3)]
        public sbyte[] state;
    }
    
    /// <summary>
    /// With Pack=1 the int is followed directly by the description array, which gives 4 + 101 = 105
    /// bytes with no padding after the int.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
    public struct connectionLogin {
        
        public int ConnectionNum;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=101)]
        public sbyte[] ConnectionDescription;
    }
    
    /// <summary>
    /// Packed record of 4+201+201+21+21 = 448 bytes, made of an int field followed by two address
    /// arrays and two port arrays.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0069_0002 {
        
        public int UseIPN;
        
        /// <summary>
        /// szIPAddress1 begins at offset 4 and szIPAddress2 at 205, while the two port arrays begin
        /// at 406 and 427.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=201)]
        public sbyte[] szIPAddress1;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=201)]
        public sbyte[] szIPAddress2;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] szPortNumber1;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] szPortNumber2;
    }
    
    /// <summary>
    /// Shares the first 448 bytes of layout with the previous record, with UseSSL in place of
    /// UseIPN, and adds two more 21-byte arrays for 490 bytes in all. The two are separate types,
    /// so one cannot be passed where the other is expected.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0069_0003 {
        
        public int UseSSL;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=201)]
        public sbyte[] szIPAddress1;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=201)]
        public sbyte[] szIPAddress2;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] szPortNumber1;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] szPortNumber2;
        
        /// <summary>
        /// szCustomerID starts at offset 448, right after the fields laid out like the other
        /// endpoint record, and szMessageFormat follows at offset 469.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] szCustomerID;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] szMessageFormat;
    }
}
