/*
 * Provides the shared base for eFreq loyalty work on a POS check. It builds and refreshes
 * eFreqTransactionData from check data read through the AlohaFOHObject, and keeps assignment ids
 * persisted per check, card and terminal. It also applies or removes eFreq comps and promos and
 * places a loyalty card on a check. Transaction data is first created by
 * PopulateNewEFreqTransactionData, then filled with items, totals and manager overrides by
 * PopulateEFreqCheckDetails, and finally written back through the discount, card placement and
 * SaveTransactionInfoOnCheck calls. Subclasses supply the transaction map handler that receives
 * updated details, and most methods share the FOH object passed to the constructor and one static
 * log writer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;
using SyveTix;
using AlohaFOHLib;
using System.Windows.Forms;
using RalreTia;
using System.Drawing;
using System.Threading;
using DaltaDex;

namespace BraviRel
{
    /// <summary>
    /// Base for cashier activities; a concrete subclass must supply the eFreq transaction map
    /// handler used when transaction details change.
    /// </summary>
    public abstract class CashierActivityBase
    {
        /// <summary>
        /// Check data key read by IsMovingLoyaltyCard; its value is expected to be a card number
        /// and a flag separated by a semicolon.
        /// </summary>
        public const string EFRQMOVECARD = "eFrqMoveCard";

        #region declaration

        internal int sendAssignCheckId;
        /// <summary>
        /// Created in the signaled state, so a wait on it does not block until some code resets it.
        /// </summary>
        internal ManualResetEvent readyEvent;

        /// <summary>
        /// Static, so every instance and the static DeboutObj property share one log writer.
        /// </summary>
        private static ILogWriter m_Debout = null;
        private TelteBex.AtgSetting m_ClientSetting = null;
        private WaitScreen m_waitScreen = null;
        /// <summary>
        /// Set false before a message box is shown and set true by dlg_DialogDone; ShowMessageBox
        /// spins until it flips.
        /// </summary>
        private bool dlgClosed = false;
        private CheckSessions.CheckSessionStore checkSessionStore;
        private CardAssignHandlersCollection _loyaltyAssignHandlers;

        public POSCurrentVersionType CurrentPOSVersion;
        /// <summary>
        /// Starts at zero for each new instance.
        /// </summary>
        public int _NumberofFailedAssigns;
        public Connection _connection;
        private int m_ReasonId = 0;
        private AlohaFOHObject m_AlohaFOHObj = null;

        bool weInitiated;


        /// <summary>
        /// Supplies the handler that UpdateEFreqTransctionDetails is called on after discounts are
        /// removed or a card is placed.
        /// </summary>
        public abstract TransactionMapHandler GetEFreqTransactionMapHandler();

        #endregion declaration

        #region CTor

        /// <summary>
        /// Wires the FOH object and connection together, then builds the check session store and
        /// card assign handlers with the shared log writer and that FOH object.
        /// </summary>
        public CashierActivityBase(AlohaFOHObject fohObj, Connection atgConnection)
        {
            // Signaled at start.
            readyEvent = new ManualResetEvent(true);

            _NumberofFailedAssigns = 0;

            weInitiated = false;

            dlgClosed = false;
            // Reading DeboutObj creates the shared writer on first use, so the field is never left
            // null here.
            m_Debout = CashierActivityBase.DeboutObj;

            m_AlohaFOHObj = fohObj;
            _connection = atgConnection;
            // The FOH object is given the connection before the session store is built around that
            // same object.
            m_AlohaFOHObj.AtgConnector = atgConnection;

            CheckSessionStore = new CheckSessions.CheckSessionStore(CashierActivityBase.DeboutObj, m_AlohaFOHObj);

            _loyaltyAssignHandlers = new CardAssignHandlersCollection(CashierActivityBase.DeboutObj);
        }

        #endregion CTor

        #region properties defination

        internal CheckSessions.CheckSessionStore CheckSessionStore
        {
            get { return checkSessionStore; }
            private set { checkSessionStore = value; }
        }

        /// <summary>
        /// Created lazily on the first get; a value set here replaces the writer for all instances,
        /// and setting null makes the next get create a new one.
        /// </summary>
        public static ILogWriter DeboutObj
        {
            get
            {
                if (null == m_Debout)
                {
                    m_Debout = DeboutWriter.ProvideLogWriter("BraviRel", "DEBOUT.BraviRel");
                }
                return m_Debout;
            }
            set
            {
                m_Debout = value;
            }
        }

        public int ReasonId
        {
            get { return m_ReasonId; }
            set { m_ReasonId = value; }
        }

        /// <summary>
        /// Replacing the FOH object after construction does not rebuild CheckSessionStore, which
        /// keeps the object it was given.
        /// </summary>
        public AlohaFOHObject AlohaFOHObj
        {
            get { return m_AlohaFOHObj; }
            set { m_AlohaFOHObj = value; }
        }

        /// <summary>
        /// For our bookkeeping. If true the card was put by us. See sales card removed.
        /// </summary>
        public bool WeInitiated
        {
            get { return weInitiated; }
            set { weInitiated = value; }
        }


        /// <summary>
        /// Built once in the constructor; only this class can replace it.
        /// </summary>
        public CardAssignHandlersCollection LoyaltyAssignHandlers
        {
            get { return _loyaltyAssignHandlers; }
            private set { _loyaltyAssignHandlers = value; }
        }

        /// <summary>
        /// Returns a setting object with the validated Client Service Provider Settings.
        /// </summary>              
        public TelteBex.AtgSetting ClientSetting
        {
            // Fetched once per instance and cached; if the lookup yields null, the next access
            // tries again.
            get
            {
                if (null == m_ClientSetting)
                {
                    m_ClientSetting = TelteBex.AtgSettings.Instance.GetClientServiceProviderSetting("eFreq");
                }
                return m_ClientSetting;
            }
        }
        #endregion properties defination

        #region functions


        /// <summary>
        /// Populates transaction information for POS signal.
        /// </summary>
        /// <param name="redeem"></param>
        /// <param name="cardNumber"></param>
        /// <param name="magCard"></param>
        /// <param name="reqData">Check data used to populate the transaction.</param>
        /// <param name="isClaimId"></param>
        /// <param name="isOffline"></param>
        /// <returns></returns>
        public eFreqTransactionData PopulateNewEFreqTransactionData(bool redeem, string cardNumber, string magCard, RequiredData reqData, bool isClaimId, bool isOffline)
        {
            // The null check only logs; the call below still reads every field of reqData, so
            // callers must pass a populated RequiredData.
            if (!FeatureFlags.FeatureFlags.IsEnabled(304))
            {
                DeboutObj.Write("PopulateNewEFreqTransactionData: RequiredData:{0}", (reqData != null ? "is populated" : " is {null}"));

                if (null == reqData)
                {
                    DeboutObj.Write("*** null == reqData in PopulateNewEFreqTransactionData");
                }
            }

            // Unpacks the check, table, seat, queue, employee, order mode, terminal, day part and
            // revenue center ids and forwards them to the private overload.
            eFreqTransactionData transData = PopulateNewEFreqTransactionData(redeem, cardNumber, magCard, reqData.CheckId,
                reqData.TableId, reqData.TableDefId, reqData.SeatNum, reqData.QueueId, reqData.EmpId,
                reqData.TippableEmployeeId, reqData.TippableEmployeeName, isClaimId, reqData.OrderMode,
                reqData.TermId, reqData.DayPartId, reqData.RevenueCenterId, isOffline);

            return transData;
        }

        /// <summary>
        /// Builds fresh transaction data for a check with a single placeholder item and the current
        /// check total, or returns null if any step throws.
        /// </summary>
        private eFreqTransactionData PopulateNewEFreqTransactionData(bool redeem, string cardNumber, string magCard, int checkId, int tableId, int tableDefId, int seatNum, int queueId, int empId, int tippableEmpId, string tippableEmpName, bool isClaimId, int orderMode, int termId, int dayPartId, int revenueCenterId, bool isOffline)
        {
            CashierActivityBase.DeboutObj.WriteFunctionStart("PopulateNewEFreqTransactionData");
            try
            {
                // A zero terminal id means none was given, so the configured terminal number is
                // used both for the persisted id lookup and for TermId.
                if (termId == 0)
                {
                    termId = AtgSettings.Instance.TermNum;
                }

                eFreqTransactionData transData;
                transData = new eFreqTransactionData();

                transData.AssignmentID = 1;
                // Reuses the assignment id stored for this check, card and terminal; zero or
                // negative results fall back to 1, for example a stored 3 gives 3 and a stored 0
                // gives 1.
                int persistedAssignmentId = AlohaFOHObj.CachedLoyalty.GetPersistedAssignId(checkId, cardNumber, termId);
                if (persistedAssignmentId > 0)
                {
                    transData.AssignmentID = persistedAssignmentId;
                }
                else
                {
                    transData.AssignmentID = 1;
                }

                transData.Redeem = redeem;
                transData.TermId = termId;
                transData.CardNumber = cardNumber;
                transData.MagCard = magCard;
                transData.DateOfBusiness = AtgSettings.Instance.DOB;
                // The signed ids are cast to uint as they are stored in the transaction and check
                // detail.
                transData.CheckID = (uint)checkId;
                transData.IsClaimID = isClaimId;
                transData.TableID = (uint)tableId;
                transData.EmployeeID = empId;
                transData.IsOfflineTransaction = isOffline;
                transData.UserInterfaceAllowed = true;
                transData.IsQS = AlohaFOHObj.IsQS;

                // Only one item carrying the order mode and the current time is sent here;
                // PopulateEFreqCheckDetails later replaces it with the real items on the check.
                eFreqItem[] items = new eFreqItem[1];
                items[0] = new eFreqItem();
                items[0].OrderMode = (uint)orderMode;
                items[0].OrderTime = TelteBex.TimeHandler.GetCurrentTimeT();
                double checkTotal = 0;
                // GetTotal fills checkTotal through ref; if it leaves the value untouched, the
                // detail carries a total of zero.
                AlohaFOHObj.GetTotal(checkId, ref checkTotal);

                transData.CheckDetailInfo = new eFreqCheckDetail((uint)tippableEmpId, checkId, (uint)tableId, (uint)tableDefId, (uint)queueId, seatNum, tippableEmpName, items, TelteBex.TimeHandler.GetCurrentTimeT(), (uint)dayPartId, (uint)revenueCenterId, 0, 0, checkTotal);
                CashierActivityBase.DeboutObj.Write(3, "{0}", transData.CheckDetailInfo);
                // The check id travels as the callback parameter so a later callback can identify
                // which check this transaction belongs to.
                transData.CallbackParam = new IntPtr(checkId);

                CashierActivityBase.DeboutObj.WriteFunctionEnd("PopulateNewEFreqTransactionData ok");
                return transData;
            }
            catch (Exception ex)
            {
                CashierActivityBase.DeboutObj.WriteException("PopulateNewEFreqTransactionData", ex, "PopulateNewEFreqTransactionData", 186);
            }
            CashierActivityBase.DeboutObj.WriteFunctionEnd("PopulateNewEFreqTransactionData error");
            return null;
        }

        /// <summary>
        /// Populates CheckItems[] in given eFreqTransactionData
        /// Uses cached check and queue Id values
        /// </summary>
        /// <param name="eFreqTransData"></param>
        public ZallenixLoyaltyResult PopulateEFreqCheckDetails(ref eFreqTransactionData eFreqTransData, bool redeem, string cardNumber, string magCard, RequiredData reqData, int termId)
        {
            // Looks up cached loyalty info for the check, card and terminal and passes it on to
            // the overload that merges manager overrides.
            CachedLoyaltyInfo cli = AlohaFOHObj.CachedLoyalty.GetLoyaltyInfoFromCheck(reqData.CheckId, cardNumber, termId);

            return PopulateEFreqCheckDetails(ref eFreqTransData, redeem, cardNumber, magCard, reqData, cli, termId);
        }

        public ZallenixLoyaltyResult PopulateEFreqCheckDetails(ref eFreqTransactionData eFreqTransData, bool redeem, string cardNumber, string magCard, RequiredData reqData, CachedLoyaltyInfo cachedLoyaltyInfo, int termId)
        {
            // When flag 308 is off, cached max-visit and series-use overrides of zero are replaced
            // by the nonzero values already on the transaction; for example cached 0 and
            // transaction 2 give 2, while cached 1 stays 1.
            if (!FeatureFlags.FeatureFlags.IsEnabled(308))
            {
                // These seem to be 0 from POS at this point so fall back
                if (0 == cachedLoyaltyInfo.ManagerMaxUse && 0 != eFreqTransData.ManagerOverrideForMaxVisits)
                {
                    cachedLoyaltyInfo.ManagerMaxUse = eFreqTransData.ManagerOverrideForMaxVisits;
                }
                if (0 == cachedLoyaltyInfo.ManagerSeriesUse && 0 != eFreqTransData.ManagerOverrideForSeriesCardUse)
                {
                    cachedLoyaltyInfo.ManagerSeriesUse = eFreqTransData.ManagerOverrideForSeriesCardUse;
                }
            }

            // The manual-entry override is merged the same way whatever the flag.
            if (0 == cachedLoyaltyInfo.ManagerManualEntry && 0 != eFreqTransData.ManagerOverrideForManualCardEntry)
            {
                cachedLoyaltyInfo.ManagerManualEntry = eFreqTransData.ManagerOverrideForManualCardEntry;
            }

            // The merged cached values, not the transaction values, become the overrides applied
            // at the end of the main overload.
            ManagerOverrides mo = new ManagerOverrides(cachedLoyaltyInfo.ManagerManualEntry, cachedLoyaltyInfo.ManagerMaxUse, cachedLoyaltyInfo.ManagerSeriesUse);

            ZallenixLoyaltyResult result = PopulateEFreqCheckDetails(ref eFreqTransData, redeem, cardNumber, magCard, reqData, mo, termId);

            return result;
        }

        /// <summary>
        /// Refreshes transaction data with the current items, total and check fields from the POS.
        /// It returns success, the GetOrderInfoEx error code, or a result built from a caught
        /// exception.
        /// </summary>
        public ZallenixLoyaltyResult PopulateEFreqCheckDetails(ref eFreqTransactionData eFreqTransData, bool redeem, string cardNumber, string magCard, RequiredData rd, ManagerOverrides managerOverrides, int termId)
        {
            CashierActivityBase.DeboutObj.Write(3, "PopulateEFreqCheckDetails redeem={0} cardNumber={1}", redeem, cardNumber);

            // Starts as success; it is replaced only by the exception result, because the
            // GetOrderInfoEx failure returns its own result directly.
            ZallenixLoyaltyResult retVal = new ZallenixLoyaltyResult(0, "Success", false, TransactionType.LOYALTY_STATUS);

            DateTime start = DateTime.Now;
            try
            {
                // A zero terminal on rd is replaced by the configured terminal number before it is
                // used for GetOrderInfoEx and TermId; the termId parameter is used separately for
                // the persisted id lookup.
                if (rd.TermId == 0)
                {
                    rd.TermId = AtgSettings.Instance.TermNum;
                }

                CashierActivityBase.DeboutObj.Write("PopulateEFreqCheckDetails - AssignmentID={0}, Redeem = {1}, cardNumber={2}, checkId={3}", (eFreqTransData != null ? eFreqTransData.AssignmentID : 0), redeem, cardNumber, rd.CheckId);

                eFreqCheckDetail checkDetail = new eFreqCheckDetail();

                // Existing check detail is reused so its open item and special message entry ids
                // reach GetOrderInfoEx; when there is no transaction, a new one starts with
                // assignment 0 and a not-processed status, and the ref parameter hands it back to
                // the caller.
                if (eFreqTransData != null)
                {
                    checkDetail = eFreqTransData.CheckDetailInfo;
                    eFreqTransData.Status = eFreqTransData.Status;
                }
                else
                {
                    eFreqTransData = new eFreqTransactionData();
                    eFreqTransData.AssignmentID = 0;
                    eFreqTransData.Status = TransactionStatus.STATUS_NOT_PROCESSED;
                }


                int persistedAssignmentID = AlohaFOHObj.CachedLoyalty.GetPersistedAssignId(rd.CheckId, cardNumber, termId);
                // Unlike the creating overload, any persisted id of zero or more replaces the
                // current one; -1 leaves it unchanged.
                if (persistedAssignmentID > -1)
                {
                    eFreqTransData.AssignmentID = persistedAssignmentID;
                    CashierActivityBase.DeboutObj.Write("PopulateEFreqCheckDetails -Got Persisted AssignmentID={0}", eFreqTransData.AssignmentID);
                }

                eFreqTransData.Redeem = redeem;

                List<eFreqItem> checkItems = new List<eFreqItem>();
                // A nonzero return aborts with that code and TransactionType.NONE, leaving the
                // transaction partly updated and skipping the timing log.
                int iRes = AlohaFOHObj.GetOrderInfoEx(rd.TermId, rd.CheckId, checkDetail.OpenItemEntryId, checkDetail.SpecialMessageEntryId, out checkItems);
                if (iRes != 0)
                {
                    CashierActivityBase.DeboutObj.Write(LogSeverityLevel.error, "GetOrderInfoEx failed, returned {0}", iRes);
                    return new ZallenixLoyaltyResult(iRes, "GetOrderInfoEx Failed!", false, TransactionType.NONE);
                }

                CashierActivityBase.DeboutObj.Write("PopulateEFreqCheckDetails - Items on check={0}", checkItems.Count);

                checkDetail.TableId = (uint)rd.TableId;
                checkDetail.CheckId = rd.CheckId;
                checkDetail.DayPart = (uint)rd.DayPartId;
                checkDetail.EmpId = (uint)rd.TippableEmployeeId;
                checkDetail.EmpName = rd.TippableEmployeeName;
                checkDetail.QueueId = (uint)rd.QueueId;
                checkDetail.SeatNum = rd.SeatNum;
                checkDetail.RevenueCenter = (uint)rd.RevenueCenterId;
                checkDetail.TableDefId = (uint)rd.TableDefId;

                checkDetail.OpenTime = rd.OpenTime;

                double total = 0;
                AlohaFOHObj.GetTotal(rd.CheckId, ref total);
                checkDetail.CheckTotal = total;

                // Each item is copied into a new eFreqItem with the same fields, so the array
                // holds its own instances instead of the list's.
                checkDetail.CheckItems = new eFreqItem[checkItems.Count];
                for (int ii = 0; ii < checkItems.Count; ii++)
                {
                    eFreqItem item = checkItems[ii];
                    checkDetail.CheckItems[ii] = new eFreqItem(
                        item.ItemId,
                        item.Price,
                        item.DiscountedPrice,
                        item.OrderMode,
                        item.CheckItemEntryID,
                        item.ParentCheckItemEntryId,
                        item.OrderTime,
                        item.CompOrPromo,
                        item.DiscountDataOnItem,
                        item.SplitFactor,
                        item.SplitPrimary,
                        item.DiscountedByCompOrPromo);
                }

                eFreqTransData.TermId = rd.TermId;
                eFreqTransData.CardNumber = cardNumber;
                eFreqTransData.MagCard = magCard;
                eFreqTransData.DateOfBusiness = AtgSettings.Instance.DOB;
                eFreqTransData.CheckID = (uint)rd.CheckId;
                eFreqTransData.TableID = (uint)rd.TableId;
                eFreqTransData.EmployeeID = rd.EmpId;

                eFreqTransData.CheckDetailInfo = checkDetail;
                CashierActivityBase.DeboutObj.Write(3, "{0}", eFreqTransData.CheckDetailInfo);
                // As in the creating overload, the check id is carried as the callback parameter.
                eFreqTransData.CallbackParam = new IntPtr(rd.CheckId);

                // Overrides are applied last, so their values win over anything set above.
                if (managerOverrides != null)
                {
                    managerOverrides.ApplyToTransactionData(ref eFreqTransData, CashierActivityBase.DeboutObj);
                }
            }
            catch (Exception ex)
            {
                CashierActivityBase.DeboutObj.WriteException("PopulateEFreqCheckDetails threw exception : ", ex, "PopulateEFreqCheckDetails", 325);
                retVal = new ZallenixLoyaltyResult(ex);
            }
            // Logged on the normal and exception paths, but not after the early GetOrderInfoEx
            // return.
            CashierActivityBase.DeboutObj.WriteTiming("PopulateEFreqCheckDetails", start);

            return retVal;
        }

        /// <summary>
        /// Stores the assignment id that GetPersistedAssignId later returns for the same check,
        /// card and terminal; a non-positive check id or an empty card number stores nothing, and
        /// any exception is only logged.
        /// </summary>
        public void SaveLoyaltyAssignmentId(int checkId, string cardNumber, int assignmentId, int termId)
        {
            try
            {
                if (checkId > 0 && !string.IsNullOrEmpty(cardNumber))
                {
                    AlohaFOHObj.CachedLoyalty.PersistAssignId(checkId, cardNumber, assignmentId, termId);
                }
            }
            catch (Exception ex)
            {
                CashierActivityBase.DeboutObj.WriteException("CashierActivity.SaveLoyaltyAssignmentId", ex, "SaveLoyaltyAssignmentId", 344);
            }
        }

        /// <summary>
        /// Updates eFreqTransData.AssignmentID with the persisted AssignmentID for the card when that one is newer.
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="cardnumber"></param>
        /// <param name="transactionData"></param>
        /// <param name="termId"></param>
        public void UpdateAssignmentIdForCard(int checkId, string cardnumber, ref eFreqTransactionData transactionData, int termId)
        {
            // Only acts when flag 312 is on; a null transaction is left alone.
            if (FeatureFlags.FeatureFlags.IsEnabled(312))
            {
                try
                {
                    if (transactionData != null)
                    {
                        int persistedAssignmentID = AlohaFOHObj.CachedLoyalty.GetPersistedAssignId(checkId, cardnumber, termId);
                        // The id is only ever raised: persisted 4 over transaction 2 gives 4,
                        // while persisted 1 against transaction 3 keeps 3 and logs a stale-id
                        // warning.
                        if (persistedAssignmentID > transactionData.AssignmentID)
                        {
                            transactionData.AssignmentID = persistedAssignmentID;
                        }
                        else if (persistedAssignmentID < transactionData.AssignmentID)
                        {
                            CashierActivityBase.DeboutObj.Write(TelteBex.LogSeverityLevel.warning, "UpdateAssignmentIdForCard() - Stale assignmentId in Translog found. TLog AssignmentID = {0}, Transaction AssignmentID= {1}", persistedAssignmentID, transactionData.AssignmentID);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CashierActivityBase.DeboutObj.WriteException("CashierActivity.UpdateAssignmentIdForCard", ex, "UpdateAssignmentIdForCard", 374);
                }
            }
        }        

        public void CreateWaitScreen()
        {
            CashierActivityBase.DeboutObj.Write(5, "Create wait screen called");

            // The wait screen is created only when the eFreq client setting UseWaitScreen is true;
            // it defaults to false.
            bool bUseWaitScreen = ClientSetting.GetBoolValue("UseWaitScreen", false);
            CashierActivityBase.DeboutObj.Write(5, "CreateWaitScreen UseWaitScreen == {0}", bUseWaitScreen);
            if (bUseWaitScreen)
            {
                CashierActivityBase.DeboutObj.Write("Starting the Wait Screen");
                m_waitScreen = new WaitScreen("eFreq", CashierActivityBase.DeboutObj, "RewardBackgroundColor");
                // Set so the screen is hidden rather than closed.
                m_waitScreen.HideDontClose = true;
            } // if wait screen                  
        }

        /// <summary>
        /// Shows a modal-style message by pumping the Windows message loop until the dialog reports
        /// done, so it blocks the caller and is meant to run on the UI thread.
        /// </summary>
        public void ShowMessageBox(string Message, System.Drawing.Color backgroundColor, System.Drawing.Color textColor)
        {
            AtgMessageBoxOptions messageOptions = new AtgMessageBoxOptions(backgroundColor.ToArgb(), textColor.ToArgb(), "", Message, "", "", "", "");
            AtgMessageBox dlg = new AtgMessageBox(messageOptions, CashierActivityBase.DeboutObj);

            // Reset before showing, since the same field may still be true from a previous dialog.
            dlgClosed = false;
            dlg.DialogDone += new AtgDialogDoneDel(dlg_DialogDone);
            dlg.Show();

            while (!dlgClosed)
            {
                Application.DoEvents();
            }
            // The handler is detached after the loop so that repeated calls do not pile up
            // subscriptions on the dialog.
            dlg.DialogDone -= new AtgDialogDoneDel(dlg_DialogDone);

        }

        void dlg_DialogDone(RalreTia.AtgDialogDoneArgs args)
        {
            dlgClosed = true;
        }

        public POSCurrentVersionType GetCurrentVersion()
        {
            System.Version tempPOSVersion = new System.Version(12, 3, 0, 0);

            POSCurrentVersionType posVersion = POSCurrentVersionType.SAME_VERSION;
            // A comparison of 0 means same, 1 later and -1 earlier; any other result leaves the
            // default SAME_VERSION.
            switch (AtgSettings.Instance.POSVersion.CompareTo(tempPOSVersion))
            {
                case 0:
                    posVersion = POSCurrentVersionType.SAME_VERSION;
                    break;
                case 1:
                    posVersion = POSCurrentVersionType.LATER_VERSION;
                    break;
                case -1:
                    posVersion = POSCurrentVersionType.PREVIOUS_VERSION;
                    break;
            }

            return posVersion;
        }
  
        /// <summary>
        /// Applies the comp or promo chosen by the eFreq rewards, with any item price changes, to
        /// the check. It returns -1 when there is no transaction data, -2 when the discount is not
        /// eFreq or the POS refuses it, and an exception result if anything throws.
        /// </summary>
        public ZallenixLoyaltyResult ApplyEFreqDiscounts(ProposedRewardsArgs rewardsDetail, eFreqTransactionData eFreqTransData, int employeeId)
        {
            ZallenixLoyaltyResult retVal = new ZallenixLoyaltyResult(0, "Success", false, TransactionType.LOYALTY_STATUS);
            DeboutObj.Write("Entering ApplyEFreqDiscounts");

            try
            {
                if (null == eFreqTransData)
                {
                    return new ZallenixLoyaltyResult(-1, "ApplyEFreqDiscounts: Couldn't find transactionData", false, TransactionType.LOYALTY_STATUS);
                }

                // A zero terminal id on the transaction falls back to the configured terminal
                // number.
                int termId = eFreqTransData.TermId;
                if (termId == 0)
                {
                    termId = AtgSettings.Instance.TermNum;
                }

                DiscountType dt = DiscountType.NONE;
                // Comp takes precedence when both Comp and Promo are set; with neither, the type
                // stays NONE.
                if (rewardsDetail.Comp == true)
                {
                    dt = DiscountType.COMP;
                }
                else if (rewardsDetail.Promo == true)
                {
                    dt = DiscountType.PROMO;
                }

                // The discount must be marked eFreq in the cached discount tables before anything
                // is sent to the POS.
                if (IsDiscountEFreqType(dt, rewardsDetail.DiscountId) == false)
                {
                    string msg = string.Format("DiscountType {0} DiscountId {1} is not eFreq", dt, rewardsDetail.DiscountId);
                    return new ZallenixLoyaltyResult(-2, msg, false, TransactionType.LOYALTY_STATUS);
                }

                // Only one of comp and promo is nonzero and the other stays 0, which is how the
                // POS call learns which kind to apply.
                int comp = 0;
                int promo = 0;
                if (rewardsDetail.Comp == true)
                {
                    comp = rewardsDetail.DiscountId;
                }
                else if (rewardsDetail.Promo == true)
                {
                    promo = rewardsDetail.DiscountId;
                }

                // Each price change keys on the reward's ItemId, cast to int and used as the check
                // entry id, paired with its new price.
                eFreqPriceChange[] priceChanges = new eFreqPriceChange[rewardsDetail.PriceChangeCount];
                for (int x = 0; x < rewardsDetail.PriceChangeCount; x++)
                {
                    priceChanges[x].checkEntryId = (int)rewardsDetail.PriceChanges[x].ItemId; // eFreqPriceChange now uses CheckEntryID
                    priceChanges[x].newPrice = rewardsDetail.PriceChanges[x].NewPrice;
                }

                // Comp or Promo..
                if (!AlohaFOHObj.ApplyRealTimeEFreqDiscounts(termId, employeeId, rewardsDetail.CheckId, comp, promo, rewardsDetail.PriceChangeCount, ref priceChanges))
                {
                    retVal = new ZallenixLoyaltyResult(-2, "ApplyEFreqDiscounts: eFreq discounts couldn't be applied", false, TransactionType.LOYALTY_STATUS);
                }
            }
            catch (Exception ex)
            {
                DeboutObj.Write(LogSeverityLevel.error, "Attempt to Apply comp or promo failed");
                DeboutObj.WriteException("ApplyEFreqDiscounts threw exception : ", ex, "ApplyEFreqDiscounts", 510);
                retVal = new ZallenixLoyaltyResult(ex);
            }

            return retVal;
        }  // ApplyEFreqDiscounts

        /// <summary>
        /// Reports whether a comp or promo id is flagged eFreq in the cached discount data.
        /// </summary>
        public bool IsDiscountEFreqType(DiscountType dt, int discountDBId)
        {
            bool searchPromo = true;
            // With flag 316 off, COMP looks only in the comp table, PROMO only in the promo table,
            // and NONE or a comp with no comp table returns false. With the flag on, searchPromo
            // stays true and the promo table is searched for any type.
            if (!FeatureFlags.FeatureFlags.IsEnabled(316))
            {
                CashierActivityBase.DeboutObj.Write(3, "IsDiscountEFreqType - DiscountType={0}, DiscountDBId={1}", dt, discountDBId);

                if (dt == DiscountType.COMP)
                {
                    CashierActivityBase.DeboutObj.Write("\t Searching DiscountType COMP..");

                    if (AlohaFOHObj.CompDataFromDB != null)
                    {
                        return CashierActivityBase.DeboutObj.WriteFunctionReturning<bool>("IsDiscountEFreqType", IsEFreqDiscount(AlohaFOHObj.CompDataFromDB, discountDBId));
                    }

                    searchPromo = false;
                }
                else
                {
                    searchPromo = dt == DiscountType.PROMO;
                }
            }

            if (searchPromo)
            {
                CashierActivityBase.DeboutObj.Write("\t Searching DiscountType PROMO..");

                if (AlohaFOHObj.PromoDataFromDB != null)
                {
                    return CashierActivityBase.DeboutObj.WriteFunctionReturning<bool>("IsDiscountEFreqType", IsEFreqDiscount(AlohaFOHObj.PromoDataFromDB, discountDBId));
                }
            }

            CashierActivityBase.DeboutObj.Write("IsDiscountEFreqType returning false");
            return false;
        }

        /// <summary>
        /// An id missing from the table counts as not eFreq.
        /// </summary>
        private bool IsEFreqDiscount(Dictionary<int, DiscountData> discounts, int discountDBId)
        {
            DiscountData discount;

            if (discounts.TryGetValue(discountDBId, out discount))
            {
                return discount.eFreqType;
            }

            return false;
        }

        /// <summary>
        /// A discount counts as an eFreq coupon when its comp entry has the matching id and
        /// ValidateThroughEfrequency set. With flag 320 off, that is looked up only for COMP ids
        /// present in the comp table.
        /// </summary>
        public bool IsDiscountEFreqCoupon(DiscountType dt, int discountDBId)
        {
            bool checkCoupon = FeatureFlags.FeatureFlags.IsEnabled(320)
                || (dt == DiscountType.COMP && AlohaFOHObj.CompDataFromDB != null && AlohaFOHObj.CompDataFromDB.ContainsKey(discountDBId));

            if (checkCoupon)
            {
                if (AlohaFOHObj.CompDataFromDB[discountDBId].DiscountDBId == discountDBId &&
                    AlohaFOHObj.CompDataFromDB[discountDBId].ValidateThroughEfrequency == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Writes the transaction's assignment id, redeem flag, manager overrides, status as an int
        /// and offline flag onto the check; the card number is passed for both card arguments, and
        /// transactionData must not be null.
        /// </summary>
        public void SaveTransactionInfoOnCheck(int checkIdValue, string cardNumber, eFreqTransactionData transactionData, int termId)
        {
            DeboutObj.Write("CA.SaveTransactionInfoOnCheck check={0} card={1}", checkIdValue, cardNumber);
            AlohaFOHObj.CachedLoyalty.SetValuesOnCheck(checkIdValue, cardNumber, cardNumber, transactionData.AssignmentID, transactionData.Redeem,
                transactionData.ManagerOverrideForSeriesCardUse,
                transactionData.ManagerOverrideForManualCardEntry,
                transactionData.ManagerOverrideForMaxVisits,
                (int)transactionData.Status, transactionData.IsOfflineTransaction, termId);
        }

        internal void StopWaitAndShowMessage(string message)
        {
            // The wait screen is stopped first, then the message is shown on the POS.
            WaitScreenEx.Stop();

            AlohaFOHObj.ShowMessageOnAloha(message);
        }

        /// <summary>
        /// Does anything only when flag 324 is on. It removes the eFreq discounts from the POS,
        /// marks them as not applied, and pushes the change to the subclass's map handler, with
        /// errors only logged.
        /// </summary>
        internal void RemoveEFreqDiscounts(int checkId, eFreqTransactionData eFreqTransData)
        {
            if (FeatureFlags.FeatureFlags.IsEnabled(324))
            {
                DeboutObj.Write(3, "/--------------- RemoveEFreqDiscounts {0}", checkId);

                DateTime start = DateTime.Now;
                try
                {
                    if (null == eFreqTransData)
                    {
                        DeboutObj.Write(LogSeverityLevel.error, "\\--------------- *** RemoveEFreqDiscounts got null eFreqTransData for check {0}", checkId);
                    }
                    else
                    {
                        AlohaFOHObj.RemoveRealTimeEfreqDiscounts(eFreqTransData, eFreqTransData.CardNumber);
                        // Cleared only after the POS removal call returns, so a throw there leaves
                        // DiscountsApplied as it was.
                        eFreqTransData.DiscountsApplied = false;
                        GetEFreqTransactionMapHandler().UpdateEFreqTransctionDetails(eFreqTransData);
                    }
                }
                catch (Exception ex)
                {
                    DeboutObj.Write(LogSeverityLevel.error, "Attempt to Delete/Remove promo/comp from POS failed");
                    DeboutObj.WriteException("RemoveEFreqDiscounts threw exception : ", ex, "RemoveEFreqDiscounts", 665);
                }
                DeboutObj.WriteTiming("\\---------------- RemoveEFreqDiscounts", start);
            }
        }

        internal void PrintFenviviaText(string message)
        {
            AlohaFOHObj.PrintToFenvivia(message);
        }

        internal void PrintLineFeedAndPartialCut()
        {
            // Sends printer markup that feeds six lines and then makes a partial cut.
            AlohaFOHObj.PrintToFenvivia("<PRINT><COMMANDS><LINEFEED>6</LINEFEED><CUT>PARTIAL</CUT></COMMANDS></PRINT>");
        }

        internal double GetGiftCardTotal(int checkId)
        {
            return AlohaFOHObj.GetGiftCardTenderAmount(checkId);
        }

        /// <summary>
        /// Adds loyalty members to the check only when the eFreq loyalty helper is active;
        /// otherwise, or if anything throws, it returns false.
        /// </summary>
        public bool PutCardOnCheck(int checkId, int queueId, int tableId, string cardNumber, ref eFreqTransactionData transaction, int termId, int employeeId, int cardCount, ref LoyaltyMemberInfo[] LoyaltyMembers)
        {
            if (AlohaFOHObj.IsEFreqLoyaltyHelperActive == true)
            {
                try
                {
                    DeboutObj.Write("/- PutCardOnCheck LoyaltyX AlohaFOHObj.IsEFreqLoyaltyHelperActive is true. employeeId={0}", employeeId);

                    bool addCardResult = AlohaFOHObj.AddCardToCheck(termId, employeeId, checkId, cardCount, ref LoyaltyMembers);

                    if (addCardResult == true)
                    {
                        // Status is set to approved before the map handler update and the check
                        // save, so both record the approved state.
                        transaction.Status = TransactionStatus.STATUS_APPROVED;
                        GetEFreqTransactionMapHandler().UpdateEFreqTransctionDetails(transaction);

                        SaveTransactionInfoOnCheck(checkId, cardNumber, transaction, termId);

                        DeboutObj.Write("PutCardOnCheck: Set status for check {0} to {1}", checkId, (int)transaction.Status);

                        DeboutObj.Write(LogSeverityLevel.warning, "  - PutCardOnCheck LoyaltyX - card added on check..");
                    }

                    DeboutObj.Write("\\- PutCardOnCheck AlohaFOHObj.AddCardToCheck returned {0}", addCardResult);

                    return addCardResult;
                }
                catch (Exception ex)
                {
                    DeboutObj.WriteException("PutCardOnCheck", ex, "PutCardOnCheck", 757);
                }
            }

            return false;
        }
        
        /// <summary>
        /// Pulls the card number, business date, check id and assignment id out of an error
        /// message; the outputs start as 0, now, -1 and empty. Example:
        /// `ccn="4411"|checkid=5|assignid=7` gives card 4411, check 5 and assignment 7, with the
        /// date left as now.
        /// </summary>
        private bool ParseError256(string msg, out int checkId, out DateTime date, out int assignmentId, out string cardNumber)
        {
            checkId = 0;
            date = DateTime.Now;
            assignmentId = -1;
            cardNumber = string.Empty;

            try
            {
                int length = msg.Length;
                if (length < 1)
                {
                    return false;
                }

                int startIndex = -1;
                // The card number is the text between the first two double quotes; with fewer than
                // two quotes it stays empty.
                int endIndex = msg.IndexOf('"');
                // requirement from eFreq: to identify Transaction with DeleteCard service: ccn="234234234"
                if (endIndex >= 0)
                {
                    startIndex = msg.IndexOf('"', endIndex + 1);
                    if (startIndex >= 0)
                    {
                        cardNumber = msg.Substring(endIndex + 1, startIndex - endIndex - 1);
                    }
                }

                // The dob value runs to the next pipe and must be yyyy-MM-dd, or parsing fails and
                // the method returns false.
                endIndex = msg.IndexOf("|dob=");
                if (endIndex >= 0)
                {
                    startIndex = msg.IndexOf('|', endIndex + "|dob=".Length);
                    if (startIndex >= 0)
                    {
                        string dateValue = msg.Substring(endIndex + "|dob=".Length, startIndex - endIndex - "|dob=".Length);
                        if (!DateTime.TryParseExact(dateValue, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
                        {
                            return false;
                        }
                    }
                }

                // requirement from eFreq: to identify Transaction with DeleteCard service: checkid="5"
                endIndex = msg.IndexOf("|checkid=");
                // The check id runs to the next pipe; a non-numeric value returns false, and a
                // missing closing pipe leaves it 0.
                if (endIndex >= 0)
                {
                    startIndex = msg.IndexOf('|', endIndex + "|checkid=".Length);
                    if (startIndex >= 0)
                    {
                        string aloha = msg.Substring(endIndex + "|checkid=".Length, startIndex - endIndex - "|checkid=".Length);
                        if (!int.TryParse(aloha, out checkId))
                        {
                            return false;
                        }
                    }
                }

                // The assignment id runs to the end of the message, so it must come last; any
                // trailing text makes TryParse fail and returns false.
                endIndex = msg.IndexOf("|assignid=");
                if (endIndex >= 0)
                {
                    string aloha = msg.Substring(endIndex + "|assignid=".Length, msg.Length - endIndex - "|assignid=".Length);
                    if (!int.TryParse(aloha, out assignmentId))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("ParseError256", ex, "ParseError256", 843);
            }

            return false;
        }

        /// <summary>
        /// With flag 328 off, keeps only bits 8 to 15 of the code, for example 0x0105 becomes
        /// 0x0100.
        /// </summary>
        internal int ResolveAssignErrorCode(int errorCode, string message)
        {
            if (!FeatureFlags.FeatureFlags.IsEnabled(328))
            {
                // Mask the errorCode to the service call level
                errorCode &= 0xFF00;
                // For the server error 256 code, a message from which no card, check or assignment
                // id can be parsed turns the result into 1; otherwise the masked code is returned.
                // With the flag on, the code comes back unchanged.
                if (errorCode == (int)eAssignmentResult.ServerError_s65536_256)
                {
                    int checkId;
                    DateTime date;
                    int assignmentId;
                    string cardNumber;

                    bool identified = ParseError256(message, out checkId, out date, out assignmentId, out cardNumber)
                        && (!string.IsNullOrEmpty(cardNumber) || checkId != 0 || assignmentId >= 0);
                    if (!identified)
                    {
                        errorCode = 1;
                    }
                }
            }

            return errorCode;
        }

        internal int ResolveAbortErrorCode(AssignAbortArgs e)
        {
            return ResolveAssignErrorCode(e.ErrorCode, e.ErrorMessage);
        }

        /// <summary>
        /// Deletes the card on the server using the ids parsed from an abort message. When parsing
        /// fails it returns the initial success result without calling DeleteCard, and assignmentId
        /// still holds whatever the parser produced.
        /// </summary>
        internal ZallenixLoyaltyResult DeleteCardOnError256(IeFreqTransaction transactionProcessor, AssignAbortArgs e, out int assignmentId)
        {
            ZallenixLoyaltyResult deleteCardResult = new ZallenixLoyaltyResult(0, "Success", false, TransactionType.DELETE);
            assignmentId = -1;

            try
            {
                int checkId = 0;
                DateTime date;
                string cardNumber = string.Empty;
                bool result = ParseError256(e.ErrorMessage, out checkId, out date, out assignmentId, out cardNumber);
                DeboutObj.Write("{0} = ParseError256(msg, {1}, {2}, {3}, {4}) ", result, checkId, date, assignmentId, cardNumber);
                if (result == true)
                {
                    // The parsed check id is converted from the human-readable form to the POS id
                    // before the delete call.
                    checkId = (int)TelteBex.Utils.GetAlohaIdFromHumanReadableId(checkId);
                    deleteCardResult = transactionProcessor.DeleteCard(checkId, date, assignmentId, cardNumber);
                    DeboutObj.Write("DeleteCardFromServerOnError256 received error 256, DeleteCard returned  " + deleteCardResult.Message);
                }
                else
                {
                    DeboutObj.Write("DeleteCardFromServerOnError256 ParseError256 returned null");
                }
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("DeleteCardFromServerOnError256", ex, "DeleteCardFromServerOnError256", 913);
            }

            return deleteCardResult;
        }

        /// <summary>
        /// Checks whether the check holds the EFRQMOVECARD data for this card, i.e. the card number, a semi-colon and then 1.
        /// </summary>
        /// <param name="checkId"></param>
        /// <param name="cardNumber"></param>
        /// <param name="termId"></param>
        /// <returns></returns>
        internal bool IsMovingLoyaltyCard(int checkId, string cardNumber, int termId)
        {
            bool bRetVal = false;
            try
            {
                int minused = 0;
                string tcn = string.Empty;
                string movecard = AlohaFOHObj.GetDataFromCheck(checkId, EFRQMOVECARD, termId);
                if (!string.IsNullOrEmpty(movecard))
                {
                    string[] definitions = movecard.Split(';');
                    if (definitions.Length >= 2)
                    {
                        tcn = definitions[0];
                        // A non-numeric flag leaves minused at 0, so the check reads as not
                        // moving.
                        int.TryParse(definitions[1], out minused);
                    }
                }

                if (string.Compare(cardNumber, tcn, true) == 0 && minused == 1)
                {
                    bRetVal = true;
                }
            }
            catch (Exception ex)
            {
                DeboutObj.WriteException("AreWeMovingLoyaltyCardFromCheck", ex, "AreWeMovingLoyaltyCardFromCheck", 958);
            }

            return bRetVal;
        }
        #endregion functions
    }
}
