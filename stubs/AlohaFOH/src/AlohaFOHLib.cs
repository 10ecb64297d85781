// Stand-in for the POS front-of-house COM type library AlohaFOHLib: the interfaces of the FOH's
// functions object (FenviviaFuncs), its RAD API object (CARadApiClass: IARad*, SybeDor*), printer,
// transaction log, UPI utility and data objects, the peripheral and discount interception interfaces,
// and the records and enums they pass. The classes that carry them out are in the other files here.
using System;

namespace AlohaFOHLib
{
    public enum DISCOUNTTYPE
    {
        DISCOUNTTYPE_ANY = 0,
        DISCOUNTTYPE_ITEM = 1,
        COMP = 2,
    }

    public enum NOTIFYTRANSLOG_IDS
    {
    }

    public enum DEVICE_IDS
    {
    }

    public enum CASH_DROP_STATUS
    {
        CASH_DROP_NOT,
        CASH_DROP_DO,
        CASH_DROP_PENDING,
        CASH_DROP_NOT_AVAILABLE,
    }

    /// <summary>Depot enum numbers of the FOH's settings object.</summary>
    public enum AlohaEnumC
    {
        ENT_BIF_SETTINGS = 800,
    }

    /// <summary>Child enum numbers of the FOH's settings object.</summary>
    public enum FenviviaSetA
    {
        EST_CURRENTCHECK = 722,
    }

    /// <summary>
    /// Unlike interfaces imported from a COM type library, which carry ComImport, Guid and
    /// InterfaceType attributes, this interface and the others in this stub are plain .NET
    /// interfaces. An object from the real COM server therefore cannot be cast to any of them. Only
    /// .NET classes that implement them can stand behind them.
    /// </summary>
    public interface IInterceptMagcard
    {
        int InterceptMagcard(string bstrAccountNumber, string bstrCustomerName, string bstrExpirationDate, string bstrTrack1Info, string bstrTrack2Info, string bstrTrack3Info, string bstrRawMagcardData);
    }

    public interface IInterceptBarcode
    {
        int InterceptBarcode(string bstrBarcodeData);
    }

    public interface IInterceptDallasKey
    {
    }

    public interface IInterceptCompPromo
    {
        int InterceptDiscount(DISCOUNTTYPE typeOfDiscount, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int DiscountDatabaseId);
    }

    public interface IInterceptLoyaltyStatus
    {
        LoyaltyStateResult InterceptCheckLoyaltyStatus(int trancd_i, int eodcounter_i, int revenueCenterNumber_i, int queueID_i, int localStateId_i, int checkId_i);
        LoyaltyStateResult InterceptLoyaltyServerStatus(int checkId_i);
    }

    public interface IInterceptAlohaPeripherals
    {
        void RegisterMagcardInterceptor(IInterceptMagcard pIInterceptMagcard);
        void ReleaseMagcardInterceptor(IInterceptMagcard pIInterceptMagcard);
        void RegisterBarcodeInterceptor(IInterceptBarcode pIInterceptBarcode);
        void ReleaseBarcodeInterceptor(IInterceptBarcode pIInterceptBarcode);
    }

    public interface IInterceptAlohaPeripherals2 : IInterceptAlohaPeripherals
    {
        void RegisterDallasKeyInterceptor(IInterceptDallasKey pIInterceptDallasKey);
        void ReleaseDallasKeyInterceptor(IInterceptDallasKey pIInterceptDallasKey);
    }

    public interface InterceptAlohaPeripherals : IInterceptAlohaPeripherals
    {
    }

    public interface InterceptAlohaDiscounts
    {
        void RegisterAlohaDiscountInterceptor(IInterceptCompPromo pIInterceptCompPromo);
        void ReleaseAlohaDiscountInterceptor(IInterceptCompPromo pIInterceptCompPromo);
    }

    public interface InterceptLoyaltyStateRegister
    {
    }

    /// <summary>What a manager-confirmation dialog calls back; no caller names a member.</summary>
    public interface SybeDorManagerConfirmDialogCallback
    {
    }

    public interface FenviviaFuncs : IFenviviaFuncs24
    {
    }

    public interface FenviviaPrinter : IFenviviaPrinter
    {
    }

    public interface IFenviviaFuncs
    {
        int AddCheck(int TermId, int TableId);
        void AddCheckInfo(int TermId, int CheckId, string Name, string Value);
        string AddDeliveryCustomer(int TermId, string DataXML);
        int AddRefundTable(int TermId, int QueueId, int TableNum, string TableNameAsBSTR, int NumGuests, uint Reason, int ManagerId);
        int AddTable(int TermId, int QueueId, int TableNum, string TableName, int NumGuests);
        void AdjustPayment(int TermId, int CheckId, int PaymentId, double amount, double Tip);
        int ApplyCashPayment(int TermId, int CheckId, double amount);
        int ApplyComp(int TermId, int ManagerId, int CheckId, int CompTypeId, double dAmount, string Unit, string Name);
        int ApplyMemberPayment(int TermId, int CheckId, string MemberNumber, string MagcardData, double amount);
        int ApplyPayment(int TermId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo, string AuthCode);
        int ApplyPromo(int TermId, int ManagerId, int CheckId, int PromotionId, double dAmount, string Ident);
        int ApplySpecialMessage(int TermId, int CheckId, int ParentEntryId, string Message);
        void AssignDeliveryCustomer(int TermId, int CheckId, int QueueId, string DataXML);
        void AssignDeliveryDriver(int TermId, int DriverId, int TableId);
        void AssignEFreqMember(int TermId, int EmpId, int TableId, int CheckId, string EFreqMemberId, string EFreqTrackInfo, int MgrIdOverrideMaxChecks, int MgrIdOverrideMagCardOnly, int MgrIdOverrideSeriesUse);
        void AssignPriceChangeToTable(int terminalId, int TableId, int QueueId, int priceChangeId);
        string Authenticate(string Input);
        int AuthorizeOverrideMgr(int TermId, int ManualMgrNum, string ManualMgrPwd, string MgrMagCardPwd);
        void BeginGetCheck(int TermId, int CheckId);
        void BeginGetTable(int TermId, int TableNum, string TableNameAsBSTR);
        int BeginItem(int TermId, int CheckId, int ItemId, string ItemName, double Price);
        int BeginPivotSeatItem(int TermId, int CheckId, int ItemId, string ItemName, double Price, int SeatNum);
        void ChangePassword(int TermId, string Password, int bIsMagcard, int bClearOtherEmpsWithSameMagcard);
        void ChangePromiseTime(int TermId, int CheckId, int PromiseMinutes);
        int CheckCategoryRequirements(int TermId, int CheckId);
        void ClearDanglingOrderLock(int TermId);
        void ClearPassword(int TermId, int EmpId);
        void ClockIn(int TermId, int JobCodeId);
        void ClockOut(int TermId, double DeclaredTips);
        void CloseCheck(int TermId, int CheckId);
        void CloseTable(int TermId, int TableId);
        int ConfirmDrawerBalance(int TermId, int EmployeeId, double dBalance);
        void DeleteCheckout(int TermId, int EmpId);
        void DeleteClockout(int TermId, int EmpId);
        void DeleteComp(int TermId, int ManagerId, int CheckId, int CompId);
        void DeleteDeliveryCustomer(int TermId, string DataXML);
        void DeleteEFreqMember(int TermId, int EmpId, int TableId, int CheckId);
        void DeletePayment(int TermId, int CheckId, int PaymentId);
        void DeletePromo(int TermId, int ManagerId, int CheckId, int PromoId);
        void DeselectAllEntries(int TermId);
        void DeselectEntry(int TermId, int EntryId);
        void DeselectEntryAndChildren(int TermId, int CheckId, int EntryId);
        void DisplayMessage(string Message);
        void EditDeliveryCustomer(int TermId, string DataXML);
        void EndBreak(int TermId);
        void EndGetCheck(int TermId);
        void EndGetTable(int TermId);
        void EndItem(int TermId);
        int EnterItem(int CheckId, int ItemNum, double Price);
        int ExceptionModItem(int TermId, int ParentEntryId, int ExceptionModGroupId, int ItemId, string ItemName, double Price, int ModCodeId);
        double GetCheckBalance(int TermId, int CheckId);
        void GetCheckTotal(int CheckId, out double Subtotal, out double Tax);
        void HoldUnorderedEntriesOnCheck(int TermId, int CheckId, int SelectedOnly);
        int IsDrawerConfirmationNeeded(int TermId, int EmployeeId);
        int IsPivotSeating(int EmpId, int RevId);
        bool IsTableService();
        void LogDeboutMessage(string Text);
        int LogIn(int TermId, int ManualEmpNum, string ManualEmpPwd, string MagCardPwd);
        void LogOut(int TermId);
        string LookupDeliveryCustomer(int TermId, string QueryXML);
        void LookupEFreqMember(int TermId, int EmpId, string LookupText);
        void ManagerVoidItem(int TermId, int ManagerId, int CheckId, int EntryId, int VoidReasonId);
        void ManagerVoidSelectedItems(int TermId, int ManagerId, int CheckId, int VoidReasonId);
        int ModItem(int TermId, int ParentEntryId, int ItemId, string ItemName, double Price, int ModCodeId);
        int ModItemEx(int TermId, int ParentEntryId, int ModGroupId, int ItemId, string ItemName, double Price, int ModCodeId);
        void MoveSelectedEntries(int TermId, int ManagerId, int FromCheckId, int ToCheckId);
        void OrderItems(int TermId, int TableId, int OrderModeId);
        void PerformCashDrawerPaidInOut(int TermId, int EmpId, int MgrId, int DrawerId, double dAmount, int PetId, int bPrintChit);
        void PerformCheckout(int TermId, double DeclaredCash);
        void PerformCheckoutPaidInOut(int TermId, int EmpId, int MgrId, double dAmount, int PetId, int bPrintChit, int DrawerId, int TipEmpId, double dSales);
        void PrintCheck(int TermId, int CheckId);
        void ReassignEFreqMember(int TermId, int EmpId, int TableId, int CheckId);
        void RecallOrder(int TermId, int QueueId, int TableId);
        void RefreshCheckDisplay();
        void RenameTab(int TermId, int TableId, string tabNameAsBSTR);
        void ReopenCheck(int TermId, int EmployeeId, int CheckId);
        void ReportOnEFreqMember(int TermId, int EmpId, string EFreqMemberId);
        void ReportOnEFreqMemberOnCheck(int TermId, int EmpId, int CheckId);
        void ResetTerminal(int TermId);
        void SelectAllEntriesOnCheck(int TermId, int CheckId);
        void SelectAllEntriesOnCheckWithValue(int TermId, int CheckId, int Value);
        void SelectEntry(int TermId, int CheckId, int EntryId);
        void SelectEntryAndChildren(int TermId, int CheckId, int EntryId);
        void SelectEntryAndChildrenWithValue(int TermId, int CheckId, int EntryId, int Value);
        void SelectEntryWithValue(int TermId, int CheckId, int EntryId, int Value);
        void SelectEqualPayGuest(int TermId, int CheckId, int GuestToSelect);
        void SendStringToHardware(int TermId, DEVICE_IDS TypeOfDevice, int DeviceID, string StringToSend);
        void SetExpiredPassword(int TermId, int EmployeeId, string Password, int bIsMagcard);
        void SetObjectAttribute(int ObjectClassId, int ObjectId, string Name, string Value);
        void SetSeatName(int TermId, int TableId, int CheckId, int SeatNumber, string SeatName);
        void StartBreak(int TermId, int bIsBreakPaid, int TypeOfBreak);
        void StartBreakEx(int TermId, int BreakRuleId, int BreakDetailIndex);
        void TaxExemptCheck(int TermId, int CheckId, string TaxId, bool Exempt);
        int TransferEFreqMember(int TermId, int EmpId, int TableId, int OldCheckId, int NewCheckId, DateTime OldDOB, DateTime NewDOB);
        void UnassignDeliveryCustomer(int TermId, int CheckId, int QueueId, string DataXML);
        void UnassignEFreqMember(int TermId, int EmpId, int TableId, int CheckId);
        void VoidItem(int TermId, int CheckId, int EntryId, int VoidReasonId);
        void VoidSelectedItems(int TermId, int CheckId, int VoidReasonId);
        void AddSavedCardToTable(int TermId, int TableId, string TrackInfo);
        int AddTableSavedCard(int TermId, int QueueId, string trackInfoForTableName, int NumGuests);
        int ApplyPaymentEx(int TermId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo, string AuthCode, string startDate, string securityCode, string chipPinReaderId, string AVS, string validationCode, uint cvvPresenceIndicator);
        int ApplyPaymentSavedCard(int TermId, int CheckId, int TenderId, double amount, double Tip);
        void DenyPaymentForFiscalCheck(int TermId, int CheckId);
        void DisableHoldFunctionOnFOH(int TermId, int TableId, bool disableFeature);
        string GetCheckEntriesNew(int TermId, int CheckId);
        int IsSavedCardAttached(int TermId, int TableId);
        void LockTable(int TermId, int TableId);
        void PerformTipOut(int TermId, int EmpId, int MgrId, double amount, int PetId, int empReceivingTipId, int DrawerId, int printChit);
        void SwitchAndDisplayFOHScreen(int TermId, int CheckId, int screenID);
        void TransferATOOrderToServer(int TermId, int TableId);
        void UnlockTable(int TermId, int TableId);
        double GetDrawerBalance(int DrawerId);
        int[] GetDrawersAssignedToEmployee(int EmpId);
        int GetEFreqStatus(int TermId, int CheckId);
        int GetEmployeeIdFromLoginInfo(int TermId, int ManualEmpNum, string ManualEmpPwd, string EmpMagCardPwd);
        int[] GetEmployeesAssignedToDrawer(int DrawerId);
        void GetEqualPaySplitGuestCount(int TermId, int CheckId, out int NumberOfSplits);
        string GetExtendedEFreqError(int TermId);
        int GetMenuID(int TermId);
        int GetNewOrder(int TermId);
        string GetObjectAttribute(int ObjectClassId, int ObjectId, string Name);
        int GetPaymentStatus(int TermId, int PaymentId);
        void GetSeatTotal(int EmpId, int TableId, int SeatNum, out double Subtotal, out double Tax);
        void TransferTable(int TermId, int TableId, int FromEmployeeId, int ToEmployeeId);
        void AcceptTable(int TermId, int EmpId, int SourceTableId, int TargetTableId);
        int ModItemEx2(int TermId, int ParentEntryId, int ModGroupId, int ItemId, string ItemName, double Price, int ModCodeId, uint Unit);
        void LockOrderMode(int TermId, int CheckId);
        void UnlockOrderMode(int TermId, int CheckId);
    }

    public interface IAlohaData
    {
        byte[] GetAllObjects(string queryString);
        byte[] GetObjectById(string queryString, int Id);
    }

    public interface IFenviviaGiftCardActivation
    {
        int GetGiftCardActivationStatus(int TermId, int GiftCardId, out string Reason);
        void QueryGiftCardBalance(int TermId, string GiftCardData, bool IsSwipe);
        int SaleGiftCard(int TermId, int TableId, int CheckId, int ItemId, string GiftCardData, bool IsSwipe, double amount);
        int SaleGiftCardRange(int TermId, int TableId, int CheckId, int ItemId, double amount, int Quantity, string GiftCardDataStart, string GiftCardDataEnd, bool IsSwipe);
        void VoidGiftCard(int TermId, int TableId, int CheckId, int EntryId);
    }

    public interface IFenviviaPrinter
    {
        string GetAllPrinters();
        void PrintStream(string bszStream);
    }

    public interface IFenviviaTransLog2
    {
        void GetMessageSize(int uniqueId, out int sizeBlob);
        void PersistMessage(Guid appGUID, int uniqueId, int sizeBlob, ref byte blob);
        void ReadMessage(int uniqueId, int sizeBlob, out byte blob);
        void RegisterNotifyExternalMessage(Guid appGUID, NOTIFYTRANSLOG_IDS whatToNotify, object pFenviviaTransLogNotify);
    }

    public interface IUpiFohUtil
    {
        int ApplyDebitPayment(int TermId, int CheckId, int TenderId, double amount, double Tip, string TrackInfo, string PinBlock);
        int ApplyGiftCardPayment(int TermId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo);
        int PMSInquiry(int TermId, string AccountID, out string xmlResponse);
        int PMSPostTxn(int TermId, int CheckId, int TenderId, int PostType, int PaymentId, string AccountID, string Selection, int SelectionNum, double amount, double Tip, out string xmlResponse);
        int PMSPreauth(int TermId, string AccountID, double amount, out string xmlResponse);
        int ApplyPreAuth(int TermId, int CheckId, int TenderId, double amount, string CardId, string ExpDate, string TrackInfo, string startDate, string securityCode, string AVS);
        void ClosePreAuth(int TermId, int CheckId, double amount, double Tip, int PaymentId);
        int GetTenderIDFromCardNumber(int TermId, string CardNumber);
        void IncreasePreAuth(int TermId, int CheckId, double amount, int PaymentId);
        void PrintPreAuth(int TermId, int CheckId, double amount, int PaymentId);
        int ApplyGiftCardPaymentEx(int TermId, int ManagerId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo);
        int ApplyGiftCardPaymentEx2(int TermId, int ManagerId, int CheckId, int TenderId, double amount, double Tip, string CardId, string ExpDate, string TrackInfo, string validationCode, uint cvvPresenceIndicator);
    }

    public interface IARadApi10 : IARadApi9
    {
        void AddGratuity(int p0, int p1, double p2);
    }

    public interface IARadApi11 : IARadApi10
    {
        void AddEqualPay(int p0, int p1, int p2);
    }

    public interface IARadApi13 : IARadApi12
    {
        string GetExtendedEFreqError(int p0);
    }

    public interface IARadApi4 : IARadApi3
    {
        void QuantityPriceItem(int p0, int p1, double p2, bool p3);
    }

    public interface IARadApi7 : IARadApi6
    {
        ICheckEntry[] GetCheckEntries(int p0);
    }

    public interface IARadApi9 : IARadApi8
    {
        void SetHoldTime(int p0, int p1, int p2, int p3);
        void SplitSeatMoveSelection(int p0, int p1, int p2, int p3, int p4);
    }

    public interface IARadApiEmployeeMagneticCard
    {
        int IsEmployeeMagneticCardEnabled();
    }

    public interface IARadApiFutureOrder
    {
        void InjectingCachedOrder(int p0, int p1, int p2);
    }

    public interface IARadApiGetTable
    {
        void BeginGetTable(int p0, int p1, string p2);
        void EndGetTable(int p0);
    }

    public interface IARadApiGetTable2
    {
        void BeginGetTable2(int p0, int p1);
    }

    public interface IARadApiSeats2
    {
        void ChangeCurrentlySelectedSeat(int p0, int p1);
    }

    public interface IARadCheckItems
    {
        void ChangeSize(int p0, int p1, int p2, int p3);
        double GetMenuItemPrice(int p0, int p1, int p2, out bool p3);
    }

    public interface IARadCheckRounding
    {
        double GetCheckBalance(int p0, int p1);
        void GetCheckTotals(int p0, out double p1, out double p2, out double p3);
        bool IsRoundingActive(int p0);
        bool IsRoundingAdjustmentDisplayed(int p0);
    }

    public interface IARadCombineTables
    {
        void CombineTables(int p0, int p1, int[] p2);
        void DetachTables(int p0, int p1, int p2, int[] p3);
        CombinedTableGroupDetails[] GetAllCombinedTableGroups(int p0);
    }

    public interface IARadCustomReport
    {
        void PrintCustomReport(int p0, string p1);
    }

    public interface IARadFenviviaFuncs21
    {
        void SwitchAndDisplayFOHScreen(int p0, int p1, int p2);
    }

    public interface IARadFenviviaFuncs22 : IARadFenviviaFuncs21
    {
        void AddSavedCardToTable(int p0, int p1, string p2);
        int ApplyPaymentSavedCard(int p0, int p1, int p2, double p3, double p4);
        int IsSavedCardAttached(int p0, int p1);
        void LockTable(int p0, int p1);
        void UnlockTable(int p0, int p1);
    }

    public interface IARadFenviviaFuncs23 : IARadFenviviaFuncs22
    {
        ICheckEntryNewEx[] GetCheckEntriesNewEx(int p0, int p1);
    }

    public interface IARadFenviviaFuncs24 : IARadFenviviaFuncs23
    {
        void AcceptTable(int p0, int p1, int p2, int p3);
        void TransferTable(int p0, int p1, int p2, int p3);
    }

    public interface IARadFenviviaFuncs25 : IARadFenviviaFuncs24
    {
        void ForcedLockTable(int p0, int p1);
    }

    public interface IARadFenviviaFuncs26 : IARadFenviviaFuncs25
    {
        int AddTableForcedLocked(int p0, int p1, int p2, string p3, int p4);
    }

    public interface IARadGiftCardBalance
    {
        void GetGiftCardBalance(int p0, string p1, int p2);
    }

    public interface IARadIncludedModifiers
    {
        IncludedModifier[] GetIncludedModifiers();
    }

    public interface IARadObjectAttribute
    {
        void GetObjectAttributes(int p0, ref IKeyValuePair[] p1);
        void SetObjectAttributes(int p0, ref IKeyValuePair[] p1);
    }

    public interface IARadPackagePromo
    {
        void ApplyPackagePromo(int p0, int p1, int p2, int p3);
        void DeletePackagePromo(int p0, int p1, int p2, int p3, int p4);
    }

    public interface IARadQuantityCheckItem
    {
        void RepeatSelectedEntries(int p0, int p1, int p2);
    }

    public interface IARadRit
    {
        void InitializeRIT(int p0);
    }

    public interface IARadStoreItems
    {
        void StoreItems(int p0, int p1, int p2);
    }

    public interface IARadSurcharge
    {
        double GetTenderSurcharge(int p0, int p1, double p2);
    }

    public interface IARadTableTransfer2
    {
        int AcceptTransfer(int p0, int p1, int p2, int p3, int p4, string p5);
    }

    public interface IARadTenderDialog
    {
        void SetTenderDialogIdentField(int p0, string p1);
    }

    public interface IARadTenderGroups
    {
        TenderGroupTender[] GetTenderGroupTenders();
        TenderGroup[] GetTenderGroups();
    }

    public interface IARadTippablePayments
    {
        TippablePaymentObject[] GetTippablePayments(int p0);
    }

    public interface SybeDorAlohaBusinessObjects
    {
        int[] GetAllCheckIdsOnTable(int p0, int p1);
        CheckObject[] GetCheckObject(int p0, int p1);
        ItemInfoObject[] GetCurrentLocalStateItemInfo(int p0);
        EntryObject[] GetEntryObjectsOnCheck(int p0, int p1);
    }

    public interface SybeDorAlohaBusinessObjects2 : SybeDorAlohaBusinessObjects
    {
        EntryObject2[] GetEntryObjects2OnCheck(int p0, int p1);
    }

    public interface SybeDorAlohaBusinessObjects3 : SybeDorAlohaBusinessObjects2
    {
        CompObject[] GetCompObjectOnCheck(int p0, int p1);
        EntryObject3[] GetEntryObject3(int p0, int p1, int p2);
        EntryObject3[] GetEntryObjects3OnCheck(int p0, int p1);
        int[] GetPromoItemIds(int p0, int p1, int p2);
        PromoObject[] GetPromoObjectsOnCheck(int p0, int p1);
    }

    public interface SybeDorBeginItems
    {
        int BeginItem(int p0, int p1, int p2, string p3, double p4, int p5, int p6, int p7);
    }

    public interface SybeDorCashDrawer
    {
        void AtgAssignDrawer(int p0, int p1, int p2, int p3);
        void AtgOpenDrawer(int p0);
    }

    public interface SybeDorCashDropStatus
    {
        int GetCashDropStatus(int p0, int p1);
    }

    public interface SybeDorCheckInteraction
    {
        void AtgOrderItems(int p0, int p1, int p2);
    }

    public interface SybeDorClockInMessages
    {
        void AcknowledgeClockInMessage(int p0, string p1);
        int GetClockInMessage(int p0, string p1, out string[] p2);
        void GetPendingClockInMessageIds(int p0, int p1, int p2, out string[] p3);
    }

    public interface SybeDorEFreqHelper
    {
        void ApplyRealTimeDiscountsFromEFreq(int p0, int p1, int p2, int p3, int p4, int p5, ref eFreqPriceChange[] p6);
        void RemoveRealTimeEFrequencyDiscounts(int p0, int p1);
    }

    public interface SybeDorFenviviaHelper
    {
        void ResetLogoutTimer(int p0);
    }

    public interface SybeDorGetAlohaLicense
    {
        int GetHaspCode();
        int GetNumberLicensedTerminals();
    }

    public interface SybeDorGetCheckData
    {
        SeatDataObject[] AtgGetSeatData(int p0);
    }

    public interface SybeDorLoyaltyHelper
    {
        void AssignLoyaltyCards(int p0, int p1, int p2, int p3, ref LoyaltyMemberInfo[] p4);
        int[] GetEntriesForCard(int p0, int p1, int p2, string p3);
        string[] GetLoyaltyCardsOnCheck(int p0, int p1, int p2);
        void SetLoyaltyPrintText(int p0, int p1, int p2, string p3, string p4, string p5, string p6);
    }

    public interface SybeDorLoyaltyHelper2 : SybeDorLoyaltyHelper
    {
        int GetNumberOfVisitsForCard(string p0, int p1);
    }

    public interface SybeDorLoyaltyHelper4 : SybeDorLoyaltyHelper2
    {
        void ApplyProposeDiscountForLoyaltyCardEx(int p0, int p1, int p2, int p3, int p4, int p5, ref eFreqPriceChange[] p6, string p7, out string p8);
        void DeleteLoyaltyMemberFromCheck(int p0, int p1, int p2, ref LoyaltyMemberInfo[] p3);
    }

    public interface SybeDorLoyaltyHelper5 : SybeDorLoyaltyHelper4
    {
        void RemoveEFrequencyDiscounts(int p0, int p1, int p2, int p3, int p4, int p5, ref LoyaltyMemberInfo[] p6);
        void SetLoyaltyStoreAttributes(int p0, ref IKeyValuePair[] p1);
    }

    public interface SybeDorManagerConfirmDialog
    {
        void BeginManagerConfirmDialog(int p0, string p1, int p2, SybeDorManagerConfirmDialogCallback p3);
    }

    public interface SybeDorMessaging
    {
        void ProcessMessage(int p0, int p1, int p2, byte[] p3);
    }

    public interface SybeDorModifiers
    {
        int AddModifier(int p0, int p1, int p2, int p3, int p4, string p5, double p6, int p7);
        void DeleteModifier(int p0, int p1, int p2);
        void ReplaceModifier(int p0, int p1, int p2, int p3, string p4, double p5, int p6);
    }

    public interface SybeDorRefreshDisplay
    {
        void AtgRefreshDisplay(int p0, int p1);
    }

    public interface IFenviviaFuncs4 : IFenviviaFuncs
    {
    }

    public interface IFenviviaFuncs6 : IFenviviaFuncs4
    {
    }

    public interface IFenviviaFuncs7 : IFenviviaFuncs6
    {
    }

    public interface IFenviviaFuncs8 : IFenviviaFuncs7
    {
    }

    public interface IFenviviaFuncs10 : IFenviviaFuncs8
    {
    }

    public interface IFenviviaFuncs12 : IFenviviaFuncs10
    {
    }

    public interface IFenviviaFuncs13 : IFenviviaFuncs12
    {
    }

    public interface IFenviviaFuncs16 : IFenviviaFuncs13
    {
    }

    public interface IFenviviaFuncs17 : IFenviviaFuncs16
    {
    }

    public interface IFenviviaFuncs18 : IFenviviaFuncs17
    {
    }

    public interface IFenviviaFuncs19 : IFenviviaFuncs18
    {
    }

    public interface IFenviviaFuncs20 : IFenviviaFuncs19
    {
    }

    public interface IFenviviaFuncs22 : IFenviviaFuncs20
    {
    }

    public interface IFenviviaFuncs24 : IFenviviaFuncs22
    {
    }

    public interface IARadApi
    {
    }

    public interface IARadApi2 : IARadApi
    {
    }

    public interface IARadApi3 : IARadApi2
    {
    }

    public interface IARadApi5 : IARadApi4
    {
    }

    public interface IARadApi6 : IARadApi5
    {
    }

    public interface IARadApi8 : IARadApi7
    {
    }

    public interface IARadApi12 : IARadApi11
    {
    }

    public interface IUpiFohUtil2 : IUpiFohUtil
    {
    }

    public interface IUpiFohUtil3 : IUpiFohUtil2
    {
    }

    public interface IUpiFohUtil4 : IUpiFohUtil3
    {
    }

    public interface IUpiFohUtil5 : IUpiFohUtil4
    {
    }

    public interface IARadApiAddRefundTable
    {
    }

    public interface IARadApiClearDanglingOrderLock
    {
    }

    public interface IARadApiSetSeatName
    {
    }

    public interface IARadApiSuspendOrderingOnTable
    {
    }

    public interface IARadGetExtendedCheckData
    {
    }

    public struct EntryObject
    {
        public int Id;
        public int ItemId;
        public int Time;
    }

    public struct EntryObject2
    {
        public double Price;
        public int TypeValue;
    }

    public struct EntryObject3
    {
        public uint AffectAvailability;
        public uint ApplyItmQtyToMods;
        public uint AutoSendOrderMode;
        public uint AutoSendTimeInSecs;
        public uint CashcardAlreadySold;
        public uint Changed;
        public uint CourseNumber;
        public string DisplayChitName;
        public string DisplayLongName;
        public double DisplayMultiplier;
        public string DisplayName;
        public string DisplayPrice;
        public uint EmpNumber;
        public double EntryDisc;
        public double EntryExemptInclusiveTaxable;
        public double EntryIncGst;
        public double EntryInclusiveTax;
        public uint EntrySplit;
        public double EntrySurcharge;
        public double EntrySurchargeDisc;
        public double EntrySurchargeUnits;
        public uint EntryTime;
        public uint ExcludeFromDiscount;
        public uint ExemptIncTaxId;
        public uint FamilyStyleAdultCount;
        public uint FamilyStyleChildCount;
        public uint FamilyStyleGroupId;
        public double FamilyStyleMenuItemAdultPrice;
        public double FamilyStyleMenuItemChildPrice;
        public uint FamilyStyleOrderedAdultCount;
        public uint FamilyStyleOrderedChildCount;
        public uint FamilyStyleSubstituteGroupId;
        public uint GratuityId;
        public uint Id;
        public uint InclModPriceSubstItemId;
        public uint IsEntryQualifiedInQC;
        public uint IsFamilyStyleAddedItem;
        public uint IsFamilyStyleReorderedItem;
        public uint IsPLU;
        public uint ItemId;
        public double ItemMultiplier;
        public uint Level;
        public double ManualWtUnitPrice;
        public uint Menu;
        public double ModAmount;
        public uint ModChanged;
        public uint ModCode;
        public uint ModGroupIdx;
        public uint ModPosition;
        public string ModString;
        public uint Mode;
        public uint ModeOfRefillOnHold;
        public uint ModifierOverride;
        public uint NoDisplay;
        public double OAmount;
        public double OPrice;
        public double OTaxableAmount;
        public uint Origin;
        public double OriginalOPriceBeforePackagePromo;
        public double OriginalPriceBeforePackagePromo;
        public uint OriginalTaxId;
        public uint PercentGratuity;
        public uint Period;
        public uint PlacedOnHoldCount;
        public double Price;
        public uint PrintRefillCount;
        public uint PrintedOnHardCheck;
        public uint PrintedVoidOnHardCheck;
        public uint PromoRealId;
        public uint Quantity;
        public uint Refill;
        public uint RefillCount;
        public uint ReorderApprovalManager;
        public uint ReorderEntryParent;
        public uint RevenueId;
        public uint Routing;
        public uint SKUIndex;
        public uint Seat;
        public uint Selected;
        public uint SortLevel;
        public uint Split;
        public uint StatusMask;
        public uint Stored;
        public uint SubtypeId;
        public uint SubtypeValue;
        public uint SurchargeId;
        public uint TaxId;
        public uint TaxId2;
        public double TaxableAmount;
        public uint TermId;
        public uint Time;
        public uint TypeValue;
        public uint Units;
        public double UnitsExtended;
        public double UnsubPrice;
        public uint VRouting;
        public double Weight;
        public double XPrice;
        public double amount;
    }

    public struct CheckObject
    {
        public int OpenTime;
        public int OrderMode;
        public int RevenueId;
    }

    public struct CompObject
    {
        public uint CompTypeId;
        public uint Id;
        public uint ManagerNumber;
        public string Name;
        public uint NumItems;
        public double Original;
        public double Temp;
        public uint TimeApplied;
        public string Unit;
        public double amount;
    }

    public struct PromoObject
    {
        public uint Id;
        public string Ident;
        public uint MangerNumber;
        public double Nr;
        public uint NumItems;
        public double Original;
        public uint PromotionId;
        public uint QuickComboLevel;
        public double Temp;
        public uint TimeApplied;
        public double amount;
    }

    public struct ItemInfoObject
    {
        public int EntryId;
        public int ItemId;
    }

    public struct CombinedTableGroupDetails
    {
        public int[] CombinedTableDefIdList;
        public int EmployeeId;
        public int TableDefId;
        public int TableId;
    }

    public struct IncludedModifier
    {
        public int AutoAdd;
        public int ChargeMode;
        public int ImpliedModifier;
        public int ItemId;
        public int ModGroup;
        public int ModItem;
        public int PrintInKitchen;
        public int SequenceNumber;
    }

    public struct LoyaltyMemberInfo
    {
        public string CardNumber;
        public string Name;
    }

    public struct eFreqPriceChange
    {
        public int checkEntryId;
        public double newPrice;
    }

    public class ICheckEntry
    {
        public int EntryType;
        public int ItemId;
        public int Level;
        public string LongDisplayName;
        public int MenuItemId;
        public int ModifierCode;
        public double Price;
    }

    public class ICheckEntryNewEx
    {
        public uint ExemptIncTaxIdEx;
        public int bApplyItmQtyToModsEx;
        public int bExcludeFromDiscountEx;
        public int bIsEntryQualifiedInQCEx;
        public int bIsPLUEx;
        public int bManualWtUnitPriceEx;
        public int bModifierOverrideEx;
        public int bPrintedOnHardCheckEx;
        public int bPrintedVoidOnHardCheckEx;
        public int bRefillEx;
        public uint cashcard_already_soldEx;
        public int changedEx;
        public double dEntryExemptInclusiveTaxableEx;
        public double dEntryInclusiveTaxEx;
        public double dModAmtsEx;
        public string displayNameEx;
        public int entryIdEx;
        public uint entryTypeEx;
        public double entry_discEx;
        public double entry_inc_gstEx;
        public double entry_surchargeEx;
        public double entry_surcharge_discEx;
        public double entry_surcharge_unitsEx;
        public double fAmtEx;
        public double fOAmtEx;
        public double fOTaxableAmtEx;
        public double fOriginalOPriceBeforePackagePromoEx;
        public double fOriginalPriceBeforePackagePromoEx;
        public double fTaxableAmtEx;
        public int itemIdEx;
        public uint levelEx;
        public string longDisplayNameEx;
        public uint menuEx;
        public uint menuItemIdEx;
        public int mod_changedEx;
        public int mod_codeEx;
        public uint modeEx;
        public uint modifierCodeEx;
        public uint modifierGroupIdEx;
        public int nAutoSendOrderModeEx;
        public uint nCourseNumberEx;
        public uint nModeOfRefillOnHoldEx;
        public int nPlacedOnHoldCountEx;
        public uint nRefillCountEx;
        public double opriceEx;
        public uint originEx;
        public int original_idEx;
        public uint periodEx;
        public double priceEx;
        public uint printRefillCountEx;
        public int promo_real_idEx;
        public uint quantityEx;
        public uint rev_idEx;
        public uint routingEx;
        public uint seatEx;
        public int selectedEx;
        public int splitEx;
        public uint tax_idEx;
        public uint term_idEx;
        public int unitsEx;
        public double xpriceEx;
    }

    public struct IKeyValuePair
    {
        public int m_ObjectClass;
        public int m_ObjectId;
        public string m_Guid;
        public string m_Key;
        public string m_Value;
    }

    public struct TenderGroup
    {
        public int Id;
        public string Name;
    }

    public struct TenderGroupTender
    {
        public int GroupId;
        public int TenderId;
    }

    public struct TippablePaymentObject
    {
        public int PaymentId;
        public int CheckId;
        public int TenderId;
        public string CardTypeName;
        public string MaskedCCNumber;
        public double amount;
        public double Tip;
        public string CustomerName;
        public DateTime PaymentTime;
    }

    public struct SeatDataObject
    {
        public int SeatId;
        public double SeatSubtotal;
        public double SeatTax;
        public double SeatSecondaryTax;
        public double SeatDiscount;
        public double SeatSurcharge;
        public double SeatGratuity;
        public double SeatOrderModeCharge;
        public double SeatAdditionalCharge;
        public double SeatTotal;
    }

    /// <summary>The loyalty state a loyalty-status interceptor reports for a check: cleared, or work still pending.</summary>
    public enum LoyaltyStates
    {
        Cleared = 0,
        Pending = 1,
    }

    public struct LoyaltyStateResult
    {
        public int loyaltyState;
        public string stateMessage;
    }
}
