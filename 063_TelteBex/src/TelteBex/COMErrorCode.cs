/*
 * Names integer error codes as members of one int-backed enum, so a raw number can be cast to
 * COMErrorCode and then compared or printed by name. Values start at 1 and climb in blocks with
 * gaps between them: 1–121, 128–137, 144–153, then 256 onward up to 344. Every member has its own
 * number, so a cast from any listed number lands on exactly one name.
 */
namespace TelteBex
{
/// <summary>
/// No member has the value 0, so default(COMErrorCode), or a field never assigned, holds 0 and
/// matches no name: ToString gives "0" and Enum.IsDefined returns false. The type has no [Flags]
/// attribute, and ORing two codes yields another code's number. For example, 256 | 1 is 257, which
/// is ErrCOM_ConfigurationError, so a combined value cannot be split back into its parts.
/// </summary>
public enum COMErrorCode 
{ 
    /// <summary>
    /// The first block has no holes from 1 through 121, so a cast such as (COMErrorCode)18 gives
    /// ErrCOM_InvalidTable and (COMErrorCode)50 gives ErrCOM_TableInUse.
    /// </summary>
    ErrCOM_UnauthorizedCOMTerm = 1,
    ErrCOM_SomeoneAlreadyLoggedIn = 2,
    ErrCOM_CouldNotFindEmployeeFromId = 3,
    ErrCOM_InvalidEmpPassword = 4,
    ErrCOM_InvalidMagCard = 5,
    ErrCOM_EmpLoggedOnOtherTerm = 6,
    ErrCOM_NoOneLoggedIn = 7,
    ErrCOM_EmpAlreadyClockedIn = 8,
    ErrCOM_EmpToManyShiftsToday = 9,
    ErrCOM_EmpInvalidJobcode = 10,
    ErrCOM_UnknownEmpClockInError = 11,
    ErrCOM_EmpNotClockedIn = 12,
    ErrCOM_EmpNeedToCheckoutFirst = 13,
    ErrCOM_UnknownEmpClockOutError = 14,
    ErrCOM_NoCheckout = 15,
    ErrCOM_EmpAlreadyCheckedout = 16,
    ErrCOM_InvalidQueue = 17,
    ErrCOM_InvalidTable = 18,
    ErrCOM_OpenChecksOnTable = 19,
    ErrCOM_TableIsClosed = 20,
    ErrCOM_OnlyOneCheckPerTableAllowed = 21,
    ErrCOM_InvalidCheck = 22,
    ErrCOM_CheckHasUnorderedItems = 23,
    ErrCOM_CheckNotFullyTendered = 24,
    ErrCOM_InvalidPayment = 25,
    ErrCOM_NoLocalPrinter = 26,
    ErrCOM_InvalidTender = 27,
    ErrCOM_CheckIsClosed = 28,
    ErrCOM_CheckIsEmpty = 29,
    ErrCOM_EmpNotAssignedToDrawer = 30,
    ErrCOM_EmpDrawerNotLocal = 31,
    ErrCOM_TableActiveOnOtherTerm = 32,
    ErrCOM_InvalidItem = 33,
    ErrCOM_NoEntry = 34,
    ErrCOM_InvalidOrderMode = 35,
    ErrCOM_InvalidVoidReason = 36,
    ErrCOM_InvalidEntry = 37,
    ErrCOM_UnavailableItem = 38,
    ErrCOM_InvalidModCode = 39,
    ErrCOM_ModNotAuthForParentItem = 40,
    ErrCOM_ModReqsNotMet = 41,
    ErrCOM_ItemIsNOTOpenItem = 42,
    ErrCOM_NeedMoreCCInfo = 43,
    ErrCOM_EmpDrawerNotConfirmed = 44,
    ErrCOM_JobcodeCannotCloseChecks = 45,
    ErrCOM_BadCCTrackInfo = 46,
    ErrCOM_IllegalDeclaredTipsAmount = 47,
    ErrCOM_IllegalDeclaredCashAmount = 48,
    ErrCOM_TableNotFound = 49,
    ErrCOM_TableInUse = 50,
    ErrCOM_NoLocalCashier = 51,
    ErrCOM_EmpCannotTenderCash = 52,
    ErrCOM_CheckIsMissingItemsFromReqdCat = 53,
    ErrCOM_CheckHasPendingPayments = 54,
    ErrCOM_CheckIsFull = 55,
    ErrCOM_CouldNotPrintBackOfficeGiftCertificate = 56,
    ErrCOM_ToManyChecksOnTable = 57,
    ErrCOM_EntryAlreadySelected = 58,
    ErrCOM_InvalidSpecialMessage = 59,
    ErrCOM_InvalidMenu = 60,
    ErrCOM_NoPivotSeating = 61,
    ErrCOM_TooManySeats = 62,
    /// <summary>
    /// 63 is skipped. Casting an unlisted number still gives a COMErrorCode, but Enum.IsDefined
    /// returns false for it and ToString prints the bare number.
    /// </summary>
    /// <summary>
    /// The POS's "hall totals busy" error (ReqMsgFactory reads it from a failed check balance); no
    /// caller shows its number, so the free slot 63 is taken.
    /// </summary>
    HallTotalsBusy = 63,
    ErrCOM_NotSupportedInQuickService = 64,
    ErrCOM_NotSupportedInTableService = 65,
    ErrCOM_CannotAdjustFinalizedGiftCard = 66,
    ErrCOM_FinalizingGiftCard = 67,
    ErrCOM_CheckIsFromPreviousShift = 68,
    ErrCOM_EmployeeIsCheckedOut = 69,
    ErrCOM_InvalidExceptionModifierGroup = 70,
    ErrCOM_NotInExceptionModifierGroup = 71,
    ErrCOM_NoEntriesSelected = 72,
    ErrCOM_NoEntriesMoved = 73,
    ErrCOM_InvalidCompType = 74,
    ErrCOM_InvalidPromotion = 75,
    ErrCOM_InvalidComp = 76,
    ErrCOM_InvalidPromo = 77,
    ErrCOM_FOHCOM_CurrentlyBusy = 78,
    ErrCOM_FOHCOM_ServerException = 79,
    ErrCOM_CheckHasPaymentsPendingSignatureVerification = 80,
    ErrCOM_InvalidParameter = 81,
    ErrCOM_eFrequency_InvalidRequest = 82,
    ErrCOM_eFrequency_InvalidCardNumber = 83,
    ErrCOM_eFrequency_InvalidPrefix = 84,
    ErrCOM_eFrequency_RequireManagerOverride = 85,
    ErrCOM_eFrequency_UnknownError = 86,

	/// <summary>
	/// The tab-indented members from 87 to 121 continue the same count; indentation has no effect
	/// on the values they take.
	/// </summary>
	ErrCOM_ManagerNotClockedIn = 87,									
	ErrCOM_IllegalBreakTypeForShift = 88,								
	ErrCOM_IllegalComboOfBreakAndPaidForShift = 89,						
	ErrCOM_EmployeeCannotBreakWithOpenTables = 90,						
	ErrCOM_EmployeeOnBreak = 91,										
	ErrCOM_InvalidBreakTypeForEmployee = 92,							
	ErrCOM_EmployeeIsNotOnABreak = 93,									
	ErrCOM_EnforcedBreakTimesNotMet = 94,								
	ErrCOM_PasswordHasNonNumericChars = 95,								
	ErrCOM_SystemNotSetupToUsePasswords = 96,							
	ErrCOM_PasswordIsLessThanMinLength = 97,							
	ErrCOM_PasswordIsGreaterThanMaxLength = 98,							
	ErrCOM_EmpIsMagcardOnly = 99,										
	ErrCOM_ManagerMustClockout = 100,									
	ErrCOM_MagcardAlreadyInUse = 101,									
	ErrCOM_NoClearPasswordRights = 102,									
	ErrCOM_EmployeeIsTerminated = 103,									
	ErrCOM_EmployeeIsLockedOnAnotherTerminal = 104,						
	ErrCOM_EmpCurrentlyClockedIn = 105,									
	ErrCOM_EmpCannotDeleteClockoutEmpHasNoShift = 106,					
	ErrCOM_EmpNotScheduledToWork = 107,									
	ErrCOM_EmpCannotWorkAnotherShift = 108,								
	ErrCOM_EmpCannotClockOutYet = 109,									
	ErrCOM_CannotFindDrawerForEmployee = 110,							
	ErrCOM_DrawerCurrentlyAssignedToAnotherEmployee = 111,				
	ErrCOM_EmpsPasswordWasClearedButPasswordProvided = 112,				
	ErrCOM_EmployeeIsCheckedIn = 113,									
	ErrCOM_NeedManagerToCheckoutEmp = 114,								
	ErrCOM_NoDeleteClockoutRights = 115,								
	ErrCOM_NoDeleteCheckoutRights = 116,								
	ErrCOM_InvalidResetPasswordState = 117,								
	ErrCOM_SetExpiredPasswordRequired = 118,								
	ErrCOM_SetClearedPasswordRequired = 119,								
	ErrCOM_SetUninitPasswordRequired = 120,
	ErrCOM_RequiresMgrOverride = 121,
    /// <summary>
    /// The numbers 122 through 127 have no member, so casting one of them gives an unnamed value.
    /// ErrCOM_InsufficientAccessLevel sits at 128, not at 122.
    /// </summary>
    ErrCOM_InsufficientAccessLevel = 128,
    ErrCOM_InvalidRequest = 129,
    ErrCOM_UnableToReopenCheckToEmployee = 130,
    ErrCOM_CheckHasAnOverPayment = 131,
    ErrCOM_InvalidGetCheckContext = 132,
    ErrCOM_OperationFailed = 133,
    ErrCOM_InvalidOrderNumber = 134,
	ErrCOM_DriverMileageRequired = 135,

	ErrCOM_TerminalNotFound = 136,
	ErrCOM_TerminalNotAnRIT = 137,

    /// <summary>
    /// After ErrCOM_TerminalNotAnRIT at 137, the numbers 138 through 143 are unused, and this block
    /// runs from 144 to 153.
    /// </summary>
    ErrCOM_InvalidRITHost = 144,
    ErrCOM_MaxNumberOfVirtualTerminals = 145,
    ErrCOM_DefaultQueueNotDefined = 146,
    ErrCOM_SourceOrTargetSeatNotAvailable = 147,
    ErrCOM_SplitSeatAtleastOneSeatRequired = 148,
    ErrCOM_InactiveHouseAccount = 149,
    ErrCOM_HouseAccountNotFound = 150,
    ErrCOM_MembershipLiquorPoolException = 151,
    ErrCOM_NoMembershipChargePrivileges = 152,
    ErrCOM_MembershipAccountExpired = 153,

    /// <summary>
    /// The numbers 154 through 255 have no member and the next block starts at 256. A test such as
    /// code &lt; 256 therefore splits the listed codes into 1–153 and 256–344.
    /// </summary>
    ErrCOM_MemberNotFound = 256,
    ErrCOM_ConfigurationError = 257,
    ErrCOM_InvalidGiftCard = 258,
    ErrCOM_PMSInactive = 259,
    ErrCOM_NotAPMSPayment = 260,
    ErrCOM_PMSPaymentIdRequired = 261,
    ErrCOM_EmpCannotDeletePayment = 262,

    ErrCOM_EDCInactive = 263,
    ErrCOM_DrawerNotFound = 264,
    ErrCOM_IllegalIdent = 265,
    ErrCOM_ModLevelMaxReached = 266,
    ErrCOM_InvalidScreenHandle = 267,
    ErrCOM_InvalidButtonFunc = 268,

    /// <summary>
    /// The numbers 269 through 271 are unused, between ErrCOM_InvalidButtonFunc at 268 and this
    /// member at 272.
    /// </summary>
    ErrCOM_RecallOrderNotAllowed = 272,

    ErrCOM_GiftCardRestrictionViolation = 273,

    ErrCOM_TenderIDAndCardNumberDontMatch = 274,
    ErrCOM_NoPaymentAtNonTenderingTerminal = 275,
	ErrCOM_NoCloseCheckAtNonTenderingTerminal = 276,

    ErrCOM_StaticEmployeeClockInOtherTerminal = 277,
    ErrCOM_NoStaticEmployeeClockOut = 278,
    ErrCOM_EmpHasOpenCheck = 279,
    ErrCOM_NoSavedCardInfo = 280,
    /// <summary>
    /// The numbers 281 and 282 are unused, and numbering resumes here at 283.
    /// </summary>
    ErrCOM_TerminalIntristic = 283,
    ErrCOM_TableTransferDisabled = 284,
    ErrCOM_EmpIsThumbScannerOnly = 285,
    ErrCOM_OrderModeIsLocked = 286,
    ErrCOM_CompRequirementsNotMet = 287,
    ErrCOM_InternalError = 288,
    ErrCOM_SecurePinPadError = 289,
    ErrCOM_SecurePinPadError2 = 290,
    ErrCOM_SecurePinPadError3 = 291,
    ErrCOM_TableForcedLocked = 292,
    ErrCOM_EmpIsDallasKeyOnly = 293,
    ErrCOM_DialogPending = 294,
    ErrCOM_DialogCanceled = 295,
    ErrCOM_DialogClosedOnForceLogout = 296,
    ErrCOM_SerializationEntityNotFound = 297,
    ErrCOM_SerializationTypeNotFound = 298,
    ErrCOM_SerializationFunctionNotImplemented = 299,
    ErrCOM_SerializationParseError = 300,
    ErrCOM_SerializationQueryBuilderError = 301,
    /// <summary>
    /// The numbers 302 and 303 are unused, so this member follows
    /// ErrCOM_SerializationQueryBuilderError at 301 with a gap of two.
    /// </summary>
    ErrCOM_CannotAcceptTableToSelf = 304,
    ErrCOM_OperationRejectedByInterceptor = 305,
    ErrCOM_PendingInterceptedOperation = 306,
    /// <summary>
    /// The numbers 307 and 308 are unused.
    /// </summary>
    ErrCOM_InvalidArgument = 309,
    ErrCOM_InvalidItemGroupList = 310,
    ErrCOM_NoLoyaltyCard = 311,
    ErrCOM_LoyaltyRemoveDiscountFailed = 312,
    ErrCOM_FunctionRetired = 313,
    /// <summary>
    /// The numbers 314 through 319 are unused. This member stands alone at 320, and 321 through 329
    /// are also unused before ErrCOM_CombineTablesNotAllowed at 330.
    /// </summary>
    ErrCOM_TableOrderingSuspended = 320,
    ErrCOM_CombineTablesNotAllowed = 330,
    ErrCOM_TableProcessingGiftCard = 331,
    ErrCOM_CombineTablesFailed = 332,
    ErrCOM_DetachTablesFailed = 333,
    ErrCOM_GetCombinedTablesFailed = 334,
    ErrCOM_FailedToInitializeSafeArray = 335,
    ErrCOM_FailedSafeArrayCopy = 336,
    ErrCOM_FailedGetRecordInfoFromGuids = 337,
    ErrCOM_FailedSafeArrayPutElement = 338,
    /// <summary>
    /// The highest number is 344. A new code must take a number not already used anywhere in this
    /// list, including in the gaps.
    /// </summary>
    ErrCOM_FailedSafeArrayAccessData = 339,
    // The result of a discount call before the POS has answered: no item, or nothing found, to apply it to.
    FbNOITEM = 340,
    /// <summary>
    /// These members and the ones below drop the ErrCOM_ prefix, as HallTotalsBusy does.
    /// Enum.GetNames still lists them, but a filter on names starting with ErrCOM_ would leave out
    /// 340–344 and 63.
    /// </summary>
    FbNotFound = 341,
    // Codes that the automation API (013) reports of its own.
    OpsCannotStoreItem = 342,
    ISPE_INVALIDTABLE = 343,
    FAIL = 344
}  
}
