/*
 * Declares one fixed-size native record made of fixed-length signed-byte buffers, a few 32-bit
 * integers and one raw pointer, so that the interop marshaler can copy it to and from unmanaged
 * memory. Declaration order is the native byte order. With one-byte packing every field starts
 * right where the previous one ends, so adding, removing, reordering or resizing any field moves
 * every later offset out of step with the native definition. The struct has no methods: callers
 * fill the arrays, marshal the struct, and read results from a copy marshaled back. Its unmanaged
 * size depends on pointer width because of the single IntPtr field.
 */
namespace EdcSvr.UpiClient.Interop
{
    /// <summary>
    /// Sequential layout with Pack=1 adds no padding, so the native size is the plain sum of the
    /// field sizes. That sum is 5808 bytes in a 32-bit process and 5812 in a 64-bit one, and the
    /// 4-byte difference comes only from catamts. Changing any SizeConst changes Marshal.SizeOf for
    /// this type by the same amount. The native side must also use one-byte packing, or its integer
    /// fields will not sit at the offsets worked out in the comments below.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
    [System.Runtime.InteropServices.ComConversionLoss]
    public struct __MIDL___MIDL_itf_EdcSvr_0001_0068_0009
    {
        /// <summary>
        /// Each ByValArray slot is stored inline in the native record as exactly SizeConst
        /// elements, and the marshaler copies that many between the managed array and native
        /// memory. Allocate every array at exactly its SizeConst length before marshaling, which
        /// for this slot is new sbyte[21]. Because the struct holds managed arrays it is not
        /// blittable, so the marshaler builds a separate native copy on each crossing. Changes made
        /// in native memory reach these arrays only when the struct is marshaled back, for example
        /// with Marshal.PtrToStructure.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] type;
        
        /// <summary>
        /// sbyte matches a signed C char. Bytes produced by an Encoding call can be moved into
        /// these arrays with Buffer.BlockCopy, which copies between byte[] and sbyte[] without
        /// converting values. Any byte above 127 reads back here as a negative number, so 0xE9
        /// (233) appears as 233 - 256 = -23.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] dob;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] date;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] time;
        
        /// <summary>
        /// If the native code treats a slot as a C string, one byte goes to the terminating zero,
        /// so this 21-byte slot holds at most 20 characters. The terminal slot starts at offset 48,
        /// after 21 + 9 + 9 + 9 bytes.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] terminal;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=41)]
        public sbyte[] manager;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=41)]
        public sbyte[] employee;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=26)]
        public sbyte[] table;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] check;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] payment;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] giftcard;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=16)]
        public sbyte[] authamt;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=16)]
        public sbyte[] batchamt;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=16)]
        public sbyte[] batchtip;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=16)]
        public sbyte[] cashback;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=101)]
        public sbyte[] processor;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=51)]
        public sbyte[] cardtype;
        
        /// <summary>
        /// card starts at offset 677 and CardMask at 928. Together with errorx, infox, targetcard
        /// and TargetCardMask, these six 251-byte slots take 1506 bytes, most of the 2509 bytes
        /// that come before numcatamts.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=251)]
        public sbyte[] card;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=251)]
        public sbyte[] CardMask;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=5)]
        public sbyte[] exp;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=101)]
        public sbyte[] track1;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=51)]
        public sbyte[] track2;
        
        /// <summary>
        /// The @ makes ref usable as a verbatim identifier because ref is a C# keyword; the field's
        /// name is ref, and marshaling is unaffected.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] @ref;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=16)]
        public sbyte[] approved;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=51)]
        public sbyte[] auth;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=251)]
        public sbyte[] errorx;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=251)]
        public sbyte[] infox;
        
        /// <summary>
        /// reason starts at offset 1786, after errorx at 1163 and infox at 1414, and its 121 bytes
        /// bring the next field, nocapture, to 1786 + 121 = 1907.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=121)]
        public sbyte[] reason;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] nocapture;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=6)]
        public sbyte[] procno;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] fileno;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] answerfilenumber;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] recno;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] standalone;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] processorindex;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] termid;
        
        /// <summary>
        /// RejectCount and tender_num are four-element byte arrays, not ints. The marshaler copies
        /// their four bytes as they are, with no integer conversion or byte-order handling, so
        /// reading a number from them is left to the caller.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=4)]
        public sbyte[] RejectCount;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=4)]
        public sbyte[] tender_num;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=251)]
        public sbyte[] targetcard;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=251)]
        public sbyte[] TargetCardMask;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=41)]
        public sbyte[] MerchantId;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=41)]
        public sbyte[] MerchantTermId;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=41)]
        public sbyte[] RetrievalCode;
        
        /// <summary>
        /// taxamt is 15 bytes, unlike the 16-byte slots above, and it ends at offset 2509. Every
        /// field up to and including numcatamts has the same offset in 32-bit and 64-bit processes.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=15)]
        public sbyte[] taxamt;
        
        /// <summary>
        /// numcatamts begins at offset 2509, which is 1 more than a multiple of 4, so this int is
        /// unaligned. One-byte packing lets the marshaler place it there, and the native definition
        /// must put it at the same offset.
        /// </summary>
        public int numcatamts;
        
        /// <summary>
        /// ComConversionLoss marks that the imported type information for this member was reduced
        /// to a bare IntPtr. The marshaler copies only the address, which is 4 bytes in a 32-bit
        /// process and 8 in a 64-bit one, and never copies the data behind it. Reading or writing
        /// what it points to has to be done by hand with Marshal methods, and nothing in this
        /// struct ties that memory's length to numcatamts or frees it.
        /// </summary>
        [System.Runtime.InteropServices.ComConversionLoss()]
        public System.IntPtr catamts;
        
        /// <summary>
        /// feqbuy starts at 2517 in a 32-bit process and at 2521 in a 64-bit one. Every field from
        /// here to the end shifts by those same 4 bytes, so native code built for one pointer width
        /// cannot share this layout with a process of the other width.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=2)]
        public sbyte[] feqbuy;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=50)]
        public sbyte[] micr;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=50)]
        public sbyte[] dll;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=10)]
        public sbyte[] checkno;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=10)]
        public sbyte[] state;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=10)]
        public sbyte[] zip;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=15)]
        public sbyte[] ssn;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=8)]
        public sbyte[] birthdate;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=31)]
        public sbyte[] txnstatus;
        
        /// <summary>
        /// msg1 through msg8 are eight separate 65-byte fields that lie back to back and span 520
        /// bytes. Because they are separate fields rather than one array, code that handles all of
        /// them must name each field.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=65)]
        public sbyte[] msg1;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=65)]
        public sbyte[] msg2;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=65)]
        public sbyte[] msg3;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=65)]
        public sbyte[] msg4;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=65)]
        public sbyte[] msg5;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=65)]
        public sbyte[] msg6;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=65)]
        public sbyte[] msg7;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=65)]
        public sbyte[] msg8;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=65)]
        public sbyte[] SelectInfo;
        
        /// <summary>
        /// SelectNum, like feqbuy and ChipPinAuthCodeInputMethod, is only 2 bytes, so if it holds a
        /// C string only one character fits before the terminator.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=2)]
        public sbyte[] SelectNum;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=4)]
        public sbyte[] Period;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=5)]
        public sbyte[] TransNum;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=5)]
        public sbyte[] GuestCount;
        
        /// <summary>
        /// SlsTotal1 through SlsTotal20 form one contiguous run of twenty 11-byte slots, 220 bytes
        /// in all, starting at 3304 in a 32-bit process or 3308 in a 64-bit one. Slot n begins 11 ×
        /// (n − 1) bytes into the run, so SlsTotal20 starts 209 bytes after SlsTotal1.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal1;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal2;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal3;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal4;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal5;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal6;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal7;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal8;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal9;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal10;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal11;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal12;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal13;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal14;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal15;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal16;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal17;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal18;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal19;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] SlsTotal20;
        
        /// <summary>
        /// CompTotal1 through CompTotal20 repeat the same twenty-slot, 220-byte pattern directly
        /// after SlsTotal20, starting at 3524 or 3528. Resizing any slot in the SlsTotal run
        /// therefore moves every one of these slots.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal1;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal2;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal3;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal4;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal5;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal6;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal7;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal8;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal9;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal10;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal11;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal12;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal13;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal14;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal15;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal16;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal17;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal18;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal19;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CompTotal20;
        
        /// <summary>
        /// DiscTotal starts at 3744 or 3748, directly after CompTotal20, followed by the 11-byte
        /// ServChrg and Tax slots.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] DiscTotal;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] ServChrg1;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] ServChrg2;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] Tax1;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] Tax2;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] Tax3;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] Tax4;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] PrvPayment;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CheckNum;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] CheckTotal;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] PaymentID;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] PMSID;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=4)]
        public sbyte[] TenderID;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] TID;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=41)]
        public sbyte[] Pin;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=5)]
        public sbyte[] NumberOfCards;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=41)]
        public sbyte[] TraceIdentifier;
        
        /// <summary>
        /// ApprovedAmount, CurrentBalance and UnredeemedBalance have the same 16-byte size as
        /// authamt, batchamt, batchtip and cashback. The SlsTotal, CompTotal and Tax slots are only
        /// 11 bytes, so a value that fills a 16-byte slot can be too long for an 11-byte one.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=16)]
        public sbyte[] ApprovedAmount;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=16)]
        public sbyte[] CurrentBalance;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=16)]
        public sbyte[] UnredeemedBalance;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=5)]
        public sbyte[] LocalCurrencyCode;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=5)]
        public sbyte[] BaseCurrencyCode;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=16)]
        public sbyte[] BaseNewBalance;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=16)]
        public sbyte[] BasePreviousBalance;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=31)]
        public sbyte[] ExchangeRate;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=31)]
        public sbyte[] OfflineStatus;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] OriginalDate;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] OriginalTime;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] Resend;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] LastSend;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] ResendType;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=51)]
        public sbyte[] CardTypeExtended;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] RevenueCenter;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=16)]
        public sbyte[] RevenueCenterName;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] OriginalTxnType;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] OriginalRef;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] OriginalRefTime;
        
        /// <summary>
        /// Encrypted is an int at 4330 in a 32-bit process or 4334 in a 64-bit one. 1813 bytes of
        /// slots separate the start of feqbuy from here, and like numcatamts this int is not 4-byte
        /// aligned at either offset.
        /// </summary>
        public int Encrypted;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] DuplicateTxn;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] LoggedTimeStamp;
        
        /// <summary>
        /// VoucherPrintData starts 20 bytes after Encrypted ends, at 4354 or 4358, and is one of
        /// the larger slots at 201 bytes.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=201)]
        public sbyte[] VoucherPrintData;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=5)]
        public sbyte[] StartDate;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=33)]
        public sbyte[] SecCode;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] ChipPinReaderId;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=21)]
        public sbyte[] ChipPinTransactionID;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=2)]
        public sbyte[] ChipPinAuthCodeInputMethod;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=31)]
        public sbyte[] ChipPinCardHolderName;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=17)]
        public sbyte[] ChipPinCryptogram;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] ChipPinTipAmount;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=4)]
        public sbyte[] ChipPinApproved;
        
        /// <summary>
        /// CurrenCyCodeIso is 4 bytes, while LocalCurrencyCode and BaseCurrencyCode above are 5. A
        /// whole-array copy such as CopyTo from one of those into this field throws, because the
        /// destination is too short.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=4)]
        public sbyte[] CurrenCyCodeIso;
        
        /// <summary>
        /// WaitSequenceId and WaitForResponse are adjacent ints at 4694 and 4698 in a 32-bit
        /// process, or at 4698 and 4702 in a 64-bit one. The first offset is reached by adding the
        /// 360 bytes of slots from DuplicateTxn through CurrenCyCodeIso to the end of Encrypted.
        /// </summary>
        public int WaitSequenceId;
        
        public int WaitForResponse;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=3)]
        public sbyte[] NoPrintVoucher;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=3)]
        public sbyte[] PrintNumVouchers;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=33)]
        public sbyte[] AVS;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=13)]
        public sbyte[] ExtData;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=33)]
        public sbyte[] CVV;
        
        /// <summary>
        /// ModemMarker starts at 4787 or 4791, after the 85 bytes of slots from NoPrintVoucher
        /// through CVV.
        /// </summary>
        public int ModemMarker;
        
        /// <summary>
        /// Track1And2, at 301 bytes, is the largest slot in the record. With FOHVersion's 256
        /// bytes, it brings the section from here through AVSResponse to 972 bytes.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=301)]
        public sbyte[] Track1And2;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=256)]
        public sbyte[] FOHVersion;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=65)]
        public sbyte[] ActionCode;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=33)]
        public sbyte[] FOHFEATURES;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=33)]
        public sbyte[] TerminalCaps;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=251)]
        public sbyte[] TheToken;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=33)]
        public sbyte[] AVSResponse;
        
        /// <summary>
        /// EncryptAlg and CVVPresenceIndicator start at 5763 and 5767 in a 32-bit process, or 4
        /// bytes later in a 64-bit one. Both are plain ints that the marshaler copies as they are.
        /// </summary>
        public int EncryptAlg;
        
        public int CVVPresenceIndicator;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst=33)]
        public sbyte[] CVVResponse;
        
        /// <summary>
        /// CashOut is the last field, at 5804 or 5808, and its 4 bytes bring the record to 5808 or
        /// 5812 bytes. A new field added anywhere before it moves this offset, so the native
        /// definition must make the same change at the same position.
        /// </summary>
        public int CashOut;
    }
}
