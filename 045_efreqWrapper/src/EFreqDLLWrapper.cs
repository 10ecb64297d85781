/*
 * Declares the native entry points of efreq.dll, together with the structs, result codes and
 * callback delegates those exports use. LoadDll loads the library from a chosen directory, so that
 * the DllImport calls bind to that copy. FQ_Start or FQ_StartEx returns an IntPtr handle, and
 * every later export takes that handle as its first argument until FQ_Stop ends it. The check
 * operations identify a check by an FQ_Date business date, a check ID and a card number. Assign,
 * Report and Lookup also take delegates plus a callbackParam, and each callback receives an IntPtr
 * callbackParam as its first argument. The decorated entry names count argument bytes with 4-byte
 * handles, pointers and delegates: _AssignA@72 is handle 4 + date 12 + seven 4-byte values 28 +
 * three delegates 12 + three overrides 12 + callbackParam 4, and _LookupA@24 is six 4-byte
 * arguments.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
 
namespace efreqWrapper
{
	// ********************************************************************
	public class EFreqDLLWrapper
	{
		/// <summary>
		/// CharSet.Auto makes the runtime bind the wide LoadLibraryW export, so the path goes to
		/// Windows as UTF-16. The call returns the module handle, or zero when the file cannot be
		/// loaded. LoadDll is its only caller.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto)]
        static extern IntPtr LoadLibrary(string lpFileName);

		// ********************************************************************
		public enum Error_Codes : int
		{
			/// <summary>
			/// A result code is 16 bits: the high byte gives the error class and the low byte gives
			/// parameter flags. For example, 0x0305 &amp; FQ_MASK_ERROR is 0x0300
			/// (FQ_ERROR_MANAGER), and 0x0305 &amp; FQ_MASK_PARAM is 0x05, which is MAX_CHECKS with
			/// SERIES. The value 0xFF00 belongs to both FQ_MASK_ERROR and FQ_ERROR_DELAYED_UNKNOWN,
			/// so ToString on that value may print either name. Comparisons by value are
			/// unaffected.
			/// </summary>
			FQ_MASK_ERROR								= 0xFF00,
			FQ_MASK_PARAM								= 0x00FF,
			/// <summary>
			/// A code whose high byte is zero counts as FQ_OK even when flag bits are set: 0x0004
			/// masks to 0x0000.
			/// </summary>
			FQ_OK										= 0x0000,
			FQ_ERROR_CARD_NUMBER						= 0x0100,
			/// <summary>
			/// 0x0500 and 0x0600 are separate error classes, not flags on 0x0100, because masking
			/// keeps them whole: 0x0500 &amp; 0xFF00 is 0x0500.
			/// </summary>
			FQ_ERROR_CARD_NUMBER_NOT_YET_ACTIVE			= 0x0500,
			FQ_ERROR_CARD_NUMBER_CARD_EXPIRED			= 0x0600,
			FQ_ERROR_SERIES								= 0x0200,
			FQ_ERROR_MANAGER							= 0x0300,
			/// <summary>
			/// These three low-byte values are single bits, so they combine; 1 + 2 + 4 = 0x07 sets
			/// all three. By name they pair with FQ_Assign's managerOverrideMaxChecks,
			/// managerOverrideMagCardOnly and managerOverrideSeries arguments.
			/// </summary>
			FQ_PARAM_MANAGER_MAX_CHECKS					= 0x1,
			FQ_PARAM_MANAGER_MAG_CARD_ONLY				= 0x2,
			FQ_PARAM_MANAGER_SERIES						= 0x4,
			/// <summary>
			/// This is an error class in the high byte like 0x0100 through 0x0300, even though it
			/// is listed after the parameter flags.
			/// </summary>
			FQ_ERROR_NOT_LICENSED						= 0x0400,
			FQ_ERROR_IMMEDIATE_UNKNOWN					= 0x7F00,
			/// <summary>
			/// The classes from 0x8000 to 0x8800 each have their own text in GetErrorMessage, and
			/// any flags in the low byte are dropped before the match.
			/// </summary>
			FQ_ERROR_TIMEOUT							= 0x8000,
			FQ_ERROR_CANCEL								= 0x8100,
			FQ_ERROR_CONNECTION							= 0x8200,
			FQ_ERROR_DISK								= 0x8300,
			FQ_ERROR_OS									= 0x8400,
			FQ_ERROR_AUTHORIZATION						= 0x8500,
			FQ_ERROR_MANUAL_ENTRY						= 0x8600,
			FQ_ERROR_INACTIVE							= 0x8700,
			FQ_ERROR_OVERFLOW							= 0x8800,
			FQ_ERROR_DELAYED_UNKNOWN					= 0xFF00,
			/// <summary>
			/// GetErrorMessage has no case for the FQ_LOG_* classes, so they reach its default
			/// branch; 0xF000 becomes "Error 61440".
			/// </summary>
			FQ_LOG_INFO					                = 0xF000,
			FQ_LOG_FATAL_DEFECT			                = 0xF100,
			FQ_LOG_FATAL_DISK			                = 0xF200,
			FQ_LOG_FATAL_OS				                = 0xF300
		};

		// ********************************************************************
		[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
		public struct FQ_CheckItem
		{
			/// <summary>
			/// Pack = 1 removes all padding, and each bool is marshalled as a 4-byte Win32 BOOL.
			/// One record is therefore 52 bytes: five 4-byte IDs and times make 20, the two doubles
			/// make 16, comp and promo make 8, then splitFactor 4 and splitPrimary 4.
			/// </summary>
			public UInt32	checkItemID;
			public UInt32	parentCheckItemID;
			public UInt32	itemID;
			public Int32	orderTime;
			public UInt32	orderModeID;
			/// <summary>
			/// With Pack = 1 price starts at offset 20. Default alignment would pad it to offset
			/// 24, and every later field would shift by 4 bytes.
			/// </summary>
			public Double	price;
			public Double	discountPrice;
			/// <summary>
			/// UnmanagedType.Bool writes 4 bytes, 1 for true and 0 for false. Any nonzero value
			/// read back becomes true.
			/// </summary>
			[MarshalAs(UnmanagedType.Bool)]
			public bool		comp;
			[MarshalAs(UnmanagedType.Bool)]
			public bool		promo;
			public Int32	splitFactor;
			[MarshalAs(UnmanagedType.Bool)]
			public bool		splitPrimary;
		}

		// ********************************************************************
		[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
		public struct FQ_CheckDetail
		{
			/// <summary>
			/// FQ_Assign takes this struct by ref, so the marshaller copies the fields into a
			/// native block before the call and copies them back afterwards. The items themselves
			/// are reached only through checkItems.
			/// </summary>
			public Int32				openTime;
			public UInt32				dayPartID;
			public UInt32				revenueCenterID;
			public UInt32				tableDefID;
			public UInt32				tableID;
			public UInt32				queueID;
			public UInt32				employeeID;
			/// <summary>
			/// The native side receives a pointer to a null-terminated ANSI copy of the string, and
			/// a null string becomes a null pointer.
			/// </summary>
			[MarshalAs(UnmanagedType.LPStr)]
			public string				employeeNickname;
			public Int32				currencyDesignator;
			public Double				total;
			/// <summary>
			/// checkItemCount must match the number of records at checkItems. That field is a raw
			/// address, and the marshaller neither builds nor reads the array behind it. The caller
			/// allocates checkItemCount × 52 bytes, writes each FQ_CheckItem at 52-byte steps with
			/// Marshal.StructureToPtr (offsets 0, 52 and 104 for three items), and keeps the block
			/// valid through the call.
			/// </summary>
			public Int32				checkItemCount;
			public IntPtr				checkItems;
		}

		// ********************************************************************
		[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1 )]
		public struct FQ_CouponInfo
		{
			/// <summary>
			/// FQ_ApplyCoupon passes this struct [In, Out] by ref, so values the library writes
			/// into its fields are copied back to the managed struct after the call returns.
			/// </summary>
			[MarshalAs(UnmanagedType.LPStr)]
			public string				cardNumber;
			/// <summary>
			/// The date is embedded inline as 12 bytes, not as a pointer, which shifts the fields
			/// after it by 12.
			/// </summary>
			public FQ_Date				dateOfBusiness;
			public UInt32				checkID;
			public UInt32				employeeID;
			public Int32				timeStamp;
			/// <summary>
			/// itemCount and itemIDs follow the same raw-pointer pattern as checkItems. The element
			/// layout is not declared here, so the caller writes the block itself and keeps the
			/// count in step.
			/// </summary>
			public Int32				itemCount;
			public IntPtr				itemIDs;
		}

		// ********************************************************************
		[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
		public struct FQ_Date
		{ 
			/// <summary>
			/// The date takes 12 bytes whether it is embedded or passed by value. For example,
			/// _CloseA@44 is handle 4 + date 12 + checkID 4 + card pointer 4 + assignID 4 + double
			/// 8 + tableID 4 + employeeID 4. The struct itself checks no ranges, so fields reach
			/// the library as given.
			/// </summary>
			public int year;
			public int month;
			public int day;
		}

		// ********************************************************************
		[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1 )]
		public struct FQ_LookupRow
		{
			/// <summary>
			/// Rows arrive in FQ_CompleteLookup as an array whose length is read from rowCount
			/// (SizeParamIndex = 1), while columnNames takes its length from columnCount (index 2).
			/// cardNumber is copied into a managed string, but ptrToValues stays a raw pointer for
			/// the handler to read.
			/// </summary>
			[MarshalAs(UnmanagedType.LPStr)]
			public string				cardNumber;
			public IntPtr				ptrToValues;
		}

		// ********************************************************************
		[StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1 )]
		public struct FQ_PriceChange
		{
			/// <summary>
			/// With Pack = 1 an element is 12 bytes (4 + 8). FQ_Propose reads priceChangeCount such
			/// elements, since SizeParamIndex = 3 counts parameters from zero. With default packing
			/// the stride would be 16, and every element after the first would be read from the
			/// wrong offset.
			/// </summary>
			public UInt32				checkItemID;
			public Double				newPrice;
		}

        /// <summary>
        /// CharSet.Ansi keeps the inline string arrays at one byte per character, as the ANSI export
        /// expects. That width sets the struct size the library reads and writes.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1 )]
        public struct FQ_StoreConfiguration
        {
            /// <summary>
            /// This layout totals 289 bytes: maxChecksPerDay and the two 4-byte BOOLs make 12, the
            /// inline texts make 101 + 21 + 101 + 21 + 21 = 265, and the three timeouts make 12.
            /// FQ_GetStoreConfiguration fills it through a ref, and the FQ_UpdateStoreConfiguration
            /// callback receives the same layout.
            /// </summary>
            public UInt32           maxChecksPerDay;
            [MarshalAs(UnmanagedType.Bool)]
            public bool             delMemberReducesMaxVisits;
            [MarshalAs(UnmanagedType.Bool)]
            public bool             useMagCardOnlyOnPrimary;
            /// <summary>
            /// SizeConst counts the terminating null, so the buffer holds at most 100 characters. A
            /// longer managed string is cut short when it is copied into the native buffer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
            public string           memberPrompt;
            /// <summary>
            /// A 21-byte buffer holds at most 20 characters plus the null, which also applies to
            /// the two button texts below.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string           alternateEntryButtonText;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
            public string           alternateEntryPromptText;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string           eFrequencyButtonText;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string           eFrequencyReportButtonText;
			/// <summary>
			/// The units of these timeouts are not stated here. FQ_Assign, FQ_Report and FQ_Lookup
			/// each also take a timeout argument, which matches these three by name.
			/// </summary>
			public UInt32			assignCallbackTimeout;
			public UInt32			reportCallbackTimeout;
			public UInt32			lookupCallbackTimeout;
        };

		// ********************************************************************
        [StructLayout( LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 1)]
		public struct FQ_StoreConfiguration_V0
		{
			/// <summary>
			/// This has the same field order as FQ_StoreConfiguration, but both prompt buffers are
			/// 26 characters instead of 101. Every field after memberPrompt therefore sits at a
			/// different offset, so one layout cannot be read as the other.
			/// </summary>
			public UInt32			maxChecksPerDay;
			[MarshalAs(UnmanagedType.Bool)]
			public bool				delMemberReducesMaxVisits;
			[MarshalAs(UnmanagedType.Bool)]
			public bool				useMagCardOnlyOnPrimary;
			/// <summary>
			/// This holds at most 25 characters plus the terminating null; alternateEntryPromptText
			/// has the same limit.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 26)]
			public string			memberPrompt;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
			public string			alternateEntryButtonText;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 26)]
			public string			alternateEntryPromptText;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
			public string			eFrequencyButtonText;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
			public string			eFrequencyReportButtonText;
			public UInt32			assignCallbackTimeout;
			public UInt32			reportCallbackTimeout;
			public UInt32			lookupCallbackTimeout;
		};

		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_StartA@24" )]
		static extern public IntPtr FQ_Start(
			[In]												int																maxVersion,
			[In]												FQ_Log                                                            log,
			[In]                                                FQ_Notify                                                        notify,
			[In]                                                FQ_UpdateStoreConfiguration							      updateStoreConfiguration,
            [In, MarshalAs( UnmanagedType.LPStr ) ]             string                                                          terminalName,
            [In]                                                IntPtr                                                      moduleParam
			);
		
		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_StartExA@28" )]
		static extern public IntPtr FQ_StartEx(
			[In]												int																maxVersion,
			[In]												FQ_Log                                                            log,
			[In]                                                FQ_Notify                                                        notify,
			[In]                                                FQ_UpdateStoreConfiguration							      updateStoreConfiguration,
            [In, MarshalAs( UnmanagedType.LPStr ) ]             string                                                          terminalName,
			[In, MarshalAs( UnmanagedType.LPStr ) ]             string                                                     rootDirectory,
			[In]                                                IntPtr                                                      moduleParam
			);
		
		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_StopA@4" )]
		static extern public void FQ_Stop(
			[In]                IntPtr                handle
			);
		
		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_VersionA@4" )]
		static extern public Int32 FQ_Version(
			[In]                IntPtr                handle
			);
		
		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_DispatchA@4" )]
		static extern public void FQ_Dispatch(
			[In]                IntPtr                handle
			);

		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_GetStoreConfigurationA@8" )]
		static extern public void FQ_GetStoreConfiguration(
			[In]                IntPtr                                                  handle,
			ref EFreqDLLWrapper.FQ_StoreConfiguration               storeConfiguration
			);
		
		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_AssignA@72" )]
		static extern public Int32 FQ_Assign(
			[In]                IntPtr                                                  handle,
			[In]                FQ_Date                                                 dateOfBusiness,
            [In]                UInt32                                                  checkID,
			[In, MarshalAs( UnmanagedType.LPStr ) ]                 string              cardNumber,
			[In, MarshalAs( UnmanagedType.LPStr ) ]                 string              magStripe,
			ref EFreqDLLWrapper.FQ_CheckDetail                      checkDetail,
			[In]                UInt32                                                  managerOverrideMaxChecks,
			[In]                UInt32                                                  managerOverrideMagCardOnly,
			[In]                UInt32                                                  managerOverrideSeries,
			ref Int32                                               refAssignID,
			[MarshalAs( UnmanagedType.LPStr ) ]                     string              memberText,
			[In]                UInt32                                                  timeout,
			[In]                FQ_AbortAssign                                          abortAssign,
			[In]                FQ_Propose                                              propose,
			[In]                FQ_CompleteAssign                                       completeAssign,
			[In]                IntPtr                                                  callbackParam
			);
		
		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_Assign_RB@76" )]
		static extern public Int32 FQ_Assign_RB(
			[In]                IntPtr                                                  handle,
			[In]                FQ_Date                                                 dateOfBusiness,
            [In]                UInt32                                                  checkID,
			[In, MarshalAs( UnmanagedType.LPStr ) ]                 string              cardNumber,
			[In, MarshalAs( UnmanagedType.LPStr ) ]                 string              magStripe,
			ref EFreqDLLWrapper.FQ_CheckDetail                      checkDetail,
			[In]                UInt32                                                  managerOverrideMaxChecks,
			[In]                UInt32                                                  managerOverrideMagCardOnly,
			[In]                UInt32                                                  managerOverrideSeries,
			ref Int32                                               refAssignID,
			[MarshalAs( UnmanagedType.LPStr ) ]                     string              memberText,
			[In]                UInt32                                                  timeout,
			[In]                FQ_AbortAssign                                          abortAssign,
			[In]                FQ_Propose                                              propose,
			[In]                FQ_CompleteAssign                                       completeAssign,
			[In]                IntPtr                                                  callbackParam
			);
		
		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_CloseA@44" )]
		static extern public void FQ_Close(
			[In]                IntPtr                                                  handle,
			[In]                FQ_Date                                                 dateOfBusiness,
            [In]                UInt32                                                  checkID,
			[In, MarshalAs( UnmanagedType.LPStr ) ]                 string              cardNumber,
			[In]                Int32                                                   assignID,
			[In]                Double                                                  revisedCheckTotal,
			[In]                UInt32                                                  tableID,
			[In]                UInt32                                                  employeeID
			);
		
		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_CloseEx@52" )]
		static extern public void FQ_CloseEx(
			[In]                IntPtr                                                  handle,
			[In]                FQ_Date                                                 dateOfBusiness,
            [In]                UInt32                                                  checkID,
			[In, MarshalAs( UnmanagedType.LPStr ) ]                 string              cardNumber,
			[In]                Int32                                                   assignID,
			[In]                Double                                                  revisedCheckTotal,
			[In]                UInt32                                                  tableID,
			[In]                UInt32                                                  employeeID,
			[In]                Double                                                  gcTenderAmount
			);
		
		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_DeleteA@28" )]
		static extern public void FQ_Delete(
			[In]                IntPtr                                                  handle,
			[In]                FQ_Date                                                 dateOfBusiness,
            [In]                UInt32                                                  checkID,
			[In, MarshalAs( UnmanagedType.LPStr ) ]                 string              cardNumber,
			[In]                Int32                                                   assignID
			);
		
		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_TransferA@44" )]
		static extern public void FQ_Transfer(
			[In]                IntPtr                                                  handle,
			[In, MarshalAs( UnmanagedType.LPStr ) ]                 string              cardNumber,
			[In]                FQ_Date                                                 oldDateOfBusiness,
            [In]                UInt32                                                  oldCheckID,
			[In]                FQ_Date                                                 newDateOfBusiness,
			[In]                UInt32                                                  newCheckID,
			ref Int32                                               refAssignID
			);

		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_ReportA@36" )]
		static extern public Int32 FQ_Report(
			[In]                IntPtr                                                  handle,
			[In]                FQ_Date                                                 dateOfBusiness,
			[In, MarshalAs( UnmanagedType.LPStr ) ]                 string              cardNumber,
			[In]                UInt32                                                  timeout,
			[In]                FQ_AbortReport                                          abortReport,
			[In]                FQ_CompleteReport                                       completeReport,
			[In]                IntPtr                                                  callbackParam
			);

		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_LookupA@24" )]
		static extern public Int32 FQ_Lookup(
			[In]                IntPtr                                                  handle,
			[In, MarshalAs( UnmanagedType.LPStr ) ]                 string              searchText,
			[In]                UInt32                                                  timeout,
			[In]                FQ_AbortLookup                                          abortLookup,
			[In]                FQ_CompleteLookup                                       completeLookup,
			[In]                IntPtr                                                  callbackParam
			);
	
		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_ApplyCouponA@8" )]
		static extern public Int32 FQ_ApplyCoupon(
			[In]                IntPtr                                                  handle,
			[In, Out]           ref EFreqDLLWrapper.FQ_CouponInfo                       coupon
			);
	
		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_ResetCouponsA@12" )]
		static extern public Int32 FQ_ResetCoupons(
			[In]                IntPtr                                                  handle,
			[In]                ref IntPtr                                              coupons,
			[In]                Int32                                                   couponCount
			);
	
		// ********************************************************************
		[DllImport("efreq.dll", CharSet = CharSet.Auto, EntryPoint="_GetClaimIDA@24" )]
		static extern public void FQ_GetClaimID(
			[In]                IntPtr                                                  handle,
			[In, Out, MarshalAs( UnmanagedType.LPStr ) ]            StringBuilder       claimID,
			[In]                UInt32                                                  checkID,
			[In]                FQ_Date                                                 dob                                                    
			);
		
		// ********************************************************************
		// The text of a result code, as the callers log it and show it to the POS. A card text
		// carries {0}, which 062 fills with the first digits of the card. The texts are written
		// from the code names; the library's own wording is not known.
		public class Errors
		{
			/// <summary>
			/// The full code, low byte included, is kept here. Only the switch applies the mask, so
			/// the default text still shows the original value.
			/// </summary>
			private readonly int code;

			/// <summary>
			/// Any int is accepted, and nothing is checked until GetErrorMessage masks it.
			/// </summary>
			public Errors(int code)
			{
				this.code = code;
			}

			/// <summary>
			/// The method masks the code and returns a fixed template for each known class. For
			/// example, 0x0101 masks to 0x0100 and yields "Invalid card number {0}". Texts without
			/// {0} pass through string.Format unchanged.
			/// </summary>
			public string GetErrorMessage()
			{
				// Only the high byte names the error class; the low byte carries parameter flags.
				switch ((Error_Codes)(code & (int)Error_Codes.FQ_MASK_ERROR))
				{
					case Error_Codes.FQ_OK:								return "OK";
					case Error_Codes.FQ_ERROR_CARD_NUMBER:				return "Invalid card number {0}";
					case Error_Codes.FQ_ERROR_CARD_NUMBER_NOT_YET_ACTIVE:	return "Card {0} is not yet active";
					case Error_Codes.FQ_ERROR_CARD_NUMBER_CARD_EXPIRED:	return "Card {0} has expired";
					case Error_Codes.FQ_ERROR_SERIES:					return "Card series {0} is not valid here";
					// The low-byte flags, which tell which manager override applies, are not part
					// of this text; callers that need them must test the code against
					// FQ_MASK_PARAM.
					case Error_Codes.FQ_ERROR_MANAGER:					return "Manager approval is required";
					case Error_Codes.FQ_ERROR_NOT_LICENSED:				return "Loyalty is not licensed";
					// This covers the high byte 0x7F, so 0x7F03 also lands here.
					case Error_Codes.FQ_ERROR_IMMEDIATE_UNKNOWN:		return "Unknown error";
					case Error_Codes.FQ_ERROR_TIMEOUT:					return "Loyalty request timed out";
					case Error_Codes.FQ_ERROR_CANCEL:					return "Loyalty request cancelled";
					case Error_Codes.FQ_ERROR_CONNECTION:				return "Loyalty host connection error";
					case Error_Codes.FQ_ERROR_DISK:						return "Loyalty disk error";
					case Error_Codes.FQ_ERROR_OS:						return "Loyalty operating system error";
					case Error_Codes.FQ_ERROR_AUTHORIZATION:			return "Loyalty authorization error";
					case Error_Codes.FQ_ERROR_MANUAL_ENTRY:				return "Manual entry of card {0} is not allowed";
					case Error_Codes.FQ_ERROR_INACTIVE:					return "Card {0} is inactive";
					case Error_Codes.FQ_ERROR_OVERFLOW:					return "Loyalty overflow error";
					// This value equals FQ_MASK_ERROR, so any code whose high byte is 0xFF lands
					// here, for example 0xFF12.
					case Error_Codes.FQ_ERROR_DELAYED_UNKNOWN:			return "Unknown delayed error";
					// Any class not listed, including every FQ_LOG_* value and gaps such as
					// 0x0700, prints the whole code in decimal: 0x0705 gives "Error 1797".
					default:											return "Error " + code;
				}
			}
		}

		// ********************************************************************
		public static void LoadDll(string pathToDLL)
		{
			// The file name is appended after a backslash, so "C:\\POS\\bin" becomes
			// "C:\\POS\\bin\\efreq.dll". The caller passes the directory without a trailing
			// separator.
			string pathToEFreqDLL = pathToDLL + "\\efreq.dll";
			
			// Once loaded, the module stays in the process, and later DllImport("efreq.dll") calls
			// bind to it by base name. This only takes effect if it runs before the first FQ_
			// call; otherwise the normal DLL search order has already chosen a copy. The returned
			// handle is not kept.
			LoadLibrary(pathToEFreqDLL);
		}

	}

	// ********************************************************************
	// The codes the library hands to its FQ_Log callback. OkInfo and LogInfo are FQ_OK and
	// FQ_LOG_INFO; the three fatal causes have no number anywhere in the tree, so they take the
	// next parameter values under FQ_LOG_FATAL_DEFECT.
	public enum FQ_ErrorCode : int
	{
		/// <summary>
		/// These two names equal the Error_Codes values, so a code cast to either enum keeps the
		/// same meaning for 0 and 0xF000.
		/// </summary>
		OkInfo					= (int)EFreqDLLWrapper.Error_Codes.FQ_OK,
		LogInfo					= (int)EFreqDLLWrapper.Error_Codes.FQ_LOG_INFO,
		/// <summary>
		/// Masking splits these codes into 0xF100, which is FQ_LOG_FATAL_DEFECT, and a low byte of
		/// 1, 2 or 3. Errors has no case for 0xF100, so 0xF101 prints as "Error 61697".
		/// </summary>
		FatalOutdatedLib		= 0xF101,
		FatalWrongReceiptAppId	= 0xF102,
		FatalMultipleInit		= 0xF103
	}

	// ********************************************************************
	// The module kinds FQ_StartEx takes; only the network-connected module is started, and its
	// number is not given anywhere in the tree, so it is the first value.
	public enum FqModuleTypeEnum : int
	{
		e_FqModuleNetConnect	= 0
	}

	// ********************************************************************
	public delegate void FQ_CompleteApplyCoupon( 
		[In]					IntPtr										        callbackParam, 
		[In][MarshalAs( UnmanagedType.I1 ) ]		bool								couponApplied 
		); 

    // ********************************************************************
    public delegate void FQ_Notify(
        [In]                                                IntPtr                                                      moduleParam
        );
	
    // ********************************************************************
	public delegate void FQ_UpdateStoreConfiguration(
        [In]                                                IntPtr                                                      moduleParam,
		ref EFreqDLLWrapper.FQ_StoreConfiguration			        storeConfiguration
        );

    // ********************************************************************
    // The callbacks below are written from the methods that 054 and 062 hand to the library.
    public delegate void FQ_Log(
        [In]                                                IntPtr                                                      moduleParam,
        [In]                                                int                                                         code,
        [In, MarshalAs( UnmanagedType.LPStr ) ]             string                                                      message
        );

    // ********************************************************************
    public delegate void FQ_AbortAssign(
        [In]                                                IntPtr                                                      callbackParam,
        [In]                                                int                                                         errorCode,
        [In, MarshalAs( UnmanagedType.LPStr ) ]             string                                                      errorMessage
        );

    // ********************************************************************
    // Returns whether the proposed rewards are accepted (062's callbacks answer true or false).
    public delegate bool FQ_Propose(
        [In]                                                IntPtr                                                      callbackParam,
        [In]                                                int                                                         discountType,
        [In]                                                uint                                                        discountID,
        [In]                                                int                                                         priceChangeCount,
        [In, MarshalAs( UnmanagedType.LPArray, SizeParamIndex = 3 ) ] EFreqDLLWrapper.FQ_PriceChange[]                 priceChanges,
        [In, MarshalAs( UnmanagedType.LPStr ) ]             string                                                      refRejectionReason
        );

    // ********************************************************************
    public delegate void FQ_CompleteAssign(
        [In]                                                IntPtr                                                      callbackParam,
        [In, MarshalAs( UnmanagedType.LPStr ) ]             string                                                      memberText,
        [In, MarshalAs( UnmanagedType.LPStr ) ]             string                                                      checkText,
        [In, MarshalAs( UnmanagedType.LPStr ) ]             string                                                      voucherText
        );

    // ********************************************************************
    public delegate void FQ_AbortReport(
        [In]                                                IntPtr                                                      callbackParam,
        [In]                                                int                                                         errorCode,
        [In, MarshalAs( UnmanagedType.LPStr ) ]             string                                                      errorMessage
        );

    // ********************************************************************
    public delegate void FQ_CompleteReport(
        [In]                                                IntPtr                                                      callbackParam,
        [In, MarshalAs( UnmanagedType.LPStr ) ]             string                                                      voucherText
        );

    // ********************************************************************
    public delegate void FQ_AbortLookup(
        [In]                                                IntPtr                                                      callbackParam,
        [In]                                                int                                                         errorCode,
        [In, MarshalAs( UnmanagedType.LPStr ) ]             string                                                      errorMessage
        );

    // ********************************************************************
    public delegate void FQ_CompleteLookup(
        [In]                                                IntPtr                                                      callbackParam,
        [In]                                                int                                                         rowCount,
        [In]                                                int                                                         columnCount,
        [In, MarshalAs( UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr, SizeParamIndex = 2 ) ] string[]     columnNames,
        [In, MarshalAs( UnmanagedType.LPArray, SizeParamIndex = 1 ) ] EFreqDLLWrapper.FQ_LookupRow[]                   rows
        );

    // ********************************************************************
    public delegate void FQ_AbortApplyCoupon(
        [In]                                                IntPtr                                                      callbackParam,
        [In]                                                int                                                         errorCode,
        [In, MarshalAs( UnmanagedType.LPStr ) ]             string                                                      errorMessage
        );
}
