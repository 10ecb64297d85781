/*
 * Declares the managed side of a native client: two COM classes that the runtime creates by CLSID
 * and whose extern methods it forwards to the COM object, plus byte-packed structs and enums that
 * mirror native memory for marshaling. Callers reach configured processors through
 * ConfiguredProcessorListClass, either with foreach via its enumerator or as one string from
 * GetXML, or step through ConfiguredProcessorEnumClass with MoveNext and Reset2. The structs carry
 * no logic. The order, type and array length of each field fix the byte layout the native side
 * reads, so a field cannot be reordered, retyped or resized without matching the native
 * definition.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    /// <summary>
    /// Because of ComImport, new creates the COM object registered under this GUID, and
    /// ClassInterfaceType.None exposes only the listed interfaces. FHidden keeps the class out of
    /// type-library browsers.
    /// </summary>
    [ComImport(), ClassInterface(ClassInterfaceType.None), Guid("3DA36CBA-484D-40A4-BC5C-1C107ABC211F"), TypeLibType(TypeLibTypeFlags.FHidden)]
    public class ConfiguredProcessorEnumClass : IConfiguredProcessorEnum, ConfiguredProcessorEnum
    {
        /// <summary>
        /// The body comes from the runtime: InternalCall with MethodCodeType.Runtime makes the call
        /// go through the COM interface slot that DispId 0x60020000 identifies, so no managed code
        /// runs here.
        /// </summary>
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool MoveNext();
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Reset2();
    }

    [ComImport(), ClassInterface(ClassInterfaceType.None), Guid("FDD183AC-13BB-41BE-B092-C317820178A1")]
    public class ConfiguredProcessorListClass : IConfiguredProcessorList, ConfiguredProcessorList, IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM enumerator dispatch id. The custom marshaler wraps the
        /// returned IEnumVARIANT as an IEnumerator, which is what lets foreach work over the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// The native method returns a BSTR, and the marshaler converts it into a managed string
        /// and frees the native copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetXML();
    }

    /// <summary>
    /// With Pack=1 there is no padding, so the struct is 4 + 4 + 101 + 31 + 4 = 144 bytes, and
    /// Number starts at offset 140.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct CBATCHINFOSTRUCT
    {
        public int processor;
        public int processorindex;
        /// <summary>
        /// ByValArray places 0x65 = 101 sbyte elements inline rather than a pointer. Callers
        /// filling the struct should allocate arrays of that length.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x65)]
        public sbyte[] Filename;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x1f)]
        public sbyte[] date;
        public int Number;
    }

    /// <summary>
    /// Every field is laid out back to back at Pack=1. The four leading ints take 16 bytes, so date
    /// starts at offset 16 and time at offset 25. Inserting or widening any field moves every later
    /// offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct CBATCHTXNSTRUCT
    {
        public int processor;
        public int processorindex;
        public int TxnType;
        public int cardtype;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] date;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
        public sbyte[] time;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
        public sbyte[] @ref;
        /// <summary>
        /// At 0xfb = 251 elements, this is one of several equal-size text buffers. Info, Error,
        /// TheToken and CardMask are the others.
        /// </summary>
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
        /// These doubles take 8 bytes each and sit wherever the preceding arrays end, because
        /// Pack=1 adds no alignment padding.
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
        /// 0x201 = 513 elements makes this the largest inline array in the struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x201)]
        public sbyte[] EMVTags;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x21)]
        public sbyte[] TerminalCaps;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x29)]
        public sbyte[] Pin;
    }

    /// <summary>
    /// A single 4-byte int, so the marshaled size is 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct CEMPLOYEEINFOSTRUCT
    {
        public int Number;
    }

    /// <summary>
    /// The marshaled size is 4 + 251 = 255 bytes, with the description following the int directly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct CONDITIONSTRUCT
    {
        public int nCondition;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0xfb)]
        public sbyte[] ConditionDescription;
    }

    /// <summary>
    /// The explicit values are what cross to the native side, so renumbering a member changes its
    /// meaning there.
    /// </summary>
    public enum CREDITCARDPREPAIDTYPE
    {
        AuthOnly = 0,
        AuthWithBalance = 1,
        PartialAuth = 2
    }

    /// <summary>
    /// Members are declared out of numeric order. Only the assigned values 0 to 3 matter, so new
    /// members need explicit values.
    /// </summary>
    public enum CVVPRESENCEINDICATORTYPE
    {
        ValueDeliberatelyBypassed = 0,
        ValueProvided = 3,
        ValueOnCardButIllegible = 1,
        CardholderStatesValueNotAvailable = 2
    }

    /// <summary>
    /// The size is 4 + 201 + 201 + 21 + 21 = 448 bytes. The two ports are kept as text arrays, not
    /// integers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct DATAWIRECONFIGINFO
    {
        public int UseIPN;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0xc9)]
        public sbyte[] szIPAddress1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0xc9)]
        public sbyte[] szIPAddress2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x15)]
        public sbyte[] szPortNumber1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x15)]
        public sbyte[] szPortNumber2;
    }

    /// <summary>
    /// No member has the value 0, so default(DEBUGMESSAGELEVEL) is an unnamed value. The levels run
    /// from ERRORMSG = 1 to DETAILMSG = 5.
    /// </summary>
    public enum DEBUGMESSAGELEVEL
    {
        ERRORMSG = 1,
        WARNINGMSG = 2,
        INFOMSG = 3,
        TRACEMSG = 4,
        DETAILMSG = 5
    }

    /// <summary>
    /// Two fixed 300-element arrays give a total size of 600 bytes, and Message starts at offset
    /// 300.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct DISPLAYMESSAGE
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=300)]
        public sbyte[] Title;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=300)]
        public sbyte[] Message;
    }
}
