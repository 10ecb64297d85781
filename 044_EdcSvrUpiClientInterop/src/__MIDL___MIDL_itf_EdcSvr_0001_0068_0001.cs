/*
 * Defines one large byte-packed transaction record passed to and from unmanaged code, mixing ints,
 * doubles and fixed-length signed-byte arrays in one sequential run with no padding. Each field's
 * offset depends on the sizes of all fields before it. Inserting, removing, reordering or resizing
 * any member therefore shifts everything after it and breaks the match with the layout on the
 * other side. Members such as Collected, Voided and bOfflineTransactionHasBeenAbandoned are
 * declared int, so each takes a fixed four bytes.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Summing the fields with Pack=1 gives 3006 bytes; CharSet.Ansi has no effect, as no member is
    /// a string or char.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Pack=1)]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0068_0001
    {
        public int processor;
        public int processorindex;
        public int TxnType;
        public int cardtype;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] date;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] time;
        /// <summary>
        /// The @ prefix lets the C# keyword ref serve as a field name; the marshaled layout is
        /// unaffected.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] @ref;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0xfb)]
        public sbyte[] card;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
        public sbyte[] exp;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x65)]
        public sbyte[] track1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x33)]
        public sbyte[] track2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x33)]
        public sbyte[] auth;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x29)]
        public sbyte[] manager;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x29)]
        public sbyte[] employee;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] check;
        /// <summary>
        /// The leading ints and arrays add up to 597 bytes, so authamt starts at that odd offset,
        /// and one-byte packing adds no filler to align the doubles.
        /// </summary>
        public double authamt;
        public double batchamt;
        public double batchtip;
        public double cashback;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0xfb)]
        public sbyte[] Info;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x79)]
        public sbyte[] reason;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] nocapture;
        public int RecNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0xfb)]
        public sbyte[] Error;
        public int Collected;
        public int Purged;
        public int Voided;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x15)]
        public sbyte[] terminal;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] standalone;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x1f)]
        public sbyte[] txnstatus;
        public int RejCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x15)]
        public sbyte[] TID;
        public int NumberOfCards;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x29)]
        public sbyte[] TraceIdentifier;
        /// <summary>
        /// TraceIdentifier ends at offset 1410, so the two doubles here occupy bytes 1410 to 1425.
        /// </summary>
        public double ApprovedAmount;
        public double CurrentBalance;
        public int OfflineStatus;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] OriginalDate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] OriginalTime;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] OrigRef;
        public int bOfflineTransactionHasBeenAbandoned;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
        public sbyte[] StartDate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x21)]
        public sbyte[] SecCode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x21)]
        public sbyte[] AVS;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=13)]
        public sbyte[] ExtData;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x29)]
        public sbyte[] MerchantId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x29)]
        public sbyte[] MerchantTermId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x29)]
        public sbyte[] RetrievalCode;
        /// <summary>
        /// TheToken, like card, Info, Error and CardMask, is a 251-byte inline buffer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0xfb)]
        public sbyte[] TheToken;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x21)]
        public sbyte[] AVSResponse;
        public int EncryptAlg;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x21)]
        public sbyte[] CVV;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x21)]
        public sbyte[] CVVResponse;
        public int approved;
        public int CashOut;
        public int Reject;
        public int RealTimeReversalFailure;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] DateOfBusiness;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] giftcard;
        public int fileno;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x33)]
        public sbyte[] CardTypeExt;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x1a)]
        public sbyte[] table;
        public int procno;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] PaymentID;
        public int TenderID;
        public int TenderNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0xfb)]
        public sbyte[] CardMask;
        public int ResendFailedCreditCard;
        /// <summary>
        /// EMVTags is the largest array at 513 bytes and starts at offset 2419; only TerminalCaps
        /// and Pin, 74 bytes together, follow it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x201)]
        public sbyte[] EMVTags;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x21)]
        public sbyte[] TerminalCaps;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x29)]
        public sbyte[] Pin;
    }
}
