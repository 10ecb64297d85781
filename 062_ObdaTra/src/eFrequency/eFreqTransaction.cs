/*
 * Sits between point-of-sale clients, a native loyalty library reached through EFreqDLLWrapper,
 * and a web service layer, exposed as a remoted singleton. Client calls such as AssignCard,
 * CloseCard, DeleteCard, ReportEFreqMember, LookUpMember and the coupon methods look up per-check
 * data in TransactionMap, convert it to library structures and start library operations. The
 * library answers later through delegates whose callbackParam carries the check or request id, and
 * the Fq* handlers turn those answers into transaction updates and client events. Callbacks and
 * GetMemberInfo serialize on m_ThreadSafeLock, while assignments and reports serialize on
 * m_AssignmentLock plus an AutoResetEvent that the assignment callbacks signal.
 */
using TelteBex;
using DaltaDex;
using SybeDorCommon;
using SybeDorServiceProxy;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using efreqWrapper;
using ObdaTra.MemberLink_v14_5;

namespace eFrequency
{
    /// <summary>
    /// Remoted singleton entry point for loyalty transactions.
    /// Objects of this class needs to be created using the static CreateObject method
    /// </summary>
    [ZallenixRemoteSingleton("DaltaDex.IeFreqTransaction.rem", "TalleNoFreqLoyalty")]
    public class eFreqTransaction : MarshalByRefObject, IDisposable, IeFreqTransaction
    {
        #region variables

        // Event for member report
        public event eFreqMemberReportDelegate eFreqMemberReportEvent;

        // Event used for aborted transactions
        public event eFreqActionAbortDelegate eFreqActionAbortEvent;

        // Event to notify client app when a card is found
        public event LookupCompleteDelegate LookupCompleteEvent;

        // Event to notify client app of an error during member lookup
        public event LookupAbortDelegate LookupAbortEvent;

        /// <summary>
        /// Object lock for thread safety
        /// </summary>
        private object m_ThreadSafeLock = new object();

        /// <summary>
        /// Stores the store configuration info
        /// </summary>
        private EFreqDLLWrapper.FQ_StoreConfiguration m_StoreConfig;

        /// <summary>
        /// Delegate for assignment abortions
        /// </summary>
        private FQ_AbortAssign abortAssignmentCallback;

        /// <summary>
        /// Delegate for completed assignments
        /// </summary>
        private FQ_CompleteAssign completeAssignmentCallback;

        /// <summary>
        /// Delegate for assignments for proposed discounts
        /// </summary>
        private FQ_Propose proposeRewardsCallback;

        /// <summary>
        /// Delegate for completed lookups
        /// </summary>
        private readonly FQ_CompleteLookup completeLookupCallBack;

        /// <summary>
        /// Delegate for aborted lookups
        /// </summary>
        private readonly FQ_AbortLookup abortLookupCallBack;

        /// <summary>
        /// Delegate for application of coupons
        /// </summary>
        private readonly FQ_CompleteApplyCoupon completeApplyCouponCallback;

        /// <summary>
        /// Delegate for aborted application of coupons
        /// </summary>
        private readonly FQ_AbortApplyCoupon abortApplyCouponCallback;

        /// <summary>
        /// Web service object for all web service calls 
        /// </summary>
        private eFrequentShopperProvider.EFreqWSLayer eFreqWSObj;

        /// <summary>
        /// Track if dispose is called
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// Time to wait for the Assign Thread to finish
        /// </summary>
        private int m_AssignTimeout = 0;

        /// <summary>
        /// Mutex to wait on GetMemberInfo thread
        /// </summary>
        private static Mutex m_WSMutex = new Mutex();

        /// <summary>
        /// Singleton instance of this
        /// </summary>
        private static eFreqTransaction m_Instance = null;

        /// <summary>
        /// Thread safe lock
        /// </summary>
        private object m_AssignmentLock = new object();

        /// <summary>
        /// AutoResetEvent signalled when an assignment is finished
        /// </summary>
        private AutoResetEvent m_AssignmentDoneEvent = new AutoResetEvent(false);

        private IntPtr ptrToThis;

        private IntPtr PtrToThis
        {
            get { return ptrToThis; }
            set { ptrToThis = value; }
        }

        #endregion variables

        #region Callback Functions
        /// <summary>
        /// Dispatches the pending callbacks of the loyalty module.
        /// </summary>
        /// <param name="moduleParam"></param>
        public void FqNotify(IntPtr moduleParam)
        {
            // No lock is taken here; the assignment, report and lookup handlers in this class take
            // m_ThreadSafeLock themselves when they run.
            EFreqDLLWrapper.FQ_Dispatch(moduleParam);
        }

        /// <summary>
        /// Event to notify eFreq Clients regarding aborts happened in this object
        /// </summary>
        /// <param name="transType"></param>
        /// <param name="errorCode"></param>
        /// <param name="errorMessage"></param>
        public void SendAbortEvent(TransactionType transType, int errorCode, string errorMessage)
        {
            // The invocation list is walked one delegate at a time instead of raising the event
            // once, so an exception from one subscriber is caught for that subscriber alone and
            // the remaining ones are still called. A subscriber that throws is unsubscribed in the
            // catch block, so it is not called again on later aborts.
            if (eFreqActionAbortEvent != null)
            {
                Delegate[] delgArray = eFreqActionAbortEvent.GetInvocationList();

                if (delgArray != null)
                {
                    foreach (eFreqActionAbortDelegate delegateElement in delgArray)
                    {
                        eFreqActionAbortDelegate delg = delegateElement;
                        // A new result object is built for each subscriber, so every client
                        // receives its own copy of the code, message and transaction type.
                        DaltaDex.ZallenixLoyaltyResult result = new ZallenixLoyaltyResult();
                        result.Code = errorCode;
                        result.UserMessage = errorMessage;
                        result.TransactionTypeValue = transType;

                        try
                        {
                            delg(result);
                        }
                        catch (Exception exc)
                        {
                            // Removing the failing delegate from the event does not disturb this
                            // loop, because the loop runs over the array that GetInvocationList
                            // returned before any removal.
                            eFreqActionAbortEvent -= delg;
                            global::ObdaTra.LoyaltyLog.Writer.Write("Exception in event call: {0}", exc.Message);
                            global::ObdaTra.LoyaltyLog.Writer.Write("Likely client disconnected from server");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enterprise eFrequency client callback to abort assignments
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="callbackParam"></param>
        /// <param name="errorCode"></param>
        /// <param name="errorMessage"></param>
        public void FqAbortAssign(eFreqTransactionData transaction, IntPtr callbackParam, int errorCode, string errorMessage)
        {
            // Runs under m_ThreadSafeLock, the lock that the report and lookup callbacks,
            // FqPropose, FqCompleteAssign and GetMemberInfo also take, so abort handling never
            // overlaps their work in this object.
            lock (m_ThreadSafeLock)
            {
                global::ObdaTra.LoyaltyLog.Writer.Write("Aborting assignment - " + errorCode + " - " + errorMessage);

                // callbackParam holds the value Assign passed as new IntPtr(CheckID), so the cast
                // yields the internal check id, not the human readable id sent to FQ_Assign. When
                // no transaction is found the abort is only logged and no client is told.
                int checkId = (int)callbackParam;
                if (transaction != null)
                {
                    AssignAbortArgs assignAbortArgs = new AssignAbortArgs(checkId, errorCode, errorMessage);
                    transaction.SendAssignAbortEvent(assignAbortArgs);
                }
            }
        }

        /// <summary>
        /// Gets the EFreqItem corresponding to a Item Entry ID
        /// </summary>
        /// <param name="entryId"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        private eFreqItem FindEFreqItem(int entryId, ref eFreqItem[] items)
        {
            // Linear scan that returns the first item whose CheckItemEntryID matches; if two items
            // share an id the later one is never returned, and null comes back when nothing
            // matches or the array is empty.
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].CheckItemEntryID == entryId)
                {
                    return items[i];
                }
            }

            return null;
        }

        /// <summary>
        ///  eFrequency client callback for disount propsal by eFreq
        ///  Usually invoked when someone uses a coupon
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="callbackParam"></param>
        /// <param name="discountType"></param>
        /// <param name="discountID"></param>
        /// <param name="priceChangeCount"></param>
        /// <param name="priceChanges"></param>
        /// <param name="refRejectionReason"></param>
        /// <returns></returns>
        public bool FqPropose(DaltaDex.eFreqTransactionData transaction, IntPtr callbackParam, int discountType, uint discountID, int priceChangeCount, EFreqDLLWrapper.FQ_PriceChange[] priceChanges, string refRejectionReason)
        {
            // The returned boolean tells the library whether the proposed discount is accepted:
            // false when no transaction exists, when the customer has not chosen to redeem, or
            // when the client handler declines; true otherwise, including a proposal that carries
            // no price changes.
            lock (m_ThreadSafeLock)
            {
                bool result = true;

                // callbackParam is the internal check id that Assign supplied; here it serves only
                // the log text and the ProposedRewardsArgs sent to clients.
                int checkId = (int)callbackParam;

                if (transaction == null)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("Rejected proposed discounts since Card doesn't exist for the checkId: " + Convert.ToString(checkId));
                    refRejectionReason = sb.ToString();
                    global::ObdaTra.LoyaltyLog.Writer.Write(sb.ToString());
                    return false;
                }

                // Redeem is checked before anything reaches the clients, so a customer who does
                // not redeem rejects every proposal without a ProposedRewards event, and the
                // transaction is marked Rejected with a fixed reason.
                if (!transaction.Redeem)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("Customer doesn't want to use proposed rewards.");

                    transaction.RejectReason = "Customer doesn't want to use proposed rewards.";
                    refRejectionReason = transaction.RejectReason;
                    transaction.Status = TransactionStatus.Rejected;

                    return false;
                }

                // Only 0 and 1 are mapped. Any other discountType keeps DiscountType.Comp and
                // leaves discountTypeStr empty, so the log shows a blank type while clients
                // receive Comp.
                DiscountType dt = DiscountType.Comp;
                string discountTypeStr = string.Empty;
                if (discountType == 0)
                {
                    discountTypeStr = "comp";
                    dt = DiscountType.Comp;
                }
                if (discountType == 1)
                {
                    discountTypeStr = "promo";
                    dt = DiscountType.Promo;
                }

                StringBuilder debugMessage = new StringBuilder();

                debugMessage.AppendLine("");
                string cardNumber = "empty";
                if (transaction != null)
                {
                    cardNumber = transaction.CardNumber;
                }
                debugMessage.AppendLine("Enterprise proposed discounts for card ").Append(cardNumber).Append(", check=").Append(checkId);
                debugMessage.AppendLine("Discount Type: " + discountTypeStr);
                debugMessage.AppendLine("Discount ID: " + discountID);
                debugMessage.AppendLine("Number of price changes to apply: " + priceChangeCount);
                debugMessage.AppendLine("Price Changes: ");

                // With priceChangeCount 0 no event is raised and result stays true, so the
                // transaction ends as Success. Otherwise the loop is bounded by priceChangeCount:
                // for a count of 2 it reads priceChanges[0] and priceChanges[1] and builds two
                // PriceChangeInfo entries holding check item id and new price.
                if (priceChangeCount > 0 && transaction.Redeem)
                {
                    eFreqItem[] checkItems = transaction.CheckDetailInfo.CheckItems;

                    DaltaDex.PriceChangeInfo[] priceChangeInfoArray = new DaltaDex.PriceChangeInfo[priceChangeCount];
                    for (int i = 0; i < priceChangeCount; i++)
                    {

                        priceChangeInfoArray[i] = new DaltaDex.PriceChangeInfo();
                        priceChangeInfoArray[i].ItemId = priceChanges[i].checkItemID;
                        priceChangeInfoArray[i].NewPrice = priceChanges[i].newPrice;
                        debugMessage.AppendLine("Item ID: " + priceChanges[i].checkItemID + " new price: " + priceChanges[i].newPrice);
                    }


                    ProposedRewardsArgs proposedRewardsArgs = new ProposedRewardsArgs(checkId, dt, priceChangeCount, (int)discountID, priceChangeInfoArray);

                    // The client handler's boolean becomes this method's return value and chooses
                    // between the Rejected and Success status set below.
                    result = transaction.SendProposedRewardsEvent(proposedRewardsArgs);
                }

                refRejectionReason = "";

                if (!result)
                {
                    debugMessage.AppendLine("Customer doesn't want to use proposed rewards.");

                    transaction.RejectReason = "Customer doesn't want to use proposed rewards.";
                    refRejectionReason = transaction.RejectReason;
                    transaction.Status = TransactionStatus.Rejected;
                }
                else
                {
                    transaction.Status = TransactionStatus.Success;
                }

                global::ObdaTra.LoyaltyLog.Writer.Write(debugMessage.ToString());

                return result;
            }
        }

        /// <summary>
        /// eFrequency client callback to complete asignments
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="callbackParam"></param>
        /// <param name="memberText"></param>
        /// <param name="checkText"></param>
        /// <param name="voucherText"></param>
        public void FqCompleteAssign(DaltaDex.eFreqTransactionData transaction, IntPtr callbackParam, string memberText, string checkText, string voucherText)
        {
            // Marks the transaction Success and stores the check and voucher texts on the
            // transaction object before SendAssignCompleteEvent is called, so the event is raised
            // only after these fields are set.
            lock (m_ThreadSafeLock)
            {
                int checkId = (int)callbackParam;

                if (transaction == null)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("FqCompleteAssign, couldn't find transaction data");
                    return;
                }
                global::ObdaTra.LoyaltyLog.Writer.Write("Complete Assign Called for check={0}", checkId);

                transaction.Status = TransactionStatus.Success;

                StringBuilder debugMessage = new StringBuilder();

                transaction.CheckTextToPrint = checkText;
                transaction.AssignmentVoucherText = voucherText;

                debugMessage.AppendLine("");
                string cardNumber = "empty";
                cardNumber = transaction.CardNumber;
                debugMessage.AppendLine("Assignment Complete for card ").Append(cardNumber).Append(", check=").Append(checkId);
                debugMessage.AppendLine("Member Text: " + memberText);
                debugMessage.AppendLine("Check Text: ");
                debugMessage.AppendLine("*****************************************************************************************");
                debugMessage.AppendLine(Convert.ToString(checkId));
                debugMessage.AppendLine("*****************************************************************************************");
                debugMessage.AppendLine("Voucher Text: ");
                debugMessage.AppendLine("*****************************************************************************************");
                debugMessage.AppendLine(Convert.ToString(checkId));
                debugMessage.AppendLine("*****************************************************************************************");

                global::ObdaTra.LoyaltyLog.Writer.Write(debugMessage.ToString());

                // Clients receive an empty return-parameter dictionary; nothing in this method
                // adds entries to it.
                Dictionary<string, List<string>> returnParameters = new Dictionary<string, List<string>>();

                DaltaDex.AssignCompleteArgs assign_Complete_Args = new DaltaDex.AssignCompleteArgs(checkId, transaction.CardNumber, memberText, checkText, returnParameters, voucherText);

                transaction.SendAssignCompleteEvent(assign_Complete_Args);
            }
        }

        /// <summary>
        /// eFrequency client callback for aborted reports
        /// </summary>
        /// <param name="callbackParam"></param>
        /// <param name="errorCode"></param>
        /// <param name="errorMessage"></param>
        public void FqAbortReport(IntPtr callbackParam, int errorCode, string errorMessage)
        {
            // Report aborts carry no transaction: callbackParam is not read, and every subscriber
            // of eFreqActionAbortEvent receives the abort tagged TransactionType.Report through
            // SendAbortEvent, which runs while this lock is held.
            lock (m_ThreadSafeLock)
            {
                StringBuilder debugMessage = new StringBuilder();

                debugMessage.AppendLine("Report aborted...");
                debugMessage.AppendLine(errorMessage);

                global::ObdaTra.LoyaltyLog.Writer.Write(debugMessage.ToString());

                SendAbortEvent(TransactionType.Report, errorCode, errorMessage);
            }
        }

        /// <summary>
        /// eFrequency callback for completion of member reports.
        /// Passes the report text to the registered clients.
        /// </summary>
        /// <param name="callbackParam"></param>
        /// <param name="voucherText"></param>
        public void FqCompleteReport(IntPtr callbackParam, string voucherText)
        {
            // Logs the full report text, then passes the same text to every eFreqMemberReportEvent
            // subscriber. callbackParam, the id ReportEFreqMember passed, is not read, so the args
            // hold only the report text.
            lock (m_ThreadSafeLock)
            {
                global::ObdaTra.LoyaltyLog.Writer.Write("Report Complete ");

                StringBuilder debugMessage = new StringBuilder();
                debugMessage.AppendLine("Report Text: ");
                debugMessage.AppendLine("*****************************************************************************************");
                debugMessage.AppendLine(voucherText);
                debugMessage.AppendLine("*****************************************************************************************");

                global::ObdaTra.LoyaltyLog.Writer.Write(4, debugMessage.ToString());

                if (eFreqMemberReportEvent != null)
                {
                    // One args object is shared by all subscribers, unlike SendAbortEvent, which
                    // builds a fresh result for each subscriber.
                    eFreqMemberReportArgs args = new eFreqMemberReportArgs(voucherText);

                    Delegate[] delgArray = eFreqMemberReportEvent.GetInvocationList();

                    if (delgArray != null)
                    {
                        foreach (eFreqMemberReportDelegate delegateElement in delgArray)
                        {
                            eFreqMemberReportDelegate delg = delegateElement;

                            try
                            {
                                delg(args);
                            }
                            catch (Exception exc)
                            {
                                eFreqMemberReportEvent -= delg;
                                global::ObdaTra.LoyaltyLog.Writer.Write("Exception in event call: {0}", exc.Message);
                                global::ObdaTra.LoyaltyLog.Writer.Write("Likely client disconnected from server");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is used by CAL to indicate a LookUp Abort Event
        /// </summary>
        /// <param name="callbackParam"></param>
        /// <param name="errorCode"></param>
        /// <param name="errorMessage"></param>
        public void FqAbortLookup(IntPtr callbackParam, int errorCode, string errorMessage)
        {
            lock (m_ThreadSafeLock)
            {
                // too many matches, set custom errorMessage
                if (errorCode == 34816)
                {
                    // Only the message is replaced for this code; errorCode itself reaches
                    // subscribers unchanged, so a client can still test the number.
                    errorMessage = "There are too many matches for the member information entered. Narrow your search and retry";
                }

                // The id is whatever was passed as callbackParam to FQ_Lookup, which LookUpMember
                // sets to its lookUpReqId, so clients match the abort to their request by this
                // value even though the args call it a check id.
                int checkId = (int)callbackParam;

                global::ObdaTra.LoyaltyLog.Writer.Write("Aborting Lookup - " + errorCode + " - " + errorMessage);

                if (LookupAbortEvent != null)
                {
                    LookupAbortArgs args = new LookupAbortArgs(errorCode, errorMessage, checkId);

                    Delegate[] delgArray = LookupAbortEvent.GetInvocationList();

                    if (delgArray != null)
                    {
                        foreach (LookupAbortDelegate delegateElement in delgArray)
                        {
                            LookupAbortDelegate delg = delegateElement;

                            try
                            {
                                delg(args);
                            }
                            catch (Exception exc)
                            {
                                LookupAbortEvent -= delg;
                                global::ObdaTra.LoyaltyLog.Writer.Write("Exception in event call: {0}", exc.Message);
                                global::ObdaTra.LoyaltyLog.Writer.Write("Likely client disconnected from server");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is used by CAL to send lookup results to the client
        /// </summary>
        /// <param name="rowCount"></param>
        /// <param name="columnCount"></param>
        /// <param name="columnNames"></param>
        /// <param name="rows"></param>
        public unsafe void FqCompleteLookup(IntPtr callbackParam, Int32 rowCount, Int32 columnCount,
            String[] columnNames, EFreqDLLWrapper.FQ_LookupRow[] rows)
        {
            // Converts the library's native result rows into a DataTable named
            // MEMBERLOOKUP_RESULTS and sends it to every LookupCompleteEvent subscriber; a zero
            // row count is turned into a lookup abort instead.
            lock (m_ThreadSafeLock)
            {
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug,
                    "********Entering efreqCallbacks.FqCompleteLookup *******");

                // FqAbortLookup is called while this method still holds m_ThreadSafeLock; taking
                // the same lock again there succeeds because a C# lock is re-entrant for the
                // thread that holds it. The abort goes out with error code 0 and the no-match
                // message.
                if (rowCount == 0)
                {
                    // An empty result is reported to the client as an aborted lookup
                    FqAbortLookup(
                        callbackParam,
                        0,
                        LoyaltyConstants.NoMemberMatcheSearchCriteria);

                    return;
                }

                int checkId = (int)callbackParam;

                LookupCompleteArgs args = new LookupCompleteArgs(checkId);

                // Column 0 is always MEMBER_ID and holds the card number, followed by one column
                // per library column name, so a result with columnCount 3 gives a table with 4
                // columns.
                DataTable dtMembers = new DataTable("MEMBERLOOKUP_RESULTS");
                dtMembers.Columns.Add("MEMBER_ID");

                for (int i = 0; i < columnCount; i++)
                {
                    dtMembers.Columns.Add(columnNames[i]);
                }

                for (int i = 0; i < rows.Length; i++)
                {
                    DataRow row = dtMembers.NewRow();

                    EFreqDLLWrapper.FQ_LookupRow urow = rows[i];
                    String cardNumber = urow.cardNumber;
                    // ptrToValues points to an unmanaged block of pointers, one per column, each
                    // pointing to an ANSI string; curValue walks that block one entry at a time.
                    Int32* curValue = (Int32*)urow.ptrToValues.ToPointer();

                    // j runs from 0 to columnCount inclusive because table column 0 is the card
                    // number: for columnCount 2, j = 0 stores cardNumber, and j = 1 and j = 2 read
                    // the first and second value pointers.
                    for (Int32 j = 0; j < columnCount + 1; j++)
                    {
                        if (j == 0)
                        {
                            row[j] = cardNumber;
                        }
                        else
                        {
                            // Marshal.ReadIntPtr reads the string pointer stored at the cursor,
                            // and PtrToStringAnsi copies the text it points to into a managed
                            // string.
                            IntPtr ptrToCurrString = Marshal.ReadIntPtr(new IntPtr(curValue));
                            String currString = Marshal.PtrToStringAnsi(ptrToCurrString);

                            row[j] = currString;
                            // After each value the cursor moves forward by sizeof(Int32), four
                            // bytes, to the next stored pointer.
                            curValue = (Int32*)((IntPtr)curValue + sizeof(Int32));
                        }
                    }

                    dtMembers.Rows.Add(row);
                }

                // The filled table is attached before the event is raised, so every subscriber
                // receives the same args object holding the complete table.
                args.dataTable = dtMembers;

                if (LookupCompleteEvent != null)
                {
                    Delegate[] delgArray = LookupCompleteEvent.GetInvocationList();

                    if (delgArray != null)
                    {
                        foreach (LookupCompleteDelegate delegateElement in delgArray)
                        {
                            LookupCompleteDelegate delg = delegateElement;

                            try
                            {
                                delg(args);
                            }
                            catch (Exception exc)
                            {
                                LookupCompleteEvent -= delg;
                                global::ObdaTra.LoyaltyLog.Writer.Write("Exception in event call: {0}", exc.Message);
                                global::ObdaTra.LoyaltyLog.Writer.Write("Likely client disconnected from server");
                            }
                        }
                    }
                }

                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug,
                    "********Leaving efreqCallbacks.FqCompleteLookup *******");
            }
        }

        /// <summary>
        /// Recieves the abort event for coupons
        /// </summary>
        /// <param name="callbackParam"></param>
        /// <param name="errorCode"></param>
        /// <param name="errorMessage"></param>
        public void FqAbortApplyCoupon(IntPtr callbackParam, int errorCode, string errorMessage)
        {
            // Only logs entry and exit with the error code and message; callbackParam is not read
            // and no event is raised, so an aborted coupon application shows up only in the log.
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart("FqAbortApplyCoupon",
                new object[] { errorCode, errorMessage });

            //Dont fire any events here since the client haven't requested a event yet. 

            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnd("FqAbortApplyCoupon");
        }

        /// <summary>
        /// Completion routine for coupon applications
        /// </summary>
        /// <param name="callbackParam"></param>
        /// <param name="couponApplied"></param>
        public void FqCompleteApplyCoupon(IntPtr callbackParam, Boolean couponApplied)
        {
            // Logs the internal id from callbackParam and the couponApplied flag, nothing more;
            // ApplyCoupon builds its result from the FQ_ApplyCoupon return code, not from this
            // callback.
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart("FqCompleteApplyCoupon", new object[] { ((int)callbackParam), couponApplied });

            //Dont fire any events here since the client haven't requested a event yet. 

            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnd("FqCompleteApplyCoupon");
        }
        #endregion  Callback Functions

        #region constructor/destructor

        /// <summary>
        /// The lookup callbacks handed to the library and the web service layer the member calls use.
        /// </summary>
        private eFreqTransaction()
        {
            // The lookup delegates are created once and kept in readonly fields, so the same
            // delegate objects go to FQ_Lookup on every LookUpMember call and stay referenced for
            // as long as this object lives. The web service layer comes from its own GetInstance.
            completeLookupCallBack = FqCompleteLookup;
            abortLookupCallBack = FqAbortLookup;
            eFreqWSObj = eFrequentShopperProvider.EFreqWSLayer.GetInstance();
        }

        /// <summary>
        /// Factory method for eFreqTransaction
        /// </summary>
        /// <returns></returns>
        public static eFreqTransaction CreateObject()
        {
            // The instance is created only on a call that passes the license test; later calls
            // return the stored instance without testing again. If the test fails, m_Instance
            // stays null, null is returned, and the next call tests again.
            if (m_Instance == null)
            {
                SybeDorPlugInLicenseCallback lic = ObdaTra.ZallenixLoyaltyLicense.LicenseObject;

                // The test combines the license's active state with whether its feature list
                // contains efreq; only when the condition holds is the singleton constructed.
                if ((lic != null && !lic.IsLicenseActive()) || LicenseUtils.Contains(lic.GetFeatures(), "efreq"))
                {
                    m_Instance = new eFreqTransaction();
                }
            }

            return m_Instance;
        }

        /// <summary>
        /// Overridden for proper timeout handling of remoted objects
        /// </summary>
        /// <returns>Null</returns>
        public override object InitializeLifetimeService()
        {
            // Returning null from InitializeLifetimeService gives the remoted object an infinite
            // lease, so the remoting lifetime service does not disconnect the singleton after a
            // period of idleness.
            return null;
        }

        /// <summary>
        /// Always returns true; its only result is that the remote call completes.
        /// </summary>
        public bool Ping()
        {
            return true;
        }

        /// <summary>
        /// This method returns the transaction data by human readable check id. This method is used by client api's to return the transaction data
        /// back
        /// </summary>
        public DaltaDex.eFreqTransactionData GetTransactionDataFromHumanReadableCheckId(int humanReadbaleCheckId)
        {
            try
            {
                // FQ_Assign, FQ_CloseEx and FQ_Delete receive human readable ids, while
                // TransactionMap is keyed by the internal id, so the id is converted back before
                // the lookup. Any exception from conversion or lookup is logged and ends as null,
                // the same result as a missing entry.
                int checkId = (int)(TelteBex.Utils.GetAlohaIdFromHumanReadableId(humanReadbaleCheckId));
                DaltaDex.eFreqTransactionData tranData = TransactionMap.CreateObject().GetTransaction((uint)checkId);
                return tranData;
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("eFreqTransaction.GetTransactionDataFromHumanReadableCheckId", e, "GetTransactionDataFromHumanReadableCheckId");
            }

            return null;
        }


        /// <summary>
        /// This method returns the transaction data by aloha check id. This method is used by client api's to return the transaction data
        /// back
        /// </summary>
        public DaltaDex.eFreqTransactionData GetTransactionData(int checkId)
        {
            try
            {
                // The internal check id is cast to uint as the map key. A null result means either
                // no entry or a logged exception, and every caller in this class treats both the
                // same way, as transaction not found.
                DaltaDex.eFreqTransactionData tranData = TransactionMap.CreateObject().GetTransaction((uint)checkId);
                return tranData;
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("eFreqTransaction.GetTransactionData", e, "GetTransactionData");
            }

            return null;
        }
        /// <summary>
        /// This methods stores the transaction data for the check in the transaction map.
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="transactionData"></param>
        public void SetTransaction(int checkId, DaltaDex.eFreqTransactionData transactionData)
        {
            try
            {
                // Exceptions are logged and swallowed, so callers such as AssignCard cannot tell
                // from this call whether the data was stored.
                TransactionMap.CreateObject().AddTransaction((uint)checkId, transactionData);
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("eFreqTransaction.SetTransaction", e, "SetTransaction");
            }
        }

        /// <summary>
        /// Class destructor for eFreqTransaction.  Irrelevant since method
        /// only executes on garbage collection when reference count is
        /// insignificant, and this method does not free member resources.
        /// </summary>
        ~eFreqTransaction()
        {
            // Do not change this code.  Put cleanup code in Dispose(Boolean disposing) above.
            Dispose(false);
        }

        /// <summary>
        /// Non-virtual method cleans eFreqTransaction object, and only
        /// eFreqTransaction object, from memory.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            // Only sets m_disposed; no field is released and disposing is not read, so the
            // finalizer path and Dispose() leave the object in the same state.
            if (!m_disposed)
            {
                m_disposed = true;
            }
        }

        /// <summary>
        /// Externally callable, non-virtual method disposes of eFreqTransaction.
        /// Calls Dispose(bool disposing) method and prevents the finalizer from running.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // SuppressFinalize stops the finalizer from running Dispose(false) again after an
            // explicit Dispose.
            GC.SuppressFinalize(this);
        }
        #endregion constructor/destructor

        #region Member functions
        /// <summary>
        /// Fills the store configuration with default values
        /// </summary>
        public void InitStoreConfig()
        {
            // Writes fixed values into m_StoreConfig: at most 999 checks per day and 60000 ms, one
            // minute, for the assign, report and lookup callback timeouts. GetStoreConfiguration
            // passes this same struct to the library by ref.
            m_StoreConfig.maxChecksPerDay = 999;
            m_StoreConfig.delMemberReducesMaxVisits = true;
            m_StoreConfig.useMagCardOnlyOnPrimary = true;
            m_StoreConfig.memberPrompt = "Test Member Prompt";
            m_StoreConfig.alternateEntryButtonText = "Enter ID Button";
            m_StoreConfig.alternateEntryPromptText = "Enter ID Prompt";
            m_StoreConfig.eFrequencyButtonText = "Assign Member Text";
            m_StoreConfig.eFrequencyReportButtonText = "Member Report Text";
            m_StoreConfig.assignCallbackTimeout = 60000;
            m_StoreConfig.reportCallbackTimeout = 60000;
            m_StoreConfig.lookupCallbackTimeout = 60000;
        }

        /// <summary>
        /// Calls FQ_Version on the shared library handle TransactionMap.efreqDLLPtr and keeps no
        /// result; failures are only logged.
        /// </summary>
        public void GetVersion()
        {
            try
            {
                EFreqDLLWrapper.FQ_Version(TransactionMap.efreqDLLPtr);
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Transaction.GetVersion", e, "GetVersion");
            }
        }

        /// <summary>
        /// The library fills m_StoreConfig in place through the ref parameter; exceptions are only
        /// logged, so the caller gets no sign of failure.
        /// </summary>
        public void GetStoreConfiguration()
        {
            try
            {
                EFreqDLLWrapper.FQ_GetStoreConfiguration(TransactionMap.efreqDLLPtr, ref m_StoreConfig);
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Transaction.GetStoreConfiguration", e, "GetStoreConfiguration");
            }
        }

        /// <summary>
        /// Remove member information related to this check from the the transaction map table
        /// </summary>
        private void RemoveMemberInfoRelatedToCheck(string cardNumber)
        {
            //remove member from transaction map table
            try
            {
                // Errors are logged and ignored, so CloseCard and DeleteCard go on to their
                // library calls even when the member cannot be removed from the map.
                TransactionMap.CreateObject().RemoveMemberFromMap(cardNumber);
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Transaction.RemoveMemberInfoRelatedToCheck", e, "RemoveMemberInfoRelatedToCheck");
            }
        }


        /// <summary>
        /// Always hands back a profile object. When the web service is offline, the call throws,
        /// the layer returns a non-zero code, or no profile comes back, the caller gets a
        /// placeholder: names "Valued " and " Member", account id 0, empty email, ProfileExists
        /// false. Offline and exception give code -1; otherwise the web layer's result is returned
        /// as it came, so code 0 with a missing profile still yields the placeholder.
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult GetMemberProfile(String cardNumber, out LoyaltyMemberProfile memberProfile)
        {
            ZallenixLoyaltyResult result = new ZallenixLoyaltyResult(0, "Success", false, TransactionType.Unknown);

            memberProfile = new LoyaltyMemberProfile();

            try
            {
                // Unlike GetMemberInfo, this method takes no lock and starts no worker thread, so
                // the web call blocks the caller for as long as the web service layer takes.
                if (!TransactionMap.CreateObject().ConnectionStatus)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "Connection Status is false");

                    memberProfile.MemberAccountId = 0;
                    memberProfile.CardNumber = cardNumber;
                    memberProfile.EmailAddress = "";
                    memberProfile.FirstName = "Valued ";
                    memberProfile.LastName = " Member";
                    memberProfile.ProfileExists = false;

                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "GetMemberProfile offline");

                    return new ZallenixLoyaltyResult(-1, "Web Service  Offline", false, (TransactionType)(-1));
                }


                GetMemberProfileResult result1 = null;

                result = eFreqWSObj.GetMemberProfile(cardNumber, out result1);

                global::ObdaTra.LoyaltyLog.Writer.Write("eFreqWSLayer.GetMemberProfile returned {0}",
                                result.Message);

                // The two dates are copied field by field into new LocaleDate objects;
                // anniversaryDate and dateOfBirth are dereferenced directly, so a null one throws
                // into the catch block, which returns the placeholder with code -1.
                if ((result.Code == 0) && (result1 != null) && (result1.profile != null))
                {
                    memberProfile.Address1 = result1.profile.address1;
                    memberProfile.Address2 = result1.profile.address2;
                    memberProfile.AnniversaryDate = new LocaleDate();
                    memberProfile.AnniversaryDate.DateValue = result1.profile.anniversaryDate.date;
                    memberProfile.AnniversaryDate.Locale = result1.profile.anniversaryDate.locale;
                    memberProfile.CardNumber = result1.profile.cardNumber;
                    memberProfile.CCNumber = result1.profile.ccNumber;
                    memberProfile.City = result1.profile.city;
                    memberProfile.Company = result1.profile.company;
                    memberProfile.CompanyDefined1 = result1.profile.companyDefined1;
                    memberProfile.CompanyDefined10 = result1.profile.companyDefined10;
                    memberProfile.CompanyDefined11 = result1.profile.companyDefined11;
                    memberProfile.CompanyDefined12 = result1.profile.companyDefined12;
                    memberProfile.CompanyDefined13 = result1.profile.companyDefined13;
                    memberProfile.CompanyDefined14 = result1.profile.companyDefined14;
                    memberProfile.CompanyDefined15 = result1.profile.companyDefined15;
                    memberProfile.CompanyDefined16 = result1.profile.companyDefined16;
                    memberProfile.CompanyDefined17 = result1.profile.companyDefined17;
                    memberProfile.CompanyDefined18 = result1.profile.companyDefined18;
                    memberProfile.CompanyDefined19 = result1.profile.companyDefined19;
                    memberProfile.CompanyDefined2 = result1.profile.companyDefined2;
                    memberProfile.CompanyDefined20 = result1.profile.companyDefined20;
                    memberProfile.CompanyDefined21 = result1.profile.companyDefined21;
                    memberProfile.CompanyDefined22 = result1.profile.companyDefined22;
                    memberProfile.CompanyDefined23 = result1.profile.companyDefined23;
                    memberProfile.CompanyDefined24 = result1.profile.companyDefined24;
                    memberProfile.CompanyDefined25 = result1.profile.companyDefined25;
                    memberProfile.CompanyDefined26 = result1.profile.companyDefined26;
                    memberProfile.CompanyDefined27 = result1.profile.companyDefined27;
                    memberProfile.CompanyDefined28 = result1.profile.companyDefined28;
                    memberProfile.CompanyDefined29 = result1.profile.companyDefined29;
                    memberProfile.CompanyDefined3 = result1.profile.companyDefined3;
                    memberProfile.CompanyDefined30 = result1.profile.companyDefined30;
                    memberProfile.CompanyDefined4 = result1.profile.companyDefined4;
                    memberProfile.CompanyDefined5 = result1.profile.companyDefined5;
                    memberProfile.CompanyDefined6 = result1.profile.companyDefined6;
                    memberProfile.CompanyDefined7 = result1.profile.companyDefined7;
                    memberProfile.CompanyDefined8 = result1.profile.companyDefined8;
                    memberProfile.CompanyDefined9 = result1.profile.companyDefined9;
                    memberProfile.Country = result1.profile.country;
                    memberProfile.DateOfBirth = new LocaleDate();
                    memberProfile.DateOfBirth.DateValue = result1.profile.dateOfBirth.date;
                    memberProfile.DateOfBirth.Locale = result1.profile.dateOfBirth.locale;
                    memberProfile.DriversLicense = result1.profile.driversLicense;
                    memberProfile.EmailAddress = result1.profile.emailAddress;
                    memberProfile.FirstName = result1.profile.firstName;
                    memberProfile.LastName = result1.profile.lastName;
                    memberProfile.MemberAccountId = result1.profile.memberAccountId;
                    memberProfile.OtherPhoneNumber = result1.profile.otherPhoneNumber;
                    memberProfile.PhoneNumber = result1.profile.phoneNumber;
                    memberProfile.PostalCode = result1.profile.postalCode;
                    memberProfile.ProfileExists = result1.profile.profileExists;
                    memberProfile.SSNumber = result1.profile.ssNumber;
                    memberProfile.StateProvince = result1.profile.stateProvince;
                }
                else
                {
                    memberProfile.MemberAccountId = 0;
                    memberProfile.CardNumber = cardNumber;
                    memberProfile.EmailAddress = "";
                    memberProfile.FirstName = "Valued ";
                    memberProfile.LastName = " Member";
                    memberProfile.ProfileExists = false;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("GetMemberProfile", e, "GetMemberProfile");

                memberProfile.MemberAccountId = 0;
                memberProfile.CardNumber = cardNumber;
                memberProfile.EmailAddress = "";
                memberProfile.FirstName = "Valued ";
                memberProfile.LastName = " Member";
                memberProfile.ProfileExists = false;

                result = new ZallenixLoyaltyResult(-1, "Web Service exception", false, (TransactionType)(-1));
            }

            return result;

        }



        /// <summary>
        /// Returns cached member info when the map has a usable entry; otherwise fetches it on a
        /// worker thread, waits up to the configured time, and caches the answer if it arrives in
        /// time. The whole method runs under m_ThreadSafeLock, so library callbacks that take that
        /// lock wait until it returns, which can be as long as the web service timeout.
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult GetMemberInfo(String cardNumber, out DaltaDex.MemberInfo memberInfo)
        {
            lock (m_ThreadSafeLock)
            {
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "/------- GetMemberInfo");

                {
                    // The offline check comes before the cache, so while ConnectionStatus is false
                    // this returns -1 with memberInfo null even for a card that is already cached.
                    if (!TransactionMap.CreateObject().ConnectionStatus)
                    {
                        global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "Connection Status is false");

                        memberInfo = null;
                        global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "\\------- GetMemberInfo offline, returns null");
                        return new ZallenixLoyaltyResult(-1, "Web Service  Offline", false, (TransactionType)(-1));
                    }

                    DaltaDex.ZallenixLoyaltyResult result = new ZallenixLoyaltyResult(0, "Success", false, (TransactionType)(-1));

                    memberInfo = TransactionMap.CreateObject().GetMemberInfoFromMap(cardNumber);
                    // An entry whose AccountNumber is "0" counts as not cached and is fetched
                    // again; any other non-null entry returns at once with a Success result and no
                    // web call.
                    if (memberInfo != null && memberInfo.AccountNumber != "0")
                    {
                        global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "\\------- GetMemberInfo - GetMemberInfoFromMap, returns {0}", memberInfo.AccountNumber);
                        return result;
                    }

                    DaltaDex.MemberInfo tempMemberInfo = null;
                    bool threadComplete = false;

                    // The web call runs on its own thread so the caller can stop waiting after the
                    // timeout; the thread writes result and tempMemberInfo, which the code after
                    // the wait loop reads.
                    Thread getMemberInfoThread = new Thread
                    (
                        delegate()
                        {
                            try
                            {
                                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "GetMemberInforThread started");
                                // m_WSMutex is static, so the worker threads of all GetMemberInfo
                                // calls wait for one another here and make one web call at a time.
                                m_WSMutex.WaitOne();

                                result = eFreqWSObj.GetMemberInfoAndBonusPlan
                                    (cardNumber, out tempMemberInfo);

                                global::ObdaTra.LoyaltyLog.Writer.WriteCustom("LoyaltyX"
                                    , "T.GetMemberInfo GetMemberInfoAndBonusPlan returned " + result.Code + " " + result.Message);

                                m_WSMutex.ReleaseMutex();

                                // threadComplete is set only after the mutex is released and only
                                // when nothing threw; an exception leaves it false, so the caller
                                // waits out the full timeout and reports the timeout message.
                                threadComplete = true;

                                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "GetMemberInforThread complete. ReleaseMutex done");
                            }
                            catch (Exception e)
                            {
                                global::ObdaTra.LoyaltyLog.Writer.WriteException("getMemberInfoThread", e, "GetMemberInfo");
                            }
                        }
                    );

                    getMemberInfoThread.Start();
                    int duration = 0;

                    // The limit comes from the eFreq provider setting TimeoutForWebServiceCall,
                    // 120000 ms when absent, and becomes 60000 ms when configured as 0.
                    int threadWorkTime = TelteBex.AtgSettings.Instance.GetClientServiceProviderSetting("eFreq").GetIntValue("TimeoutForWebServiceCall", 120000);
                    if (threadWorkTime.Equals(0))
                        threadWorkTime = 60000;///set default value to 60 sec.

                    // Polls every 100 ms instead of joining the thread. With threadWorkTime 60000
                    // the loop keeps going while duration is at most 60000, so the last sleep
                    // brings duration to 60100 and the caller waits about 60.1 seconds at most.
                    // The worker thread is not stopped when the wait ends.
                    while (duration <= threadWorkTime)
                    {
                        Thread.Sleep(100);
                        duration += 100;

                        if (threadComplete || getMemberInfoThread == null)
                        {
                            break;
                        }
                    }

                    // Three outcomes: a finished call with any code other than -3 caches
                    // tempMemberInfo as returned and passes back the web layer's result; a -3 code
                    // becomes a fixed system-failure result with nothing cached; anything else is
                    // treated as a timeout.
                    if (threadComplete && result.Code != -3)
                    {
                        memberInfo = tempMemberInfo;

                        TransactionMap.CreateObject().AddMemberInfo(cardNumber, tempMemberInfo);
                    }
                    else if (result.Code == -3)
                    {
                        global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "Web service is indicating system failure");
                        result = new ZallenixLoyaltyResult(-3, "Web service is indicating system failure", false, (TransactionType)(-1));
                    }
                    else
                    {
                        // The timeout text comes from TimeoutForWebServiceCallMsg; an empty value
                        // or the literal string "false" selects the built-in English message
                        // instead. The code is -1 either way.
                        string errMessage = TelteBex.AtgSettings.Instance.GetClientServiceProviderSetting("eFreq").GetStringValue("TimeoutForWebServiceCallMsg", "Enter value for TimeoutForWebServiceCallMsg in config file");
                        if (string.IsNullOrEmpty(errMessage) || errMessage == "false")
                        {
                            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "T.GetMemberInfo Using Web Service Timeout Message...");
                            errMessage = "we could not retrieve the member information within a reasonable amount of time";
                        }

                        global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "T.GetMemberInfo  Web Service Not Responding before timeout");
                        result = new ZallenixLoyaltyResult(-1, errMessage, false, (TransactionType)(-1));
                    }
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "\\------- GetMemberInfo returns {0}", result.Message);
                    return result;
                }
            }
        }


        /// <summary>
        /// Assigns the card to the transaction of the check.
        /// Offline transactions are assigned through the queue only.
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <param name="checkId"></param>
        /// <returns></returns>
        public DaltaDex.ZallenixLoyaltyResult AssignCard(String cardNumber, int checkId)
        {
            // Serializes assignments on m_AssignmentLock and passes the check's transaction to
            // AssignQueued when it is offline, or to AssignLive otherwise. Successful offline and
            // claim-id assignments are written back with SetTransaction; a normal live assignment
            // returns its code and message without that write. Exceptions become a result built
            // from the exception.
            DaltaDex.ZallenixLoyaltyResult result = new DaltaDex.ZallenixLoyaltyResult(0, "Success", false, TransactionType.Unknown);

            lock (m_AssignmentLock)
            {
                try
                {
                    // With m_AssignTimeout at its initial 0, WaitOne does not block: it returns
                    // true and resets the event when a previous assignment signalled it, and false
                    // otherwise, which is only logged before the assignment continues.
                    bool bRet = m_AssignmentDoneEvent.WaitOne(m_AssignTimeout, false);
                    if (!bRet)
                    {
                        global::ObdaTra.LoyaltyLog.Writer.Write("Transaction.AssignCard continuing after _AssignTimeout");
                    }

                    global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart("AssignCard - checkId={0}, card={1}", new object[] { checkId, cardNumber });

                    DaltaDex.eFreqTransactionData efreqTransactionObj = GetTransactionData(checkId);

                    if (efreqTransactionObj == null)
                    {
                        string Message = "Couldn't find transaction data for Assigning the card :" + cardNumber + ", check:" + Convert.ToString(checkId);
                        global::ObdaTra.LoyaltyLog.Writer.Write(Message);

                        return new ZallenixLoyaltyResult(-1, Message, false, TransactionType.Unknown);
                    }

                    // Offline transactions go through AssignQueued, whose callbacks only signal
                    // m_AssignmentDoneEvent; a non-zero start code is turned into text by
                    // EFreqDLLWrapper.Errors and returned.
                    if (efreqTransactionObj.IsOfflineTransaction)
                    {
                        global::ObdaTra.LoyaltyLog.Writer.WriteCustom("LoyaltyX", "T.AssignCard IsOfflineTransaction true for  " + cardNumber);

                        int offlineAssignmentResult = AssignQueued(ref efreqTransactionObj);

                        if (offlineAssignmentResult != 0)
                        {
                            string StrError = new EFreqDLLWrapper.Errors(offlineAssignmentResult).GetErrorMessage();
                            global::ObdaTra.LoyaltyLog.Writer.Write("T.AssignCard - AssignQueued -" + StrError);

                            result.Code = offlineAssignmentResult;
                            result.Message = StrError;

                            return result;
                        }
                    }
                    else
                    {
                        // AssignLive registers callbacks that forward later library answers to
                        // FqAbortAssign, FqPropose and FqCompleteAssign; assignmentResult is only
                        // the immediate return code of starting FQ_Assign.
                        int assignmentResult = AssignLive(ref efreqTransactionObj);

                        // Claim-id assignments return early only on failure; on success they fall
                        // through and are stored back with SetTransaction like offline ones.
                        if (efreqTransactionObj.IsClaimID)
                        {
                            global::ObdaTra.LoyaltyLog.Writer.WriteCustom("LoyaltyX", "T.AssignCard IsClaimID Forgotten " + cardNumber);

                            if (assignmentResult != 0)
                            {
                                string StrError = new EFreqDLLWrapper.Errors(assignmentResult).GetErrorMessage();

                                global::ObdaTra.LoyaltyLog.Writer.Write("T.AssignCard " + StrError);

                                result.Code = assignmentResult;
                                result.Message = StrError;

                                return result;
                            }
                        }
                        else
                        {
                            global::ObdaTra.LoyaltyLog.Writer.WriteCustom("LoyaltyX", "T AssignCard : " + cardNumber + ";" + efreqTransactionObj.AssignmentID);

                            string Message1 = "Card assigned successfully.";
                            if (assignmentResult != 0)
                            {
                                // The library message is used as a format string whose {0}
                                // receives at most the first five characters of the card number:
                                // card "6012345678" gives "60123", card "123" gives "123". On
                                // success the fixed text stays and the code is 0.
                                Message1 = string.Format(new EFreqDLLWrapper.Errors(assignmentResult).GetErrorMessage(), cardNumber.Substring(0, Math.Min(5, cardNumber.Length)));
                            }
                            global::ObdaTra.LoyaltyLog.Writer.Write(Message1);
                            result.Code = assignmentResult;
                            result.Message = Message1;

                            return result;
                        }
                    }

                    // Reached only by successful offline and claim-id assignments; the
                    // transaction, now carrying the table, employee and assignment ids that Assign
                    // set, is written back to the map.
                    global::ObdaTra.LoyaltyLog.Writer.WriteCustom("LoyaltyX", "T.AssignCard succeeded");

                    SetTransaction(checkId, efreqTransactionObj);
                }
                catch (Exception ex)
                {
                    result = new ZallenixLoyaltyResult(ex);
                }
                finally
                {
                    // Non-zero results set m_AssignmentDoneEvent here, while successful
                    // assignments leave it to the assignment callbacks. The finally block also
                    // runs on the early returns, but the missing-transaction return builds a new
                    // result without changing result, so result.Code is still 0 there and the
                    // event is not set.
                    if (result.Code != 0)
                    {
                        m_AssignmentDoneEvent.Set();
                    }

                    global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnd("AssignCard");
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the check header fields and then each non-null item to the log, one line per
        /// field. Any exception, for example from a null CheckItems array in the foreach, is
        /// swallowed, so this method never throws to its caller.
        /// </summary>
        private void DebugCheckDetails(DaltaDex.eFreqCheckDetail checkDtl)
        {
            try
            {
                global::ObdaTra.LoyaltyLog.Writer.Write("Check Details being sent : ");
                global::ObdaTra.LoyaltyLog.Writer.Write("\t\t CheckId:{0}", checkDtl.CheckId);
                global::ObdaTra.LoyaltyLog.Writer.Write("\t\t OpenTime:{0}", checkDtl.OpenTime);
                global::ObdaTra.LoyaltyLog.Writer.Write("\t\t DayPart:{0}", checkDtl.DayPart);
                global::ObdaTra.LoyaltyLog.Writer.Write("\t\t RevenueCenter:{0}", checkDtl.RevenueCenter);
                global::ObdaTra.LoyaltyLog.Writer.Write("\t\t TableDefId:{0}", checkDtl.TableDefId);
                global::ObdaTra.LoyaltyLog.Writer.Write("\t\t TableId:{0}", checkDtl.TableId);
                global::ObdaTra.LoyaltyLog.Writer.Write("\t\t QueueId:{0}", checkDtl.QueueId);
                global::ObdaTra.LoyaltyLog.Writer.Write("\t\t EmpId:{0}", checkDtl.EmpId);
                global::ObdaTra.LoyaltyLog.Writer.Write("\t\t EmpName:{0}", checkDtl.EmpName);
                global::ObdaTra.LoyaltyLog.Writer.Write("\t\t CheckTotal:{0}", checkDtl.CheckTotal);

                global::ObdaTra.LoyaltyLog.Writer.Write("\t\tCheck items :");
                foreach (DaltaDex.eFreqItem checkItem in checkDtl.CheckItems)
                {
                    if (checkItem != null)
                    {
                        global::ObdaTra.LoyaltyLog.Writer.Write("\t\t\t CheckItemEntryID:{0}", checkItem.CheckItemEntryID);
                        global::ObdaTra.LoyaltyLog.Writer.Write("\t\t\t ParentCheckItemEntryId:{0}", checkItem.ParentCheckItemEntryId);
                        global::ObdaTra.LoyaltyLog.Writer.Write("\t\t\t Item Id:{0}", checkItem.ItemId);
                        global::ObdaTra.LoyaltyLog.Writer.Write("\t\t\t ItemType:{0}", checkItem.ItemType);
                        global::ObdaTra.LoyaltyLog.Writer.Write("\t\t\t Price:{0}", checkItem.Price);
                        global::ObdaTra.LoyaltyLog.Writer.Write("\t\t\t Discount Price:{0}", checkItem.DiscountedPrice);
                        global::ObdaTra.LoyaltyLog.Writer.Write("\t\t\t CompOrPromo:{0}", checkItem.CompOrPromo);
                        global::ObdaTra.LoyaltyLog.Writer.Write("\t\t\t OrderMode:{0}", checkItem.OrderMode);
                        global::ObdaTra.LoyaltyLog.Writer.Write("\t\t\t DiscountedByCompOrPromo:{0}", checkItem.DiscountedByCompOrPromo);
                        global::ObdaTra.LoyaltyLog.Writer.Write(" ");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shared by AssignQueued and AssignLive: converts the business date and check details to
        /// library structures, records table and employee ids on the transaction, and starts
        /// FQ_Assign with the callbacks it is given. Returns FQ_Assign's code, or -1 when anything
        /// here throws.
        /// </summary>
        private int Assign(ref DaltaDex.eFreqTransactionData efreqTransactionObj, FQ_AbortAssign abortAssignmentCallback, FQ_CompleteAssign completeAssignmentCallback, FQ_Propose proposeRewardsCallback)
        {
            string methodName = "Transaction.Assign";

            try
            {
                // A null MagCard is sent to the library as an empty string.
                string magStripe = efreqTransactionObj.MagCard ?? string.Empty;
                EFreqDLLWrapper.FQ_Date dateOfBusiness = new EFreqDLLWrapper.FQ_Date();
                dateOfBusiness.year = efreqTransactionObj.DateOfBusiness.Year;
                // Month and day are cast to bytes and the year is copied as is; DateTime months 1
                // to 12 and days 1 to 31 fit in a byte.
                dateOfBusiness.month = (System.Byte)efreqTransactionObj.DateOfBusiness.Month;
                dateOfBusiness.day = (System.Byte)efreqTransactionObj.DateOfBusiness.Day;

                CheckDetailOps checkDetails = new CheckDetailOps(efreqTransactionObj.CheckDetailInfo);

                if (efreqTransactionObj.IsClaimID)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write(methodName + " Forgotten card called with CheckDetails for card: " + efreqTransactionObj.CardNumber);

                }
                else
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write(methodName + " called with CheckDetails for card: " + efreqTransactionObj.CardNumber);
                }

                EFreqDLLWrapper.FQ_CheckDetail checkDetail = checkDetails.GetFQCheckDetail();

                // CloseCard later reads TableID and EmployeeID from the transaction data when it
                // calls FQ_CloseEx.
                efreqTransactionObj.TableID = checkDetail.tableID;
                efreqTransactionObj.EmployeeID = (int)checkDetail.employeeID;


                global::ObdaTra.LoyaltyLog.Writer.Write("Assigning card number " + efreqTransactionObj.CardNumber);
                global::ObdaTra.LoyaltyLog.Writer.Write("magStripe == '{0}'", magStripe);

                // assignID enters as the transaction's current AssignmentID and is passed by ref;
                // whatever the library leaves in it is written back, and CloseCard and DeleteCard
                // later send the stored AssignmentID to the library.
                int assignID = efreqTransactionObj.AssignmentID;
                global::ObdaTra.LoyaltyLog.Writer.Write("LoyaltyX T Assigning card number AssignmentId before-- " + assignID);

                // The check id is sent in human readable form while callbackParam carries the
                // internal CheckID, so the callbacks receive the internal id, which
                // GetTransactionData accepts directly. The library gets a fixed 60000 ms assign
                // timeout.
                int retVal = EFreqDLLWrapper.FQ_Assign(TransactionMap.efreqDLLPtr,                // TrispHandle handle
                                            dateOfBusiness,                         // date of busines
                                            (uint)Utils.GetHumanReadableId((int)efreqTransactionObj.CheckID),   // checkID
                                            efreqTransactionObj.CardNumber,         // cardNumber
                                            magStripe,                              // magStripe
                                            ref checkDetail,        // TrispCheckDetailInfo
                                            (uint)efreqTransactionObj.ManagerOverrideForMaxVisits,                           // ManagerOverride
                                            (uint)efreqTransactionObj.ManagerOverrideForManualCardEntry,                 // ManagerOverrideForManualCardEntry
                                            (uint)efreqTransactionObj.ManagerOverrideForSeriesCardUse,                   // ManagerOverrideForSeriesCardUse
                                            ref assignID,                           // assignmentID
                                            checkDetail.employeeNickname,           // employeeNickname
                                            60000u,                                 // assignTimeout
                                            abortAssignmentCallback,                // abortCB
                                            proposeRewardsCallback,                 // ProposeCB
                                            completeAssignmentCallback,             // CompleteAssignmentCB
                                            new IntPtr(efreqTransactionObj.CheckID) // callbackParam
                                          );

                efreqTransactionObj.AssignmentID = assignID;
                global::ObdaTra.LoyaltyLog.Writer.Write("LoyaltyX T Assigning card number AssignmentId After-- " + assignID);

                return retVal;
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Transaction.Assign", e, "Assign");
                return -1;
            }
        }


        /// <summary>
        /// Assigns the card of an offline transaction.
        /// The callbacks only signal that the assignment is done.
        /// </summary>
        /// <param name="efreqTransactionObj"></param>
        /// <returns></returns>
        public int AssignQueued(ref DaltaDex.eFreqTransactionData efreqTransactionObj)
        {
            // The three callbacks are closures over checkId and are stored in the instance fields,
            // replacing whatever AssignLive or an earlier AssignQueued stored there. Each one
            // ignores calls whose callbackParam names a different check.
            int assignReturnValue = 0;

            try
            {
                int checkId = (int)efreqTransactionObj.CheckID;

                this.abortAssignmentCallback = delegate(IntPtr callbackParam, int errorCode, string errorMessage)
                {
                    int transCheckId = (int)callbackParam;

                    if (transCheckId == checkId)
                    {
                        assignReturnValue = -3;
                        // Signalling here releases the WaitOne at the start of the next AssignCard
                        // once the library reports an abort for this check.
                        m_AssignmentDoneEvent.Set();
                    }
                };

                this.completeAssignmentCallback = delegate(IntPtr callbackParam, string memberText, string checkText, string voucherText)
                {
                    int transCheckId = (int)callbackParam;

                    if (transCheckId == checkId)
                    {
                        m_AssignmentDoneEvent.Set();
                    }
                };

                this.proposeRewardsCallback = delegate(IntPtr callbackParam, int discountType, uint discountID, int priceChangeCount, EFreqDLLWrapper.FQ_PriceChange[] priceChanges, string refRejectionReason)
                {
                    int transCheckId = (int)callbackParam;

                    if (transCheckId == checkId)
                    {
                        global::ObdaTra.LoyaltyLog.Writer.Write("AssignQueued - FqCompleteAssign returning false");
                    }

                    // Offline assignments decline every proposed discount by returning false,
                    // whichever check the proposal names.
                    return false;
                };

                assignReturnValue = Assign(ref efreqTransactionObj,
                    this.abortAssignmentCallback, this.completeAssignmentCallback, this.proposeRewardsCallback);

            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Transaction.AssignQueued", e, "AssignQueued");
                // An exception here yields 0xF100; AssignCard treats it like any other non-zero
                // library code and asks EFreqDLLWrapper.Errors for its text.
                assignReturnValue = 0xF100;
            }

            return assignReturnValue;
        }

        /// <summary>
        /// This is the main Assign support.
        /// </summary>
        /// <param name="efreqTransactionObj"></param>
        /// <returns></returns>
        public int AssignLive(ref DaltaDex.eFreqTransactionData efreqTransactionObj)
        {
            // Each callback sets m_AssignmentDoneEvent before looking up the transaction and
            // forwarding it, so a waiting AssignCard can be released while the forwarded handler
            // is still waiting for m_ThreadSafeLock or running.
            int assignReturnValue = 0;

            try
            {
                int checkId = (int)efreqTransactionObj.CheckID;

                this.abortAssignmentCallback = delegate(IntPtr callbackParam, int errorCode, string errorMessage)
                {
                    int transCheckId = (int)callbackParam;
                    if (transCheckId == checkId)
                    {
                        DaltaDex.eFreqTransactionData transactionData;

                        // Signal that assignment is complete 
                        m_AssignmentDoneEvent.Set();

                        // The transaction is fetched from the map when the callback runs, not
                        // captured when the assignment started; if the check has been removed by
                        // then, the lookup gives null and FqAbortAssign only logs it.
                        transactionData = this.GetTransactionData(checkId);

                        this.FqAbortAssign(transactionData, callbackParam, errorCode, errorMessage);
                    }
                };

                this.completeAssignmentCallback = delegate(IntPtr callbackParam, string memberText, string checkText, string voucherText)
                {
                    int transCheckId = (int)callbackParam;
                    if (transCheckId == checkId)
                    {
                        DaltaDex.eFreqTransactionData transactionData;

                        // Signal that assignment is complete 
                        m_AssignmentDoneEvent.Set();

                        transactionData = this.GetTransactionData(checkId);

                        this.FqCompleteAssign(transactionData, callbackParam, memberText, checkText, voucherText);
                    }
                };

                this.proposeRewardsCallback = delegate(IntPtr callbackParam, int discountType, uint discountID, int priceChangeCount, EFreqDLLWrapper.FQ_PriceChange[] priceChanges, string refRejectionReason)
                {
                    // Proposals for other checks are declined with false, and this callback does
                    // not touch m_AssignmentDoneEvent.
                    bool result = false;
                    int transCheckId = (int)callbackParam;

                    if (transCheckId == checkId)
                    {
                        DaltaDex.eFreqTransactionData transactionData;
                        transactionData = this.GetTransactionData(checkId);

                        result = this.FqPropose(transactionData, callbackParam, discountType, discountID, priceChangeCount, priceChanges, refRejectionReason);
                    }

                    return result;
                };

                assignReturnValue = (Assign(ref efreqTransactionObj,
                    this.abortAssignmentCallback, this.completeAssignmentCallback, this.proposeRewardsCallback));

            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Transaction.AssignLive", e, "AssignLive");
                assignReturnValue = 0xF100;
            }
            return assignReturnValue;
        }

        /// <summary>
        /// Closes the card assignment of the check and removes
        /// the transaction from the transaction map.
        /// </summary>
        /// <param name="checkId"></param>
        /// <returns></returns>
        public DaltaDex.ZallenixLoyaltyResult CloseCard(int checkId)
        {
            // Order matters: the cached member info is dropped, the library receives the
            // discounted check total, table, employee and gift card amount through FQ_CloseEx, and
            // only then is the transaction removed from the map. If anything throws before the
            // removal, the transaction stays in the map and -1 is returned.
            try
            {
                DaltaDex.ZallenixLoyaltyResult result = new DaltaDex.ZallenixLoyaltyResult(0, "Success", false, TransactionType.Close);

                DaltaDex.eFreqTransactionData transactionData = this.GetTransactionData(checkId);

                if (transactionData == null)
                {
                    string Message = "Couldn't find transaction data for CloseCard for check:" + Convert.ToString(checkId);
                    global::ObdaTra.LoyaltyLog.Writer.Write(Message);

                    return new DaltaDex.ZallenixLoyaltyResult(-1, Message, false, TransactionType.Close);
                }

                RemoveMemberInfoRelatedToCheck(transactionData.CardNumber);

                CheckDetailOps checkDetails = new CheckDetailOps(transactionData.CheckDetailInfo);

                global::ObdaTra.LoyaltyLog.Writer.Write("Closing assignment " + transactionData.AssignmentID + " for card number " + transactionData.CardNumber);
                // GetDiscountedTotal is evaluated twice, once for this log line and once for
                // FQ_CloseEx, from the same CheckDetailOps object.
                global::ObdaTra.LoyaltyLog.Writer.Write("Revised Check Total: {0}, GiftCardTenderAmount: {1}",
                    checkDetails.GetDiscountedTotal(), transactionData.GiftCardTenderAmount);

                EFreqDLLWrapper.FQ_Date dateOfBusiness = new EFreqDLLWrapper.FQ_Date();
                dateOfBusiness.year = transactionData.DateOfBusiness.Year;
                dateOfBusiness.month = (System.Byte)transactionData.DateOfBusiness.Month;
                dateOfBusiness.day = (System.Byte)transactionData.DateOfBusiness.Day;

                global::ObdaTra.LoyaltyLog.Writer.WriteCustom("LoyaltyX", "T.CloseCard EFreqDLLWrapper.FQ_Close " + checkId + " card " + transactionData.CardNumber);

                EFreqDLLWrapper.FQ_CloseEx(TransactionMap.efreqDLLPtr,
                                           dateOfBusiness,
                                           (uint)Utils.GetHumanReadableId(checkId),
                                           transactionData.CardNumber,
                                           transactionData.AssignmentID,
                                           checkDetails.GetDiscountedTotal(),
                                           transactionData.TableID,
                                           (uint)transactionData.EmployeeID,
                                           transactionData.GiftCardTenderAmount);

                TransactionMap.CreateObject().RemoveTransaction((uint)checkId);

                return result;
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Transaction.CloseCard", e, "CloseCard");

                string Message = "Exception in CloseCard for check:" + Convert.ToString(checkId);
                global::ObdaTra.LoyaltyLog.Writer.Write(Message);

                return new DaltaDex.ZallenixLoyaltyResult(-1, Message, false, TransactionType.Close);
            }
        }

        /// <summary>
        /// Deletes an assignment from its explicit identifiers without reading or changing
        /// TransactionMap; only the card's cached member info is removed. The check id goes to
        /// FQ_Delete in human readable form. An exception gives -1, otherwise the result is
        /// Success.
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult DeleteCard(int checkId, DateTime dateOfBusiness, int assignId, string cardNumber)
        {
            try
            {
                DaltaDex.ZallenixLoyaltyResult result = new DaltaDex.ZallenixLoyaltyResult(0, "Success", false, TransactionType.Close);

                global::ObdaTra.LoyaltyLog.Writer.Write("Deleting assignment " + assignId + " for card number=" + cardNumber + ", check=" + checkId + ", date=" + String.Format("{0:MM/dd/yyyy}", dateOfBusiness));

                RemoveMemberInfoRelatedToCheck(cardNumber);

                EFreqDLLWrapper.FQ_Date date = new EFreqDLLWrapper.FQ_Date();
                date.year = dateOfBusiness.Year;
                date.month = (System.Byte)dateOfBusiness.Month;
                date.day = (System.Byte)dateOfBusiness.Day;

                global::ObdaTra.LoyaltyLog.Writer.WriteCustom("LoyaltyX", "T.DeleteCard EFreqDLLWrapper.FQ_Delete " + checkId);

                EFreqDLLWrapper.FQ_Delete(TransactionMap.efreqDLLPtr, date, (uint)Utils.GetHumanReadableId(checkId), cardNumber, assignId);

                return result;
            }
            catch (Exception exc)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Transaction.DeleteCard", exc, "DeleteCard");

                string Message = "Exception in DeleteCard for check:" + Convert.ToString(checkId);
                global::ObdaTra.LoyaltyLog.Writer.Write(Message);

                return new DaltaDex.ZallenixLoyaltyResult(-1, Message, false, DaltaDex.TransactionType.Unknown);
            }
        }

        /// <summary>
        /// Reads the stored business date, assignment id and card number for the check, delegates
        /// to the four-argument overload, and removes the transaction from the map only when that
        /// returns a non-negative code. A missing transaction or an empty card number ends with -1
        /// before the library is called.
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult DeleteCard(int checkId)
        {
            try
            {
                DaltaDex.ZallenixLoyaltyResult result = new DaltaDex.ZallenixLoyaltyResult(0, "Success", false, TransactionType.Delete);

                DaltaDex.eFreqTransactionData transactionData = this.GetTransactionData(checkId);

                if (transactionData == null)
                {
                    string Message = "Couldn't find transaction data for DeleteCard for check:" + Convert.ToString(checkId);
                    global::ObdaTra.LoyaltyLog.Writer.Write(Message);
                    return new DaltaDex.ZallenixLoyaltyResult(-1, Message, false, TransactionType.Unknown);
                }

                if (string.IsNullOrEmpty(transactionData.CardNumber))
                {
                    string Message = "DeleteCard - Couldn't find card number in transaction for check:" + Convert.ToString(checkId);
                    global::ObdaTra.LoyaltyLog.Writer.Write(Message);
                    return new DaltaDex.ZallenixLoyaltyResult(-1, Message, false, TransactionType.Unknown);
                }

                result = DeleteCard(checkId, transactionData.DateOfBusiness, transactionData.AssignmentID, transactionData.CardNumber);

                if (result.Code >= 0)
                {
                    global::ObdaTra.LoyaltyLog.Writer.WriteCustom("LoyaltyX", "T DeleteCard succceeded " + checkId);

                    TransactionMap.CreateObject().RemoveTransaction((uint)checkId);
                }
                else
                {
                    global::ObdaTra.LoyaltyLog.Writer.WriteCustom("LoyaltyX", "DeleteCard failed " + checkId);
                }

                return result;
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Transaction.DeleteCard", e, "DeleteCard");

                string Message = "Exception in DeleteCard for check:" + Convert.ToString(checkId);
                global::ObdaTra.LoyaltyLog.Writer.Write(Message);

                return new DaltaDex.ZallenixLoyaltyResult(-1, Message, false, TransactionType.Unknown);
            }
        }

        /// <summary>
        /// Requests a member report for the card already assigned to the check. m_AssignmentLock
        /// keeps the request from overlapping an AssignCard on this object. The library answers
        /// later through FqAbortReport or FqCompleteReport, with the check id as callbackParam and
        /// a 60000 ms timeout; this method returns only the code of starting the request.
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult ReportEFreqMember(int checkId, DateTime dateOfBusiness)
        {
            try
            {
                DaltaDex.ZallenixLoyaltyResult result = new DaltaDex.ZallenixLoyaltyResult(0, "Success", false, TransactionType.Close);

                lock (m_AssignmentLock)
                {
                    DaltaDex.eFreqTransactionData transactionData = this.GetTransactionData(checkId);

                    if (transactionData == null)
                    {
                        string Message = "LoyaltyX Couldn't find transaction data for ReportEFreqMember for check:" + Convert.ToString(checkId);
                        global::ObdaTra.LoyaltyLog.Writer.Write(Message);

                        return new DaltaDex.ZallenixLoyaltyResult(-1, Message, false, TransactionType.Unknown);
                    }

                    EFreqDLLWrapper.FQ_Date date = new EFreqDLLWrapper.FQ_Date();
                    date.year = dateOfBusiness.Year;
                    date.month = (System.Byte)dateOfBusiness.Month;
                    date.day = (System.Byte)dateOfBusiness.Day;

                    global::ObdaTra.LoyaltyLog.Writer.WriteCustom("LoyaltyX", "T ReportEFreqMember EFreqDLLWrapper.FQ_Report: " + transactionData.CardNumber);

                    int retVal = EFreqDLLWrapper.FQ_Report(TransactionMap.efreqDLLPtr,
                                                            date,
                                                            transactionData.CardNumber,
                                                            60000,
                                                            this.FqAbortReport,
                                                            this.FqCompleteReport,
                                                            new IntPtr(checkId));

                    global::ObdaTra.LoyaltyLog.Writer.Write("ReportEFreqMember : " + transactionData.CardNumber + " Return:" + new EFreqDLLWrapper.Errors(retVal).GetErrorMessage());

                    if (retVal != 0)
                    {
                        string output = new EFreqDLLWrapper.Errors(retVal).GetErrorMessage();
                        // Only the high byte of the library code is kept: 0x8807 & 0xFF00 gives
                        // 0x8800. The message is built from the full code, so the text can be more
                        // specific than Code.
                        result.Code = retVal & 0xFF00;
                        result.Message = output;
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Transaction.ReportEFreqMember", e, "ReportEFreqMember");

                string Message = "Exception in ReportEFreqMember for check:" + Convert.ToString(checkId);
                global::ObdaTra.LoyaltyLog.Writer.Write(Message);

                return new DaltaDex.ZallenixLoyaltyResult(-1, Message, false, TransactionType.Unknown);
            }
        }

        /// <summary>
        /// Same request as the two-argument overload, but with the card number given directly, so
        /// no TransactionMap entry is needed; checkId only travels as callbackParam, and the log
        /// line labels it check id or employee id.
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult ReportEFreqMember(int checkId, DateTime dateOfBusiness, String cardNumber)
        {
            try
            {
                DaltaDex.ZallenixLoyaltyResult result = new DaltaDex.ZallenixLoyaltyResult(0, "Success", false, TransactionType.Close);

                lock (m_AssignmentLock)
                {
                    EFreqDLLWrapper.FQ_Date date = new EFreqDLLWrapper.FQ_Date();
                    date.year = dateOfBusiness.Year;
                    date.month = (System.Byte)dateOfBusiness.Month;
                    date.day = (System.Byte)dateOfBusiness.Day;
                    global::ObdaTra.LoyaltyLog.Writer.Write("Report for eFreq member : " + cardNumber + " Check Id (or EmpId) = " + checkId);

                    int retVal = EFreqDLLWrapper.FQ_Report(TransactionMap.efreqDLLPtr,
                                                            date,
                                                            cardNumber,
                                                            60000,
                                                            this.FqAbortReport,
                                                            this.FqCompleteReport,
                                                            new IntPtr(checkId));

                    global::ObdaTra.LoyaltyLog.Writer.Write("Report for eFreq member : " + cardNumber + " Return:" + new EFreqDLLWrapper.Errors(retVal).GetErrorMessage());

                    if (retVal != 0)
                    {
                        string output = new EFreqDLLWrapper.Errors(retVal).GetErrorMessage();
                        result.Code = retVal & 0xFF00;
                        result.Message = output;
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Transaction.ReportEFreqMember", e, "ReportEFreqMember");

                string Message = "Exception in ReportEFreqMember for check:" + Convert.ToString(checkId);
                global::ObdaTra.LoyaltyLog.Writer.Write(Message);

                return new DaltaDex.ZallenixLoyaltyResult(-1, Message, false, TransactionType.Unknown);
            }
        }

        /// <summary>
        /// Asks the library for the claim id of the check on the given business day, using a
        /// StringBuilder with 1024 characters of capacity as the output buffer. The result is
        /// Success unless an exception occurs, which gives -1; claimId stays empty unless the
        /// library wrote text.
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult GetClaimId(int checkId, DateTime dateOfBusiness, out string claimId)
        {
            claimId = string.Empty;

            try
            {
                DaltaDex.ZallenixLoyaltyResult result = new DaltaDex.ZallenixLoyaltyResult(0, "Success", false, (DaltaDex.TransactionType)(-1));

                EFreqDLLWrapper.FQ_Date date = new EFreqDLLWrapper.FQ_Date();
                date.year = dateOfBusiness.Year;
                date.month = (System.Byte)dateOfBusiness.Month;
                date.day = (System.Byte)dateOfBusiness.Day;

                global::ObdaTra.LoyaltyLog.Writer.WriteCustom("LoyaltyX", "T.GetClaimId check=" + checkId);

                StringBuilder sb = new StringBuilder(1024);
                EFreqDLLWrapper.FQ_GetClaimID(TransactionMap.efreqDLLPtr, sb, (uint)Utils.GetHumanReadableId(checkId), date);

                claimId = sb.ToString();

                return result;
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Transaction.GetClaimId", e, "GetClaimId");

                string Message = "Exception in GetClaimId for check:" + Convert.ToString(checkId);
                global::ObdaTra.LoyaltyLog.Writer.Write(Message);

                return new DaltaDex.ZallenixLoyaltyResult(-1, Message, false, (DaltaDex.TransactionType)(-1));
            }
        }

        /// <summary>
        /// Starts an asynchronous member search; the matching rows or the failure arrive later
        /// through FqCompleteLookup or FqAbortLookup, tagged with lookUpReqId as callbackParam. The
        /// timeout comes from the MemberLookupTimeout setting, 20000 ms by default. Only the start
        /// code of FQ_Lookup is returned, masked to its high byte as in ReportEFreqMember.
        /// </summary>
        public DaltaDex.ZallenixLoyaltyResult LookUpMember(int lookUpReqId, string lookupValue)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write("*** Entering Transaction.LookUpMember ***");
            try
            {
                global::ObdaTra.LoyaltyLog.Writer.Write("Member Lookupstring- {0}", lookupValue);

                TransactionMap t = TransactionMap.CreateObject();

                DaltaDex.ZallenixLoyaltyResult result = new DaltaDex.ZallenixLoyaltyResult(0, "Success", false, (DaltaDex.TransactionType)(-1));

                int timeout = TelteBex.AtgSettings.Instance.GetClientServiceProviderSetting("eFreq").GetIntValue("MemberLookupTimeout", 20000);

                // The readonly delegates created in the constructor are passed, so the same
                // objects serve every lookup and stay referenced while the library may call them.
                int errorCode = EFreqDLLWrapper.FQ_Lookup(TransactionMap.efreqDLLPtr, lookupValue, (UInt32)timeout, this.abortLookupCallBack, this.completeLookupCallBack, new IntPtr(lookUpReqId));

                if (errorCode != 0)
                {
                    string output = new EFreqDLLWrapper.Errors(errorCode).GetErrorMessage();
                    result.Code = errorCode & 0xFF00;
                    result.Message = output;
                }

                global::ObdaTra.LoyaltyLog.Writer.Write("*** Leaving Transaction.LookUpMember ***");

                return result;
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Transaction.LookUpMember Exception", e, "LookUpMember");

                string Message = "Exception in LookUpMember for value:" + lookupValue;
                global::ObdaTra.LoyaltyLog.Writer.Write(Message);

                global::ObdaTra.LoyaltyLog.Writer.Write("*** Leaving Transaction.LookUpMember on Exception ***");

                return new DaltaDex.ZallenixLoyaltyResult(-1, Message, false, (DaltaDex.TransactionType)(-1));
            }
        }

        /// <summary>
        /// Reads one eFreqTransactionData from an XML file with XmlSerializer. The reader prohibits
        /// DTDs and has no resolver, so a document carrying a DTD fails to parse and no external
        /// entity is fetched. Any failure returns false; the out value is null if the failure came
        /// before deserialization, and an empty new object if deserialization itself threw.
        /// </summary>
        private bool LoadTranAsOfflineTranInfoFromDisk(string filePath, out DaltaDex.eFreqTransactionData efreqTransactionObj)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write("Enter LoadTranAsOfflineTranInfoFromDisk");

            efreqTransactionObj = null;

            try
            {

                XmlSerializer serializer = new XmlSerializer(typeof(DaltaDex.eFreqTransactionData));
                StreamReader SR = new StreamReader(filePath);
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                XmlReader xmlReader = XmlReader.Create(SR, readerSettings);

                efreqTransactionObj = new DaltaDex.eFreqTransactionData();
                efreqTransactionObj = (DaltaDex.eFreqTransactionData)serializer.Deserialize(xmlReader);

                SR.Close();
            }
            catch (Exception exc)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Exception in TransactionThread.LoadTranAsOfflineTranInfoFromDisk", exc, "LoadTranAsOfflineTranInfoFromDisk");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds coupon info from the check details, card number, business date and the current
        /// time from TimeHandler.GetCurrentTimeT, then passes it to FQ_ApplyCoupon; the result code
        /// is the high byte of the library code, as in LookUpMember, with an empty message.
        /// </summary>
        public ZallenixLoyaltyResult ApplyCoupon(string cardNumber, int checkId)
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart("ApplyCoupon",
                new object[] { cardNumber, checkId });

            ZallenixLoyaltyResult result = new DaltaDex.ZallenixLoyaltyResult();

            try
            {
                DaltaDex.eFreqTransactionData transactionData = this.GetTransactionData(checkId);

                if (transactionData == null)
                {
                    string Message = "Couldn't find transaction data for ApplyCoupon:" + cardNumber + ", check:" + Convert.ToString(checkId);
                    global::ObdaTra.LoyaltyLog.Writer.Write(Message);

                    result = new ZallenixLoyaltyResult(-1, Message, false, TransactionType.Unknown);
                }
                else
                {
                    CheckDetailOps checkDetails = new CheckDetailOps(transactionData.CheckDetailInfo);

                    EFreqDLLWrapper.FQ_Date dbDate = new EFreqDLLWrapper.FQ_Date();
                    dbDate.year = transactionData.DateOfBusiness.Year;
                    dbDate.month = (System.Byte)transactionData.DateOfBusiness.Month;
                    dbDate.day = (System.Byte)transactionData.DateOfBusiness.Day;

                    EFreqDLLWrapper.FQ_CouponInfo couponInfo =
                        checkDetails.GetFQCouponInfo(cardNumber, dbDate, TelteBex.TimeHandler.GetCurrentTimeT());

                    int errorCode = EFreqDLLWrapper.FQ_ApplyCoupon(TransactionMap.efreqDLLPtr, ref couponInfo);

                    result = new ZallenixLoyaltyResult(errorCode & 0xFF00, "", true, (TransactionType)(-1));
                }
            }
            catch (Exception exc)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("ApplyCoupon", exc, "ApplyCoupon");
                result = new ZallenixLoyaltyResult(exc);
            }

            // WriteFunctionReturning logs the outcome, and its return value is what the caller
            // receives.
            return global::ObdaTra.LoyaltyLog.Writer.WriteFunctionReturning("ApplyCoupon", result);
        }

        /// <summary>
        /// Same preparation as ApplyCoupon, but GetFQCouponInfoAsArray builds the coupon info as an
        /// unmanaged block, whose pointer goes to FQ_ResetCoupons by ref with a count of one entry;
        /// the code is masked to its high byte.
        /// </summary>
        public ZallenixLoyaltyResult ResetCoupon(string cardNumber, int checkId)
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart("ResetCoupon",
                new object[] { cardNumber, checkId });

            ZallenixLoyaltyResult result = new DaltaDex.ZallenixLoyaltyResult();

            try
            {
                DaltaDex.eFreqTransactionData transactionData = this.GetTransactionData(checkId);

                if (transactionData == null)
                {
                    string Message = "Couldn't find transaction data for ResetCoupon:" + cardNumber + ", check:" + Convert.ToString(checkId);
                    global::ObdaTra.LoyaltyLog.Writer.Write(Message);

                    result = new ZallenixLoyaltyResult(-1, Message, false, TransactionType.Unknown);
                }
                else
                {
                    CheckDetailOps checkDetails = new CheckDetailOps(transactionData.CheckDetailInfo);

                    EFreqDLLWrapper.FQ_Date dbDate = new EFreqDLLWrapper.FQ_Date();
                    dbDate.year = transactionData.DateOfBusiness.Year;
                    dbDate.month = (System.Byte)transactionData.DateOfBusiness.Month;
                    dbDate.day = (System.Byte)transactionData.DateOfBusiness.Day;

                    IntPtr ptrCouponInfo = checkDetails.GetFQCouponInfoAsArray(cardNumber, dbDate, TelteBex.TimeHandler.GetCurrentTimeT());

                    int errorCode = EFreqDLLWrapper.FQ_ResetCoupons(TransactionMap.efreqDLLPtr, ref ptrCouponInfo, 1);

                    result = new ZallenixLoyaltyResult(errorCode & 0xFF00, "", true, (TransactionType)(-1));
                }
            }
            catch (Exception exc)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("ResetCoupon", exc, "ResetCoupon");
                result = new ZallenixLoyaltyResult(exc);
            }

            return global::ObdaTra.LoyaltyLog.Writer.WriteFunctionReturning("ResetCoupon", result);
        }
        #endregion Member functions
    }
}
