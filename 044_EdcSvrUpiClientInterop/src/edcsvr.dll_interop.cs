/*
 * Declares two fixed-layout structs for exchanging data with native code through the platform
 * interop marshaler, with `Pack=1` so no padding bytes are inserted between fields.
 * `processorArray` wraps a block of 1000 entries of an imported entry type followed by one int.
 * `deadParms` is a long flat record made mostly of fixed-length `sbyte` buffers, with a few ints
 * and one raw pointer in between. Every byte offset follows from the declaration order and the
 * `SizeConst` values. Adding, removing, reordering or resizing any field moves every later field
 * and breaks agreement with the native layout.
 */
using System;
using System.Runtime.InteropServices;

namespace EdcSvr.UpiClient.Interop
{

	/// <summary>
	/// `Pack=1` removes alignment padding, so `NumProcessors` starts right after the last array
	/// slot, even if that address is not a multiple of four.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)]
	public struct processorArray
	{
		/// <summary>
		/// The array is stored inline, not as a pointer: all 1000 slots are always copied whether
		/// used or not. The managed array should hold exactly 1000 elements, because a shorter one
		/// makes marshaling fail. Each slot's size, and so the size of the whole struct, comes from
		/// the entry type's own layout.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1000)]
		public __MIDL___MIDL_itf_EdcSvr_0001_0064_0001[] ProcessorEntries;
		/// <summary>
		/// This int is stored after the full 1000-slot block, so its offset is 1000 times the entry
		/// size. Nothing in this layout limits it to 1000 or keeps it in step with how many slots
		/// hold data.
		/// </summary>
		public int NumProcessors;
	}

	/// <summary>
	/// `ComConversionLoss` marks that this managed layout does not fully describe the COM type; in
	/// the code here, that applies to the untyped `catamts` pointer. Although the struct is a value
	/// type, its array fields are references. Copying a `deadParms` value therefore copies only
	/// those references, so both copies share and change the same buffers. `default(deadParms)`
	/// leaves every array null, so each array should be allocated at its `SizeConst` length before
	/// the struct is marshaled.
	/// </summary>
	[ComConversionLoss]
	[StructLayout(LayoutKind.Sequential, Pack=1)]
	public struct deadParms
	{
		/// <summary>
		/// Each `sbyte` buffer is copied byte for byte with no character-set conversion, unlike a
		/// `ByValTStr` string field. Text therefore has to be encoded into these bytes, and decoded
		/// from them, by the caller. With no padding, offsets simply add up: `type` uses bytes
		/// 0–20, `dob` starts at 21, `date` at 30, `time` at 39 and `terminal` at 48.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=21)]
		public sbyte[] type;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
		public sbyte[] dob;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
		public sbyte[] date;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
		public sbyte[] time;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=21)]
		public sbyte[] terminal;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=41)]
		public sbyte[] manager;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=41)]
		public sbyte[] employee;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=26)]
		public sbyte[] table;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] check;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] payment;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] giftcard;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public sbyte[] authamt;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public sbyte[] batchamt;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public sbyte[] batchtip;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public sbyte[] cashback;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=101)]
		public sbyte[] processor;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=51)]
		public sbyte[] cardtype;
		/// <summary>
		/// The buffers differ in length, such as 251 bytes here against 5 for `exp`. Text longer
		/// than a buffer has to be cut to that buffer's size before it is copied in.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=251)]
		public sbyte[] card;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=251)]
		public sbyte[] CardMask;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
		public sbyte[] exp;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=101)]
		public sbyte[] track1;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=51)]
		public sbyte[] track2;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] @ref;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public sbyte[] approved;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=51)]
		public sbyte[] auth;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=251)]
		public sbyte[] errorx;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=251)]
		public sbyte[] infox;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=121)]
		public sbyte[] reason;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] nocapture;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=6)]
		public sbyte[] procno;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
		public sbyte[] fileno;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
		public sbyte[] answerfilenumber;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
		public sbyte[] recno;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
		public sbyte[] standalone;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] processorindex;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] termid;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
		public sbyte[] RejectCount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
		public sbyte[] tender_num;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=251)]
		public sbyte[] targetcard;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=251)]
		public sbyte[] TargetCardMask;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=41)]
		public sbyte[] MerchantId;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=41)]
		public sbyte[] MerchantTermId;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=41)]
		public sbyte[] RetrievalCode;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=15)]
		public sbyte[] taxamt;
		/// <summary>
		/// Unlike the surrounding buffers, this is a 4-byte int stored inline at whatever unaligned
		/// offset the preceding fields produce. No count is applied to `catamts` by the marshaler.
		/// </summary>
		public int numcatamts;
		/// <summary>
		/// Only the address is marshaled, never the data it points to. The memory at that address
		/// is allocated and freed outside this struct and has to stay valid for as long as native
		/// code may read it. `IntPtr` is 4 bytes in a 32-bit process and 8 in a 64-bit one, so
		/// every later offset shifts with the process bitness.
		/// </summary>
		[ComConversionLoss]
		public IntPtr catamts;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
		public sbyte[] feqbuy;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=50)]
		public sbyte[] micr;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=50)]
		public sbyte[] dll;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=10)]
		public sbyte[] checkno;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=10)]
		public sbyte[] state;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=10)]
		public sbyte[] zip;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=15)]
		public sbyte[] ssn;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
		public sbyte[] birthdate;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public sbyte[] txnstatus;
		/// <summary>
		/// `msg1` through `msg8` and `SelectInfo` are nine back-to-back 65-byte buffers, taking 585
		/// bytes in all.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=65)]
		public sbyte[] msg1;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=65)]
		public sbyte[] msg2;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=65)]
		public sbyte[] msg3;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=65)]
		public sbyte[] msg4;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=65)]
		public sbyte[] msg5;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=65)]
		public sbyte[] msg6;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=65)]
		public sbyte[] msg7;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=65)]
		public sbyte[] msg8;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=65)]
		public sbyte[] SelectInfo;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
		public sbyte[] SelectNum;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
		public sbyte[] Period;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
		public sbyte[] TransNum;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
		public sbyte[] GuestCount;
		/// <summary>
		/// `SlsTotal1` through `SlsTotal20` form one run of twenty 11-byte buffers, 220 bytes in
		/// all. A field is reached by name only, so there is no indexed access across the run.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal1;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal2;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal3;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal4;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal5;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal6;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal7;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal8;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal9;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal10;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal11;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal12;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal13;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal14;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal15;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal16;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal17;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal18;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal19;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] SlsTotal20;
		/// <summary>
		/// `CompTotal1` through `CompTotal20` repeat the same pattern: another 220 contiguous
		/// bytes, followed directly by the 11-byte `DiscTotal`.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal1;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal2;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal3;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal4;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal5;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal6;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal7;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal8;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal9;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal10;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal11;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal12;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal13;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal14;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal15;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal16;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal17;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal18;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal19;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CompTotal20;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] DiscTotal;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] ServChrg1;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] ServChrg2;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] Tax1;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] Tax2;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] Tax3;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] Tax4;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] PrvPayment;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CheckNum;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] CheckTotal;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] PaymentID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] PMSID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
		public sbyte[] TenderID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=21)]
		public sbyte[] TID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=41)]
		public sbyte[] Pin;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
		public sbyte[] NumberOfCards;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=41)]
		public sbyte[] TraceIdentifier;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public sbyte[] ApprovedAmount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public sbyte[] CurrentBalance;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public sbyte[] UnredeemedBalance;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
		public sbyte[] LocalCurrencyCode;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
		public sbyte[] BaseCurrencyCode;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public sbyte[] BaseNewBalance;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public sbyte[] BasePreviousBalance;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public sbyte[] ExchangeRate;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public sbyte[] OfflineStatus;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
		public sbyte[] OriginalDate;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
		public sbyte[] OriginalTime;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] Resend;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=21)]
		public sbyte[] LastSend;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=21)]
		public sbyte[] ResendType;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=51)]
		public sbyte[] CardTypeExtended;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] RevenueCenter;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public sbyte[] RevenueCenterName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=21)]
		public sbyte[] OriginalTxnType;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] OriginalRef;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
		public sbyte[] OriginalRefTime;
		/// <summary>
		/// This int, like `WaitSequenceId`, `WaitForResponse`, `ModemMarker`, `EncryptAlg`,
		/// `CVVPresenceIndicator` and `CashOut`, is a plain 4-byte value marshaled inline. What
		/// each value means is not defined by this layout.
		/// </summary>
		public int Encrypted;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] DuplicateTxn;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
		public sbyte[] LoggedTimeStamp;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=201)]
		public sbyte[] VoucherPrintData;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
		public sbyte[] StartDate;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
		public sbyte[] SecCode;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] ChipPinReaderId;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=21)]
		public sbyte[] ChipPinTransactionID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
		public sbyte[] ChipPinAuthCodeInputMethod;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public sbyte[] ChipPinCardHolderName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=17)]
		public sbyte[] ChipPinCryptogram;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public sbyte[] ChipPinTipAmount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
		public sbyte[] ChipPinApproved;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
		public sbyte[] CurrenCyCodeIso;
		/// <summary>
		/// These two ints are declared back to back, so they occupy eight consecutive bytes with no
		/// padding before or between them.
		/// </summary>
		public int WaitSequenceId;
		public int WaitForResponse;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
		public sbyte[] NoPrintVoucher;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
		public sbyte[] PrintNumVouchers;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
		public sbyte[] AVS;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=13)]
		public sbyte[] ExtData;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
		public sbyte[] CVV;
		/// <summary>
		/// This int sits between the 33-byte `CVV` buffer and the 301-byte `Track1And2` buffer. Its
		/// offset depends on every preceding field's size.
		/// </summary>
		public int ModemMarker;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=301)]
		public sbyte[] Track1And2;
		/// <summary>
		/// At 256 bytes this is one of the larger inline buffers, and with `Track1And2` it adds 557
		/// bytes to each copy of the struct.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=256)]
		public sbyte[] FOHVersion;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=65)]
		public sbyte[] ActionCode;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
		public sbyte[] FOHFEATURES;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
		public sbyte[] TerminalCaps;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=251)]
		public sbyte[] TheToken;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
		public sbyte[] AVSResponse;
		/// <summary>
		/// The two ints here follow the 33-byte `AVSResponse` buffer directly and come before the
		/// final 33-byte `CVVResponse` buffer.
		/// </summary>
		public int EncryptAlg;
		public int CVVPresenceIndicator;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
		public sbyte[] CVVResponse;
		/// <summary>
		/// The last field. The struct's total size is its offset plus 4 bytes, with no trailing
		/// padding because of `Pack=1`.
		/// </summary>
		public int CashOut;
	}
}
