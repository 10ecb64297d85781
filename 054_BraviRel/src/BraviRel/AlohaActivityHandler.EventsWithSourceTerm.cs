/*
 * Handles terminal activity events for checks, tables and loyalty members; each callback receives
 * the terminal the event came from, and most of them accept the event and do nothing. Comp and
 * promo deletions either hand a coupon removal to the thread pool, stop early for recognised EFreq
 * discount types, or send the check to ProcessCheckInBackground along with a flag saying whether
 * the event came from this terminal. PreModifyItem starts CheckTracker tracking for a check, and
 * ModifyItem and AddItem end it for the same check id. Deleting a loyalty member removes that
 * member's real-time discounts, then voids the loyalty transaction online or saves it as an
 * offline open-void check, and then clears the cached loyalty data. A log merge reloads the shared
 * settings and drops the numberPad reference.
 */
using System;
using TelteBex;
using INTERCEPTACTIVITYLib;
using Amib.Threading;
using DaltaDex;
using AtgConnect;
using System.Windows.Forms;
using System.Linq;

namespace BraviRel
{
    public partial class AlohaActivityHandler : IInterceptAlohaActivityVer2_18, IActivityLicense, InterceptPrinting.IInterceptPrintLicense
    {
        #region -- INTERCEPTACTIVITYLib.IInterceptAlohaActivityVer2 Members --

        /// <summary>
        /// Empty handler that meets the interface. MethodImplOptions.NoInlining, used on every
        /// member here, stops the JIT from inlining the method, so each handler keeps its own stack
        /// frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void StartAddItem(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice)
        {

        }

        /// <summary>
        /// trackingString is built once, extended with the outcome, and passed to both the entry
        /// trace (true) and the exit trace in finally (false), so the exit trace shows which branch
        /// ran. Example: CheckId=12, CompTypeId=3, CompId=7 on an EFreq coupon ends as "...CompId=7
        /// IsEFreqCoupon".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PostDeleteComp(int sourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
            string trackingString;
            trackingString = $"AlohaActivity PostDeleteComp checkId={CheckId}, CompTypeId={CompTypeId}, CompId={CompId}";
            DeboutAlohaActivityMethod(trackingString, true);
            try
            {
                // When the loyalty server is offline, no branch below runs. The comp deletion is
                // only recorded in the trace, and the check is not reprocessed.
                if (!IsBOHLoyaltyServerOnline())
                {
                    // The word is appended without a leading space, so the trace reads
                    // "...CompId=7Offline".
                    trackingString += "Offline";
                }
                else if (cashierActivity.IsDiscountEFreqCoupon(DiscountType.Comp, CompTypeId))
                {
                    logWriter.Write("Removing coupon discount");
                    logWriter.Write("PostDeleteComp Comp {0}  CompType {1}", CompId, CompTypeId);

                    // The removal runs on the thread pool, so this callback returns before the
                    // coupon is gone. The lambda captures CheckId, sourceTermId and CompId.
                    // Exceptions thrown inside the work item are not caught by this method's catch
                    // block.
                    SmtThreadPool.QueueWorkItem(() =>
                    {
                        cashierActivity.RemoveCouponFromCheck(CheckId, sourceTermId, CompId);
                    });

                    trackingString += " IsEFreqCoupon";
                }
                else if (cashierActivity.IsDiscountEFreqType(DiscountType.Comp, CompTypeId))
                {
                    trackingString += " IsEFreq";
                }
                else
                {
                    // Any other comp type sends the check for background processing. The last
                    // argument is true only when sourceTermId equals this terminal's id.
                    ProcessCheckInBackground(sourceTermId, EmployeeId, QueueId, TableId, CheckId, IsLocalTerminal(sourceTermId));
                }
            }
            catch (Exception ex)
            {
                // The exception is logged together with the trace text built so far. The finally
                // block still writes the exit trace.
                logWriter.WriteException(trackingString, ex);
            }
            finally
            {
                DeboutAlohaActivityMethod(trackingString, false);
            }
        }

        /// <summary>
        /// The local terminal id is fetched again on every call and compared with the event's
        /// source terminal.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsLocalTerminal(int sourceTermId)
        {
            return sourceTermId == GetLocalTerminalId();
        }

        /// <summary>
        /// This starts CheckTracker tracking for the check. ModifyItem or AddItem later ends it for
        /// the same CheckId.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PreModifyItem(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            logWriter.Write("-------------------------------- PreModifyItem => TableId={0}, CheckId={1}, EntryId={2}-------------------- ", TableId, CheckId, EntryId);
            TrackingSupport.CheckTracker.StartTracking(CheckId);
        }

        /// <summary>
        /// This overload has no source terminal, so it uses AtgSettings.Instance.TermNum. It
        /// forwards to the seven-argument PostDeleteItems overload with the other arguments in the
        /// same order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PostDeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int checkId, int ReasonId)
        {
            PostDeleteItems(AtgSettings.Instance.TermNum, ManagerId, EmployeeId, QueueId, TableId, checkId, ReasonId);
        }

        /// <summary>
        /// Clock ticks are ignored. Like the other empty members below, it exists only to meet the
        /// interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OnClockTick(int sourceTermId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AdvanceOrder(int sourceTermId, int EmployeeId, int QueueId, int TableId)
        {
        }

        /// <summary>
        /// This five-argument NameOrder only writes a log line. The six-argument overload that also
        /// takes CheckId does nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NameOrder(int sourceTermId, int EmployeeId, int QueueId, int TableId, string Name)
        {
            logWriter.Write("-------------------------------- NameOrder => TableId={0}, Name={1} -------------------- ", TableId, Name);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DisableFloatingDashboardByTerminal(int TermId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DisplayBankResponseMessages(int TermId, string bankResponse)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EmployeeMagneticCardEnabled(int TermId, int enabled)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CloseTable(int sourceTermId, int EmployeeId, int QueueId, int TableId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CancelAddItem(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CarryoverId(int sourceTermId, int Type, int OldId, int NewId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ClockOut(int sourceTermId, int EmployeeId, string EmpName)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RerouteDisplayBoard(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ClockIn(int sourceTermId, int EmployeeId, string EmpName, int JobcodeId, string JobName)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TableToShowOnDispBChanged(int sourceTermId, int nTermID, int TableId)
        {
        }

        /// <summary>
        /// This ends the tracking that PreModifyItem started for the same CheckId.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ModifyItem(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            logWriter.Write("-------------------------------- ModifyItem => Check={0}, Table={1} -------------------- ", CheckId, TableId);
            TrackingSupport.CheckTracker.EndTracking(CheckId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OpenItem(int sourceTermId, int EmployeeId, int EntryId, int ItemId, string Description, double Price)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HoldItems(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ItemAvailability(int TermId, int ItemId, int itemCount)
        {
        }

        /// <summary>
        /// An added item also ends CheckTracker tracking for the check, just as ModifyItem does.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddItem(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            TrackingSupport.CheckTracker.EndTracking(CheckId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SaveTab(int sourceTermId, int EmployeeId, int TableId, string Name)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SeatNameChanged(int TermId, int TableId, int seatNumber, string seatName)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SpecialMessage(int sourceTermId, int EmployeeId, int MessageId, string Message)
        {
        }

        /// <summary>
        /// A table transfer is logged with every argument. It changes no check or loyalty state.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TransferTable(int sourceTermId, int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck)
        {
            logWriter.Write("TransferTable - TermId={0}, FromEmp={1}, ToEmp={2}, TableId={3}, NewName={4}, IsGetCheck={5}", sourceTermId, FromEmployeeId, ToEmployeeId, TableId, NewName, IsGetCheck);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddTab(int sourceTermId, int EmployeeId, int FromTableId, int ToTableId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SettleInfoChanged(int sourceTermId, string settleInfo)
        {
        }

        /// <summary>
        /// This overload adds CheckId and is empty. The logging happens only in the five-argument
        /// NameOrder.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NameOrder(int sourceTermId, int EmployeeId, int QueueId, int TableId, string Name, int CheckId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AssignCashDrawer(int sourceTermId, int EmployeeId, int DrawerId, int IsPublic)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReassignCashDrawer(int sourceTermId, int EmployeeId, int DrawerId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeassignCashDrawer(int sourceTermId, int EmployeeId, int DrawerId, int IsPublic)
        {
        }

        /// <summary>
        /// Exceptions are logged under "ReopenCheck" and are not rethrown, so the event source
        /// never sees a failure.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReopenCheck(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            try
            {
                // The card number stored on the check decides whether any loyalty work happens on
                // reopen.
                var accountNumber = AlohaFohObj.GetLoyaltyCardNumberFromCheck(sourceTermId, EmployeeId, CheckId);
                // A null or empty card means no member is on the check. Only an exit trace is
                // written, with no matching entry trace, and the method returns.
                if (string.IsNullOrEmpty(accountNumber))
                {
                    DeboutAlohaActivityMethod("ReopenCheck accountNumber = empty ", false);
                    return;
                }

                // A member is present, so the transaction data for the reopened check is loaded
                // again.
                LoadTransactionDataIfLoyaltyMemberOnCheck(CheckId, TableId, sourceTermId);

            }
            catch (Exception ex)
            {
                logWriter.WriteException("ReopenCheck", ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FinalBump(int sourceTermId, int TableId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GenericPinPadCommand(int TermId, string input)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GiftCardBalance(int TermId, int CardId, ref CardDataInfo CardDetail)
        {
        }

        /// <summary>
        /// When a table's checks are split, every open check is marked as having ordered items if
        /// at least one of them has ordered items.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SplitCheck(int sourceTermId, int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType)
        {
            logWriter.Write("SplitCheck - sourceTermId={0}, CheckId={1}, TableId={2}, QueueId={3}, EmployeeNumber={4}, NumberOfSplits={5}, SplitType={6}", sourceTermId, CheckId, TableId, QueueId, EmployeeNumber, NumberOfSplits, SplitType);
            try
            {
                // The table is looked up on the local terminal's connection, even when
                // sourceTermId names another terminal.
                var table = connection.LocalTerminal.FindTable(TableId);
                var checks = table.GetOpenChecks();

                var removeCheckFlag = false;
                // The scan stops at the first check with ordered items. Example: with three open
                // checks where only the second has items, the loop breaks at the second and all
                // three are then marked.
                foreach (var eCheck in checks)
                {
                    if (HasOrderedItems(eCheck.Id, sourceTermId))
                    {
                        removeCheckFlag = true;
                        break;
                    }
                }

                // If no open check has ordered items, no check data is written.
                if (removeCheckFlag)
                {
                    foreach (var eCheck in checks)
                    {
                        // Every open check on the table is written, including checks that have no
                        // items themselves. The value is always the string "1".
                        AlohaFohObj.SetDataOnCheck(eCheck.Id, "ItmsOrdered", "1");
                    }
                }
            }
            catch (Exception ex)
            {
                logWriter.WriteException("SplitCheck", ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AuthorizePayment(int sourceTermId, int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BeginTransaction(int TermId, string txnKey, int EmployeeId, double amount, double tip)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CancelTransaction(int TermId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void KitchenOrderStatus(int sourceTermId, string Orders)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LiveRefreshComplete(int TermId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LiveRefreshDetected(int TermId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LiveRefreshLockoutStart(int TermId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LiveRefreshStarted(int TermId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RenameTab(int sourceTermId, int CheckId, string tabName)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PostLockOrder(int sourceTermId, int TableId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PostUnlockOrder(int sourceTermId, int TableId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SpoolMode(int sourceTermId, int SpoolMode)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ActivateFloatingDashboardByTerminal(int TermId, int dashboardId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ActivatePinPad(int TermId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ResetPinPad(int TermId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddDeferredModifier(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int ParentEntryId, int ModGroupId, string ModGroupName)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RemoveDeferredModifier(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int ParentEntryId, int ModGroupId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateDisplayBoard(int sourceTermId, int DisplayBoardID, int TerminalId, int CheckId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BeginLogMergeByMaster(int MasterTermId, int MergedTermId, string FileServerName)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LogMergedByMaster(int MasterTermId, int MergedTermId, string FileServerName)
        {
            // After the master merges this terminal's log, the settings singleton is reloaded and
            // the numberPad reference is dropped. Any later code that needs numberPad finds it
            // null.
            AtgSettings.Instance.Reload();
            numberPad = null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetMasterTerminal(int sourceTermId, int TerminalId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FileServerDown(int sourceTermId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoyaltyMemberItemListUpdated(int termId, int employeeId, int tableId, int queueId, string[] updatedMemberList)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MasterSyncedMyLog(int LocalTermId, int MasterTermId, string FileServerName)
        {
        }

        /// <summary>
        /// The terminal, employee, table, queue and check ids are resolved from AlohaFohObj for
        /// this terminal and check, then handed to the core routine with the card number.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeleteLoyaltyMember(int terminalId, int checkId, string loyaltyCardNumber)
        {
            var requiredData = RequiredData.GetRequiredData(AlohaFohObj, terminalId, checkId);
            DeleteLoyaltyMemberCore(requiredData, loyaltyCardNumber, terminalId);
        }

        /// <summary>
        /// Steps run in order: check the card, read the online state, remove the member's
        /// discounts, find the transaction, void it online or save it offline, then clear the
        /// cache. Any exception skips the remaining steps, but the exit trace after the catch still
        /// runs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DeleteLoyaltyMemberCore(RequiredData requiredData, string loyaltyCardNumber, int terminalId)
        {
            try
            {
                DeboutAlohaActivityMethod("DeleteLoyaltyMember", true);

                // A null or empty card writes its own exit trace and returns from inside the try
                // block. The exit trace after the catch is skipped, so only one exit trace is
                // written.
                if (string.IsNullOrEmpty(loyaltyCardNumber))
                {
                    DeboutAlohaActivityMethod("DeleteLoyaltyMember null CardNumber", false);
                    return;
                }

                logWriter.Write(LogSeverityLevel.Debug, "DeleteLoyaltyMember card: {0}", loyaltyCardNumber);

                // The online state is read once, before any changes are made, and is the only
                // state used for the branch choice below.
                var isLTOnline = IsBOHLoyaltyServerOnline();

                // The card number is turned into the member information that the discount removal
                // uses to decide which discounts to remove.
                var accountMembershipList = AlohaFohObj.CardNumberToLoyaltyMemberInfo(loyaltyCardNumber);

                //forcefully remove all discounts tied to the members
                AlohaFohObj.RemoveRealTimeEfreqDiscounts(requiredData.TermId, requiredData.EmpId, requiredData.TableId, requiredData.QueueId, requiredData.CheckId, accountMembershipList);

                // The transaction map is keyed by the check id cast to UInt32. When the map has no
                // entry, the transaction is read from the TLog using the check and card.
                var transactionData = cashierActivity.EFreqTransactionMapHandler.GetTransaction((UInt32)requiredData.CheckId);
                if (null == transactionData)
                {
                    DeboutAlohaActivityMethod("DeleteLoyaltyMember transactionData was null, reading from TLog", false);
                    transactionData = GetTransactionFromTLog(requiredData.CheckId, loyaltyCardNumber);
                }

                // A transaction already marked offline takes the offline path even when the server
                // is online.
                if (!isLTOnline || transactionData.IsOfflineTransaction)
                {
                    logWriter.Write("DeleteLoyaltyMember LoyaltyX will SaveOfflineCheck");
                    // The transaction is reset to an open void: discounts are flagged as not
                    // applied, the card number is set, all print and voucher text is cleared, the
                    // claim-id flag is turned off, and it is marked offline. It is then saved as
                    // an offline check for this check and terminal.
                    transactionData.DiscountsApplied = false;
                    transactionData.CardNumber = loyaltyCardNumber;
                    transactionData.CheckTextToPrint = string.Empty;
                    transactionData.CheckTextToPrintClaimId = string.Empty;
                    transactionData.IsClaimID = false;
                    transactionData.Status = TransactionStatus.OpenVoid;
                    transactionData.IsOfflineTransaction = true;
                    transactionData.AssignmentVoucherText = string.Empty;
                    cashierActivity.OfflineProcess.SaveOfflineCheck(requiredData.CheckId, transactionData, requiredData, terminalId);
                }
                else
                {
                    // Online, the void is sent for the check id. Only a return of -101 falls back
                    // to the same offline save. Any other return value leaves the transaction as
                    // it is.
                    var returnVal = cashierActivity.SendVoidLoyalty(requiredData.CheckId);
                    if (returnVal == -101)
                    {
                        logWriter.Write("DeleteLoyaltyMember LoyaltyX will SaveOfflineCheck");
                        transactionData.DiscountsApplied = false;
                        transactionData.CardNumber = loyaltyCardNumber;
                        transactionData.CheckTextToPrint = string.Empty;
                        transactionData.CheckTextToPrintClaimId = string.Empty;
                        transactionData.IsClaimID = false;
                        transactionData.Status = TransactionStatus.OpenVoid;
                        transactionData.IsOfflineTransaction = true;
                        transactionData.AssignmentVoucherText = string.Empty;
                        cashierActivity.OfflineProcess.SaveOfflineCheck(requiredData.CheckId, transactionData, requiredData, terminalId);
                    }
                }

                // The cached loyalty info for the check is cleared on both paths. It is not
                // cleared if an earlier step throws.
                cachedAlohaFohObject.CachedLoyalty.CleanCachedLoyaltyInfo(requiredData.CheckId);

            }
            catch (Exception ex)
            {
                // The exception is logged. Execution then continues to the exit trace below.
                logWriter.WriteException("DeleteLoyaltyMember ->", ex);
            }
            DeboutAlohaActivityMethod("DeleteLoyaltyMember", false);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReqMasterToSyncMyLog(int LocalTermId, int MasterTermId, string FileServerName)
        {
        }

        /// <summary>
        /// A deleted promo is skipped when cashierActivity.WeInitiated is set or when PromotionId
        /// is an EFreq discount type. Otherwise the check is reprocessed in the background. Unlike
        /// PostDeleteComp, this method does not check whether the loyalty server is online.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PostDeletePromo(int sourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
            try
            {
                DeboutAlohaActivityMethod($"AlohaActivity PostDeletePromo checkId={CheckId}, PromotionId={PromotionId}, PromoId={PromoId}", true);
                // Returning here still runs the finally block, so the exit trace is written.
                if (cashierActivity.WeInitiated)
                {
                    return;
                }
                if (cashierActivity.IsDiscountEFreqType(DiscountType.Discount, PromotionId))
                {
                    return;
                }
                ProcessCheckInBackground(sourceTermId, EmployeeId, QueueId, TableId, CheckId, IsLocalTerminal(sourceTermId));
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, as a warning, without the exception
                // object.
                logWriter.Write(LogSeverityLevel.Warn,
                    "Exception thrown in PostDeletePromo ->" + ex.Message);
            }
            finally
            {
                // The exit trace uses the fixed text "PostDeletePromo" rather than the detailed
                // entry text.
                DeboutAlohaActivityMethod("PostDeletePromo", false);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SystemEventCalled(int TermId, int eventType, int idChanged)
        {
        }

        /// <summary>
        /// Empty. Loyalty work on reopen is done in ReopenCheck, not here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BeforeReopenCheck(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
        }

        #endregion -- IInterceptAlohaActivityVer2_1 Members --
    }
}
