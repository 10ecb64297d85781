using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Amib.Threading;
using AlohaFOHLib;
using TelteBex;
using TelteBex.LoyaltyCardTransform;
using AtgConnect;
using RalreTia;
using RalreTia.Messages;
using DaltaDex;
using DaltaDex.eFreq.EnterpriseLoyalty;
using BraviRel.ClientIntegration;
using VerificationCallbacks;
using Locking;
using LoyaltyAssignment;
using LoyaltyCardUse;
using LoyaltyVerification;
using MaxVisitsApproval;
using VerificationChain;

namespace BraviRel
{
    /// <summary>
    /// ComVisible(false) keeps this class out of the COM type library even when the assembly as a
    /// whole is exposed to COM, so only the interfaces it implements are reachable that way.
    /// </summary>
    [ComVisible(false)]
    public class CashierActivity : CashierActivityBase, ICashierActivity
    {
        #region Fields
        /// <summary>
        /// Each wrapper relays one kind of loyalty-server callback to a handler in this class.
        /// CreateEventWrappers subscribes the proposed-rewards, assign-complete, assign-abort and
        /// member-report wrappers once. The lookup wrappers are subscribed per request by
        /// LookUpWaiter.
        /// </summary>
        private ProposedRewardsWrapper _proposedRewardsWrapper;
        private AssignCompleteWrapper _assignCompleteWrapper;
        private eFreqMemberReportWrapper _eFreqMemberReportWrapper;
        private AssignAbortWrapper _assignAbortWrapper;
        private LookupCompleteWrapper _lookupCompleteWrapper;
        private LookupAbortWrapper _lookupAbortWrapper;
        /// <summary>
        /// Source of every remote proxy used here: new transaction objects, the IEnterpriseLoyalty
        /// proxy, the remote transaction map and the FOH activity. Several callers test a returned
        /// proxy for null and skip the remote call when it is.
        /// </summary>
        private RemoteInterfaces _thirdPartyRemotingInterface;
        public bool EmployeeLoggedIn;
        /// <summary>
        /// Built in the constructor with this instance, and exposed read-only through
        /// OfflineProcess.
        /// </summary>
        private OfflineProcess _offlineProcess;
        /// <summary>
        /// One integration per terminal served by this one, filled by SetupTerminalRestAndRemoting
        /// once the connection is ready. StartClientRemoting begins remoting only on the first
        /// entry.
        /// </summary>
        private readonly List<LoyaltyClientIntegration> _clientIntegrations = new List<LoyaltyClientIntegration>();
        /// <summary>
        /// Set by the assigning thread once it has handled a set of proposed rewards or given up
        /// waiting. The proposed-rewards and assign-complete handlers wait on it for up to 3000 ms,
        /// so each reports or completes only after the discounts are on the check.
        /// </summary>
        private ManualResetEvent _discountAppliedLock = new ManualResetEvent(false);
        /// <summary>
        /// Set by each assign event handler so the waiting loop in SendAssignMessageUsingEFreq
        /// wakes up and re-reads AssignCompleted, AssignAborted and RewardsProposed. The loop
        /// resets it at the top of each pass.
        /// </summary>
        private ManualResetEvent _waitForAssignEventsCompletion = new ManualResetEvent(false);
        /// <summary>
        /// Card numbers for coupons that the loyalty server accepted but the POS has not yet given
        /// a comp id. The key is "checkId-compTypeId", for example check 12 with comp type 3 gives
        /// "12-3". StorePendingApprovedComp moves the entry onto the check and removes it.
        /// </summary>
        private Dictionary<string, string> LoyaltyCouponList = new Dictionary<string, string>();
        /// <summary>
        /// Becomes true the first time BeginRemotingAndRestServices finds the connection ready.
        /// Later calls, including ones queued on ReadyStateChanged, then return without building a
        /// second set of client integrations.
        /// </summary>
        private bool _remotingSvcInitialized;

        public bool FenviviaAlive { get; set; }
        #endregion Fields

        #region Properties
        public OfflineProcess OfflineProcess
        {
            get { return _offlineProcess; }
        }

        /// <summary>
        /// Zero means not read yet. The AssignCallbackTimeout getter loads it from the settings on
        /// first use.
        /// </summary>
        private int _assignCallbackTimeout;

        /// <summary>
        /// Milliseconds the EFreq assign loop waits for each assign event, and that a member lookup
        /// waits for its callback. The value is read once from the "assignCallbackTimeout" key,
        /// defaulting to 60000 (one minute).
        /// </summary>
        private int AssignCallbackTimeout
        {
            get
            {
                if (_assignCallbackTimeout == 0)
                {
                    _assignCallbackTimeout = AtgSettings.Instance.EfreqIniSettings.GetIntValue("assignCallbackTimeout", 60000);
                    DeboutObj.Write("AssignTimeOut from eFreq.ini is={0}", _assignCallbackTimeout);
                }

                return _assignCallbackTimeout;
            }
        }

        private bool? _useThinClient;

        /// <summary>
        /// True, the default, routes assignment, finalize, void and member reports through the
        /// synchronous IEnterpriseLoyalty proxy. False routes them through IeFreqTransaction and
        /// its callback events. The value is cached after the first read, so a changed setting
        /// takes effect only in a new instance.
        /// </summary>
        private bool UseThinClient
        {
            get
            {
                if (!_useThinClient.HasValue)
                {
                    _useThinClient = ClientSetting.GetBoolValue("UseThinClient", true);
                    DeboutObj.Write("UseThinClient from config is={0}", _useThinClient.Value);
                }
                return _useThinClient.Value;
            }
        }
        #endregion Properties

        #region Create events wrappers
        /// <summary>
        /// Creates all six wrappers but subscribes only the four whose events this instance handles
        /// for its whole life. Any exception is logged rather than thrown, so construction
        /// continues; later code then meets whichever wrappers were not created as null.
        /// </summary>
        private void CreateEventWrappers()
        {
            try
            {
                _proposedRewardsWrapper = new ProposedRewardsWrapper();
                _assignCompleteWrapper = new AssignCompleteWrapper();
                _eFreqMemberReportWrapper = new eFreqMemberReportWrapper();
                _assignAbortWrapper = new AssignAbortWrapper();
                _lookupCompleteWrapper = new LookupCompleteWrapper();
                _lookupAbortWrapper = new LookupAbortWrapper();

                _proposedRewardsWrapper.ProposedRewardsEvent += _eFreqTransaction_ProposedRewardsEvent;
                _assignAbortWrapper.AssignAbortEvent += _assignAbortWrapper_AssignAbortEvent;
                _assignCompleteWrapper.AssignCompleteEvent += _eFreqTransaction_AssignCompleteEvent;
                _eFreqMemberReportWrapper.eFreqMemberReportEvent += _eFreqTransaction_eFreqMemberReportEvent;
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("CreateEventWrappers()", ex);
            }
        }
        #endregion

        #region CTor
        /// <summary>Builds the event wrappers, the back-office remoting proxies and the offline store-and-forward.</summary>
        public CashierActivity(AlohaFOHObject fohObj, Connection atgConnection) : base(fohObj, atgConnection)
        {
            CreateEventWrappers();
            _thirdPartyRemotingInterface = new RemoteInterfaces(DeboutObj);
            // The offline processor receives this instance and the FOH object, and is created
            // after the event wrappers and remoting interface are set.
            _offlineProcess = new OfflineProcess(this, fohObj, DeboutObj);
        }
        #endregion

        #region Get remoting interface
       /// <summary>
       /// Hands out the same RemoteInterfaces instance this class uses internally, so proxies
       /// obtained by callers and by this class come from one place.
       /// </summary>
       public RemoteInterfaces GetRemotingInterface()
        {
            return _thirdPartyRemotingInterface;
        }
        #endregion

        #region EFreq Transaction Mapping Handler
        private TransactionMapHandler _eFreqTransactionMapHandler;

        /// <summary>
        /// Created on first access from the log and the remoting interface, then reused. Per-check
        /// transaction data in this class is read from it and written back to it after each change.
        /// </summary>
        public TransactionMapHandler EFreqTransactionMapHandler
        {
            get { return _eFreqTransactionMapHandler ?? (_eFreqTransactionMapHandler = new TransactionMapHandler(DeboutObj, _thirdPartyRemotingInterface)); }
        }

        /// <summary>
        /// Lets base-class code reach the same lazily created map handler this class uses.
        /// </summary>
        public override TransactionMapHandler GetEFreqTransactionMapHandler()
        {
            return EFreqTransactionMapHandler;
        }
        #endregion

        #region Overridden
        public string GetEmployeeNameFromEmployeeId(int employeeId)
        {
            return AlohaFOHObj.GetEmployeeName(employeeId);
        }

        /// <summary>
        /// Given the Check Id, get the table Id from Aloha
        /// </summary>
        /// <param name="checkId"></param>
        /// <returns></returns>
        public int GetTableIdForCheckId(int checkId)
        {
            return AlohaFOHObj.GetTableIdForCheckId(checkId);
        }

        /// <summary>
        /// Get the loyalty related data from all the sources and populate the transactionData
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <param name="magCard"></param>
        public ZallenixLoyaltyResult PopulateEFreqCheckDetails(ref eFreqTransactionData eFreqTransData,
                                                          bool redeem,
                                                          string cardNumber,
                                                          string magCard,
                                                          RequiredData reqData,
                                                          int termId)
        {
            // Looks up any loyalty info cached on the check for this card and terminal, then
            // defers to the overload that takes it. This lets callers that already hold the cached
            // info skip the lookup.
            CachedLoyaltyInfo info = AlohaFOHObj.CachedLoyalty.GetLoyaltyInfoFromCheck((int) eFreqTransData.CheckID, cardNumber, termId);
            return PopulateEFreqCheckDetails(ref eFreqTransData, redeem, cardNumber, magCard, reqData, info, termId);
        }

        public ZallenixLoyaltyResult PopulateEFreqCheckDetails(ref eFreqTransactionData eFreqTransData,
                                                          bool redeem,
                                                          string cardNumber,
                                                          string magCard,
                                                          RequiredData reqData,
                                                          CachedLoyaltyInfo info,
                                                          int termId)
        {
            // The base class fills the transaction data. It is written back to the map straight
            // away, so event handlers that later read the check from the map see these details.
            ZallenixLoyaltyResult result = base.PopulateEFreqCheckDetails(ref eFreqTransData, redeem, cardNumber, magCard, reqData, info, termId);
            EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(eFreqTransData);
            return result;
        }

        /// <summary>
        /// Populate 'NEW' eFreqTransactionData with check details
        /// </summary>
        /// <param name="redeem"></param>
        /// <param name="cardNumber"></param>
        /// <param name="magCard"></param>
        /// <param name="reqData"></param>
        /// <param name="isClaimId"></param>
        /// <returns></returns>
        public eFreqTransactionData PopulateNewEFreqTransactionData(bool redeem,
                                                                    string cardNumber,
                                                                    string magCard,
                                                                    RequiredData reqData,
                                                                    bool isClaimId,
                                                                    bool isOffline)
        {
            // The new transaction is stored in the map before it is returned, so later
            // GetTransaction calls for the check find it.
            eFreqTransactionData eFreqTransData = base.PopulateNewEFreqTransactionData(redeem, cardNumber, magCard, reqData, isClaimId, isOffline);
            EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(eFreqTransData);
            return eFreqTransData;
        }

        /// <summary>
        /// This method takes a data that can either be a membership number, lastname, phone number etc and performs a look-up.
        /// The return value is a dataset that contains a list of member ids along with other relevant member information.
        /// </summary>
        /// <param name="lookupData"></param> 
        /// <returns>ref DataTable</returns>
        public ZallenixLoyaltyResult PerformLookUp(string lookupData, out DataTable result)
        {
            // A random integer stands in as the lookup's check id. LookUpWaiter accepts only
            // callbacks that carry this number, which keeps replies to other lookups from
            // completing this one.
            var r = new Random();
            return PerformLookUpWithWaiter(r.Next(), lookupData, out result);
        }

        private ZallenixLoyaltyResult PerformLookUpWithWaiter(int lookupId, string lookupData, out DataTable result)
        {
            // Each lookup gets its own waiter and a fresh transaction object. The waiter blocks
            // for up to AssignCallbackTimeout milliseconds.
            var waiter = new LookUpWaiter(lookupId, DeboutObj, AssignCallbackTimeout);
            IeFreqTransaction transaction = _thirdPartyRemotingInterface.GetNewEFreqTransactionObject();
            return waiter.WaitForResult(this, transaction, lookupData, out result);
        }

        /// <summary>
        /// Sends a message to assign a loyalty card (this kicks off the MICROS assignment and tender 
        /// sequence (LtyMessages.BeginCardUpdate)). Returns a boolean indicating whether or not there
        /// were Aloha level problems (MICROS problems are handled subsequently through
        /// _assignAbortWrapper_AssignAbortEvent or _assignCompleteWrapper_AssignCompleteEvent)
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="cardNumber"></param>
        /// <param name="transactionData"></param>
        /// <returns></returns>
        public ZallenixLoyaltyResult SendAssignMessageAndWait(int checkId,
                                                         string cardNumber,
                                                         RequiredData rd,
                                                         eFreqTransactionData transactionData,
                                                         out bool assignSuccess,
                                                         out RemoteLoyaltyAssignmentResults results,
                                                         int termId)
        {
            // The out values are set first, so a caller always gets a non-null results object and
            // false unless the assignment succeeds.
            results = new RemoteLoyaltyAssignmentResults();
            assignSuccess = false;

            // This method always takes the IEnterpriseLoyalty path, whatever UseThinClient says.
            ZallenixLoyaltyResult result= SendAssignMessageEnterpriseLoyalty(checkId, cardNumber, rd, transactionData, termId);
            // Success means no bit of the second byte of the code is set. For example 0 and 1
            // pass, while 256 (0x100) or 0x1A00 fail.
            if ((result.Code & 0x0000ff00) == 0)
            {
                assignSuccess = true;

                // AssignCompleteArgs are built from the transaction as the map holds it after the
                // assignment, including the member text, check text and vouchers written during
                // it.
                var tran = EFreqTransactionMapHandler.GetTransaction((uint)checkId);
                results.AssignCompleteArgs = new AssignCompleteArgs(checkId, cardNumber, tran.MemberText, tran.CheckTextToPrint,
                                 tran.VouchersToPrint, tran.AssignmentVoucherText);
            }

            return result;
        }

        public ZallenixLoyaltyResult SendAssignMessage(int checkId, int tableId, string cardNumber, eFreqTransactionData transactionData, RequiredData rd, int termId)
        {
            ZallenixLoyaltyResult result = new ZallenixLoyaltyResult();

            // The thin-client path finishes synchronously, while the EFreq path blocks in its own
            // wait loop until the assign events arrive or time out.
            if (UseThinClient)
            {
                result = SendAssignMessageEnterpriseLoyalty(checkId, cardNumber, rd, transactionData, termId);
            }
            else
            {
                // The employee id comes from RequiredData when one is given, otherwise from the
                // transaction data. AssignOfflineCardToCheck passes null RequiredData and relies
                // on the second case.
                result = SendAssignMessageUsingEFreq(checkId, cardNumber, transactionData, _thirdPartyRemotingInterface.GetNewEFreqTransactionObject(), termId, rd != null ? rd.EmpId : transactionData.EmployeeID);
            }
            return result;
        }

        /// <summary>
        /// Asynchronous assignment over IeFreqTransaction. It retains the check, waits up to two
        /// minutes on readyEvent for any earlier assignment to finish, wires the transaction's
        /// events, records sendAssignCheckId and calls AssignCard. It then loops on
        /// _waitForAssignEventsCompletion, applying proposed rewards on this thread, until an
        /// assign-complete or assign-abort handler reports the end or AssignCallbackTimeout passes
        /// without an event. A non-zero AssignCard code or an exception unwinds the setup. The
        /// return value reflects only the AssignCard call, or UnknownError.
        /// </summary>
        private ZallenixLoyaltyResult SendAssignMessageUsingEFreq(int checkId, string cardNumber, eFreqTransactionData eFreqTransData, IeFreqTransaction eFreqTransaction, int termId, int employeeId)
        {
            var r = new ZallenixLoyaltyResult();
            DateTime x = DateTime.Now;
            DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4,
                "/ CashierActivity SendAssignMessage called");
            try
            {
                if (eFreqTransaction != null)
                {
                    // The check stays retained until the abort or complete handler releases it, or
                    // this method releases it on a failing AssignCard code.
                    LoyaltyCheckTracker.RetainLoyaltyCheck(checkId);

                    //Lets wait for assign complete event thread to set the lock
                    bool waitTimedOut = readyEvent.WaitOne(120000, false);
                    DeboutObj.Write("...........assignCompleteLock before event attach now set ..... WaitOne Timeout?->{0}", waitTimedOut ? "NO" : "YES");
                    // readyEvent was set by the previous assignment's handlers, or by a failure
                    // path. Resetting it after the wait means the next caller blocks until this
                    // assignment ends. The wait result is only logged; the assignment goes ahead
                    // even if two minutes pass.
                    readyEvent.Reset();

                    // Handlers are wired and sendAssignCheckId is set before AssignCard. Events
                    // raised during the call are therefore accepted for this check, while events
                    // for any other check are ignored by the handlers.
                    AddEfreqSubscriptions(EFreqTransactionMapHandler, eFreqTransData);
                    DeboutObj.WriteCustom("LoyaltyX", "CA.SendAssignMessage XXX Assign " + cardNumber);
                    sendAssignCheckId = checkId;
                    r = eFreqTransaction.AssignCard(cardNumber, checkId);

                    // Only support offline assignments if BOH is up. 
                    if (AlohaActivityHandler.IsBOHLoyaltyServerOnline())
                    {
                        // Reads the transaction back from the map after AssignCard, since the
                        // assignment id for the check comes from there. It is saved and the local
                        // map is updated only while the BOH loyalty server reports online.
                        eFreqTransactionData  transactionData = EFreqTransactionMapHandler.GetTransaction((uint)checkId);
                         if (transactionData != null)
                         {
                             //* Save the assignment id for the check in the list here so that you can perform operations while
                             // the waitscreen is shown.  If we move this until after the events return, we'll open up potential race
                             // conditions and will need to serialize all activities...
                             SaveLoyaltyAssignmentId(checkId, cardNumber, transactionData.AssignmentID, termId);
                             // also add to our local transaction map
                             LocalTransactionMap.CreateObject().AddTransaction((uint)checkId, transactionData);
                         }
                    }

                    DeboutObj.Write("SendAssignMessage returned code: {0}, message: {1}",
                        r.Code, r.Message);
                    // A non-zero code means the assignment did not start, so the setup is undone.
                    // readyEvent is set so the next assignment does not wait, the handlers are
                    // unwired, and the check is released.
                    if (r.Code != 0)
                    {
                        readyEvent.Set();
                        RemoveEfreqSubscriptions(EFreqTransactionMapHandler, EFreqTransactionMapHandler.GetTransaction((uint)checkId));
                        LoyaltyCheckTracker.ReleaseLoyaltyCheck(checkId);
                    }
                    else
                    {
                        // Re-read after AssignCard so the assignment id persisted into the cached
                        // loyalty data is the one the call produced.
                        eFreqTransData =
                            EFreqTransactionMapHandler.GetTransaction((uint)
                                                                      checkId);
                        if (eFreqTransData != null)
                        {
                            AlohaFOHObj.CachedLoyalty.PersistAssignId(checkId, cardNumber,
                                                                      eFreqTransData.AssignmentID,
                                                                      termId);
                        }
                        // Cleared before the loop so values left from a previous assignment cannot
                        // end this loop before its own events arrive.
                        AssignAborted = false;
                        AssignCompleted = false;

                        // Handle ProposedRewards and DiscountsApplied
                        while (true)
                        {
                            // Both handles are reset on each pass. The flag test that follows
                            // catches an event that fired before the reset, so no outcome is
                            // missed.
                            _discountAppliedLock.Reset();
                            _waitForAssignEventsCompletion.Reset();
                            DeboutObj.Write("Waiting for AssignEventsCompletion");
                            // The wait is skipped when an outcome is already recorded, because the
                            // handler that recorded it may have set the handle before the reset
                            // above.
                            if (!(AssignAborted || AssignCompleted || RewardsProposed != null))
                            {
                                DeboutObj.Write("SendAssignMesssage WaitForAssignEventsCompletion.WaitOne");
                                // On timeout the discount lock is set so a proposed-rewards or
                                // assign-complete handler blocked on it is let go, and the loop
                                // ends without a completion or abort.
                                if (!_waitForAssignEventsCompletion.WaitOne(AssignCallbackTimeout))
                                {
                                    DeboutObj.Write("SendAssignMesssage WaitForAssignEventsCompletion.WaitOne timed out");
                                    _discountAppliedLock.Set();
                                    break;
                                }
                            }
                            // Rewards are applied here, on the assigning thread, while the
                            // proposed-rewards handler waits. DiscountsApplied carries the result
                            // back as that handler's return value. RewardsProposed is cleared so
                            // the same set is not applied twice, and the lock is then set to
                            // release the handler.
                            if (RewardsProposed != null)
                            {
                                DiscountsApplied = HandleProposedRewards(RewardsProposed, termId, employeeId);
                                RewardsProposed = null;
                                _discountAppliedLock.Set();
                            }
                            // A 5 ms pause gives a handler released by the lock time to set
                            // AssignCompleted or AssignAborted before the flags are tested.
                            Thread.Sleep(5);
                            if (AssignCompleted || AssignAborted)
                            {
                                break;
                            }
                        }
                        DeboutObj.Write("Done Waiting for AssignEventsCompletion");
                    }
                }
                else
                {
                    DeboutObj.Write("SendAssignMesssage got null _eFreqTransaction");
                }
            }
            catch (Exception ex)
            {
                // On an exception both handles are set so no other waiter stays blocked. The
                // handlers are unwired and sendAssignCheckId is cleared so late events for this
                // check are ignored. The caller gets UnknownError with a retry message.
                readyEvent.Set();
                _discountAppliedLock.Set();
                if (eFreqTransaction != null)
                {
                    // make sure to clean up 
                    RemoveEfreqSubscriptions(EFreqTransactionMapHandler, EFreqTransactionMapHandler.GetTransaction((uint)checkId));
                    sendAssignCheckId = 0;
                }
                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_2,
                    "CashierActivity SendAssignMessage exception -> " + ex.Message);
                r.Code = (long)eAssignmentResult.UnknownError;
                r.Message = "Unknown Error. Please retry.";
            }
            finally
            {
                DeboutObj.WriteTiming("\\ SendAssignMessage", x);
            }
            return r;
        }
        /// <summary>
        /// These four properties are shared between the assigning thread and the event handlers,
        /// and form the state the wait loop in SendAssignMessageUsingEFreq polls. RewardsProposed
        /// holds the latest proposed-rewards event until the loop handles it and sets it back to
        /// null.
        /// </summary>
        public bool AssignCompleted { get; set; }
        public bool AssignAborted { get; set; }
        public bool DiscountsApplied { get; set; }
        public ProposedRewardsArgs RewardsProposed { get; set; }

        /// <summary>
        /// Wires this instance's wrappers to the transaction's assign-complete, assign-abort and
        /// proposed-rewards events, then writes the transaction back to the map. With null
        /// transaction data nothing is wired and false is returned.
        /// </summary>
        public bool AddEfreqSubscriptions(TransactionMapHandler transactionMap, eFreqTransactionData transactionData)
        {
            if (transactionData != null)
            {
                DeboutObj.Write(3, "AddEfreqSubscriptions (wire events)");
                transactionData.AssignCompleteEvent +=
                    _assignCompleteWrapper.AssignCompleteHandler;
                transactionData.AssignAbortEvent +=
                    _assignAbortWrapper.AssignAbortHandler;
                transactionData.ProposedRewardsEvent +=
                    _proposedRewardsWrapper.ProposedRewardsHandler;
                transactionMap.UpdateEFreqTransctionDetails(transactionData);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirror of AddEfreqSubscriptions. The same three handlers are removed and the transaction
        /// is written back to the map; null transaction data is skipped.
        /// </summary>
        public void RemoveEfreqSubscriptions(TransactionMapHandler transactionMap, eFreqTransactionData transactionData)
        {
            DeboutObj.Write(3, "RemoveEfreqSubscriptions (unwire events)");
            if (transactionData != null)
            {
                transactionData.AssignCompleteEvent -=
                    _assignCompleteWrapper.AssignCompleteHandler;
                transactionData.AssignAbortEvent -=
                    _assignAbortWrapper.AssignAbortHandler;
                transactionData.ProposedRewardsEvent -=
                    _proposedRewardsWrapper.ProposedRewardsHandler;

                transactionMap.UpdateEFreqTransctionDetails(transactionData);
            }
        }
        #endregion
        #region Events handling
        /// <summary>
        /// Finishes a successful assignment for either transport. The thin-client path calls it
        /// directly with built args, the EFreq path through the wrapper event. Events for any check
        /// other than sendAssignCheckId release that check and are otherwise ignored. For the
        /// current check it waits for pending discounts, unwires the transaction and runs
        /// HandleSuccessfulAssignment. Its finally block then signals readyEvent and the wait loop,
        /// releases and refreshes the check, and stops the wait screen.
        /// </summary>
        private void _eFreqTransaction_AssignCompleteEvent(AssignCompleteArgs args)
        {
            DeboutObj.Write("/ --- _eFreqTransaction_AssignCompleteEvent LoyaltyX XXX {0} {1}", args.CheckId,
                       args.CardNumber);
             DateTime st = DateTime.Now;
            // Only one assignment at a time is tracked through sendAssignCheckId, so a completion
            // for another check is treated as stale. That check's retain is still balanced by
            // releasing it.
            if (args.CheckId != sendAssignCheckId)
            {
                DeboutObj.Write(" --- _eFreqTransaction_AssignCompleteEvent !!!! Args.CheckId == {0}, _sendAssignCheckId == {1}, event not handled", args.CheckId,
                    sendAssignCheckId);
                LoyaltyCheckTracker.ReleaseLoyaltyCheck(args.CheckId);
                return;
            }
            // Held false until the finally block, so the wait loop does not exit while this
            // handler is still applying the assignment to the check.
            AssignCompleted = false;
            // When a rewards set is pending, the assigning thread may still be applying discounts.
            // Waiting on the lock for up to 3000 ms keeps completion from running on a
            // half-discounted check; after a timeout the handler carries on regardless.
            if (RewardsProposed != null)
            {
                DeboutObj.Write("_eFreqTransaction_AssignCompleteEvent in the middle of applynig discounts, WaitForDiscountsApplied event to be set");

                if(!_discountAppliedLock.WaitOne(3000, false))
                {
                    DeboutObj.Write("_eFreqTransaction_AssignCompleteEvent WaitForDiscountsApplied timedout");
                }
            } 

            eFreqTransactionData transactionData = null;
            try
            {
                //* Populate the EFreqTransaction from the map
                transactionData = EFreqTransactionMapHandler.GetTransaction((uint)args.CheckId);

                //* Remove the subscriptions for the EFreq Transaction
                RemoveEfreqSubscriptions(EFreqTransactionMapHandler, transactionData);

                #region Debug Info
                PrintDebugInfo(args);
                #endregion
                // If the map has no entry for the check, transactionData is null and reading
                // TermId throws. The catch logs it, and the finally block still signals and
                // releases the check.
                HandleSuccessfulAssignment(args, transactionData, transactionData.TermId);
            }
            catch (Exception exception)
            {
                DeboutObj.WriteException("CashierActivity._eFreqTransaction_AssignCompleteEvent", exception);
            }
            finally
            {
                //* Signal the event
                readyEvent.Set();
                AssignCompleted = true;
                _waitForAssignEventsCompletion.Set();

                //* Unlock
                LoyaltyCheckTracker.ReleaseLoyaltyCheck(args.CheckId);

                //* Refresh the check
                if (transactionData != null)
                {
                    AlohaFOHObj.RefreshCheck(transactionData.TermId, args.CheckId);
                }
                WaitScreenEx.Stop();
                DeboutObj.WriteTiming("\\ --- _eFreqTransaction_AssignCompleteEvent ", st);
            }
        }

        /// <summary>
        /// Builds one multi-line log entry listing the check id, the member, check and assignment
        /// voucher texts, and each reward's voucher lines.
        /// </summary>
        private static void PrintDebugInfo(AssignCompleteArgs args)
        {
            StringBuilder s = new StringBuilder();
            s.Append(string.Format("CheckId: {0}\r\n", args.CheckId));
            s.Append(string.Format("Member Text: {0}\r\n", args.MemberText));
            s.Append(string.Format("Check Text: {0}\r\n", args.CheckText));
            s.Append(string.Format("Assignment Voucher Text: {0}\r\n", args.AssignmentVoucherText));
            foreach (KeyValuePair<string, List<string>> kvp in args.VoucherTexts)
            {
                s.Append(string.Format("Voucher for reward {0}:\r\n", kvp.Key));
                foreach (string voucher in kvp.Value)
                {
                    s.Append(string.Format("{0}\r\n", voucher));
                }
            }

            DeboutObj.Write(s.ToString());
        }

        /// <summary>
        /// Returns a one-element array for LoyaltyAssignHandlers. The name is whatever follows the
        /// "Member Name:" tag in MemberText, untrimmed, so "Member Name: ABC" yields " ABC". A
        /// MemberText without the tag keeps "Valued Member", and an empty MemberText uses the card
        /// number as the name.
        /// </summary>
        public LoyaltyMemberInfo[] GetMemberNameFromAssignComplete(AssignCompleteArgs args)
        {
            var list = new LoyaltyMemberInfo[1];
            try
            {
                list[0].Name = "Valued Member";
                list[0].CardNumber = args.CardNumber;
                if (!string.IsNullOrEmpty(args.MemberText))
                {
                    const string loyaltyMemberTag = "Member Name:";
                    int index = args.MemberText.IndexOf(loyaltyMemberTag);
                    if (index != -1)
                    {
                        string name = args.MemberText.Substring(index + loyaltyMemberTag.Length);
                        list[0].Name = name;
                    }
                }
                else
                {
                    list[0].Name = args.CardNumber;
                    list[0].CardNumber = args.CardNumber;
                }
            }
            catch (Exception)
            {
                list[0].Name = "Valued Member";
            }

            return list;
        }

        /// <summary>
        /// Same tag search as GetMemberNameFromAssignComplete, for a bare member text. Null, empty
        /// or tagless text, or any exception, gives "Valued Member".
        /// </summary>
        public string GetMemberNameFromMemberText(string memberText)
        {
            string name = "Valued Member";
            try
            {
                if (!string.IsNullOrEmpty(memberText))
                {
                    const string loyaltyMemberTag = "Member Name:";
                    int index = memberText.IndexOf(loyaltyMemberTag);
                    if (index != -1)
                    {
                        name = memberText.Substring(index + loyaltyMemberTag.Length);
                    }
                }
            }
            catch (Exception)
            {
            }
            return name;
        }

        /// <summary>
        /// Asks the loyalty server whether the card number falls in a valid series and range.
        /// Application.DoEvents first lets the UI process pending messages. When the BOH loyalty
        /// server is offline an OfflineException is logged and rethrown to the caller. Any other
        /// exception, or a null proxy, gives false.
        /// </summary>
        public bool IsCardSeriesAndRangeValid(string cardNumber)
        {
            try
            {
                Application.DoEvents();

                if (AlohaActivityHandler.IsBOHLoyaltyServerOnline())
                {
                    DeboutObj.Write(3, "IsCardSeriesAndRangeValid {0}", cardNumber);
                    bool isValid = false;
                    var enterpriseLoyalty = _thirdPartyRemotingInterface.GetEnterpriseLoyalty();
                    if (enterpriseLoyalty != null)
                    {
                        isValid = enterpriseLoyalty.IsCardSeriesAndRangeValid(cardNumber);
                    }
                    return DeboutObj.WriteFunctionReturning("IsCardSeriesAndRangeValid", isValid);
                }
                else
                {
                    throw new OfflineException();
                }
            }
            
            catch (OfflineException ex)
            {
                DeboutObj.Write("IsCardSeriesAndRangeValid :" , ex.ErrorMessage);
                throw;
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("IsCardSeriesAndRangeValid", ex);
            }
            return DeboutObj.WriteFunctionReturning("IsCardSeriesAndRangeValid", false);
        }

        /// <summary>
        /// First compares the current check's "EFREQACCOUNT" value with the card, and reports the
        /// current check when they match. Otherwise it asks the remote transaction map, which also
        /// sets the out check id. When the BOH loyalty server is offline no exception is raised:
        /// the method falls through and returns false with the out id left at 0.
        /// </summary>
        public bool IsCardAssignedInThisStore(string cardNumber, int currentCheck, int termId, out int checkIdToWhichCardIsAssigned)
        {
            checkIdToWhichCardIsAssigned = 0;
            try
            {
                Application.DoEvents();

                if (AlohaActivityHandler.IsBOHLoyaltyServerOnline())
                {
                    DeboutObj.Write(3, "IsCardAssignedInThisStore {0}", cardNumber);
                    bool isAssigned = false;

                    // check the currentCheck for current card assignment
                    string accountNumber = AlohaFOHObj.GetDataFromCheck(currentCheck, "EFREQACCOUNT",
                                                                        termId);
                    if (accountNumber == cardNumber)
                    {
                        DeboutObj.Write("Found cardnumber on check");
                        checkIdToWhichCardIsAssigned = currentCheck;
                        isAssigned = true;
                    }

                    if (!isAssigned)
                    {
                        var eFreqTransactionMap = _thirdPartyRemotingInterface.GetEFreqTransactionMap();
                        if (eFreqTransactionMap != null)
                        {
                            isAssigned = eFreqTransactionMap.IsCardAssignedInThisStore(cardNumber,
                                                                                   out checkIdToWhichCardIsAssigned);
                        }
                        else
                        {
                            DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_3,
                              "Could not connect to the remote to determine card state");
                        }
                    }
                    return DeboutObj.WriteFunctionReturning("IsCardAssignedInThisStore", isAssigned);
                }
            }
            catch (OfflineException ex)
            {
                DeboutObj.Write("IsCardAssignedInThisStore :", ex.ErrorMessage);
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("IsCardAssignedInThisStore", ex);
            }
            return DeboutObj.WriteFunctionReturning("IsCardAssignedInThisStore", false);
        }

        /// <summary>
        /// Call this function to handle successful assignment. 
        /// Handles ClaimID and swiped cards
        /// Sets Loyalty info on the Aloha check
        /// Notifies any waiting subscribers that the card/member assignment was successful
        /// </summary>
        /// <param name="args"></param>
        /// <param name="transactionData"></param>
        /// <param name="termId"></param>
        public void HandleSuccessfulAssignment(AssignCompleteArgs args, eFreqTransactionData transactionData, int termId)
        {
            // Order matters here. The member-less card swap runs first so every later step sees
            // the real card number. Claim-id text, subscriber notification and the map update
            // follow, and only then is the loyalty info put on the check and the assignment id
            // saved. When transactionData is null, only the check-level steps that need args alone
            // run.
            DeboutObj.WriteFunctionStart("HandleSuccessfulAssignment", termId);
            if (transactionData != null)
            {
                // We Swiped a non-claimid card and assigned the associated member
                // We got a new card on work station assignment
                // Fix eFreqTransaction map as well
                HandleIfThisIsANewCardFromMemberLessAssignment(args, transactionData);

                #region ClaimId case
                HandleIfThisIsClaimIdCard(transactionData);
                #endregion

                #region Call waiting subscribes
                // Waiting handlers for this check are notified with the member name and card
                // number taken from the assign-complete args, then removed.
                var memberInfo = GetMemberNameFromAssignComplete(args);

                LoyaltyAssignHandlers.NotifyAndRemoveHandlersForCheck(args.CheckId, transactionData.TermId, transactionData, this, memberInfo);
                //Important to save away any updates
                EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(transactionData);
                #endregion

                // A successful assignment resets the failed-assignment count to zero.
                _NumberofFailedAssigns = 0;
            }
            else
            {
                DeboutObj.Write("*** transaction was null");
            }

            DeboutObj.Write("Preparing to call SetLoyaltyInfoOnCheck, termID = {0}", transactionData != null ? transactionData.TermId : termId);
            // Runs even when transactionData is null. In that case only the keyword substitution
            // and the card number stored on the check take effect.
            SetLoyaltyInfoOnPOSAfterAssignComplete(args, transactionData);

            //* Update script with the newly generated assignment id. 
            if (transactionData != null)
            {
                SaveLoyaltyAssignmentId(args.CheckId, args.CardNumber,
                                        transactionData.AssignmentID, transactionData.TermId);
            }
            DeboutObj.WriteFunctionEnd("HandleSuccessfulAssignment");
        }

        /// <summary>
        /// Prepares the assign-complete text for printing and puts the loyalty data on the check.
        /// Aloha INI keywords are substituted in every text. For a transaction it refreshes the
        /// stored gift-card tender amount and clears the printable texts in args when a gift card
        /// tender is present. It then pushes the transaction's print text and refreshes the check.
        /// The card number is always written to the check's move-card data.
        /// </summary>
        private void SetLoyaltyInfoOnPOSAfterAssignComplete(AssignCompleteArgs args, eFreqTransactionData transaction)
        {
            DeboutObj.WriteFunctionStart("SetLoyaltyInfoOnPOSAfterAssignComplete", args, transaction);
            args.AssignmentVoucherText = PrintHelper.SubstituteAlohaIniKeywords(args.AssignmentVoucherText);


            // Each voucher list is rewritten into a new dictionary, which then replaces
            // args.VoucherTexts.
            var newVoucherTexts = new Dictionary<string, List<string>>();
            foreach (string key in args.VoucherTexts.Keys)
            {
                newVoucherTexts[key] = args.VoucherTexts[key].Select(x => PrintHelper.SubstituteAlohaIniKeywords(x)).ToList();
            }
            args.VoucherTexts = newVoucherTexts;

            args.CheckText = PrintHelper.SubstituteAlohaIniKeywords(args.CheckText);
            if (transaction != null)
            {
                // GiftCardTenderAmount is a very important property for us.  Thus we want to make sure that we always have
                // the correct and current value for this across all states.  Thus because this code path is executed when
                // we manage to successfully get a response BACK from the server, then we know we have access to all the data necessary
                // to make this determination.
                double cardTenderAmount = AlohaFOHObj.GetGiftCardTenderAmount(args.CheckId);
                // The gift-card tender amount is updated only when it differs from the POS value
                // by more than 0.0001, so 10.00 against 10.00005 is left as is. Holding the value
                // on the transaction keeps it available if a later step fails.
                if (Math.Abs(transaction.GiftCardTenderAmount - cardTenderAmount) > 0.0001)
                {
                    // save off this value in case things fail later on and we'll have access to it later on
                    transaction.GiftCardTenderAmount = cardTenderAmount;
                    DeboutObj.Write("Updating Transaction with Gift Card Tender amount");
                    EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(transaction);
                }

                // Any tender above one cent counts as gift-card use. Clearing the assignment
                // voucher, check and member texts on args keeps them from being printed.
                if (transaction.GiftCardTenderAmount > 0.01)
                {
                    // we are using a gift card, suppress the voucher text
                    DeboutObj.Write("transaction.GiftCardTenderAmount > 0, suppressing check text");
                    args.AssignmentVoucherText = string.Empty;
                    args.CheckText = string.Empty;
                    args.MemberText = string.Empty;
                }

                AlohaFOHObj.SetLoyaltyPrintText(transaction);
                AlohaFOHObj.RefreshCheck(transaction.TermId, args.CheckId);
            }

            //* Always store the card number, even if it is already on the check
            if (!string.IsNullOrEmpty(args.CardNumber))
            {
                // The move-card data is "card;0", for example "1234;0".
                // AssignLoyaltyCardWithoutJITScreens writes the same key with ";1".
                string scriptVal = string.Format("{0};{1}", args.CardNumber, 0);
                AlohaFOHObj.SetDataOnCheck(args.CheckId, EFRQMOVECARD, scriptVal);
            }

            DeboutObj.WriteFunctionEnd("SetLoyaltyInfoOnPOSAfterAssignComplete");
        }

        /// <summary>
        /// For a claim-id assignment, the check text becomes the claim-id message, for both the
        /// ordinary and the claim-id copy. The text is pushed to the POS print text, the check
        /// refreshed and the transaction written back. Other transactions are left untouched.
        /// </summary>
        private void HandleIfThisIsClaimIdCard(eFreqTransactionData transactionData)
        {
            if (transactionData.IsClaimID)
            {
                string claimIdMessageText = CreateClaimIdMessageText(transactionData);
                transactionData.CheckTextToPrintClaimId = transactionData.CheckTextToPrint = claimIdMessageText;

                AlohaFOHObj.SetLoyaltyPrintText(transactionData);
                
                AlohaFOHObj.RefreshCheck(transactionData.TermId, (int)transactionData.CheckID);
                
                EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(transactionData);

                DeboutObj.Write("Setting CheckTextToPrint to the ClaimId Text: {0}", transactionData.CheckTextToPrint);
            }
        }

        /// <summary>
        /// Determine text to print for ClaimId
        /// </summary>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public static string CreateClaimIdMessageText(eFreqTransactionData transaction)
        {
            // Builds two print lines: the configured "claimIdMessageText", or
            // LoyaltyConstants.ClaimIDMessageText when the EFreq settings are null or lack the
            // key, then the card number without its first character. For card "X1234" the second
            // line is "<PRINTLINE>1234</PRINTLINE>". A null or empty card number makes the second
            // step throw.
            string transText;
            if (AtgSettings.Instance.EfreqIniSettings == null)
            {
                transText = "<PRINTLINE>" + LoyaltyConstants.ClaimIDMessageText + "</PRINTLINE>";
            }
            else
            {
                string checkForText;

                try
                {
                    checkForText =
                        AtgSettings.Instance.EfreqIniSettings.GetStringValueWithoutQuotes("claimIdMessageText");
                }
                catch (KeyNotFoundException)
                {
                    checkForText = LoyaltyConstants.ClaimIDMessageText;
                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_2,
                      "Could not find claimIDMessageText in settings, using {0}", checkForText);
                }

                transText = "<PRINTLINE>" + checkForText + "</PRINTLINE>";
            }
            transText = transText + "<PRINTLINE>" + transaction.CardNumber.Substring(1) + "</PRINTLINE>";
            return transText;
        }


        /// <summary>
        /// If Member Less Assignment is turned on, we will get a member card back from the server.  We must sub that out for our our card.  
        /// Except, that this will mean that events will not get correct data, and when we try to close our transaction, it will fail.  In this
        /// routine we'll fix the remote transaction map so that future calls on our card number will use the actual card number not the card num
        /// returned from the server.
        /// </summary>
        /// <param name="args"></param>
        /// <param name="transactionData"></param>
        private void HandleIfThisIsANewCardFromMemberLessAssignment(AssignCompleteArgs args, eFreqTransactionData transactionData)
        {
            // Runs only when "LOYALTYMEMBERLESSASSIGNMENT" is on. The card comes from the last 14
            // characters of MemberText, so a shorter text makes Substring throw to the caller. It
            // replaces the card on the transaction and the args only when it starts with the
            // member-less prefix and differs from the card sent. The old map entry for the check
            // is removed first.
            const string memberLessAssignmentTag = "LOYALTYMEMBERLESSASSIGNMENT";
            if (AtgSettings.Instance.AlohaIniSettings.GetBoolValue(memberLessAssignmentTag, false))
            {
                if (!string.IsNullOrEmpty(args.MemberText))
                {
                    string card = args.MemberText.Substring(args.MemberText.Length - 14);

                    DeboutObj.Write("  Assign got new card {0}", card);

                    const string defaultLoyaltyMemberLessPrefix = "00000";
                    string loyaltyMemberLessPrefixNumber =
                        AtgSettings.Instance.AlohaIniSettings.GetStringValue("LOYALTYMEMBERLESSPREFIXNUM",
                                                                                             defaultLoyaltyMemberLessPrefix);
                    // A setting present but empty falls back to "00000", like a missing one.
                    if (string.IsNullOrEmpty(loyaltyMemberLessPrefixNumber))
                    {
                        loyaltyMemberLessPrefixNumber = defaultLoyaltyMemberLessPrefix;
                    }
                    if (card.StartsWith(loyaltyMemberLessPrefixNumber))
                    {
                        if (args.CardNumber != card)
                        {
                            // Remove the original 'card number' transaction mapping for this card
                            EFreqTransactionMapHandler.RemoveTransaction((uint) args.CheckId);

                            // make sure the EFreqTransactionData has the right data
                            transactionData.CardNumber = card;
                            args.CardNumber = card;
                        }
                    }
                }
            }
            else
            {
                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4, "  ");
            }
        }

        /* When an assignment has succeeded or failed and the requrest contained an assignment ID, that assignment ID is set on the transaction. In the case that nothing was already saved
         * to the Aloha check that implies that this assignment ID was requested from the user manually - such as the CheckPro web site so now we need
         * to save away the assignment id for subsequent operations. */

        public void UpdateAssignmentIdForCard(int checkId,
                                              string cardnumber,
                                              ref eFreqTransactionData transactionData,
                                              int termId)
        {
            // The base class sets the assignment id on the transaction data. The result is then
            // written back to the map, and any exception is logged rather than thrown.
            try
            {
                base.UpdateAssignmentIdForCard(checkId, cardnumber, ref transactionData, termId);
                EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(transactionData);
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("CashierActivity.UpdateAssignmentIdForCard", ex);
            }
        }

        /// <summary>
        /// Assigns a claim id through SendAssignMessage using the check and table from rd, so rd
        /// must not be null. Claim-id text is set only when the send returns code 0.
        /// </summary>
        public ZallenixLoyaltyResult PutForgottenCardOnCheck(string claimId, eFreqTransactionData transaction, RequiredData rd, int termId)
        {
            DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4,
                "CA.PutForgottenCardOnCheck trying to add card");
            ZallenixLoyaltyResult result = SendAssignMessage(rd.CheckId, rd.TableId, claimId, transaction, rd, termId);
            if (result.Code != 0)
            {
                // unable to assign card
                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_2,
                    "PutForgottenCardOnCheck - SendAssignMessage returned -> ", result);
            }
            else
            {
                HandleIfThisIsClaimIdCard(transaction);
            }
            return result;
        }

        /// <summary>
        /// Always returns the default first and last names; the card number plays no part.
        /// </summary>
        public void GetFirstNameLastName(string cardNumber, out string firstName, out string lastName)
        {
            firstName = LoyaltyConstants.DefaultFirstName;
            lastName = LoyaltyConstants.DefaultLastName;
        }

        /// <summary>
        /// Handles an assign-abort, raised by the loyalty server or rebuilt by
        /// TryAssigningCardAfterManagerApproval. It signals the wait loop first, then ignores
        /// aborts for checks other than sendAssignCheckId. For the current check it unwires the
        /// transaction and acts on the error code: stop the wait screen, show the card-in-use
        /// message, delete the card on error 256, retry or ask for manager approval on max visits,
        /// or show the server's message. Its finally block sets readyEvent, flags the abort again
        /// and releases the check.
        /// </summary>
        public void _assignAbortWrapper_AssignAbortEvent(AssignAbortArgs args)
        {
            DeboutObj.Write("/  _assignAbortWrapper_AssignAbortEvent ****** LoyaltyX XXX");
            // Set before anything else, so the wait loop in SendAssignMessageUsingEFreq ends even
            // when this handler returns early for another check.
            AssignAborted = true;
            _waitForAssignEventsCompletion.Set();
            DateTime st = DateTime.Now;

            bool deleteCardFromServerOnError256 = false;
            Exception exception;
            try
            {
                // Read inside a try, so a failing settings read leaves the option false and the
                // abort is still handled.
                deleteCardFromServerOnError256 = ClientSetting.GetBoolValue("DeleteCardFromServerOnError256", false);
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            
            // A stale abort for another check stops the wait screen and releases that check's
            // retain. readyEvent is not touched in this case.
            if (args.CheckId != sendAssignCheckId)
            {
                DeboutObj.Write("Args.CheckId == {0}, _sendAssignCheckId == {1}, event not handled", args.CheckId,
                     sendAssignCheckId);

                WaitScreenEx.Stop();
                LoyaltyCheckTracker.ReleaseLoyaltyCheck(args.CheckId);
                return;
            }

            readyEvent.Set();
            try
            {
                //* Populate the EFreqTransaction from the map
                var iferequest = _thirdPartyRemotingInterface.GetNewEFreqTransactionObject();
                // The transaction is read from the map before the handlers are unwired. The new
                // transaction object obtained above is used only if error 256 leads to deleting
                // the card.
                var transactionData = EFreqTransactionMapHandler.GetTransaction((uint)args.CheckId);

                //* Remove the subscriptions for the EFreq Transaction
                RemoveEfreqSubscriptions(EFreqTransactionMapHandler, transactionData);
                
                if ((args == null) || (iferequest == null))
                {
                    DeboutObj.Write("_assignAbortWrapper_AssignAbortEvent args or _eFreqTransaction is null");
                }
                else
                {
                    // ResolveAbortErrorCode turns the abort args into the code matched below; both
                    // the code and the server message are logged.
                    int errorCode = ResolveAbortErrorCode(args);
                    DeboutObj.Write("Handling Error: Code = {0} , Description= {1}", errorCode, args.ErrorMessage);
                    // For a stored-value gift card, the only code handled further is
                    // PastMaxVisits. Any other abort just stops the wait screen and shows nothing.
                    if ((transactionData.IsStoredValueGC) && (errorCode != (int)eAssignmentResult.PastMaxVisits))
                    {
                        // all done, no user input is required if we are dealing with a stored value
                        // gift card.  We'll just display the error and move along
                        DeboutObj.Write("Suppressing error message when it is SVGC card");
                        WaitScreenEx.Stop();
                    }
                    else
                    {
                        switch (errorCode)
                        {
                            case (int)eAssignmentResult.IllegalTransitionInLoyaltyStateMachine:
                                WaitScreenEx.Stop();
                                break;
                            // Server error 256. With DeleteCardFromServerOnError256 on, the card
                            // is deleted on the server and the card-in-use message shown.
                            // Otherwise the message is shown and the check's map entry removed.
                            case (int)eAssignmentResult.ServerError_s65536_256:
                                DeboutObj.Write("_assignAbortWrapper_AssignAbortEvent received error -> " + args.ErrorMessage);
                                WaitScreenEx.Stop();
                                if (deleteCardFromServerOnError256)
                                {
                                    DeboutObj.Write("_assignAbortWrapper_AssignAbortEvent received error. DeleteCardFromServerOnError256 is set. Calling  delete card." + args.ErrorMessage);
                                    HandleAssignErrorMultipleOpenAssignments(iferequest, transactionData, args);
                                }
                                else
                                {
                                    DisplayCardInUseMessage(transactionData, args.CheckId);

                                    EFreqTransactionMapHandler.RemoveTransaction((uint) args.CheckId);
                                }
                                break;
                            // Past max visits. The assignment id is saved first. A card being
                            // moved between checks is reassigned straight away with the employee
                            // as override; anything else goes to the manager-approval chain.
                            case (int)eAssignmentResult.PastMaxVisits:
                                if (transactionData != null)
                                {
                                    SaveLoyaltyAssignmentId(args.CheckId, transactionData.CardNumber,
                                                            transactionData.AssignmentID, transactionData.TermId);

                                    if (IsMovingLoyaltyCard(args.CheckId, transactionData.CardNumber, transactionData.TermId))
                                    {
                                        // RequiredData is rebuilt from the transaction because the
                                        // abort args carry only the check id and error. The queue
                                        // id is fixed at 0.
                                        var requiredData = new RequiredData();
                                        requiredData.CheckId = (int) transactionData.CheckID;
                                        requiredData.TableId = (int) transactionData.TableID;
                                        requiredData.EmpId = transactionData.EmployeeID;
                                        requiredData.QueueId = 0;
                                        requiredData.TermId = transactionData.TermId;
                                        requiredData.EmpName =
                                            AlohaFOHObj.GetEmployeeName(transactionData.EmployeeID);
                                        requiredData.EmpNickName =
                                            AlohaFOHObj.GetEmployeeNickName(transactionData.EmployeeID);
                                        requiredData.RevenueCenterId = AlohaFOHObj.GetRevenueCenter(
                                                    requiredData.TermId, requiredData.CheckId);
                                        // Reassigns without prompts.
                                        // AssignLoyaltyCardWithoutJITScreens stamps the employee
                                        // id into all three manager-override fields before
                                        // sending.
                                        ZallenixLoyaltyResult result = AssignLoyaltyCardWithoutJITScreens(
                                            transactionData.TermId,
                                            (int) transactionData.TableID,
                                            args.CheckId,
                                            transactionData.CardNumber,
                                            transactionData.MagCard,
                                            transactionData.EmployeeID,
                                            0,
                                            transactionData.Redeem,
                                            requiredData);
                                        // When the reassignment fails, the card is put back on the
                                        // check as "card;0" and the real-time loyalty discounts
                                        // for the card are removed. The wait screen then closes
                                        // with the member-move error.
                                        if (result.Code != 0)
                                        {
                                            if (!string.IsNullOrEmpty(transactionData.CardNumber))
                                            {
                                                string scriptVal = string.Format("{0};{1}", transactionData.CardNumber, 0);
                                                AlohaFOHObj.SetDataOnCheck(args.CheckId,
                                                                           EFRQMOVECARD,
                                                                           scriptVal);
                                            }

                                            DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_2, "MoveCard - AssignCardToCheck after manager approval override returned error {0}, handling error by aborting action.", result);
                                            sendAssignCheckId = args.CheckId;
                                            AlohaFOHObj.RemoveRealTimeEfreqDiscounts(transactionData,
                                                                                     transactionData.CardNumber);
                                            StopWaitAndShowMessage(LoyaltyConstants.MemberMoveError);
                                        }
                                    }
                                    else
                                    {
                                        HandleAssignErrorManagerApprovalNeeded(transactionData, args);
                                    }
                                }
                                break;
                            // Multiple open assignments and restricted members stop the wait
                            // screen and show a message. Restricted members get the server's own
                            // text, while multiple open assignments get the configured card-in-use
                            // text.
                            case (int)eAssignmentResult.MultipleOpenAssignments:
                                DeboutObj.Write("_assignAbortWrapper_AssignAbortEvent: Loyalty server returned error code {0} ", (int)eAssignmentResult.MultipleOpenAssignments);
                                WaitScreenEx.Stop();
                                DisplayCardInUseMessage(transactionData, args.CheckId);
                                break;
                            case (int)eAssignmentResult.RestrictedMember:
                                DeboutObj.Write("_assignAbortWrapper_AssignAbortEvent: Loyalty server returned error code {0} ", (int)eAssignmentResult.RestrictedMember);
                                WaitScreenEx.Stop();
                                StopWaitAndShowMessage(args.ErrorMessage);
                                break;
                            default:
                                DeboutObj.Write("_assignAbortWrapper_AssignAbortEvent: Loyalty server returned error code {0}, ErrorMessage: {1} ", errorCode, args.ErrorMessage);
                                WaitScreenEx.Stop();
                                StopWaitAndShowMessage(args.ErrorMessage);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                exception = ex;
                DeboutObj.WriteException("_assignAbortWrapper_AssignAbortEvent", exception);
                WaitScreenEx.Stop();
            }
            finally
            {
                readyEvent.Set();
                // The finally block repeats the abort flag and signal, so the wait loop is
                // released even when an exception cut the handling short. It also balances the
                // retain for the check.
                AssignAborted = true;
                _waitForAssignEventsCompletion.Set();
                LoyaltyCheckTracker.ReleaseLoyaltyCheck(args.CheckId);


            }
            DeboutObj.WriteTiming("\\ _assignAbortWrapper_AssignAbortEvent", st);
        }

        /// <summary>
        /// Deletes the card on the server through DeleteCardOnError256, then shows the card-in-use
        /// message when transaction data exists.
        /// </summary>
        private void HandleAssignErrorMultipleOpenAssignments(IeFreqTransaction trans, eFreqTransactionData transData,
                                                              AssignAbortArgs args)
        {
            DeboutObj.Write("/--- HandleAssignErrorMultipleOpenAssignments received error -> " + args.ErrorMessage);
            int closedAssignments = -1;
            DeleteCardOnError256(trans, args, out closedAssignments);
            if (transData != null)
            {
                DisplayCardInUseMessage(transData, args.CheckId);
            }
            DeboutObj.Write("\\--- HandleAssignErrorMultipleOpenAssignments ");
        }

        /// <summary>
        /// Displays the card in use message and puts it into the check text of the transaction.
        /// </summary>
        /// <returns></returns>
        private void DisplayCardInUseMessage(eFreqTransactionData transactionData, int checkId)
        {
            // The text comes from the "UnrecoverableCardAssignMessage" client setting. An empty
            // value or the literal "false" falls back to LoyaltyConstants.CardIsInUse. The text is
            // stored in the transaction's CheckTextToPrint as a centered print command, then shown
            // to the user.
            WaitScreenEx.Stop();

            string maxCardUsageText = ClientSetting.GetStringValue("UnrecoverableCardAssignMessage", string.Empty);
            if (string.IsNullOrEmpty(maxCardUsageText) || maxCardUsageText == "false")
            {
                maxCardUsageText = LoyaltyConstants.CardIsInUse;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("<PRINT><COMMANDS>");
            sb.Append("<PRINTCENTERED>");
            sb.Append(maxCardUsageText);
            sb.Append("</PRINTCENTERED>");
            sb.Append("</COMMANDS></PRINT>");

            if (transactionData != null)
            {
                transactionData.CheckTextToPrint = sb.ToString();
                EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(transactionData);
            }

            StopWaitAndShowMessage(maxCardUsageText);
        }

        // This function should only get called in the event of a failure - during a hard ddisplay call.
        // If transactionData is null, so be it.  Note this is only called from _assignAbortWrapper_AssignAbortEvent
        public void HandleAssignErrorManagerApprovalNeeded(eFreqTransactionData transactionData, AssignAbortArgs args)
        {
            // Starts the manager-approval chain for an abort. The chain is skipped, and the wait
            // screen stopped, when the POS is the previous version, when the connection exists but
            // is not ready, or when there is no transaction data. Otherwise a
            // LoyaltyVerificationState is built from the transaction's override fields and the
            // abort's error bits. The verifiers are run, and OnRequestForManagerApprovalDone
            // receives the outcome.
            if (CurrentPOSVersion == POSCurrentVersionType.PREVIOUS_VERSION)
            {
                DeboutObj.Write(2,
                    "HandleAssignErrorManagerApprovalNeeded returning since CurrentPOSVersion is PREVIOUS");
                WaitScreenEx.Stop();
            }
            else if (_connection != null && !_connection.IsReady)
            {
                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_2,
                    "ResolveAssignErrorManagerApprovalNeeded: ZallenixConnect is not ready!");
                WaitScreenEx.Stop();
            }
            else if (transactionData == null)
            {
                DeboutObj.Write(2,
                    "HandleAssignErrorManagerApprovalNeeded returning since data is null");
                WaitScreenEx.Stop();
            }
            else
            {
                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4,
                    "HandleAssignErrorManagerApprovalNeeded: TransactionStatus = {0}",
                    transactionData.Status);

                // The error code is read as bit flags. Bit 1 means max visits, 2 means manual card
                // entry and 4 means card use needs approval. Code 5, for example, asks for
                // max-visits and card-use approval but not manual entry.
                var state = new LoyaltyVerificationState(_connection,
                                                         transactionData.EmployeeID,
                                                         transactionData.ManagerOverrideForManualCardEntry,
                                                         transactionData.ManagerOverrideForMaxVisits,
                                                         transactionData.ManagerOverrideForSeriesCardUse,
                                                         transactionData.IsStoredValueGC)
                {
                    CheckId = args.CheckId,
                    Redeem = transactionData.Redeem,
                    LoyaltyCardNumber = transactionData.CardNumber,
                    LoyaltyCardTrackData = transactionData.MagCard,
                    AssignFailedBecauseManualCardEntry =
                        (args.ErrorCode & 2) != 0,
                    AssignFailedBecauseMaxVisits =
                        (args.ErrorCode & 1) != 0,
                    CardUseNeedsApproval =
                        (args.ErrorCode & 4) != 0
                };

                // Verifiers run in the order they are added: assignment, max-visits approval,
                // manual-entry approval, then card-use approval.
                VerifierChain<LoyaltyVerificationState> runner = new
                    VerifierChain<LoyaltyVerificationState>();
                runner.AddVerifier(new LoyaltyAssignmentVerifier());
                runner.AddVerifier(new MaxVisitsManagerApproval(_connection, DeboutObj, ClientSetting));
                runner.AddVerifier(new ManualCardEntryApproval(_connection, DeboutObj, ClientSetting, AtgSettings.Instance.AlohaIniSettings));
                runner.AddVerifier(new LoyaltyCardUseVerifier(_connection, DeboutObj, ClientSetting));

                runner.Verify(state, new StateCallback<LoyaltyVerificationState>(OnRequestForManagerApprovalDone));
            }
        }

        /// <summary>
        /// Callback from the approval chain. On success with the transaction still in the map, each
        /// approving manager's id is copied into the matching override field, saved on the check
        /// and in the map, and the assignment retried. Any other outcome removes the check's
        /// transaction and stops the wait screen.
        /// </summary>
        private void OnRequestForManagerApprovalDone(LoyaltyResults.VerificationResult result, LoyaltyVerificationState state)
        {
            DeboutObj.WriteFunctionStart("OnRequestForManagerApprovalDone", result);
            eFreqTransactionData transactionData = EFreqTransactionMapHandler.GetTransaction((uint)state.CheckId);

            if ((result == LoyaltyResults.VerificationResult.SUCCEEDED) && (transactionData != null))
            {
                WaitScreenEx.Start(true);
                if (state.ManagerForSeriesCardUse != null)
                {
                    transactionData.ManagerOverrideForSeriesCardUse = state.ManagerForSeriesCardUse.Data.Id;
                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4,
                        "Manager {0} overrided series card use", transactionData.ManagerOverrideForSeriesCardUse);
                }
                if (state.ManagerForManualCardEntry != null)
                {
                    transactionData.ManagerOverrideForManualCardEntry = state.ManagerForManualCardEntry.Data.Id;
                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4,
                        "Manager {0} overrided manual card entry", transactionData.ManagerOverrideForManualCardEntry);
                }
                if (state.ManagerForMaxVisits != null)
                {
                    transactionData.ManagerOverrideForMaxVisits = state.ManagerForMaxVisits.Data.Id;
                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4,
                        "Manager {0} overrided maximum visits", transactionData.ManagerOverrideForMaxVisits);
                }
                SaveTransactionInfoOnCheck((int)transactionData.CheckID, transactionData.CardNumber, transactionData, AlohaFOHObj.GetCurrentLocalStateId());
                EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(transactionData);
                // A stored-value gift card retries on the callback's thread. Other cards are
                // queued on the SmtThreadPool, so the callback returns before the retry's own wait
                // loop starts.
                if (transactionData.IsStoredValueGC)
                {
                    TryAssigningCardAfterManagerApproval(state.CheckId, state.LoyaltyCardNumber, state.LoyaltyCardTrackData, state.Redeem, transactionData, AlohaFOHObj.GetCurrentLocalStateId());
                } 
                else
                {
                    Amib.Threading.Action retryAssignment = delegate
                    {
                        TryAssigningCardAfterManagerApproval(state.CheckId, state.LoyaltyCardNumber, state.LoyaltyCardTrackData,
                                                             state.Redeem, transactionData, AlohaFOHObj.GetCurrentLocalStateId());
                    };
                    AlohaActivityHandler.SmtThreadPool.QueueWorkItem(retryAssignment);
                }
            }
            else
            {
                EFreqTransactionMapHandler.RemoveTransaction((uint)state.CheckId);
                WaitScreenEx.Stop();
            }
        }



        /// <summary>
        /// Retries the assignment after manager approval. A failing code, meaning any bit of the
        /// second byte set, is fed back into the abort handler as if the server had sent it. Code
        /// 0x100, for example, leads to another round of error handling.
        /// </summary>
        private void TryAssigningCardAfterManagerApproval(int checkId, string cardnumber, string magcard, bool redeem,
                                                         eFreqTransactionData eFreqTransData, int termId)
        {
            var result = AssignCardToCheck(checkId, cardnumber, magcard, redeem, eFreqTransData, termId);
            if ((result.Code & 0x0000ff00) != 0)
            {
                DeboutObj.Write(
                    "TryAssigningCardAfterManagerApproval.AssignCardToCheck returned code {0}, handling error again",
                    result);
                // sendAssignCheckId is pointed at this check so the abort handler does not treat
                // the abort as stale. The extra retain balances the release in the handler's
                // finally block.
                sendAssignCheckId = checkId;
                LoyaltyCheckTracker.RetainLoyaltyCheck(checkId);
                _assignAbortWrapper_AssignAbortEvent(
                    new AssignAbortArgs(checkId, (int)result.Code, result.Message)
                    );
            }
        }

        /// <summary>
        /// Proposed-rewards event from the EFreq path. Events for other checks return false at
        /// once. For the current check it stores the rewards, wakes the wait loop, and blocks up to
        /// 3000 ms for the loop to apply them. It returns DiscountsApplied, which stays false after
        /// a timeout unless the loop has set it by then.
        /// </summary>
        private bool _eFreqTransaction_ProposedRewardsEvent(ProposedRewardsArgs args)
        {
            DeboutObj.Write("/-------------------- _eFreqTransaction_ProposedRewardsEvent LoyaltyX Event -----------\\");

            if (args.CheckId != sendAssignCheckId)
            {
                DeboutObj.Write("\\----------------- _eFreqTransaction_ProposedRewardsEvent Args.CheckId == {0}, _sendAssignCheckId == {1}, event not handled, returning false ----/",
                               args.CheckId, sendAssignCheckId);
                return false;
            }

            RewardsProposed = args;

            DiscountsApplied = false;

            _waitForAssignEventsCompletion.Set();
            DeboutObj.Write(" _eFreqTransaction_ProposedRewardsEvent WaitForDiscountsApplied waiting for event to be set");
            if (!_discountAppliedLock.WaitOne(3000, false))
            {
                DeboutObj.Write(" _eFreqTransaction_ProposedRewardsEvent WaitForDiscountsApplied timed out");
            }
            return DiscountsApplied;
        }

        /// <summary>
        /// Applies a proposed-rewards set to the check on the assigning thread. The assignment id
        /// is saved for any set whose transaction is in the map. Discounts are applied only when
        /// the transaction has Redeem set, and count as applied when ApplyEFreqDiscounts returns a
        /// code of 0 or more. It then marks the transaction and refreshes the check. Every other
        /// path, including an exception, returns false.
        /// </summary>
        public bool HandleProposedRewards(ProposedRewardsArgs args, int termId, int employeeId)
        {
            try
            {
                if (args != null)
                {
                    eFreqTransactionData transactionData = EFreqTransactionMapHandler.GetTransaction((uint)args.CheckId);
                    if (transactionData != null)
                    {
                        // set assign id into the fountain script
                        SaveLoyaltyAssignmentId(args.CheckId, transactionData.CardNumber, transactionData.AssignmentID, termId);

                       
                       
                        if (transactionData.Redeem)
                        {
                            DeboutObj.Write("CheckId : {0}", args.CheckId);
                            DeboutObj.Write("Comps: {0} Promos: {1} DiscountId {2}", args.Comp, args.Promo, args.DiscountId);
                            DeboutObj.Write("Discount Id : {0}  Price change count: {1}", args.DiscountId, args.PriceChangeCount);
                            foreach (PriceChangeInfo info in args.PriceChanges)
                            {
                                DeboutObj.Write("   o Item Id:" + System.Convert.ToString(info.ItemId) +
                                            ", New Price:" + System.Convert.ToString(info.NewPrice));

                            }
                            ZallenixLoyaltyResult result = ApplyEFreqDiscounts(args, transactionData, employeeId);
                            DeboutObj.Write("   ApplyEFreqDiscounts returned {0} {1}", result.Code, result.Message);
                            if (result.Code >= 0)
                            {
                                transactionData.DiscountsApplied = true;
                                AlohaFOHObj.RefreshCheck(termId, args.CheckId);
                                DeboutObj.Write("\\------------------ _eFreqTransaction_ProposedRewardsEvent true ----------------------/");
                                return true;
                            }
                        }
                        else
                        {
                            DeboutObj.Write("Proposed rewards are not applied because user declined to redeem");
                        }
                    }
                    else
                    {
                        DeboutObj.Write("Proposed rewards are not applied because transaction not found");
                    }
                }
                else
                {
                    DeboutObj.Write("_eFreqTransaction_ProposedRewardsEvent null args");
                }
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("_eFreqTransaction_ProposedRewardsEvent", ex);
            }
            DeboutObj.Write("\\------------------ _eFreqTransaction_ProposedRewardsEvent false ----------------------/");
            return false;
        }
        #endregion
  

        #region Loyalty Maintenance Routines
        /// <summary>
        /// Entry point for putting a card on a check. It returns code 0 without assigning when the
        /// check already holds a different card. When the same card is already there and an
        /// assignment id exists, it re-sends through SetLoyaltyInfoOnPOS. Otherwise it returns
        /// PastMaxVisitswithEFreq256 when the card is over its limit and no max-visits override
        /// exists, or else fills the transaction and sends the assign message. An exception gives
        /// UnknownError.
        /// </summary>
        public ZallenixLoyaltyResult AssignCardToCheck(int checkId, string cardNumber, string magCard, bool redeem,
                                                 eFreqTransactionData transactionData, int termId)
        {
            DateTime st = DateTime.Now;
            var result = new ZallenixLoyaltyResult();
            try
            {
                //* Check if the card is assigned to another check
                string accountNumber = AlohaFOHObj.GetAccountNumberFromCheck(termId, checkId,
                                                                             transactionData.EmployeeID);
                if (!string.IsNullOrEmpty(accountNumber))
                {
                    if (accountNumber != cardNumber)
                    {
                        // The message identifies the check by the human-readable form of checkId,
                        // built with TelteBex.Utils.GetHumanReadableId.
                        string anotherCheckId = Convert.ToString(TelteBex.Utils.GetHumanReadableId(checkId));
                        string msg = string.Format("The Loyalty card {0} is currently assigned to the check {1}\nPlease delete that item from check to assign card {2}",
                                    accountNumber, anotherCheckId, cardNumber);
                        StopWaitAndShowMessage(msg);
                        result.Code = 0; // We still want to continue as though we'd assigned the card, because
                        //      user will be prompted to delete card from check.
                        return result;
                    }
                }
                //* Restore the WaitScreen
                WaitScreenEx.Restore();

                //* Populate the required data
                var requiredData = RequiredData.GetRequiredData(AlohaFOHObj, termId, checkId);

                //* If the same loyalty card is assigned again, then just put back the card number and return
                if (!string.IsNullOrEmpty(accountNumber) &&
                    accountNumber == cardNumber && transactionData != null && transactionData.AssignmentID > 0)
                {
                    //* 1. Set the SFS data
                    result = SetLoyaltyInfoOnPOS(requiredData, cardNumber, magCard, redeem,
                                                     transactionData, termId);
                    // The re-assign result is logged through the "LoyaltyX" channel like the other
                    // assign outcomes.
                    DeboutObj.WriteCustom("LoyaltyX", "CA.ReAssignCard returned " + result);
                }
                else
                {
                    // A non-zero ManagerOverrideForMaxVisits lets the card past its limit. That is
                    // how a retry after manager approval gets through this check.
                    if (DoesCardExceedMaxAssignments(cardNumber) && (transactionData == null || transactionData.ManagerOverrideForMaxVisits == 0))
                    {
                        DeboutObj.Write("Need manager approval of this assignment due to max checks");
                        result.Code = (long) eAssignmentResult.PastMaxVisitswithEFreq256;
                    }
                    else
                    {
                        // Without an existing transaction a new one is created, online and not as
                        // a claim id, before the check details are filled in.
                        if (transactionData == null)
                        {
                            transactionData = PopulateNewEFreqTransactionData(redeem, cardNumber, magCard, requiredData, false, false);
                        }
                        //* Populate the loyalty transaction with the required data
                        ZallenixLoyaltyResult popResult = PopulateEFreqCheckDetails(ref transactionData, redeem, cardNumber, magCard,
                                                      requiredData, termId);

                        // The assign message is sent only when populating the check details
                        // returns a code of 0 or more. Otherwise the result keeps its initial
                        // value.
                        DeboutObj.WriteCustom("LoyaltyX",
                                        "CA.AssignCardToCheck II PopulateEfreqCheckDetails returned " + popResult.Message);

                        if (popResult.Code >= 0)
                        {
                            //* 2. Send the Assign Message
                            result = SendAssignMessage(checkId, (int)transactionData.TableID,
                                                    cardNumber, transactionData, requiredData, termId);
                            DeboutObj.WriteCustom("LoyaltyX", "CA.AssignCardToCheck II SendAssignMessage returned " + result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("AssignCardToCheck", ex);
                result.Code = (long)eAssignmentResult.UnknownError;
            }
            finally
            {
                DeboutObj.WriteTiming("AssignCardToCheck", st);
            }
            return result;
        }

        public ZallenixLoyaltyResult AssignOfflineCardToCheck(eFreqTransactionData transData)
        {
            // Replays an assignment for a transaction held while offline. RequiredData is passed
            // as null, so the employee id comes from the transaction. On the thin-client path no
            // discounts are applied, as that path logs. The initial -1 is replaced by the send
            // result, or by UnknownError on an exception.
            ZallenixLoyaltyResult result = new ZallenixLoyaltyResult();
            result.Code = -1;
            try
            {

                // It would be better to use write transaction here with a specific pos transaction type -- however, this should have been written
                // when we got the assign complete callback earlier...
                result = SendAssignMessage((int)transData.CheckID, (int)transData.TableID,
                                         transData.CardNumber, transData, null, transData.TermId);
                DeboutObj.WriteCustom("LoyaltyX", "CA.AssignOfflineCardToCheck SendAssignMessage returned=" + result);
            }
            catch (Exception ex)
            {
                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_2,
                    "AssignCardToCheck exception - " + ex.Message);
                result.Code = (long)eAssignmentResult.UnknownError;
            }
            return result;
        }
        /// <summary>
        /// Re-sends the assignment of a card already on the check. It returns -1 unless both
        /// RequiredData and transaction data are given and populating the check details returns a
        /// code of 0 or more. The print text is pushed to the POS after populating, whether or not
        /// that step succeeded. An exception gives UnknownError with a message naming the card.
        /// </summary>
        private ZallenixLoyaltyResult SetLoyaltyInfoOnPOS(RequiredData reqData, string loyaltyCardNumber, string loyaltyMagCard, bool redeem,
                                                    eFreqTransactionData eFreqTransData, int termId)
        {
            var result = new ZallenixLoyaltyResult();
            result.Code = -1;
            //* PopulateEFreqCheckDetails calls AlohaFOHObj.SetDataOnCheck to SFS
            DateTime st = DateTime.Now;
            DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_3,
                           "CA.ReAssignCard LoyaltyX redeem={0}", redeem);
            try
            {
                if (reqData != null && eFreqTransData !=null)
                {                                                             
                    //Info is not cached because the voucher was not scanned, or because manual 
                    //card entry, or EVCS, or because the card had not been previously validated 
                    //on the given check
                    //* Populate a new transaction with the required details
                    ZallenixLoyaltyResult popResult = PopulateEFreqCheckDetails(ref eFreqTransData,
                                                  redeem, loyaltyCardNumber,
                                                  loyaltyMagCard, reqData, termId);

                    //* Set the loyalty print info on the POS
                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_3,
                        "CA.ReAssignCard PopulateEFreqCheckDetails returned {0}", popResult.Message);
                    AlohaFOHObj.SetLoyaltyPrintText(eFreqTransData);

                    //* So off we go
                    if (popResult.Code >= 0)
                    {
                        result = SendAssignMessage(reqData.CheckId, reqData.TableId,
                                                            loyaltyCardNumber, eFreqTransData, reqData, eFreqTransData.TermId);
                        DeboutObj.Write("CashierActivity ReAssignCard - SendAssignMessage returned -> {0}", result);
                        return result;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_2,
                    "CashierActivity ReAssignCard exception -> " + ex.Message);
                result.Code = (long)eAssignmentResult.UnknownError;
                result.Message = "Unknown error while reassigning the card :" + loyaltyCardNumber;
            }
            finally
            {
                DeboutObj.WriteTiming("ReAssignCard", st);
            }
            return result;
        }

        /// <summary>
        /// Assigns a card with no approval screens. It marks the check's move-card data with ";1",
        /// takes or creates the transaction for rd.CheckId, and fills the check details. It then
        /// writes the given employee id into all three manager-override fields and sends the
        /// assignment. An empty card number, a failed population or an exception leave the result
        /// at -1.
        /// </summary>
        public ZallenixLoyaltyResult AssignLoyaltyCardWithoutJITScreens(int sourceTermId,
                                                                       int tableId,
                                                                       int checkId,
                                                                       string cardNumber,
                                                                       string magCard,
                                                                       int employeeId,
                                                                       int queueId,
                                                                       bool redeem, RequiredData rd)
        {
            var result = new ZallenixLoyaltyResult();
            result.Code = -1;
            try
            {
                DeboutObj.WriteFunctionStart("AssignLoyaltyCardWithoutJITScreens");
                // An empty card number returns -1 before anything is written to the check.
                if (string.IsNullOrEmpty(cardNumber))
                {
                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_3,
                        "AssignLoyaltyCardWithoutJITScreens called with empty Loyalty Card Number.");
                    return result;
                }
                if (!string.IsNullOrEmpty(cardNumber))
                {
                    string scriptVal = string.Format("{0};{1}", cardNumber, 1);
                    AlohaFOHObj.SetDataOnCheck(checkId, EFRQMOVECARD, scriptVal);    
                }

                DeboutObj.Write("AssignLoyaltyCardWithoutJITScreens {0}", cardNumber);
                eFreqTransactionData transaction = EFreqTransactionMapHandler.GetTransaction((uint) rd.CheckId);

                if (transaction == null)
                {
                    DeboutObj.Write("AssignLoyaltyCardWithoutJITScreens makes new transaction");
                    transaction = PopulateNewEFreqTransactionData(redeem, cardNumber, magCard, rd, false, false);
                }

                //* Populate check details
                ZallenixLoyaltyResult popResult = PopulateEFreqCheckDetails(ref transaction,
                                                  redeem, cardNumber,
                                                  magCard, rd, sourceTermId);
                DeboutObj.WriteCustom("AssignLoyaltyCardWithoutJITScreens",
                                "PopulateEfreqCheckDetails returned " + popResult.Message);


                if (popResult.Code >= 0)
                {
                    // Stamping the employee into every override field lets AssignCardToCheck's
                    // max-visits check and the server-side approvals pass without prompting a
                    // manager.
                    transaction.ManagerOverrideForMaxVisits = employeeId;
                    transaction.ManagerOverrideForManualCardEntry = employeeId;
                    transaction.ManagerOverrideForSeriesCardUse = employeeId;
                    EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(transaction);

                    //* Finally, send the assign message
                    result = SendAssignMessage(checkId, tableId,
                                            cardNumber, transaction, rd, transaction.TermId);
                    DeboutObj.WriteCustom("AssignLoyaltyCardWithoutJITScreens",
                                    "SendAssignMessage returned " + result);
                }
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("CashierActivity.AssignLoyaltyCardWithoutJITScreens", ex);
            }
            return result;
        }

        /// <summary>
        /// True when "MAXCHECKSPERDAY" is positive and the card's assignment count has reached it.
        /// The count is taken with the "DELMEMBERREDUCESMAXVISITS" option. A limit of 0 or less, a
        /// missing key, or any exception gives false.
        /// </summary>
        public bool DoesCardExceedMaxAssignments(string cardNumber)
        {
            DeboutObj.WriteFunctionStart("DoesCardExceedMaxAssignments", cardNumber);
            bool cardExceedsMax = false;

            try
            {
                AtgSetting efrqSetting = AtgSettings.Instance.EfreqIniSettings;

                int maxAssignmentsPerCardPerWeek = efrqSetting.GetIntValue("MAXCHECKSPERDAY", 0);

                if (maxAssignmentsPerCardPerWeek > 0)
                {
                    int assignmentCount =
                        AlohaFOHObj.GetAssignmentCount(cardNumber,
                                                       efrqSetting.GetBoolValue("DELMEMBERREDUCESMAXVISITS", false));

                    // With a limit of 3, a card already counted three times is over the limit (3
                    // >= 3), while two assignments are not.
                    cardExceedsMax = (assignmentCount >= maxAssignmentsPerCardPerWeek);
                }
                else
                {
                    if (!efrqSetting.ContainsValueKey("MAXCHECKSPERDAY"))
                    {
                        DeboutObj.Write("Max assignments not defined");
                    }
                    cardExceedsMax = false;
                }
            }
            catch (Exception ex)
            {
                cardExceedsMax = false;
                DeboutObj.WriteException("DoesCardExceedMaxAssignments", ex);
            }
            finally
            {
                cardExceedsMax = DeboutObj.WriteFunctionReturning("DoesCardExceedMaxAssignments", cardExceedsMax);
            }
            return cardExceedsMax;
        }

        /// <summary>
        /// Closes the card over IeFreqTransaction. When voucher text exists that the POS has not
        /// printed yet, it is printed with a line feed and partial cut before CloseCard. The
        /// check's map entry is removed when the close code is below 1. A null transaction object
        /// or null transaction data returns -1 without sending. The wait screen is stopped in every
        /// case.
        /// </summary>
        private int SendFinalizeUsingEFreq(int checkId, eFreqTransactionData transData)
        {
            DeboutObj.WriteFunctionStart(3, "SendFinalizeUsingEFreq", checkId, transData);

            DateTime st = DateTime.Now;
            DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4,
                "CashierActivity SendFinalizeUsingEFreq called");
            //* The result, only sent to terminal in case of not success
            int result = -1;

            try
            {
                IeFreqTransaction iferequest = _thirdPartyRemotingInterface.GetNewEFreqTransactionObject();
                if (iferequest != null)
                {
                    if (transData != null)
                    {
                        DeboutObj.Write(3, "#~~~#");
                        string voucherText = transData.GetVoucherTextToPrint();
                        // VoucherPrintedAlready keeps a voucher from printing twice when finalize
                        // runs again for the same check.
                        if (!AlohaFOHObj.VoucherPrintedAlready(voucherText, (int)transData.CheckID, transData.TermId, transData.EmployeeID))
                        {
                            // Voucher printing has been seen to fail now and then on R6 setups.
                            string printVoucherText = PrintHelper.PrintVoucherText(voucherText, DeboutObj);
                            if (!string.IsNullOrEmpty(printVoucherText))
                            {
                                AlohaFOHObj.PrintToFenvivia(printVoucherText);
                                PrintLineFeedAndPartialCut();
                            }
                        }

                        DeboutObj.Write(3, "#~~~#");

                        //* Send the Close message
                        ZallenixLoyaltyResult closeResult = iferequest.CloseCard(checkId);
                        result = (int)closeResult.Code;
                        DeboutObj.WriteCustom("LoyaltyX",
                                        "CA.SendFinalizeUsingEFreq XXX _eFreqTransaction.CloseCard check=" +
                                        checkId +
                                        " result = " + closeResult.Code);

                        DeboutObj.Write("SendFinalizeUsingEFreq returned  " + closeResult.Message);

                        // Codes of 0 and below both remove the transaction, so a negative close
                        // result also drops the check from the map.
                        if (closeResult.Code < 1)
                        {
                            EFreqTransactionMapHandler.RemoveTransaction((uint)checkId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("SendFinalizeUsingEFreq exception : ", ex);
            }
            finally
            {
                WaitScreenEx.Stop();
                DeboutObj.WriteTiming("SendFinalizeUsingEFreq", st);
                DeboutObj.WriteFunctionEnd(3, "SendFinalizeUsingEFreq");
            }
            return result;
        }

        

        /// <summary>
        /// Closes the card through IEnterpriseLoyalty. Unprinted voucher text is printed first; on
        /// success the code is 0 and the check's map entry is removed. An OfflineException keeps
        /// the entry, marks it offline for later processing and gives -101. An
        /// EfreqApiThinClientException passes its own code and message through. Anything else keeps
        /// the initial -1 and message.
        /// </summary>
        private ZallenixLoyaltyResult SendFinalizeUsingThinClient(int checkId, eFreqTransactionData transData)
        {
            DeboutObj.WriteFunctionStart(3, "SendFinalizeUsingThinClient", checkId, transData);

            DateTime st = DateTime.Now;
            DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4,
                "CashierActivity SendFinalizeUsingThinClient called");
            var result = new ZallenixLoyaltyResult(-1, "Unable to send Close message to Loyalty", true, TransactionType.CLOSE_CARD);
            try
            {
                IEnterpriseLoyalty enterpriseLoyalty = _thirdPartyRemotingInterface.GetEnterpriseLoyalty();
                if (enterpriseLoyalty != null)
                {
                    if (transData != null)
                    {
                        DeboutObj.Write(3, "#~~~#");
                        string voucherText = transData.GetVoucherTextToPrint();
                        if (!AlohaFOHObj.VoucherPrintedAlready(voucherText, (int)transData.CheckID, transData.TermId, transData.EmployeeID))
                        {
                            // Voucher printing has been seen to fail now and then on R6 setups.
                            string printVoucherText = PrintHelper.PrintVoucherText(voucherText, DeboutObj);
                            if (!string.IsNullOrEmpty(printVoucherText))
                            {
                                DeboutObj.Write("SendFinalizeUsingThinClient writing voucher text: {0}", printVoucherText);
                                PrintFenviviaText(printVoucherText);
                            }
                            
                        }

                        DeboutObj.Write(3, "#~~~#");

                        //* Send the Close message
                        enterpriseLoyalty.Close(transData);
                        result.Code = 0;
                        result.Message = "OK";
                        DeboutObj.Write("SendFinalizeUsingThinClient complete");                 

                        EFreqTransactionMapHandler.RemoveTransaction((uint)checkId);
                    }
                }
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("SendFinalizeUsingThinClient exception : ", ex);
                // Exception types are compared exactly, so a subclass of OfflineException or
                // EfreqApiThinClientException falls through and leaves the -1 result.
                if (ex.GetType() == typeof (OfflineException))
                {
                    transData.IsOfflineTransaction = true;
                    EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(transData);
                    result.Code = -101;
                    result.Message = ex.Message;
                }
                else if (ex.GetType() ==
                    typeof(EfreqApiThinClientException))
                {
                    EfreqApiThinClientException apiException =
                        (EfreqApiThinClientException)ex;
                    result.Code = apiException.ErrorCode;
                    result.Message = apiException.ErrorMessage;
                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_2,
                        "CashierActivity SendFinalizeUsingThinClient exception -> " + apiException.ErrorMessage);
                }
            }
            finally
            {
                WaitScreenEx.Stop();
                DeboutObj.WriteTiming("SendFinalizeUsingThinClient", st);
                DeboutObj.WriteFunctionEnd(3, "SendFinalizeUsingThinClient");
            }
            return result;
        }
        /// <summary>
        /// Closes the card with eFrequncy
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="transactionData"></param>
        /// <returns></returns>
        public int SendFinalizeMessage(int checkId, eFreqTransactionData transactionData)
        {
            // Picks the close transport from UseThinClient and reduces the thin-client result to
            // its code, so both paths return an int. -101 means the thin-client close was held as
            // offline.
            DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4, "CashierActivity SendFinalizeMessage called");
            int result = -1;
            if (UseThinClient)
            {
                result =(int) SendFinalizeUsingThinClient(checkId, transactionData).Code;
            }
            else
            {
                result = SendFinalizeUsingEFreq(checkId, transactionData);
            }
            return result;
        }

        /// <summary>
        /// Close used outside finalize. It sends nothing, and keeps the initial -1, when the BOH
        /// loyalty server is offline. The thin-client branch matches SendFinalizeUsingThinClient.
        /// The EFreq branch calls CloseCard directly, with no voucher printing and no map removal.
        /// Exceptions are logged and the current result returned.
        /// </summary>
        public ZallenixLoyaltyResult SendCloseLoyalty(int checkId, eFreqTransactionData transactionData)
        {
            DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4, "CashierActivity SendCloseLoyalty");
            var result = new ZallenixLoyaltyResult(-1, "Unable to send Close message to Loyalty", false, TransactionType.CLOSE_CARD);

            try
            {
                //* Send the actual close message to eFrequency
                if (AlohaActivityHandler.IsBOHLoyaltyServerOnline())
                {
                    if (UseThinClient)
                    {
                        result = SendFinalizeUsingThinClient(checkId, transactionData);
                    }
                    else
                    {
                        IeFreqTransaction iferequest = _thirdPartyRemotingInterface.GetNewEFreqTransactionObject();
                        if (iferequest != null)
                        {
                            result = iferequest.CloseCard(checkId);

                            DeboutObj.WriteCustom("LoyaltyX",
                                                   "CA.SendCloseLoyalty XXX _eFreqTransaction.CloseCard check=" +
                                                   checkId +
                                                   " result = " + result.Code);
                        }
                    }
                    DeboutObj.Write("SendCloseLoyalty returned  {0}", result.Code);
                }
                else
                {
                    DeboutObj.Write("SendCloseLoyalty : Loyalty is offline");
                }
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("SendCloseLoyalty exception : ", ex);
            }
            return result;
        }

        /// <summary>
        /// Voids the check's loyalty transaction through IEnterpriseLoyalty and removes it from the
        /// map. It returns 0 on success or when the proxy is null, and -1 on an exception. An
        /// OfflineException marks the stored transaction offline and gives -101; an
        /// EfreqApiThinClientException gives its own code.
        /// </summary>
        public int SendVoidLoyaltyUsingThinClient(int checkId)
        {
            int result = 0;
            DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4, "CashierActivity SendVoidLoyaltyUsingThinClient called");
            DateTime st = DateTime.Now;
            try
            {
                IEnterpriseLoyalty enterpriseLoyalty = _thirdPartyRemotingInterface.GetEnterpriseLoyalty();
                if (enterpriseLoyalty != null)
                {
                    //* Populate the eFreq transaction
                    eFreqTransactionData transData = EFreqTransactionMapHandler.GetTransaction((uint)checkId);

                    // The transaction passed to Delete is whatever the map holds for the check,
                    // and that can be null.
                    enterpriseLoyalty.Delete(transData);
                    DeboutObj.Write("SendVoidLoyaltyUsingThinClient complete ");
                    EFreqTransactionMapHandler.RemoveTransaction((uint)checkId);

                }
            }
            catch (Exception ex)
            {
                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_2, "CashierActivity SendVoidLoyaltyUsingThinClient exception -> " + ex.Message);
                result = -1;

                if (ex.GetType() == typeof(OfflineException))
                {
                    eFreqTransactionData transData =
                        EFreqTransactionMapHandler.GetTransaction((uint)checkId);
                    transData.IsOfflineTransaction = true;
                    EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(transData);
                    result = -101;
                } else if (ex.GetType() == typeof(EfreqApiThinClientException))
                {
                    EfreqApiThinClientException apiException =
                        (EfreqApiThinClientException)ex;
                    result = apiException.ErrorCode;
                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_2,
                        "CashierActivity SendVoidLoyaltyUsingThinClient exception");
                    DeboutObj.WriteException("SendVoidLoyaltyUsingThinClient", ex);
                }
                else
                {
                    DeboutObj.WriteException("SendVoidLoyaltyUsingThinClient", ex);
                }
            }
            finally
            {
                DeboutObj.WriteTiming("SendVoidLoyaltyUsingThinClient", st);
            }
            return result;
        }

        /// <summary>
        /// Voids through IeFreqTransaction.DeleteCard. The map entry is removed only for codes of 0
        /// or more, so a failing delete keeps the transaction for a later attempt. A null
        /// transaction object or an exception returns -1.
        /// </summary>
        public int SendVoidLoyaltyUsingEFreq(int checkId)
        {
            int result = -1;
            DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4, "CashierActivity SendVoidLoyaltyUsingEFreq called");
            DateTime st = DateTime.Now;
            try
            {
                IeFreqTransaction iferequest = _thirdPartyRemotingInterface.GetNewEFreqTransactionObject();

                if (iferequest != null)
                {
                    //* Perform delete card
                    ZallenixLoyaltyResult rslt = iferequest.DeleteCard(checkId);
                    DeboutObj.Write("SendVoidLoyaltyUsingEFreq returned  " + rslt.Message);
                    result = (int)rslt.Code;

                    if (rslt.Code >= 0)
                    {
                        EFreqTransactionMapHandler.RemoveTransaction((uint)checkId);
                    }
                }
            }
            catch (Exception ex)
            {
                result = -1;
                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_2,
                    "CashierActivity SendVoidLoyaltyUsingEFreq exception -> " + ex.Message);
            }
            finally
            {
                DeboutObj.WriteTiming("SendVoidLoyaltyUsingEFreq", st);
            }
            return result;
        }

        /// <summary>
        /// This function will actually send the void had-shake message so that BOH can mark then transaction as void.  Note
        /// This will not issue the message to actually delete the points.  This is not done  until finalize has occured.
        /// </summary>
        /// <returns></returns>
        public int SendVoidLoyalty(int checkId)
        {
            // The transport is chosen from UseThinClient, and the result is the int code from the
            // chosen void method.
            int result = -1;
            DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4, "CashierActivity SendVoidLoyalty called");
 
            if (UseThinClient)
            {
                result = SendVoidLoyaltyUsingThinClient(checkId);
            }
            else
            {
                result =  SendVoidLoyaltyUsingEFreq(checkId);
            }
            return result;
        }

        /// <summary>Prints a member report the loyalty server returned (as MemberRewardPrintUsingThinClient does) on the FOH printer.</summary>
        public void PrintLoyaltyCardMember(int checkId, string cardNumber, string reportXml, bool reprint, bool fromCheck = false)
        {
            // A null or empty report, or one that starts with "<message>", prints nothing.
            // Otherwise the report goes through PrintHelper.PrintVoucherText and is sent to the
            // Fenvivia printer.
            DeboutObj.Write(3, "PrintLoyaltyCardMember check {0} card {1} reprint {2} fromCheck {3}", checkId, cardNumber, reprint, fromCheck);
            // A refusal (<message>, as VerifyLoyaltyCard gives it) is not a member report: nothing is printed.
            if (string.IsNullOrEmpty(reportXml) || reportXml.StartsWith("<message>", StringComparison.Ordinal))
            {
                return;
            }
            AlohaFOHObj.PrintToFenvivia(PrintHelper.PrintVoucherText(reportXml, DeboutObj));
        }

        /// <summary>
        /// Fetches the member report for the card synchronously and prints it right away, returning
        /// code 0. With a null proxy the initial -1 result is returned. An OfflineException gives
        /// -101, and an EfreqApiThinClientException passes its own code and message through.
        /// </summary>
        public ZallenixLoyaltyResult MemberRewardPrintUsingThinClient(int checkId, string cardNumber)
        {
            DeboutObj.WriteFunctionStart((int)(LogSeverityLevel.DEBOUT_LOG_LVL_3), "MemberRewardPrintUsingThinClient", checkId, cardNumber);
            var result = new ZallenixLoyaltyResult(-1, "Unable to print Member report, Please retry.", true, TransactionType.REPORT);
            try
            {
                IEnterpriseLoyalty enterpriseLoyalty = _thirdPartyRemotingInterface.GetEnterpriseLoyalty();
                if (enterpriseLoyalty != null)
                {
                    DeboutObj.WriteCustom("LoyaltyX", "CA XXX MemberRewardPrintUsingThinClient ReportEFreqMember");

                    DeboutObj.Write(3, "#~~~#");

                    string rewardMemberResponse = enterpriseLoyalty.ReportEFreqMember(cardNumber);
                    string printVoucherText = PrintHelper.PrintVoucherText(rewardMemberResponse, DeboutObj);
                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4, printVoucherText);
                    AlohaFOHObj.PrintToFenvivia(printVoucherText);

                    DeboutObj.Write(3, "#~~~#");
                    return new ZallenixLoyaltyResult(0, "Member report printed", false, TransactionType.REPORT);
                }
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("MemberRewardPrintUsingThinClient exception : ", ex);
                result.Code = -1;
                result.Message = "Unable to print Member report, Please retry.";

                if (ex.GetType() == typeof(OfflineException))
                {
                    result.Code = -101;
                    result.Message = ex.Message;
                }
                else if (ex.GetType() == typeof(EfreqApiThinClientException))
                {
                    EfreqApiThinClientException apiException = (EfreqApiThinClientException)ex;
                    result.Code = apiException.ErrorCode;
                    result.Message = apiException.ErrorMessage;
                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_2,
                        "CashierActivity MemberRewardPrintUsingThinClient exception -> " + apiException.ErrorMessage);
                }

            }
            finally
            {
                DeboutObj.WriteFunctionEnd((int)(LogSeverityLevel.DEBOUT_LOG_LVL_3), "MemberRewardPrintUsingThinClient");
            }
            // Error results are returned as a new ZallenixLoyaltyResult with the same code and
            // message, typed as a report.
            return new ZallenixLoyaltyResult((int)result.Code, result.Message, true,
                TransactionType.REPORT);
        }

        /// <summary>
        /// This function will print the member report.  This include LTD points etc.
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="cardNumber"></param>
        /// <returns></returns>
        public ZallenixLoyaltyResult MemberRewardPrint(int checkId, string cardNumber)
        {
            // On the EFreq path the report handler is subscribed on the new transaction object
            // before ReportEFreqMember. The printed report then comes later through the
            // member-report event, and this call returns only the request's result. A null
            // transaction object or an exception gives -1.
            try
            {
                if (UseThinClient)
                {
                    return MemberRewardPrintUsingThinClient(checkId, cardNumber);
                }
                IeFreqTransaction iferequest = _thirdPartyRemotingInterface.GetNewEFreqTransactionObject();

                if (iferequest != null)
                {
                    //* Wire up the handler for reporting                    
                    iferequest.eFreqMemberReportEvent += _eFreqMemberReportWrapper.eFreqMemberReportHandler;

                    //* Member reporting is actually done on close
                    //* Send the Round Trip Message
                    DeboutObj.WriteCustom("LoyaltyX",
                                         "CA XXX MemberRewardPrint ReportEFreqMember");
                    return iferequest.ReportEFreqMember(checkId, DateTime.Now, cardNumber);
                }
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("MemeberRewardPrint exception : ", ex);
            }
            return new ZallenixLoyaltyResult(-1, "MemberRewardPrint returned error", true, TransactionType.REPORT);
        }

        /// <summary>
        /// Prints the member report that arrived by event. It unsubscribes the report handler from
        /// the transaction object the remoting interface returns, formats the voucher text, and
        /// sends it to the Fenvivia printer. The wait screen is stopped even when printing throws.
        /// </summary>
        private void _eFreqTransaction_eFreqMemberReportEvent(eFreqMemberReportArgs args)
        {
            DeboutObj.WriteFunctionStart(3, "_eFreqTransaction_eFreqMemberReportEvent", args);

            try
            {
                DeboutObj.Write("LoyaltyX Event _eFreqTransaction_eFreqMemberReportEvent");
                DateTime st = DateTime.Now;

                //* Remove the subscriptions for the EFreq Transaction
                IeFreqTransaction iferequest = _thirdPartyRemotingInterface.GetNewEFreqTransactionObject();
                if (iferequest != null)
                {
                    iferequest.eFreqMemberReportEvent -= _eFreqMemberReportWrapper.eFreqMemberReportHandler;
                }

                if (args != null)
                {
                    DeboutObj.Write(3, "#~~~#");

                    string printVoucherText = PrintHelper.PrintVoucherText(args.VoucherText, DeboutObj);
                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4, printVoucherText);
                    AlohaFOHObj.PrintToFenvivia(printVoucherText);

                    DeboutObj.Write(3, "#~~~#");
                }
                DeboutObj.WriteTiming("_eFreqTransaction_eFreqMemberReportEvent", st);
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("_eFreqTransaction_eFreqMemberReportEvent exception : ", ex);
            }
            finally
            {
                DeboutObj.WriteFunctionEnd(3, "_eFreqTransaction_eFreqMemberReportEvent");
                WaitScreenEx.Stop();
            }
        }
        #endregion
        #region Coupons
        /// <summary>
        /// Applies a coupon to a check.  A check can only have one coupon, thus a store the coupon id in a script in case it needs
        /// to be removed later on.  This is the only way to remove it because BOH will not allow you to use Aloha's RemComp function.
        /// We always save the coupon away in the script in case 
        /// 1.) The check is closed out or deleted and we need to remove the coupon
        /// 2.) We need to unapply the previous coupon for if a user attempts to apply a new one.  Note. Old versions of Loyalty
        /// allowed you to actually stack coupons if the merch conditions were setup correctly.  This is not currently supported.
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="cardNumber"></param>
        /// <param name="magCard"></param>
        /// <param name="termId"></param>
        /// <param name="compTypeId"></param>
        /// <returns></returns>
        public int ApplyCouponToCheck(int checkId, string cardNumber, string magCard, int termId, int compTypeId)
        {
            // Applies a coupon for the card. It takes or creates the check's transaction and
            // populates the check details. It then asks the server to apply the coupon, and on
            // code 0 records the card as pending until the comp id is known. The return value is
            // the last code seen, or -1 after an exception.
            DeboutObj.WriteFunctionStart("ApplyCouponToCheck", checkId, cardNumber, termId, compTypeId);
            int result = 0;
            try
            {
                RequiredData reqData = RequiredData.GetRequiredData(AlohaFOHObj, termId);

                //* Populate the eFreq data
                eFreqTransactionData eFreqTransData = EFreqTransactionMapHandler.GetTransaction((uint)checkId);
                if(eFreqTransData == null)
                {
                    // The new transaction is created as offline when the BOH loyalty server is not
                    // online at that moment.
                    eFreqTransData = PopulateNewEFreqTransactionData(false, cardNumber, magCard, reqData, false, !AlohaActivityHandler.IsBOHLoyaltyServerOnline());
                }
                ZallenixLoyaltyResult popResult = PopulateEFreqCheckDetails(ref eFreqTransData, false,
                                                                     cardNumber, magCard, reqData, termId);
                if (popResult.Code >= 0)
                {
                    IeFreqTransaction iferequest = _thirdPartyRemotingInterface.GetNewEFreqTransactionObject();
                    popResult = iferequest.ApplyCoupon(cardNumber, checkId);
                    DeboutObj.Write("ApplyCoupon returned {0}", popResult);
                }
                else
                {
                    DeboutObj.Write("PopulateEFreqCheckDetails returned {0}", popResult);
                }
                if (popResult.Code == 0)
                { //coupon was successfully applied
                    SetPendingApprovedComp(checkId, compTypeId, cardNumber);
                }

                result = (int)popResult.Code;
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("ApplyCouponToCheck", ex);
                result = -1;
            }
            return DeboutObj.WriteFunctionReturning("ApplyCouponToCheck", result);
        }

        /// <summary>
        /// Remembers the card for a check and comp type until StorePendingApprovedComp learns the
        /// comp id. A second coupon for the same check and comp type overwrites the first.
        /// </summary>
        private void SetPendingApprovedComp(int checkId, int compTypeId, string cardNumber)
        {
            DeboutObj.WriteFunctionStart(3, "SetPendingApprovedComp", checkId, compTypeId, cardNumber);
            string key = string.Format("{0}-{1}", checkId, compTypeId);
            DeboutObj.Write(3, "Storing card {0} under key {1}", cardNumber, key);
            LoyaltyCouponList[key] = cardNumber;
            DeboutObj.WriteFunctionEnd(3, "SetPendingApprovedComp");
        }

        /// <summary>
        /// Moves a pending coupon card onto the check under the comp's coupon key and drops it from
        /// the pending list. Without a pending entry for "checkId-compTypeId", nothing happens.
        /// </summary>
        public void StorePendingApprovedComp(int checkId, int compTypeId, int compId)
        {
            DeboutObj.WriteFunctionStart(3, "StorePendingApprovedComp", checkId, compTypeId, compId);
            string key = string.Format("{0}-{1}", checkId, compTypeId);
            if (LoyaltyCouponList.ContainsKey(key))
            {
                AlohaFOHObj.SetDataOnCheck(checkId, GetCouponKey(compId), LoyaltyCouponList[key]);
                LoyaltyCouponList.Remove(key);
            }
            DeboutObj.WriteFunctionEnd(3, "StorePendingApprovdComp");
        }

        /// <summary>
        /// The key is "EC" followed by the comp id in uppercase hex, so comp 255 gives "ECFF" and
        /// comp 16 gives "EC10".
        /// </summary>
        private string GetCouponKey(int compId)
        {
            DeboutObj.WriteFunctionStart(3, "GetCouponKey", compId);
            return DeboutObj.WriteFunctionReturning(3, "GetCouponKey", string.Format("EC{0:X}", compId));
        }
        /// <summary>
        /// This function will remove a coupon applied to the current check.  Because we cannot user our Aloha method, we have to send the message to 
        /// MICROS to have it removed.  To do this we check to see if the 'compId' is coupon then we'll remove it if it's in the script.
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="termId"></param>
        /// <param name="compId"></param>
        public void RemoveCouponFromCheck(int checkId, int termId, int compId)
        {
            // Resets a loyalty coupon. The card is read from the check under the comp's coupon
            // key, and a comp without one is left alone. The transaction is taken or created,
            // populated, and ResetCoupon sent. Only a code of 0 clears the key on the check.
            // Exceptions are logged and not thrown.
            DeboutObj.WriteFunctionStart("RemoveCouponFromCheck", checkId, termId, compId);
            try
            {
                RequiredData reqData = RequiredData.GetRequiredData(AlohaFOHObj, termId);
                string cardNumber = AlohaFOHObj.GetDataFromCheck(checkId, GetCouponKey(compId), termId, reqData.EmpId);
                if (!string.IsNullOrEmpty(cardNumber))
                {
                    eFreqTransactionData eFreqTransData = EFreqTransactionMapHandler.GetTransaction((uint)checkId);
                    if (eFreqTransData == null)
                    {
                        eFreqTransData = PopulateNewEFreqTransactionData(false, cardNumber, string.Empty,
                                                                         reqData, false, false);
                    }
                    ZallenixLoyaltyResult popResult = PopulateEFreqCheckDetails(ref eFreqTransData, false,
                                                      cardNumber, eFreqTransData.MagCard, reqData, termId);
                    if (popResult.Code >= 0)
                    {
                        IeFreqTransaction iferequest =
                            _thirdPartyRemotingInterface.GetNewEFreqTransactionObject();
                        popResult = iferequest.ResetCoupon(cardNumber, checkId);
                        DeboutObj.Write("ResetCoupon returned {0}", popResult);
                    }
                    else
                    {
                        DeboutObj.Write("PopulateEFreqCheckDetails returned {0}", popResult);
                    }

                    if (popResult.Code == 0)
                    {
                        //coupon was successfully reset
                        AlohaFOHObj.SetDataOnCheck(checkId, GetCouponKey(compId), string.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("RemoveCouponFromCheck", ex);
            }
            DeboutObj.WriteFunctionEnd("RemoveCouponFromCheck");
        }

        #endregion

        /// <summary>
        /// Tells the loyalty server which screen the terminal shows for the card, but only while
        /// the BOH loyalty server is online and the FOH activity proxy is not null. Failures are
        /// logged and never reach the caller.
        /// </summary>
        public void SendScreenStateNotification(int termId, string cardNumber, FOHScreenState screenState)
        {
            try
            {
                if (AlohaActivityHandler.IsBOHLoyaltyServerOnline())
                {
                    IeFreqFOHActivity ieFreqFOHActivity
                        = _thirdPartyRemotingInterface.GetEFreqFOHActivity();

                    if (ieFreqFOHActivity != null)
                    {
                        try
                        {
                            ieFreqFOHActivity.NotifyScreenState(termId, cardNumber, screenState);
                        }
                        catch (Exception ex)
                        {
                            DeboutObj.WriteException("SendScreenStateNotification", ex);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DeboutObj.WriteException("SendScreenStateNotification", e);
            }
        }

        /// <summary>
        /// Synchronous assignment through IEnterpriseLoyalty. It retains the check and sets
        /// sendAssignCheckId, then calls AssignCard while the BOH loyalty server is online. From
        /// the response it prints any immediate voucher text, applies discounts when RequiredData
        /// is given, and accepts or rejects each reward on the server. On a clean accept it saves
        /// the assignment id and calls the assign-complete handler with built args. Offline
        /// failures mark the transaction offline with an offline check message. The check is
        /// released in the finally block.
        /// </summary>
        public ZallenixLoyaltyResult SendAssignMessageEnterpriseLoyalty(int checkId, string cardNumber, RequiredData rd, eFreqTransactionData transactionData, int termId)
        {
            ZallenixLoyaltyResult result = new ZallenixLoyaltyResult();
            DateTime st = DateTime.Now;

            DeboutObj.WriteFunctionEnclosed(String.Format("CashierActivity SendAssignMessageEnterpriseLoyalty checkId ={0}, cardNumber= {1}", checkId, cardNumber));
            try
            {
                IEnterpriseLoyalty enterpriseLoyalty = _thirdPartyRemotingInterface.GetEnterpriseLoyalty();
                if (enterpriseLoyalty != null)
                {
                    // 1. Lock an area of code
                    LoyaltyCheckTracker.RetainLoyaltyCheck(checkId);
                    // sendAssignCheckId must match before the assign-complete handler is called
                    // below, or the handler would treat the built event as stale.
                    sendAssignCheckId = checkId;

                    // Only support offline assignments if BOH is up.
                    if (AlohaActivityHandler.IsBOHLoyaltyServerOnline())
                    {
                        // 2. Send that request to the  Ent Lty Server and receive a response (Using the COM Server!)
                        List<ELAcceptedReward> acceptedRewards = new List<ELAcceptedReward>();
                        List<ELRejectedReward> rejectedRewards = new List<ELRejectedReward>();
                        ELTxAssignResponse response = null;
                        bool isOfflineException = false;
                        try
                        {
                            // Each failure is mapped into the result. An abort keeps the server's
                            // code and message and stops the wait screen. An offline failure keeps
                            // its code and flags offline handling. Anything else becomes
                            // UnknownError.
                            response = enterpriseLoyalty.AssignCard(transactionData);
                        }
                        catch (AssignAbortException ErrorException)
                        {
                            response = null;
                            DeboutObj.Write("SendAssignMessageEnterpriseLoyalty - ErrorCode={0}, ErrorMessage={1}",
                                ErrorException.ErrorCode, ErrorException.ErrorMessage);
                            result.Code = ErrorException.ErrorCode;
                            result.Message = ErrorException.ErrorMessage;

                            WaitScreenEx.Stop();
                        }
                        catch (OfflineException OfflineException)
                        {
                            isOfflineException = true;
                            response = null;
   
                            result.Code = OfflineException.ErrorCode;
                            result.Message = OfflineException.ErrorMessage;


                            DeboutObj.WriteException("SendAssignMessageEnterpriseLoyalty", OfflineException);
                        }
                        catch (Exception ex)
                        {
                            response = null;
                            result.Code = (int) eAssignmentResult.UnknownError;
                            result.Message = "Unknown Error. Please retry.";
                            DeboutObj.WriteException("SendAssignMessageEnterpriseLoyalty", ex);

                        }

                        // 3. If there is an accepted response, proceed
                        if (response != null)
                        {
                            // 4. If there is immediate voucher text to print, print it
                            if (response.ImmediateVoucherText.Length > 0)
                            {
                                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4, "CashierActivity printing immediate voucher text: " + response.ImmediateVoucherText);
                                AlohaFOHObj.PrintToFenvivia(response.ImmediateVoucherText);
                            }
                            else
                            {
                                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4, "CashierActivity no immediate voucher text to print");
                            }

                            // 5. If we have a reward parser, process all the suggested rewards by calling the reward parser. The result of this parsing is a nice list of accepted and rejected rewards
                            eFreqTransactionData eFreqTransData = EFreqTransactionMapHandler.GetTransaction((uint)checkId);

                            // RequiredData is null when an offline assignment is replayed. Then
                            // the accepted and rejected lists stay empty and no discounts reach
                            // the check.
                            if (rd != null)
                            {
                                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4, "CashierActivity SendAssignMessageEnterpriseLoyalty: rd is not null");
                                // Table-service checks use ApplyDiscounts and other checks use
                                // ApplyDiscountsQS. Both fill the lists of accepted and rejected
                                // rewards that are sent back to the server.
                                if (AlohaFOHObj.AtgConnector.AlohaEntities.IsTableService)
                                {
                                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4, "CashierActivity SendAssignMessageEnterpriseLoyalty: calling ApplyDiscounts for TS");
                                    ApplyDiscounts(eFreqTransData, rd, response, out acceptedRewards, out rejectedRewards);
                                }
                                else
                                {
                                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4, "CashierActivity SendAssignMessageEnterpriseLoyalty: calling ApplyDiscountsQS for QS");
                                    ApplyDiscountsQS(eFreqTransData, rd, response, out acceptedRewards, out rejectedRewards);
                                }
                            }
                            else
                            {
                                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_4, "CashierActivity SendAssignMessageEnterpriseLoyalty: RequiredData is null(It will be null when offline processing.  No discounts can be processed.)");
                            }
                            // 6. Call API Accept
                            bool pass = false;
                            // The rewards must be accepted on the server before the assignment
                            // counts as done. If the accept throws, the discounts just applied are
                            // removed from the check again.
                            try
                            {
                                PerformApiAccept(enterpriseLoyalty, eFreqTransData, acceptedRewards, rejectedRewards);
                                // The transaction is re-read from the map after the accept, so the
                                // built completion event carries the member and print texts as
                                // they stand now.
                                eFreqTransData = EFreqTransactionMapHandler.GetTransaction((uint)checkId);
                                pass = true;
                            }
                            catch (Exception ex)
                            {
                                DeboutObj.Write("PerformApiAccept exception - {0}", ex.Message);
                                pass = false;
                                RemoveEFreqDiscounts(checkId, transactionData);

                                // Offline and abort exceptions carry their own code and message
                                // into the result, and an offline one also triggers the offline
                                // marking below. Other exceptions leave the result untouched.
                                if (ex.GetType() == typeof(OfflineException))
                                {
                                    isOfflineException = true;
                                    OfflineException offlineException = (OfflineException)ex;
                                    result.Code = offlineException.ErrorCode;
                                    result.Message = offlineException.ErrorMessage;

                                }
                                if (ex.GetType() == typeof(AssignAbortException))
                                {
                                    AssignAbortException assignAbortException = (AssignAbortException)ex;
                                    result.Code = assignAbortException.ErrorCode;
                                    result.Message = assignAbortException.ErrorMessage;
                                }
                            }

                            if (pass) // We were able to perform the accept with no exceptions
                            {
                                DeboutObj.Write("PerformApiAccept success");
                                // The assignment id is saved and the local transaction map updated
                                // before the completion handler runs, as on the EFreq path.
                                if (eFreqTransData != null)
                                {
                                    SaveLoyaltyAssignmentId(checkId, cardNumber, eFreqTransData.AssignmentID, termId);
                                    LocalTransactionMap.CreateObject().AddTransaction((uint)checkId, eFreqTransData);
                                }

                                // Faking out an assign complete event here, so we can reuse the same functionality in the handler, as we do for quick service
                                _eFreqTransaction_AssignCompleteEvent(new AssignCompleteArgs(checkId, cardNumber, eFreqTransData.MemberText, eFreqTransData.CheckTextToPrint,
                                                                                         eFreqTransData.VouchersToPrint, eFreqTransData.AssignmentVoucherText));
                            }
                        }

                        if (isOfflineException)
                        {
                            // The offline check text is built from the member name in the stored
                            // member text, or "Valued Member" when it has none.
                            transactionData = EFreqTransactionMapHandler.GetTransaction((uint)checkId);

                            transactionData.IsOfflineTransaction = true;

                            transactionData.CheckTextToPrint = AlohaActivityHandler.GetOfflineMessage(DeboutObj, checkId, cardNumber, GetMemberNameFromMemberText(transactionData.MemberText), String.Empty);
                            EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(transactionData);
                        }
                    }
                    DeboutObj.Write("SendAssignMessageEnterpriseLoyalty returned code: {0}, message: {1}",
                    result.Code, result.Message);
                    // A non-zero result sets readyEvent, so an EFreq assignment waiting on it is
                    // not held, and releases the check.
                    if (result.Code != 0)
                    {
                        readyEvent.Set();
                        // 6.2 unlock area of code
                        LoyaltyCheckTracker.ReleaseLoyaltyCheck(checkId);
                    }
                }
                else
                {
                    DeboutObj.Write("SendAssignMessageEnterpriseLoyalty got null enterpriseLoyalty remote proxy object");
                }
            }
            catch (Exception ex)
            {
                // An exception from the outer steps clears sendAssignCheckId so later events for
                // this check are ignored, and gives UnknownError.
                readyEvent.Set();
                sendAssignCheckId = 0;
                DeboutObj.WriteException("CashierActivity.SendAssignMessageEnterpriseLoyalty", ex);
                result.Code =(long) eAssignmentResult.UnknownError;
                result.Message = "Unknown Error. Please retry.";
            }
            finally
            {
                LoyaltyCheckTracker.ReleaseLoyaltyCheck(checkId);
                DeboutObj.WriteTiming("SendAssignMessageEnterpriseLoyalty", st);
                DeboutObj.WriteFunctionEnclosed("CashierActivity SendAssignMessageEnterpriseLoyalty", false);
            }
            return result;
        }

        /// <summary>
        /// Reports the accepted and rejected rewards to the server. A null proxy skips the call,
        /// and exceptions propagate to SendAssignMessageEnterpriseLoyalty.
        /// </summary>
        private void PerformApiAccept(IEnterpriseLoyalty enterpriseLoyalty, eFreqTransactionData transData, List<ELAcceptedReward> acceptedRewards, List<ELRejectedReward> rejectedRewards)
        {
            DeboutObj.WriteFunctionEnclosed("PerformApiAccept");
            // 6.1 Perform Api Accept
            if (enterpriseLoyalty != null)
            {
                enterpriseLoyalty.AcceptRewards(transData, acceptedRewards, rejectedRewards);
            }
            DeboutObj.WriteFunctionEnclosed("PerformApiAccept", false);

        }

        /// <summary>
        /// Table-service discounts. It turns each reward from the assign response into one POS
        /// discount and fills the accepted and rejected lists for the server. An offline or
        /// non-redeeming transaction has every reward rejected. Reward type 1 is a promo and 0 a
        /// comp. Each must be configured as an EFreq discount, and any other type is accepted at
        /// zero without touching the POS. For comps and promos, each item's new price is computed
        /// and the discount applied in one POS call. Any failure along the way rejects just that
        /// reward, with the exception's message as the reason.
        /// </summary>
        private void ApplyDiscounts(eFreqTransactionData transData, RequiredData reqdata, ELTxAssignResponse response, out List<ELAcceptedReward> acceptedRewards, out List<ELRejectedReward> rejectedRewards)
        {
            DeboutObj.WriteFunctionEnclosed("ApplyDiscounts");
            acceptedRewards = new List<ELAcceptedReward>();
            rejectedRewards = new List<ELRejectedReward>();

            // 5.1 Calculate the discount's price change
            string errorMessage = string.Empty;
            // An empty rewards list produces two empty lists, which are still passed to the accept
            // call.
            int numberofRewards = response.rewards.Count;
            DeboutObj.Write("ApplyDiscounts - numberofRewards={0}", numberofRewards);
            if (numberofRewards > 0)
            {
                // All rewards are rejected here with one shared reason and nothing is applied to
                // the check. A failure while building one rejection is logged and the rest still
                // go through.
                if (transData.IsOfflineTransaction || !transData.Redeem)
                {
                    DeboutObj.Write("ApplyDiscounts - Rejecting - rewards IsOfflineTransaction={0}, Redeem ={1}", transData.IsOfflineTransaction, transData.Redeem);
                    string reason = "Assigned while offline";
                    if (transData.IsOfflineTransaction == false && transData.Redeem == true)
                    {
                        reason = "Customer chose not to redeem rewards";
                    }
                    foreach (ELRewardDetails reward in response.rewards)
                    {
                        var theReward = reward;
                        try
                        {
                            rejectedRewards.Add(new ELRejectedReward()
                                                    {
                                                        hstRewardProgramID = theReward.hstRewardProgramID,
                                                        iteration = theReward.iteration,
                                                        rejectionReason = reason,
                                                        rewardProgramID = theReward.rewardProgramID,
                                                        tierID = theReward.tierID
                                                    });
                        }
                        catch(Exception ex)
                        {
                            DeboutObj.Write("ApplyDiscounts - Rejecting - rewards", ex.Message);
                        }
                    }
                    DeboutObj.Write("ApplyDiscounts - Rejecting - rewards count = {0}", rejectedRewards.Count);
                }
                else
                {
                    
                    foreach (ELRewardDetails reward in response.rewards)
                    {
                        var theReward = reward;
                        try
                        {
                            if (transData.IsOfflineTransaction)
                            { 
                              DeboutObj.Write("Rejecting discount since this card was assigned while offline");
                              throw new Exception("Assigned while offline");  
                            }

                            int compId = 0, promoId = 0;
                            // A reward whose discount id is not set up as an EFreq comp or promo
                            // is rejected with "Not configured as EFreq discount." and skipped, so
                            // the POS never sees it.
                            if (theReward.rewardType == 1)
                            {
                                promoId = theReward.discountID;
                                if (!IsDiscountEFreqType(DiscountType.PROMO, promoId))
                                {
                                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_2,
                                        "Received non-efreq type promo with id {0} from efreq, rejecting.  PLEASE CHECK CONFIGURATION FOR PROMO TYPE {0}.",
                                        promoId);
                                    
                                    rejectedRewards.Add(new ELRejectedReward()
                                                            {
                                                                hstRewardProgramID = theReward.hstRewardProgramID,
                                                                iteration = theReward.iteration,
                                                                rewardProgramID = theReward.rewardProgramID,
                                                                tierID = theReward.tierID,
                                                                rejectionReason = "Not configured as EFreq discount."
                                                            });
                                    continue;
                                }
                                DeboutObj.Write(2,
                                    "Promo {0} is an efreq promo, attempting to add it to the check.",
                                    promoId);
                            }
                            else if (theReward.rewardType == 0)
                            {
                                compId = theReward.discountID;
                                if (!IsDiscountEFreqType(DiscountType.COMP, compId))
                                {
                                    DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_2,
                                        "Received non-efreq type comp with id {0} from efreq, rejecting.  PLEASE CHECK CONFIGURATION FOR COMP TYPE {0}.",
                                        compId);

                                    rejectedRewards.Add(new ELRejectedReward()
                                        {
                                            hstRewardProgramID = theReward.hstRewardProgramID,
                                            iteration = theReward.iteration,
                                            rewardProgramID = theReward.rewardProgramID,
                                            tierID = theReward.tierID,
                                            rejectionReason = "Not configured as EFreq discount."
                                        });
                                    continue;
                                }
                                DeboutObj.Write(2,
                                        "Comp {0} is an EFreq comp, attempting to add it to the check...",
                                        compId);
                            }
                            else
                            {
                                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_3, "Reward type {0}, accepted without being sent to POS", theReward.rewardType);
                                acceptedRewards.Add(new ELAcceptedReward()
                                                        {
                                                            discountAmount = 0,
                                                            hstRewardProgramID = theReward.hstRewardProgramID,
                                                            iteration = theReward.iteration,
                                                            rewardProgramID = theReward.rewardProgramID,
                                                            tierID = theReward.tierID
                                                        });
                                continue;
                            }
                            // One price change is made per discounted item on the reward, indexed
                            // the same as checkItemDiscounts.
                            var priceChange = new eFreqPriceChange[theReward.checkItemDiscounts.Count];
                            for (int j = 0; j < theReward.checkItemDiscounts.Count; j++)
                            {
                                ELCheckItemDiscount info = theReward.checkItemDiscounts[j];
                                // Get the item's price from the transaction
                                double entryPrice;
                                double extendedEntryPrice;
                                bool entryFound = AlohaFOHObj.GetPricesFromEntry(reqdata.TermId, reqdata.CheckId,
                                                                                info.checkItemID, out entryPrice, out extendedEntryPrice);
                                // An item that cannot be found on the check throws, and the whole
                                // reward is rejected with "Entry not found".
                                if (!entryFound)
                                {
                                    throw new Exception("Entry not found");
                                }
                                var chgObj = new eFreqPriceChange
                                                 {checkEntryId = info.checkItemID};
                                // The new price is worked out in decimal to avoid binary rounding.
                                // For an entry price of 5.00, a discount of 1.25 gives 3.75, while
                                // a discount of 6.00 gives -1.00, which the next step turns into
                                // 0.
                                var newPrice = Convert.ToDouble(Convert.ToDecimal(entryPrice) - info.discount);

                                chgObj.newPrice = newPrice < 0.001 ? 0 : newPrice;
                                DeboutObj.Write("We got discount of {0:0.##}, Changing price on item ID {1} from {2:0.##} to {3:0.##}",
                                       info.discount, chgObj.checkEntryId, entryPrice, chgObj.newPrice);

                                priceChange[j] = chgObj;
                            }

                            // All of the reward's price changes go to the POS together with its
                            // comp or promo id. A false return throws with the POS error message,
                            // so the reward is rejected.
                            bool ok = AlohaFOHObj.ApplyRealTimeEFreqDiscounts(reqdata.TermId, reqdata.EmpId,
                                                                  reqdata.CheckId, compId, promoId,
                                                                  priceChange.Length, ref priceChange,
                                                                  out errorMessage);
                            if (!ok)
                            {
                                throw new Exception(errorMessage);
                            }

                            DeboutObj.Write("Total discount used {0} ", 
                                theReward.checkItemDiscounts.Sum(
                                item => 
                                    priceChange.Where(chg => item.checkItemID == chg.checkEntryId).Sum(chg => item.discount)));
                            // The accepted amount adds up each item's requested discount for every
                            // price change that has its entry id. For items discounted 1.00 and
                            // 0.50 that gives 1.50; it reports the requested amounts even where a
                            // price was floored at 0.
                            acceptedRewards.Add(new ELAcceptedReward()
                                                    {
                                                        discountAmount =
                                                            theReward.checkItemDiscounts.Sum(
                                                                info =>
                                                                priceChange.Where(
                                                                    chg => info.checkItemID == chg.checkEntryId)
                                                                    .Sum(chg => info.discount)),
                                                        hstRewardProgramID = theReward.hstRewardProgramID,
                                                        iteration = theReward.iteration,
                                                        rewardProgramID = theReward.rewardProgramID,
                                                        tierID = theReward.tierID
                                                    });

                        }
                        catch (Exception ex)
                        {
                            rejectedRewards.Add(new ELRejectedReward()
                                                    {
                                                        hstRewardProgramID = theReward.hstRewardProgramID,
                                                        iteration = theReward.iteration,
                                                        rejectionReason = ex.Message,
                                                        rewardProgramID = theReward.rewardProgramID,
                                                        tierID = theReward.tierID
                                                    });
                        }

                    }
                }
            }
            DeboutObj.WriteFunctionEnclosed("ApplyDiscounts", false);
        }

        /// <summary>
        /// Quick-service version of ApplyDiscounts. The rejection and reward-type rules are the
        /// same, except that there is no check that the discount is configured as an EFreq type.
        /// Each reward is first recorded as accepted with its total, then applied to the POS in a
        /// separate step. If that step fails, the acceptance is taken back and the reward rejected
        /// with "POS has failed to apply discount".
        /// </summary>
        private void ApplyDiscountsQS(eFreqTransactionData transData, RequiredData reqdata, ELTxAssignResponse response, out List<ELAcceptedReward> acceptedRewards, out List<ELRejectedReward> rejectedRewards)
        {
            DeboutObj.WriteFunctionEnclosed("ApplyDiscountsQS");
            acceptedRewards = new List<ELAcceptedReward>();
            rejectedRewards = new List<ELRejectedReward>();

            // 5.1 Calculate the discount's price change
            String errorMessage = "POS has failed to apply discount";
            int numberofRewards = response.rewards.Count;
            DeboutObj.Write("ApplyDiscountsQS - numberofRewards={0}", numberofRewards);
            if (numberofRewards > 0)
            {
                if (transData.IsOfflineTransaction || !transData.Redeem)
                {
                    DeboutObj.Write("ApplyDiscountsQS - Rejecting - rewards IsOfflineTransaction={0}, Redeem ={1}", transData.IsOfflineTransaction, transData.Redeem);
                    string reason = "Assigned while offline";
                    if (transData.IsOfflineTransaction == false && transData.Redeem == true)
                    {
                        reason = "Customer chose not to redeem rewards";
                    }
                    foreach (ELRewardDetails reward in response.rewards)
                    {
                        var theReward = reward;
                        try
                        {
                            rejectedRewards.Add(new ELRejectedReward()
                                                    {
                                                        hstRewardProgramID = theReward.hstRewardProgramID,
                                                        iteration = theReward.iteration,
                                                        rejectionReason = reason,
                                                        rewardProgramID = theReward.rewardProgramID,
                                                        tierID = theReward.tierID
                                                    });
                        }
                        catch (Exception ex)
                        {
                            DeboutObj.Write("ApplyDiscountsQS - Rejecting - rewards", ex.Message);
                        }
                    }
                    DeboutObj.Write("ApplyDiscountsQS - Rejecting - rewards count = {0}", rejectedRewards.Count);
                }
                else
                {
                    foreach (ELRewardDetails reward in response.rewards)
                    {
                        var theReward = reward;
                        int numChannels = theReward.checkItemDiscounts.Count;
                        // The array is filled in order through i. It has one slot per item
                        // discount, so a reward is sent only when every item was found.
                        var priceChange = new eFreqPriceChange[numChannels];
                        var i = 0;
                        int compId = 0, promoId = 0;
                        try
                        {
                            if (transData.IsOfflineTransaction)
                            {
                                DeboutObj.Write("Rejecting discount since this card was assigned while offline");
                                throw new Exception("Assigned while offline");
                            }

                            if (theReward.rewardType == 1) promoId = theReward.discountID;
                            else if (theReward.rewardType == 0) compId = theReward.discountID;
                            else
                            {
                                DeboutObj.Write(LogSeverityLevel.DEBOUT_LOG_LVL_3, "Reward type {0}, accepted without being sent to POS", theReward.rewardType);
                                acceptedRewards.Add(new ELAcceptedReward()
                                                        {
                                                            discountAmount = 0,
                                                            hstRewardProgramID = theReward.hstRewardProgramID,
                                                            iteration = theReward.iteration,
                                                            rewardProgramID = theReward.rewardProgramID,
                                                            tierID = theReward.tierID
                                                        });
                                continue;
                            }
                            // A missing item throws inside the first try, so the reward is
                            // rejected before anything is applied to the POS.
                            for (int j = 0; j < theReward.checkItemDiscounts.Count; j++)
                            {
                                ELCheckItemDiscount info = theReward.checkItemDiscounts[j];
                                // Get the item's price from the transaction
                                double entryPrice;
                                double extendedEntryPrice;
                                bool entryFound = AlohaFOHObj.GetPricesFromEntry(reqdata.TermId, reqdata.CheckId,
                                                                                info.checkItemID, out entryPrice, out extendedEntryPrice);
                                if (!entryFound)
                                {
                                    throw new Exception("Entry not found");
                                }
                                var chgObj = new eFreqPriceChange
                                                 {checkEntryId = info.checkItemID};
                                var newPrice = Convert.ToDouble(Convert.ToDecimal(entryPrice) - info.discount);

                                chgObj.newPrice = newPrice < 0.001 ? 0 : newPrice;
                                DeboutObj.Write("We got discount of {0:0.##}, Changing price on item ID {1} from {2:0.##} to {3:0.##}",
                                       info.discount, chgObj.checkEntryId, entryPrice, chgObj.newPrice);

                                priceChange[i++] = chgObj;
                            }

                            // Summed the same way as in ApplyDiscounts, per item and matched on
                            // entry id. Items of 2.00 and 0.75 give 2.75.
                            decimal totalDiscount = theReward.checkItemDiscounts.Sum(
                                    item =>
                                    priceChange.Where(chg => item.checkItemID == chg.checkEntryId).Sum(chg => item.discount));
                            DeboutObj.Write("Total discount used {0} ", totalDiscount);
                            acceptedRewards.Add(new ELAcceptedReward()
                                                    {
                                                        discountAmount = totalDiscount,
                                                        hstRewardProgramID = theReward.hstRewardProgramID,
                                                        iteration = theReward.iteration,
                                                        rewardProgramID = theReward.rewardProgramID,
                                                        tierID = theReward.tierID
                                                    });

                        }
                        catch (Exception ex)
                        {
                            rejectedRewards.Add(new ELRejectedReward()
                                                    {
                                                        hstRewardProgramID = theReward.hstRewardProgramID,
                                                        iteration = theReward.iteration,
                                                        rejectionReason = ex.Message,
                                                        rewardProgramID = theReward.rewardProgramID,
                                                        tierID = theReward.tierID
                                                    });
                            continue;
                        }
                        // The POS is updated only after the reward has been counted as accepted.
                        // The catch below undoes that acceptance when the update fails.
                        try
                        {
                            bool status = AlohaFOHObj.ApplyRealTimeEFreqDiscounts(reqdata.TermId, reqdata.EmpId,
                                                                      reqdata.CheckId, compId, promoId,
                                                                      priceChange.Length, ref priceChange);
                            if (!status)
                            {
                                throw new Exception(errorMessage);
                            }
                        }
                        catch(Exception ex)
                        {
                            DeboutObj.WriteException("ApplyDiscountQS(ApplyRealTimeEFreqDiscounts)", ex);
                            try
                            {
                                // The last accepted entry is this reward's own, because the
                                // earlier step just added it. It is removed, and the reward
                                // rejected with the failure message.
                                acceptedRewards.RemoveAt(acceptedRewards.Count - 1);
                                rejectedRewards.Add(new ELRejectedReward()
                                {
                                    hstRewardProgramID = theReward.hstRewardProgramID,
                                    iteration = theReward.iteration,
                                    rejectionReason = ex.Message,
                                    rewardProgramID = theReward.rewardProgramID,
                                    tierID = theReward.tierID
                                });

                            }
                            catch (Exception ex2)
                            {
                                DeboutObj.WriteException("ApplyDiscountsQS - Rejecting - rewards", ex2);
                            }
                        }
                    }
                }
            }
            DeboutObj.WriteFunctionEnclosed("ApplyDiscountsQS", false);
        }

        #region Remoting
        /// <summary>
        /// Looks up the Central Configuration for the EFreq Remoting and REST bindings and configures them.
        /// </summary>
        /// <param name="alohaFohObj"></param>
        /// <param name="cardTransform"></param>
        /// <param name="appSetting"></param>
        public void BeginRemotingAndRestServices(AlohaFOHObject alohaFohObj, LoyaltyCardTransform cardTransform, AtgSetting appSetting)
        {
            // Sets up the REST and remoting services once per instance. When the connection is not
            // ready, it subscribes to ReadyStateChanged to call itself again and returns. Each
            // such call adds one more subscription, but _remotingSvcInitialized makes every call
            // after the first successful one return at once.
            DeboutObj.WriteFunctionStart("BeginRemotingAndRestServices");
            if (_remotingSvcInitialized)
            {
                DeboutObj.Write("Services already initialized, skipping second instantiation");
                return;
            }
            if (!_connection.IsReady)
            {
                DeboutObj.Write("ZallenixConnect was not available, queueing service instantiation");
                _connection.ReadyStateChanged += delegate(ReadyStateChangedArgs args)
                                                     {
                                                         BeginRemotingAndRestServices(alohaFohObj, cardTransform,
                                                                                      appSetting);
                                                     };
                return;
            }

            // once we have atgconnect, there is no need to keep trying to reinitialize the objects
            _remotingSvcInitialized = true;
            SetupTerminalRestAndRemoting(cardTransform, appSetting);
            StartClientRemoting();
            DeboutObj.WriteFunctionEnd("BeginRemotingAndRestServices");
        }

        /// <summary>
        /// Only the first client integration is asked to begin remoting, with this instance and the
        /// FOH object; the others are created but not started here.
        /// </summary>
        private void StartClientRemoting()
        {
            if (_clientIntegrations.Count > 0)
            {
                _clientIntegrations.First().BeginRemoting(this, AlohaFOHObj);
            }
        }

        /// <summary>
        /// Creates one client integration for this terminal and for each terminal whose parent is
        /// this terminal, skipping server terminals. The query is deferred, so the integrations are
        /// built as the loop enumerates it and are added in that order.
        /// </summary>
        private void SetupTerminalRestAndRemoting(LoyaltyCardTransform ldt, AtgSetting settings)
        {
            var messages = from term in _connection.AlohaEntities.Terminals
                           where
                               term.Id == AtgSettings.Instance.TermNum ||
                               term.ParentTerminalId == AtgSettings.Instance.TermNum
                           where !term.IsServerTerminal
                           select LoyaltyClientIntegration.CreateObject(this, AlohaFOHObj, term.Id, ldt, settings);
            foreach (var li in messages)
            {
                _clientIntegrations.Add(li);
            }
        }
        #endregion
        /// <summary>
        /// Waits for the reply to one member lookup. WaitForResult subscribes HandleAbort and
        /// HandleComplete to the activity's lookup wrappers, wires the wrappers to the
        /// transaction's lookup events, and sends LookUpMember. It then blocks on an AutoResetEvent
        /// until a reply for its own id arrives or the timeout passes. The handlers accept replies
        /// only for the id given at construction, and record the outcome under a lock on the event.
        /// WaitForResult reads that outcome under the same lock. No reply means the lookup timed
        /// out, false means it was aborted, and true gives the result table.
        /// </summary>
        private class LookUpWaiter
        {
            /// <summary>
            /// The lookup id the handlers match replies against. PerformLookUp passes a random
            /// number here rather than a real check id.
            /// </summary>
            private int _checkId;
            private AutoResetEvent _resultEvent;
            /// <summary>
            /// Null until a handler runs, then true for a completed lookup or false for an aborted
            /// one. Null after the wait means the wait timed out.
            /// </summary>
            private bool? _success;
            private DataTable _resultTable;
            /// <summary>
            /// Wait limit in milliseconds; null waits with no limit. PerformLookUpWithWaiter always
            /// passes AssignCallbackTimeout.
            /// </summary>
            private int? _timeout;
            private ILogWriter _log;

            /// <summary>
            /// The event starts unsignaled and the outcome unknown. A waiter serves one lookup
            /// only, because the outcome is never reset.
            /// </summary>
            public LookUpWaiter(int checkId, ILogWriter log, int? timeout = null)
            {
                _resultEvent = new AutoResetEvent(false);
                _success = null;
                _checkId = checkId;
                _timeout = timeout;
                _log = log;
            }

            public ZallenixLoyaltyResult WaitForResult(CashierActivity activity, IeFreqTransaction transaction, string lookupData, out DataTable result)
            {
                // The waiter's handlers are subscribed before the transaction's events are wired
                // and the request sent, so a reply that arrives at once is still seen.
                activity._lookupAbortWrapper.LookupAbortEvent +=
                    HandleAbort;
                activity._lookupCompleteWrapper.LookupCompleteEvent +=
                    HandleComplete;

                transaction.LookupAbortEvent +=
                    activity._lookupAbortWrapper.LookupAbortHandler;
                transaction.LookupCompleteEvent +=
                    activity._lookupCompleteWrapper.LookupCompleteHandler;

                transaction.LookUpMember(_checkId, lookupData);
                if (_timeout.HasValue)
                {
                    // The result of WaitOne is not checked; a timeout shows up as a _success that
                    // is still null when the lock is taken.
                    _resultEvent.WaitOne(_timeout.Value);
                }
                else
                {
                    _resultEvent.WaitOne();
                }
                // Taking the lock on the event object pairs with the handlers, so the outcome and
                // table are read only after a handler has finished writing them.
                lock (_resultEvent)
                {
                    _log.Write("Done waiting for event return");
                    result = _resultTable;
                    if (_success == null)
                    {
                        _log.Write("We timed out");
                        return new ZallenixLoyaltyResult(-1,
                                                   "Timed out",
                                                   true,
                                                   TransactionType.LOOKUP);
                    }
                    if (!_success.Value)
                    {
                        _log.Write("Lookup failed");
                        return new ZallenixLoyaltyResult(-1,
                                                   "Lookup failed",
                                                   true,
                                                   TransactionType.LOOKUP);
                    }
                    _log.Write("Lookup successful");
                }

                // Reached only after a successful lookup, which unwires the transaction's events
                // and the waiter's handlers in reverse order of subscription. The timeout and
                // failure returns above end the method before this point.
                transaction.LookupAbortEvent -=
                    activity._lookupAbortWrapper.LookupAbortHandler;
                transaction.LookupCompleteEvent -=
                    activity._lookupCompleteWrapper.LookupCompleteHandler;

                activity._lookupAbortWrapper.LookupAbortEvent -=
                    HandleAbort;
                activity._lookupCompleteWrapper.LookupCompleteEvent -=
                    HandleComplete;
                return new ZallenixLoyaltyResult();
            }

            /// <summary>
            /// Ignores aborts for other lookup ids. For its own it records failure and wakes the
            /// waiter under the lock.
            /// </summary>
            private void HandleAbort(LookupAbortArgs args)
            {
                _log.WriteFunctionStart("HandleAbort", args.CheckId,
                    args.ErrorCode, args.ErrorMessage);
                if (args.CheckId != _checkId)
                {
                    return;
                }
                lock (_resultEvent)
                {
                    _success = false;
                    _resultEvent.Set();
                }
                _log.WriteFunctionEnd("HandleAbort");
            }

            /// <summary>
            /// Returns false for replies to other lookup ids so the wrapper can tell they were not
            /// taken. For its own, the table is stored and success recorded before the waiter is
            /// woken, so WaitForResult finds both.
            /// </summary>
            private bool HandleComplete(LookupCompleteArgs args)
            {
                _log.WriteFunctionStart("HandleComplete", args.CheckId, args.dataTable);
                if (args.CheckId != _checkId)
                {
                    return false;
                }
                lock (_resultEvent)
                {
                    _success = true;
                    _resultTable = args.dataTable;
                    _log.Write("{0} rows in result table", args.dataTable.Rows.Count);
                    _resultEvent.Set();
                }
                _log.WriteFunctionEnd("HandleComplete");
                return true;
            }
        }
    }
}
