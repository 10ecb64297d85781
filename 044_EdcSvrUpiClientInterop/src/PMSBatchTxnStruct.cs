/*
 * Defines a byte-packed record for exchange with unmanaged code, laid out field after field with
 * no padding, so the managed order and sizes must match the layout on the other side exactly. Text
 * fields are fixed-length signed-byte arrays copied inline. They are followed by a guest count,
 * twenty-six doubles, three unsigned IDs, a 64-byte selection buffer and two trailing ints.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// With Pack=1 the total is 1239 bytes: 423 for the leading arrays, 520 for the eight 65-byte
    /// messages, 4 for GuestCount, 208 for the doubles, 12 for the uints, 64 for SelectionInfo and
    /// 8 for the last two ints; CharSet.Ansi changes nothing, as no field is a string or char.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Pack=1)]
    public struct PMSBatchTxnStruct
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] date;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] time;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0xfb)]
        public sbyte[] card;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
        public sbyte[] exp;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x29)]
        public sbyte[] manager;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x29)]
        public sbyte[] employee;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] check;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x1a)]
        public sbyte[] table;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x15)]
        public sbyte[] terminal;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
        public sbyte[] Period;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
        public sbyte[] TransNumber;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x41)]
        public sbyte[] msg1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x41)]
        public sbyte[] msg2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x41)]
        public sbyte[] msg3;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x41)]
        public sbyte[] msg4;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x41)]
        public sbyte[] msg5;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x41)]
        public sbyte[] msg6;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x41)]
        public sbyte[] msg7;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x41)]
        public sbyte[] msg8;
        /// <summary>
        /// GuestCount sits at offset 943, so the doubles that follow start at the unaligned offset
        /// 947, which one-byte packing allows.
        /// </summary>
        public int GuestCount;
        public double CheckTotal;
        public double payment;
        public double PreviousPayment;
        public double SalesTotal1;
        public double Tax1;
        public double DiscountTotal;
        public double ServiceCharge1;
        public double ServiceCharge2;
        /// <summary>
        /// SalesTotal2 through SalesTotal16 are not contiguous with SalesTotal1, because Tax1,
        /// DiscountTotal and both service charges sit between them, so code that walks the totals
        /// by offset cannot treat them as one run.
        /// </summary>
        public double SalesTotal2;
        public double SalesTotal3;
        public double SalesTotal4;
        public double SalesTotal5;
        public double SalesTotal6;
        public double SalesTotal7;
        public double SalesTotal8;
        public double SalesTotal9;
        public double SalesTotal10;
        public double SalesTotal11;
        public double SalesTotal12;
        public double SalesTotal13;
        public double SalesTotal14;
        public double SalesTotal15;
        public double SalesTotal16;
        public double Tax2;
        public double Tax3;
        public double Tax4;
        public uint PMSID;
        public uint TenderID;
        public uint SelectionNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x40)]
        public sbyte[] SelectionInfo;
        public int m_nUsedSalesTtls;
        public int RecNum;
    }
}
