// Stand-in for the POS front-of-house activity interception type library (INTERCEPTACTIVITYLib):
// the interfaces the FOH calls on an activity interceptor, the licence interface it asks for,
// and the event-notification and card-detail types it passes. The FOH driver in ../Driver raises them.
namespace INTERCEPTACTIVITYLib
{
    /// <summary>Kinds of event the FOH reports through EventNotification (the activity receiver's copy in 068 lists the same).</summary>
    public enum ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES
    {
        ALOHAACTIVITY_EVENT_BEGIN_REPEAT,
        ALOHAACTIVITY_EVENT_END_REPEAT,
        ALOHAACTIVITY_EVENT_BEGIN_QUANTITY,
        ALOHAACTIVITY_EVENT_END_QUANTITY,
        ALOHAACTIVITY_EVENT_ENTER_CLOSE_SCREEN
    }

    /// <summary>The licence text an interceptor hands to the FOH.</summary>
    public interface IActivityLicense
    {
        string GetLicInfo();
    }

    /// <summary>A loyalty card the FOH reports on a check.</summary>
    public struct CardDetail
    {
        public string CardNumber;
        public string TrackInfo;
    }

    /// <summary>A gift-card balance answer the FOH reports.</summary>
    public struct CardDataInfo
    {
        public int IsElectronicBenefitTransfer;
        public double authAmount;
        public int cardBalanceValid;
        public int entryMethod;
        public int offline;
        public string reason;
        public string szBaseCurrencyCode;
        public string szBaseNewBalance;
        public string szBasePrevBalance;
        public string szExchangeRate;
        public int transCode;
    }

    /// <summary>
    /// In this stub the interface is a plain managed declaration, without the ComImport, Guid and
    /// InterfaceType attributes that a type-library import puts on every interface, so a COM object
    /// can't be cast to it here through its interface identifier.
    /// </summary>
    public interface IInterceptAlohaActivity
    {
        void AcceptTable(int EmployeeId, int FromTableId, int ToTableId);
        void AddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);
        void AddTab(int EmployeeId, int FromTableId, int ToTableId);
        void AdjustPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);
        void AdvanceOrder(int EmployeeId, int QueueId, int TableId);
        void ApplyComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId);
        void ApplyPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);
        void ApplyPromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);
        void AssignCashDrawer(int EmployeeId, int DrawerId, int IsPublic);
        void AuthorizePayment(int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult);
        void Bump(int TableId);
        void CancelAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);
        void CarryoverId(int Type, int OldId, int NewId);
        void ChangeItemSize(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);
        void ClockIn(int EmployeeId, string EmpName, int JobcodeId, string JobName);
        void ClockOut(int EmployeeId, string EmpName);
        void CloseCheck(int EmployeeId, int QueueId, int TableId, int CheckId);
        void CloseTable(int EmployeeId, int QueueId, int TableId);
        void CombineOrder(int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId);
        void CurrentCheckChanged(int TermId, int TableId, int CheckId);
        void Custom(string Name);
        void DeassignCashDrawer(int EmployeeId, int DrawerId, int IsPublic);
        void DeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId);
        void DeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId);
        void DeletePayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);
        void DeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);
        void EndOfDay(int IsMaster);
        void EnrollEmployee(int EmployeeId, int numTries);
        void EventNotification(int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification);
        void FileServer(string serverName);
        void FileServerDown();
        void FinalBump(int TableId);
        void HoldItems(int EmployeeId, int QueueId, int TableId, int CheckId);
        void IAmMaster();
        void InitializationComplete();
        void LockOrder(int TableId);
        void LogIn(int EmployeeId, string Name);
        void LogOut(int EmployeeId, string Name);
        void MasterDown();
        void ModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);
        void NameOrder(int EmployeeId, int QueueId, int TableId, string Name);
        void NameOrder(int EmployeeId, int QueueId, int TableId, string Name, int CheckId);
        void OnClockTick();
        void OpenCheck(int EmployeeId, int QueueId, int TableId, int CheckId);
        void OpenItem(int EmployeeId, int EntryId, int ItemId, string Description, double Price);
        void OpenTable(int EmployeeId, int QueueId, int TableId, int TableDefId, string Name);
        void OrderItems(int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId);
        void OrderScreen_TableCheckSeatChanged(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum);
        void PostDeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId);
        void PostDeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId);
        void PostDeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);
        void PreModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);
        void ReassignCashDrawer(int EmployeeId, int DrawerId);
        void ReopenCheck(int EmployeeId, int QueueId, int TableId, int CheckId);
        void RerouteDisplayBoard(int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly);
        void SaveTab(int EmployeeId, int TableId, string Name);
        void SetMasterTerminal(int TerminalId);
        void SetQuickComboLevel(int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId, int nLevel, int nContext);
        void SettleInfoChanged(string SettleInfo);
        void Shutdown();
        void SpecialMessage(int EmployeeId, int MessageId, string Message);
        void SplitCheck(int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType);
        void StartAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice);
        void Startup(int hMainWnd);
        void TableToShowOnDispBChanged(int nTermID, int TableId);
        void TransferTable(int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck);
        void UnlockOrder(int TableId);
        void UpdateItems(int EmployeeId, int QueueId, int TableId, int CheckId);
    }

    public interface IInterceptAlohaActivity2 : IInterceptAlohaActivity
    {
    }

    public interface IInterceptAlohaActivity3 : IInterceptAlohaActivity2
    {
    }

    public interface IInterceptAlohaActivity4 : IInterceptAlohaActivity3
    {
    }

    public interface IInterceptAlohaActivity5 : IInterceptAlohaActivity4
    {
    }

    public interface IInterceptAlohaActivity6 : IInterceptAlohaActivity5
    {
    }

    public interface IInterceptAlohaActivity7 : IInterceptAlohaActivity6
    {
    }

    public interface IInterceptAlohaActivity8 : IInterceptAlohaActivity7
    {
    }

    public interface IInterceptAlohaActivity9 : IInterceptAlohaActivity8
    {
    }

    public interface IInterceptAlohaActivity10 : IInterceptAlohaActivity9
    {
    }

    public interface IInterceptAlohaActivity11 : IInterceptAlohaActivity10
    {
        void EnterFenviviaScreen(int TermId, int ScreenId);
        void ExitFenviviaScreen(int TermId, int ScreenId);
    }

    public interface IInterceptAlohaActivity12 : IInterceptAlohaActivity11
    {
        void KitchenOrderStatus(string Orders);
        void PostLockOrder(int TermId);
        void PostUnlockOrder(int TermId);
        void RenameTab(int TermId, int CheckId, string tabName);
        void SpoolMode(int TermId, int SpoolMode);
        void UpdateDisplayBoard(int DisplayBoardID, int TerminalId, int CheckId);
    }

    public interface IInterceptAlohaActivity13 : IInterceptAlohaActivity12
    {
    }

    public interface IInterceptAlohaActivity14 : IInterceptAlohaActivity13
    {
    }

    public interface IInterceptAlohaActivity15 : IInterceptAlohaActivity14
    {
    }

    public interface IInterceptAlohaActivity16 : IInterceptAlohaActivity15
    {
    }

    public interface IInterceptAlohaActivity17 : IInterceptAlohaActivity16
    {
        void AddDeferredModifier(int EmployeeId, int QueueId, int TableId, int CheckId, int ParentEntryId, int ModGroupId, string ModGroupName);
        void RemoveDeferredModifier(int EmployeeId, int QueueId, int TableId, int CheckId, int ParentEntryId, int ModGroupId);
    }

    public interface IInterceptAlohaActivityVer2
    {
        void AcceptTable(int SourceTermId, int EmployeeId, int FromTableId, int ToTableId);
        void ActivateFloatingDashboardByTerminal(int TermId, int dashboardId);
        void ActivatePinPad(int TermId);
        void AddDeferredModifier(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int ParentEntryId, int ModGroupId, string ModGroupName);
        void AddItem(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);
        void AddTab(int SourceTermId, int EmployeeId, int FromTableId, int ToTableId);
        void AdjustPayment(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);
        void AdvanceOrder(int SourceTermId, int EmployeeId, int QueueId, int TableId);
        void ApplyComp(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId);
        void ApplyPayment(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);
        void ApplyPromo(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);
        void AssignCashDrawer(int SourceTermId, int EmployeeId, int DrawerId, int IsPublic);
        void AuthorizePayment(int SourceTermId, int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult);
        void BeginLogMergeByMaster(int MasterTermId, int MergedTermId, string FileServerName);
        void BeginTransaction(int TermId, string txnKey, int EmployeeId, double amount, double tip);
        void Bump(int SourceTermId, int TableId);
        void CancelAddItem(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);
        void CancelTransaction(int TermId);
        void CarryoverId(int SourceTermId, int Type, int OldId, int NewId);
        void ChangeItemSize(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);
        void ClockIn(int SourceTermId, int EmployeeId, string EmpName, int JobcodeId, string JobName);
        void ClockOut(int SourceTermId, int EmployeeId, string EmpName);
        void CloseCheck(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId);
        void CloseTable(int SourceTermId, int EmployeeId, int QueueId, int TableId);
        void CombineOrder(int SourceTermId, int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId);
        void CurrentCheckChanged(int SourceTermId, int TableId, int CheckId);
        void Custom(int SourceTermId, string Name);
        void DeassignCashDrawer(int SourceTermId, int EmployeeId, int DrawerId, int IsPublic);
        void DeleteComp(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId);
        void DeleteItems(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId);
        void DeleteLoyaltyMember(int SourceTermId, int CheckId, string CardNumber);
        void DeletePayment(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);
        void DeletePromo(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);
        void DisableFloatingDashboardByTerminal(int TermId);
        void DisplayBankResponseMessages(int TermId, string bankResponse);
        void EmployeeMagneticCardEnabled(int TermId, int enabled);
        void EnrollEmployee(int SourceTermId, int EmployeeId, int numTries);
        void EnterFenviviaScreen(int TermId, int ScreenId);
        void EndOfDay(int SourceTermId, int IsMaster);
        void EventNotification(int SourceTermId, int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification);
        void ExitFenviviaScreen(int TermId, int ScreenId);
        void FileServer(int SourceTermId, string serverName);
        void FileServerDown(int SourceTermId);
        void FinalBump(int SourceTermId, int TableId);
        void GenericPinPadCommand(int TermId, string input);
        void GiftCardBalance(int TermId, int CardId, ref CardDataInfo CardDetail);
        void HoldItems(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId);
        void IAmMaster(int SourceTermId);
        void InitializationComplete(int SourceTermId);
        void ItemAvailability(int TermId, int ItemId, int itemCount);
        void KitchenOrderStatus(int SourceTermId, string Orders);
        void LiveRefreshComplete(int TermId);
        void LiveRefreshDetected(int TermId);
        void LiveRefreshLockoutStart(int TermId);
        void LiveRefreshStarted(int TermId);
        void LockOrder(int SourceTermId, int TableId);
        void LogIn(int SourceTermId, int EmployeeId, string Name);
        void LogMergedByMaster(int MasterTermId, int MergedTermId, string FileServerName);
        void LogOut(int SourceTermId, int EmployeeId, string Name);
        void LoyaltyMemberItemListUpdated(int TermId, int EmployeeId, int TableId, int QueueId, string[] UpdatedMemberList);
        void MasterDown(int SourceTermId);
        void MasterSyncedMyLog(int LocalTermId, int MasterTermId, string FileServerName);
        void ModifyItem(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);
        void NameOrder(int SourceTermId, int EmployeeId, int QueueId, int TableId, string Name);
        void NameOrder(int SourceTermId, int EmployeeId, int QueueId, int TableId, string Name, int CheckId);
        void OnClockTick(int SourceTermId);
        void OpenCheck(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId);
        void OpenItem(int SourceTermId, int EmployeeId, int EntryId, int ItemId, string Description, double Price);
        void OpenTable(int SourceTermId, int EmployeeId, int QueueId, int TableId, int TableDefId, string Name);
        void OrderItems(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId);
        void OrderItems(int SourceTermId, int OrderTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId);
        void OrderScreen_TableCheckSeatChanged(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum);
        void PostDeleteComp(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId);
        void PostDeleteItems(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId);
        void PostDeletePromo(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);
        void PostLockOrder(int SourceTermId, int TableId);
        void PostUnlockOrder(int SourceTermId, int TableId);
        void PreModifyItem(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);
        void ReassignCashDrawer(int SourceTermId, int EmployeeId, int DrawerId);
        void RemoveDeferredModifier(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int ParentEntryId, int ModGroupId);
        void RenameTab(int SourceTermId, int CheckId, string tabName);
        void ReopenCheck(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId);
        void ReqMasterToSyncMyLog(int LocalTermId, int MasterTermId, string FileServerName);
        void RerouteDisplayBoard(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly);
        void ResetPinPad(int TermId);
        void SaveTab(int SourceTermId, int EmployeeId, int TableId, string Name);
        void SeatNameChanged(int TermId, int TableId, int seatNumber, string seatName);
        void SetMasterTerminal(int SourceTermId, int TerminalId);
        void SetQuickComboLevel(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId, int nLevel, int nContext);
        void SettleInfoChanged(int SourceTermId, string SettleInfo);
        void Shutdown(int SourceTermId);
        void SpecialMessage(int SourceTermId, int EmployeeId, int MessageId, string Message);
        void SplitCheck(int SourceTermId, int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType);
        void SpoolMode(int SourceTermId, int SpoolMode);
        void Startup(int SourceTermId, int hMainWnd);
        void StartAddItem(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice);
        void SystemEventCalled(int TermId, int eventType, int idChanged);
        void TableToShowOnDispBChanged(int SourceTermId, int nTermID, int TableId);
        void TransferTable(int SourceTermId, int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck);
        void UnlockOrder(int SourceTermId, int TableId);
        void UpdateDisplayBoard(int SourceTermId, int DisplayBoardID, int TerminalId, int CheckId);
        void UpdateItems(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId);
    }

    public interface IInterceptAlohaActivityVer2_2 : IInterceptAlohaActivityVer2
    {
    }

    public interface IInterceptAlohaActivityVer2_3 : IInterceptAlohaActivityVer2_2
    {
    }

    public interface IInterceptAlohaActivityVer2_4 : IInterceptAlohaActivityVer2_3
    {
    }

    public interface IInterceptAlohaActivityVer2_5 : IInterceptAlohaActivityVer2_4
    {
    }

    public interface IInterceptAlohaActivityVer2_6 : IInterceptAlohaActivityVer2_5
    {
    }

    public interface IInterceptAlohaActivityVer2_7 : IInterceptAlohaActivityVer2_6
    {
    }

    public interface IInterceptAlohaActivityVer2_8 : IInterceptAlohaActivityVer2_7
    {
    }

    public interface IInterceptAlohaActivityVer2_9 : IInterceptAlohaActivityVer2_8
    {
    }

    public interface IInterceptAlohaActivityVer2_10 : IInterceptAlohaActivityVer2_9
    {
    }

    public interface IInterceptAlohaActivityVer2_11 : IInterceptAlohaActivityVer2_10
    {
    }

    public interface IInterceptAlohaActivityVer2_12 : IInterceptAlohaActivityVer2_11
    {
    }

    public interface IInterceptAlohaActivityVer2_13 : IInterceptAlohaActivityVer2_12
    {
    }

    public interface IInterceptAlohaActivityVer2_14 : IInterceptAlohaActivityVer2_13
    {
    }

    public interface IInterceptAlohaActivityVer2_15 : IInterceptAlohaActivityVer2_14
    {
    }

    public interface IInterceptAlohaActivityVer2_16 : IInterceptAlohaActivityVer2_15
    {
    }

    public interface IInterceptAlohaActivityVer2_17 : IInterceptAlohaActivityVer2_16
    {
    }

    public interface IInterceptAlohaActivityVer2_18 : IInterceptAlohaActivityVer2_17
    {
    }

}
