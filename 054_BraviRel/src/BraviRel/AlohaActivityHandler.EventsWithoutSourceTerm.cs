/*
 * Receives Aloha point-of-sale activity and printing callbacks and turns a few of them into log
 * lines, check tracking, barcode screen notices and loyalty transaction work, while the many
 * handlers with empty bodies accept their event and ignore it. Some overloads without a source
 * terminal id forward to a terminal-aware form, supplying AtgSettings.Instance.TermNum or
 * GetLocalTerminalId(). The loyalty work runs from AcceptTable, which loads transaction data for
 * each check on the destination table, and from ApplyPayment, which refreshes the gift card tender
 * total; both read and write the transaction map reached through
 * cashierActivity.EFreqTransactionMapHandler. PreModifyItem starts check tracking, and ModifyItem
 * or AddItem ends it for the same check id. Several paths are gated by FeatureFlags ids: some run
 * only while a flag is enabled, others return early when one is.
 */
namespace BraviRel
{
    using System;
    using System.Collections.Generic;

    using INTERCEPTACTIVITYLib;

    using AlohaFOHLib;

    using InterceptPrinting;

    using TelteBex;
    using DaltaDex;

    /// <summary>
    ///     Implements alohaactivitylib in order to receive events from the Aloha POS system.
    /// </summary>
    public partial class AlohaActivityHandler : IInterceptAlohaActivityVer2_18, IActivityLicense, IInterceptAlohaPrinting2, IInterceptAlohaPrinting, IInterceptPrintLicense
    {
        /// <summary>
        /// Writes a framing log line that marks the start or end of a handler, but only while
        /// feature flag 144 is enabled; otherwise it does nothing. The separator is 25 '='
        /// characters, so for name "X" with begins true the line is "/", 25 '=', " X ", 25 '=',
        /// "\", and with begins false the slashes are swapped. Both formats are verbatim strings,
        /// so the backslash is written literally. NoInlining, as on every handler here, stops the
        /// JIT from inlining the method, so each handler keeps its own stack frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeboutAlohaActivityMethod(string name, bool begins)
        {
            if(FeatureFlags.FeatureFlags.IsEnabled(144)){
                string separator = new string('=', 25);
                if (begins)
                {
                    logWriter.Write(@"/{0} {1} {0}\", separator, name);
                }
                else
                {
                    
                    logWriter.Write(@"\{0} {1} {0}/", separator, name);
                }
            }
        }

        // Interface Implementation for IInterceptAlohaActivityVer2_18
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OnClockTick()
        {
        }

        /// <param name="FromTableId">
        /// Transfer from table identifier
        /// </param>
        /// <param name="ToTableId">
        /// Transfer to table identifier
        /// </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AcceptTable(int EmployeeId, int FromTableId, int ToTableId)
        {
        }

        /// <summary>
        /// Like most handlers in this class, the body is empty: the callback satisfies the
        /// interface, and the event is accepted with no state changed and nothing logged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddDeferredModifier(int EmployeeId, int QueueId, int TableId, int CheckId, int ParentEntryId, int ModGroupId, string ModGroupName)
        {
        }

        /// <param name="FromTableId">
        /// Transfer from table identifier
        /// </param>
        /// <param name="ToTableId">
        /// Transfer to table identifier
        /// </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddTab(int EmployeeId, int FromTableId, int ToTableId)
        {
        }

        /// <summary>
        /// Empty handler; payment adjustments are ignored, and the terminal-aware overload further
        /// down is empty as well.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AdjustPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        /// <summary>
        /// Advance order
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AdvanceOrder(int EmployeeId, int QueueId, int TableId)
        {
        }

        /// <summary>
        /// This overload takes no source terminal id and does nothing; only the terminal-aware
        /// ApplyPayment further down does the gift card tender work.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplyPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        /// <summary>
        /// Empty handler for cash drawer assignment, paired with the equally empty
        /// DeassignCashDrawer and ReassignCashDrawer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AssignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
        {
        }

        /// <summary>
        /// Empty handler; authorization results for a payment are not looked at.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AuthorizePayment(int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult)
        {
        }

        /// <summary>
        /// Empty handler; Bump and FinalBump both ignore the table id they receive.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Bump(int TableId)
        {
        }

        /// <summary>
        /// Empty handler, so cancelling an item does not end any tracking that PreModifyItem
        /// started for the check.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CancelAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        /// <summary>
        /// Empty handler; the old-to-new id mapping it receives is not recorded.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CarryoverId(int Type, int OldId, int NewId)
        {
        }

        /// <summary>
        /// Empty handler; the terminal-aware ChangeItemSize overload is empty too.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ChangeItemSize(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        /// <summary>
        /// Empty handler; the employee and job names are ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ClockIn(int EmployeeId, string EmpName, int JobcodeId, string JobName)
        {
        }

        /// <summary>
        /// Empty handler for clock-out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ClockOut(int EmployeeId, string EmpName)
        {
        }

        /// <summary>
        /// Empty handler; closing a table does not clear anything in the transaction map.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CloseTable(int EmployeeId, int QueueId, int TableId)
        {
        }

        /// <summary>
        /// Empty handler; combining orders does not move loyalty transaction data between the
        /// source and destination checks.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CombineOrder(int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId)
        {
        }

        /// <summary>
        /// Empty handler for drawer deassignment.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeassignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
        {
        }

        /// <summary>
        /// Empty handler; removing a loyalty member from a check does not touch the transaction
        /// map.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeleteLoyaltyMember(int CheckId, string CardNumber)
        {
        }

        /// <summary>
        /// Empty handler for deleted payments, so a removed gift card payment does not trigger the
        /// total refresh that ApplyPayment does.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeletePayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        /// <summary>
        /// Empty handler; the number of enrollment attempts is not checked.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EnrollEmployee(int EmployeeId, int numTries)
        {
        }

        /// <summary>
        /// EventNotification is called when ALOHA reacts to a specified event. For a list of events, see AlohaActivityLib.AlohaActivityEvents.
        /// </summary>
        /// <param name="EmployeeId">The employee's ID number</param>
        /// <param name="TableId">The table's ID number</param>
        /// <param name="EventNotification">The kind of event that occurred. See AlohaActivityLib.AlohaActivityEvents for a list of available events.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EventNotification(int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification)
        {
        }

        /// <summary>
        /// File server
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FileServer(string serverName)
        {
        }

        /// <summary>
        /// Empty handler for the final bump of a table.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FinalBump(int TableId)
        {
        }

        /// <summary>
        /// Hold items
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HoldItems(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        /// <summary>
        /// Empty handler; the Orders string is not parsed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void KitchenOrderStatus(string Orders)
        {
        }

        /// <summary>
        /// Empty handler; LockOrder, PostLockOrder, UnlockOrder and PostUnlockOrder all ignore
        /// their table id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LockOrder(int TableId)
        {
        }

        /// <summary>
        /// Empty handler; although it carries a source terminal id, no check data is loaded for the
        /// carried-over check.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CarryoverCheck(int sourceTermId, int checkId)
        {
        }

        /// <summary>
        /// Empty handler; logging happens only in ReopenCheck.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BeforeReopenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        /// <summary>
        /// Empty handler; the MemberList array is not read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MoveLoyaltyCard(int EmployeeId, int FromQueueId, int FromTableId, int FromCheckId, int ToQueueId, int ToTableId, int ToCheckId, string[] MemberList)
        {
        }

        /// <summary>
        /// Empty handler for loss of the file server.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FileServerDown()
        {
        }

        /// <summary>
        /// Ends tracking for the check id after an item is added, closing whatever PreModifyItem
        /// started for that check; StartAddItem here starts none.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            // The other ids are not used; only the check id selects the tracking to end.
            TrackingSupport.CheckTracker.EndTracking(CheckId);
        }

        /// <summary>
        /// Opens the modify cycle for an item: logs the ids and starts tracking, which ModifyItem
        /// ends for the same check id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PreModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            // EmployeeId and QueueId are not logged; only table, check and entry ids are.
            logWriter.Write("-------------------------------- PreModifyItem => TableId={0}, CheckId={1}, EntryId={2}-------------------- ",
                TableId, CheckId, EntryId);

            // Tracking is keyed by check id alone, so two entries modified on the same check share
            // one tracking key.
            TrackingSupport.CheckTracker.StartTracking(CheckId);
        }

        /// <summary>
        /// Closes the cycle PreModifyItem opened: logs the check and table, then ends tracking for
        /// the check id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            // The format puts CheckId first and TableId second, the reverse of the parameter
            // order.
            logWriter.Write("-------------------------------- ModifyItem => Check={0}, Table={1} -------------------- ",
                CheckId, TableId);

            // Runs after the log line, so the log is written even if ending the tracking throws.
            TrackingSupport.CheckTracker.EndTracking(CheckId);
        }

        /// <summary>
        /// Both NameOrder overloads write the same line; this one receives a CheckId but does not
        /// log it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name, int CheckId)
        {
            logWriter.Write("------------------------------------- NameOrder called TableId -> {0}, Name -> {1}", TableId, Name);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name)
        {
            // Same text as the overload above, so the log does not show which overload was called.
            logWriter.Write("------------------------------------- NameOrder called TableId -> {0}, Name -> {1}", TableId, Name);
        }

        /// <summary>
        /// Open Check
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            // Writes a fixed marker with no ids; the terminal-aware OpenCheck overload logs the
            // check id instead.
            logWriter.Write("-------------------------------------OpenCheck");
        }

        /// <summary>
        /// Empty handler; the open item description and price are ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenItem(int EmployeeId, int EntryId, int ItemId, string Description, double Price)
        {
        }

        /// <summary>
        /// OpenTable
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenTable(int EmployeeId, int QueueId, int TableId, int TableDefId, string Name)
        {
            // Logs the table id, its definition id and name; EmployeeId and QueueId are not
            // logged.
            logWriter.Write("-------------------------------------OpenTable : TableId->{0}, TableDefId ->{1}, Name ->{2}", TableId, TableDefId, Name);
        }

        /// <summary>
        /// Empty handler for deleted comps.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PostDeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
        }

        /// <summary>
        /// Empty handler for deleted promotions.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PostDeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PostLockOrder(int TableId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PostUnlockOrder(int TableId)
        {
        }

        /// <summary>
        /// Empty handler; a drawer reassignment is not recorded.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReassignCashDrawer(int EmployeeId, int DrawerId)
        {
        }

        /// <summary>
        /// Empty handler, the counterpart of the equally empty AddDeferredModifier.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RemoveDeferredModifier(int EmployeeId, int QueueId, int TableId, int CheckId, int ParentEntryId, int ModGroupId)
        {
        }

        /// <summary>
        /// Logs only the check id of the reopened check; no loyalty data is reloaded here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReopenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            logWriter.Write("------------------------------------- ReopenCheck {0}", CheckId);
        }

        /// <summary>
        /// Empty handler; the display board routing values are not used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RerouteDisplayBoard(int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly)
        {
        }

        /// <summary>
        /// Empty handler for saving a tab.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SaveTab(int EmployeeId, int TableId, string Name)
        {
        }

        /// <summary>
        /// Empty handler; master terminal changes are reported through IAmMaster and MasterDown
        /// instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetMasterTerminal(int TerminalId)
        {
        }

        /// <summary>
        /// Empty handler; the terminal-aware SetQuickComboLevel overload is empty too.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetQuickComboLevel(int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId, int nLevel, int nContext)
        {
        }

        /// <summary>
        /// Empty handler; the SettleInfo string is not parsed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SettleInfoChanged(string SettleInfo)
        {
        }

        /// <summary>
        /// Empty handler; special messages are neither logged nor shown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SpecialMessage(int EmployeeId, int MessageId, string Message)
        {
        }

        /// <summary>
        /// Forwards to the seven-argument overload, putting the local terminal id in front and
        /// keeping the other arguments in their given order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SplitCheck(int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType)
        {
            SplitCheck(GetLocalTerminalId(), CheckId, TableId, QueueId, EmployeeNumber, NumberOfSplits, SplitType);
        }

        /// <summary>
        /// StartAddItem
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void StartAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice)
        {
        }

        /// <summary>
        /// Internal and empty, so it is not one of the interface callbacks made public in this
        /// class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ReservedCallback()
        {
        }

        /// <summary>
        /// TableToShowOnDispBChanged
        /// </summary>
        /// <param name="nTermID">Terminal Id</param>
        /// <param name="TableId">Table Id</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TableToShowOnDispBChanged(int nTermID, int TableId)
        {
        }

        /// <summary>
        /// TransferTable
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TransferTable(int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck)
        {
        }

        /// <summary>
        /// Unlock order
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UnlockOrder(int TableId)
        {
        }

        /// <summary>
        /// Empty handler for display board updates.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateDisplayBoard(int DisplayBoardID, int TerminalId, int CheckId)
        {
        }

        /// <summary>
        /// Logs the check id on item updates; the terminal-aware overload at the end of the class
        /// writes nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateItems(int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            logWriter.Write("------------------------------------- UpdateItems {0}", CheckId);
        }

        /// <summary>
        /// Empty handler; the new tab name is not stored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RenameTab(int CheckId, string tabName)
        {
        }

        /// <summary>
        /// Empty handler; the spool mode value is ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SpoolMode(int SpoolMode)
        {
        }

        /// <summary>
        /// Tells the barcode interceptor that a screen was entered, wrapping only ScreenId; TermId
        /// is not passed on. Nothing is sent while barcodeInterceptor is null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EnterFenviviaScreen(int TermId, int ScreenId)
        {
            // The null check lets screen changes arrive before a barcode interceptor exists, or
            // without one, with no exception thrown.
            if (barcodeInterceptor != null)
                barcodeInterceptor.NotifyEnterScreen(new FenviviaScreenChangedEventArgs(ScreenId));
        }

        /// <summary>
        /// Mirror of EnterFenviviaScreen: sends the exit notice with the same ScreenId wrapping,
        /// and is skipped while barcodeInterceptor is null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ExitFenviviaScreen(int TermId, int ScreenId)
        {
            if (barcodeInterceptor != null)
                barcodeInterceptor.NotifyExitScreen(new FenviviaScreenChangedEventArgs(ScreenId));
        }

        //Interface Implementation for IActivityLicense
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MasterDown()
        {
            // Forwards with the configured terminal number from AtgSettings.Instance.TermNum as
            // the source terminal.
            MasterDown(AtgSettings.Instance.TermNum);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MasterDown(int sourceTermId)
        {
            // Only writes an Info line; sourceTermId is not used and no state changes when the
            // master goes down.
            logWriter.Write(LogSeverityLevel.Info, "AlohaActivity MasterDown");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Shutdown()
        {
            // Forwards to the terminal-aware Shutdown using AtgSettings.Instance.TermNum; all the
            // shutdown work is done there.
            Shutdown(AtgSettings.Instance.TermNum);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Shutdown(int sourceTermId)
        {
            // The if has no braces, so it governs the whole try/catch. While feature 148 is
            // disabled, nothing below runs: FenviviaAlive stays as it is, the discount interceptor is
            // not released and Quit is not called.
            if(FeatureFlags.FeatureFlags.IsEnabled(148))
            try
            {
                // First step inside the try, so the shutdown is logged before any release is
                // attempted.
                logWriter.Write(LogSeverityLevel.Info, "AlohaActivity->Shutdown");
                if (this.cashierActivity != null)
                {
                    // FenviviaAlive is cleared before anything is released, so this state is set even
                    // if a later step throws.
                    this.cashierActivity.FenviviaAlive = false;
                }

                // A null compPromoInterceptor means there is nothing to release, for example after
                // an earlier Shutdown already cleared it.
                if (this.compPromoInterceptor != null)
                {
                    // The as cast yields null when the factory returns no object of the
                    // InterceptAlohaDiscounts type, which sends control to the warning branch
                    // below.
                    AlohaFOHLib.InterceptAlohaDiscounts discountInterceptor = this.fohFactory.GetInterceptDiscounts() as InterceptAlohaDiscounts;
                    if (discountInterceptor != null)
                    {
                        // Hands the interceptor back to the discount interceptor that the factory
                        // returned.
                        discountInterceptor.ReleaseAlohaDiscountInterceptor(this.compPromoInterceptor);
                        // Cleared only after a successful release, so a later Shutdown call skips
                        // the release; if the release throws, the field keeps its value.
                        this.compPromoInterceptor = null;
                    }
                    else
                    {
                        // When no discount interceptor can be obtained, compPromoInterceptor is
                        // left set and shutdown goes on to the remoting step.
                        logWriter.Write(LogSeverityLevel.Warning, "Could not get InterceptAlohaDiscounts object");
                    }
                }

                // This step runs even when the discount release was skipped; remotingConnStatus is
                // not cleared afterwards, so a second Shutdown calls Quit again.
                if (remotingConnStatus != null)
                {
                    // Last step: an exception thrown by an earlier step jumps past it to the
                    // catch, so Quit is not called in that case.
                    remotingConnStatus.Quit();
                }
            }
            catch (Exception ex)
            {
                // Any exception in the steps above is logged here and not rethrown, so the caller
                // sees Shutdown return normally.
                logWriter.WriteException("Shutdown", ex, "Shutdown");
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void IAmMaster()
        {
            // Forwards with AtgSettings.Instance.TermNum as the source terminal.
            IAmMaster(AtgSettings.Instance.TermNum);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void IAmMaster(int sourceTermId)
        {
            // The try wraps only the log call, so a failure while logging is caught and reported
            // at Warning level.
            try
            {
                // sourceTermId is not used; becoming master only produces this Info line.
                logWriter.Write(LogSeverityLevel.Info, "AlohaActivity->I am Master called, this term just became master");
            }
            catch (Exception ex)
            {
                // Only ex.Message is written, not the full exception as WriteException does
                // elsewhere.
                logWriter.Write(LogSeverityLevel.Warning, "Exception thrown in IAmMaster ->" + ex.Message);
            }
        }

        /// <summary>
        /// Loads the transaction data for each loyalty card on the check that is not yet in the transaction map.
        /// </summary>
        /// <returns>True if transaction data found for the specified check.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool LoadTransactionDataIfLoyaltyMemberOnCheck(int checkId, int tableId, int termId)
        {
            // Starts false and turns true only when the check has at least one card; it goes back
            // to false if a card's data cannot be built.
            bool IsTransactionObjectAvailable = false;
            try
            {
                // Collects the terminal, employee and check data the later calls use; the card
                // lookup uses the TermId from this object, not the termId argument.
                RequiredData requiredData = RequiredData.GetRequiredData(AlohaFohObj, termId, checkId, tableId);
                // currentCheckId and CurrentEmployee change before the cards are read, so they
                // stay set even when the check has no cards or the method fails later.
                this.currentCheckId = checkId;
                this.CurrentEmployee = requiredData.EmpId;
                // Copying into a list makes a null result from GetLoyaltyCardsOnCheck behave like
                // an empty one, and the method then returns false.
                List<string> cardsOnCheckAll = new List<string>();
                string[] cardsOnCheck = AlohaFohObj.GetLoyaltyCardsOnCheck(requiredData.TermId, requiredData.EmpId, checkId);
                if (cardsOnCheck != null)
                {
                    cardsOnCheckAll.AddRange(cardsOnCheck);
                }

                // With no cards the map is not touched and the result stays false.
                if (cardsOnCheckAll.Count > 0)
                {
                    // Set before the loop, so a check with cards returns true unless a card fails
                    // below or an exception is thrown before this line.
                    IsTransactionObjectAvailable = true;
                    foreach (string cardOnCheck in cardsOnCheckAll)
                    {
                        // The lookup key is the check id, not the card, so every card in the loop
                        // asks for the same entry. A negative check id wraps in the default
                        // unchecked context, e.g. -1 becomes 4294967295.
                        eFreqTransactionData data = this.cashierActivity.EFreqTransactionMapHandler.GetTransaction((uint)checkId);
                        if (data == null)
                        {
                            // A card number starting with "*" is treated as pending, e.g. "*1234"
                            // gives isPending true and "1234" gives false.
                            bool isPending = cardOnCheck.StartsWith("*");
                            // The last argument is the negation of IsBOHLoyaltyServerOnline(), so
                            // it is true while that server is reported offline.
                            data = this.cashierActivity.PopulateNewEFreqTransactionData(false, cardOnCheck, string.Empty, requiredData, isPending, !IsBOHLoyaltyServerOnline());
                            // Passed by ref, so the cache may replace data, including with null;
                            // the null check below depends on that.
                            this.AlohaFohObj.UpdateTransactionDataFromCache(checkId, ref data, termId);
                            if (data == null)
                            {
                                // One failed card makes the whole result false, even if cards
                                // earlier in the loop were loaded.
                                IsTransactionObjectAvailable = false;
                                this.logWriter.Write("LoadTransactionDataIfLoyaltyMemberOnCheck - Can not find transaction for card -> {0}.", cardOnCheck);
                                // Stops the loop, so cards after the failed one are not processed.
                                break;
                            }

                            // Runs only after the cache step returned data, and before the data is
                            // stored in the map.
                            this.cashierActivity.UpdateAssignmentIdForCard(requiredData.CheckId, cardOnCheck, ref data, termId);
                            // Stores the newly built data in the map.
                            this.cashierActivity.EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(data);
                        }
                        else
                        {
                            // Data already in the map is passed back unchanged to the same update
                            // call.
                            this.cashierActivity.EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(data);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and not rethrown; the result is whatever value the flag
                // held at that point, which may already be true.
                logWriter.WriteException("LoadTransactionDataIfLoyaltyMemberOnCheck ->", ex, "LoadTransactionDataIfLoyaltyMemberOnCheck");
            }

            // Tells the caller whether transaction data is available for the check; AcceptTable
            // ignores this value.
            return IsTransactionObjectAvailable;
        }

        /// <summary>
        /// File server
        /// </summary>
        /// <param name="serverName">server name</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FileServer(int sourceTermId, string serverName)
        {
        }

        /// <summary>
        /// Accepts the table.
        /// </summary>
        /// <param name="sourceTermId">
        /// The term id.
        /// </param>
        /// <param name="EmployeeId">
        /// The transfer employee id.
        /// </param>
        /// <param name="FromTableId">
        /// Transfer from table identifier
        /// </param>
        /// <param name="ToTableId">
        /// Transfer to table identifier
        /// </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AcceptTable(int sourceTermId, int EmployeeId, int FromTableId, int ToTableId)
        {
            // While feature flag 152 is enabled the handler returns at once, before logging and
            // before any check is loaded.
            if (FeatureFlags.FeatureFlags.IsEnabled(152)) return;

            logWriter.Write("AcceptTable - TermId={0}, EmployeeId={1}, FromTableId={2}, ToTableId={3}",
                sourceTermId, EmployeeId, FromTableId, ToTableId);
            // Reads the checks of the destination table, using the source terminal id passed in by
            // the event.
            IList<int> checkIdsOnTable = this.AlohaFohObj.GetCheckIdsFromTable(sourceTermId, ToTableId);
            foreach (int checkId in checkIdsOnTable)
            {
                // Loads loyalty transaction data for each check now on the accepted table; the
                // terminal id passed is the current local state id, not sourceTermId.
                this.LoadTransactionDataIfLoyaltyMemberOnCheck(checkId, ToTableId, this.AlohaFohObj.GetCurrentLocalStateId());
            }
        }

        /// <summary>
        /// Empty handler; the terminal-aware unlock is ignored like the one without a terminal id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UnlockOrder(int sourceTermId, int TableId)
        {
        }

        /// <summary>
        /// Empty handler for combo level changes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetQuickComboLevel(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId, int nLevel, int nContext)
        {
        }

        /// <summary>
        /// Refreshes loyalty gift card tender data when a payment is applied to a check that has a
        /// loyalty card.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplyPayment(int sourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
            // While feature flag 156 is enabled the handler returns before any work or logging.
            if(FeatureFlags.FeatureFlags.IsEnabled(156)) return;

            // Returns when cashierActivity.WeInitiated is set, before the opening log marker is
            // written.
            if (this.cashierActivity.WeInitiated)
            {
                return;
            }

            try
            {
                // The same text is used as the opening marker, carrying the check, tender and
                // payment ids.
                string delegateId = string.Format("AlohaActivity ApplyPayment checkId={0}, TenderId={1}, PaymentId={2}", CheckId, TenderId, PaymentId);
                this.DeboutAlohaActivityMethod(delegateId, true);
                // Looks up the loyalty card on the check; with no card there is no transaction to
                // refresh.
                string accountNumber = this.AlohaFohObj.GetLoyaltyCardNumberFromCheck(sourceTermId, EmployeeId, CheckId);
                if (string.IsNullOrEmpty(accountNumber))
                {
                    // This closing marker is written on the early return, and the finally block
                    // then writes a second one, so this path logs two closing lines.
                    this.DeboutAlohaActivityMethod("ApplyPayment accountNumber = empty ", false);
                    return;
                }

                // TenderId and PaymentId are not passed on; the refresh works from the check as a
                // whole.
                this.ProcessGiftCardTenderChange(CheckId, EmployeeId, accountNumber);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, and the finally block still writes the
                // closing marker.
                this.logWriter.WriteException("ApplyPayment", ex, "ApplyPayment");
            }
            finally
            {
                // Runs on every path out of the try, including the early return and the exception
                // path.
                this.DeboutAlohaActivityMethod("ApplyPayment", false);
            }
        }

        /// <summary>
        /// Updates the gift card tender total on a check's loyalty transaction and pushes it to the
        /// print text, the check view and the map; it does nothing while feature flag 160 is
        /// disabled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProcessGiftCardTenderChange(int CheckId, int EmployeeId, string accountNumber)
        {
            if(FeatureFlags.FeatureFlags.IsEnabled(160))
            {
                // The map entry for the check is preferred; the transaction log is read only when
                // the map has none.
                eFreqTransactionData transactionData = this.cashierActivity.EFreqTransactionMapHandler.GetTransaction((uint)CheckId);
                if (transactionData == null)
                {
                    this.DeboutAlohaActivityMethod("ProcessGiftCardTenderChange transactionData was null, reading from TLog", false);
                    // The account number is passed so the transaction log lookup can match the
                    // card; a null result skips every step below.
                    transactionData = GetTransactionFromTLog(CheckId, accountNumber);
                }

                if (transactionData != null)
                {
                    // The total is set before SetLoyaltyPrintText, so the printed text reflects
                    // the current gift card amount.
                    transactionData.GiftCardTenderAmount = this.cashierActivity.GetGiftCardTotal(CheckId);
                    this.AlohaFohObj.SetLoyaltyPrintText(transactionData);
                    // Refreshes the check on the terminal stored in the transaction data, not on
                    // the terminal of the event.
                    this.AlohaFohObj.RefreshCheck(transactionData.TermId, CheckId);
                    // Stores the updated data so the next map lookup for this check returns the
                    // new gift card total.
                    this.cashierActivity.EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(transactionData);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenCheck(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            // Logs the check id only; no loyalty data is loaded when a check is opened.
            logWriter.Write("-------------------------------- OpenCheck = {0} -------------------- ", CheckId);
        }

        /// <summary>
        /// Enroll employee
        /// </summary>
        /// <param name="sourceTermId">
        /// Source Terminal Id
        /// </param>
        /// <param name="EmployeeId">
        /// The employee or manager id who is trying to enroll.
        /// </param>
        /// <param name="numTries">
        /// Number of attempts to enroll.
        /// </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EnrollEmployee(int sourceTermId, int EmployeeId, int numTries)
        {
        }

        /// <summary>
        /// Empty handler; item size changes do not touch tracking.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ChangeItemSize(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        /// <summary>
        /// Empty handler; event notifications are ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EventNotification(int sourceTermId, int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification)
        {
        }

        /// <summary>
        /// Open Table
        /// </summary>
        /// <param name="sourceTermId">
        /// Source Term Id
        /// </param>
        /// <param name="EmployeeId">
        /// The employee or manager id who is opening the table.
        /// </param>
        /// <param name="TableId">
        /// Id of the table that is being opened.
        /// </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenTable(int sourceTermId, int EmployeeId, int QueueId, int TableId, int TableDefId, string Name)
        {
            // Logs the table id only; TableDefId and Name are not logged, unlike the overload
            // without a terminal id.
            logWriter.Write("-------------------------------- OpenTable = {0} -------------------- ", TableId);
        }

        /// <summary>
        /// Aloha 14.9
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OrderItems(int sourceTermId, int OrderTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId)
        {
            // Drops OrderTermId and forwards the rest to the six-argument OrderItems overload, so
            // the ordering terminal has no effect.
            OrderItems(sourceTermId, EmployeeId, QueueId, TableId, CheckId, ModeId);
        }

        /// <summary>
        /// Empty handler for order locks.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LockOrder(int sourceTermId, int TableId)
        {
        }

        /// <summary>
        /// Empty handler, like the combine overload without a terminal id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CombineOrder(int sourceTermId, int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId)
        {
        }

        /// <summary>
        /// Empty handler for bumps.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Bump(int sourceTermId, int TableId)
        {
        }

        /// <summary>
        /// Empty handler for payment adjustments.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AdjustPayment(int sourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
        }

        /// <summary>
        /// Unlike UpdateItems without a terminal id, this overload writes no log line.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateItems(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }
    }
}
