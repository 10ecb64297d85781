using DaltaDex;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;
using Amib.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;
using ObdaTra.eFreq.EnterpriseLoyalty;
using Fenvivia.Ixtafen.Loyalty.Common.DataTypes;
namespace EnterpriseLoyaltyBackground
{
    /// <summary> 
    /// This class is used to manage asynchrnous operations for Enterprise
    /// Loyalty. The activities that take place here do not directly affect
    /// the transaction, nor should they provide any form
    /// of data back to the POS.
    /// 
    /// Any operations that need to use any form of data back
    /// from Loyalty should be within a sequence of events that
    /// will synchronous and wait for the appropriate response
    /// from Loyalty.
    /// </summary>
    class EnterpriseLoyaltyOperations
    {
        // hold the debout instance
        ILogWriter _debout;

        // holds the api instance
        ILoyaltyApi _api;

        // holds the thread pool
        SmartThreadPool _threadPool;

        // delegate for receiving loyalty config data
        public delegate void LoyaltyConfigDelegate(
            System.Collections.Generic.IDictionary<string, string> loyaltyConfigData, bool cached);

        // hold the settings
        AtgSettings _settings;

        // hold the company id 
        string _companyId;

        // hold the store id
        int _storeId;

        // holds the repetition list
        AssignmentStore.AssignmentCache _assignments;

        // holds the transactions needing post to database
        eFrequency.TransactionMap _transactions;

        /// <summary>
        /// Each instance starts with its own empty assignment cache and transaction map. The Assign
        /// results that Accept later reads therefore exist only while this instance lives.
        /// </summary>
        public EnterpriseLoyaltyOperations(ILogWriter debout,
            AtgSettings config, ILoyaltyApi api, SmartThreadPool stp)
        {
            // store the debout object 
            _debout = debout;

            // initalize the data
            _assignments = new AssignmentStore.AssignmentCache();

            // initialize the transactions
            _transactions = eFrequency.TransactionMap.CreateObject();

            // store the loyalty api
            _api = api;

            // store the smart thread pool
            _threadPool = stp;

            // store the settings
            _settings = config;

            // yank our settings from the file
            _companyId = _settings.EnterpriseIniSettings.GetStringValue("CompanyID", "");
            // Both ids are read once here, so later changes to the ini file are not seen by this
            // instance. A missing CompanyID becomes an empty string and a missing StoreID becomes
            // 0, and every request carries those values.
            _storeId = _settings.EnterpriseIniSettings.GetIntValue("StoreID", 0);
        }

        /// <summary>
        /// Errors are logged and rethrown so the caller can see that the check was not closed.
        /// </summary>
        public void Finalize(eFreqTransactionData args)
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnclosed("FinalizeImpl");
            try
            {
                // Get the open assignments...
                List<OpenAssignment> openAssigns = GetOpenAssignments(args.CardNumber);


                // The Accept was sent with the previous assignment ID as
                // that is what the in-progress transaction was due to the
                // schema walk...so there might be repition.

                // Based on Insite:
                // Are there more than one open assigns?
                // Is the highest not in the list.
                // When the same transaction is sent twice during a walk, there can 2 sends to accept after first fails.

                // Create the ans for close and send it.
                PerformAcceptAndCloseOnOpenAssignments(openAssigns, args);

                // send a message saying we are ok.
                _debout.Write("Finalize successful");

            }
            catch (Exception ex)
            {
                _debout.WriteException("Finalize", ex, "Finalize", 99);
                throw;
            }
            finally
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnclosed("Finalize", false);
            }
        }

        /// <summary>
        /// This runs synchronously, so exceptions from the delete reach the caller.
        /// </summary>
        public void Delete(eFreqTransactionData args)
        {
            DeleteImpl(args);
        }

        /// <summary>
        /// Wraps an asynch call in a smart thread pool and 
        /// passes along an object of type T. This is used to
        /// start Assign on a background thread so that if
        /// it fails we don't care
        /// </summary>
        /// <param name="name">The name of the action, for debugging</param>
        /// <param name="args">Args to pass to the action method</param>
        /// <param name="action">A delegate</param>
        private void Async<T>(string name, T args, Action<T> action)
        {
            // Work queued here never reports failure to the caller. Exceptions are only logged,
            // and the args object is captured as passed.
            _debout.Write("EnterpriseLoyalty." + name);
            _threadPool.QueueWorkItem(() =>
            {
                try
                {
                    action(args);
                }
                catch(Exception ex)
                {
                    _debout.WriteException(name, ex, "Async", 125);
                }
            });
        }


        /// <param name="assignId">Assignment index of the transaction</param>
        // take the accepted rewards, combine them with the 
        // popped view and send them on to the server
        public void PerformApiAccept(int assignId, eFreqTransactionData args, List<AcceptedReward> acceptedRewards, List<RejectedReward> rejectedRewards)
        {
            // Requests always carry the human-readable check id, while the local cache and
            // transaction map are keyed by the raw CheckID.
            var txAcceptRequest = new TxAcceptRequest
            {
                companyId = _companyId,
                storeId = _storeId,
                assignmentIndex = assignId,
                autoAssign = false,
                cardNumber = args.CardNumber,
                checkID = (int)Utils.GetHumanReadableId((int)args.CheckID),
                dateOfBusiness = args.DateOfBusiness,
                rewardsAccepted = acceptedRewards,
                rewardsRejected = rejectedRewards
            };

            // The null-to-zero handling only affects the log line. The request carries the lists
            // exactly as passed, including null.
            int numAcceptedRewards = acceptedRewards != null
                ? acceptedRewards.Count
                : 0;

            int numRejectedRewards = rejectedRewards != null
                ? rejectedRewards.Count
                : 0;

            var requestId = Guid.NewGuid();
            _debout.Write("Preparing to call Accept with id {0} and AssignId = {1}, checkId = {2}, AcceptedRewards count = {3}, Rejected Reward Count = {4}",
                requestId, assignId, args.CheckID, numAcceptedRewards, numRejectedRewards);
            _api.TxAccept(requestId, txAcceptRequest);
        }

        /// <summary>
        /// Ported from Insite
        /// </summary>
        public void PerformApiAccept(eFreqTransactionData args, List<AcceptedReward> acceptedRewards, List<RejectedReward> rejectedRewards)
        {
            this._debout.Write("PerformApiAccept AssignId before = {0}", args.AssignmentID);

            // For QuickService, no TxAccept is sent here. The accept happens later through
            // accept-and-close at Finalize, and this call only prepares the print text and queues
            // the transaction.
            if (!args.IsQS)
            {
                // getting the current open assignment for this transaction
                this.PerformApiAccept(args.AssignmentID, args, acceptedRewards, rejectedRewards);
            }

            try
            {
                // Get the transaction that was stored when the Assign succeeded
                AssignmentData.AssignedTransaction transData = this._assignments.Get((int)args.CheckID);
                // Null when no Assign was stored for this check, either because it failed or
                // because an earlier Accept already removed it. In that case the print fields on
                // args are left unchanged.
                if (transData != null)
                {
                    // Assemble the output text for printing.
                    global::ObdaTra.eFreq.EnterpriseLoyalty.CheckTextProcessor.AssignmentText assignmentText 
                        = global::ObdaTra.eFreq.EnterpriseLoyalty.CheckTextProcessor.AssembleFrom(transData.Request, transData.Response,
                            // For Assign, only the newly assigned vouchers will be in the response.
                            // For Accept/Close, we need the previously stored vouchers & the newly issued ones.
                            transData.Response.rewards,
                            // Some of the new vouchers may have been rejected.
                            // Filter them out if so.
                            (rejectedRewards.Count > 0), false);

                    args.CheckTextToPrint = assignmentText.CheckText;
                    args.MemberText = assignmentText.MemberText;
                    args.VouchersToPrint = assignmentText.Vouchers;
                    args.AssignmentVoucherText = assignmentText.AssignmentVoucherText;

                    EnterpriseLoyaltyTransaction.DeboutLoyaltyPrintData(args);
                }
            }
            catch (Exception checkTextEx)
            {
                // A failure while building the text is logged and not rethrown, so the queueing
                // and cache removal below still run.
                this._debout.WriteException("PerformApiAccept-CheckTextProcessor creating checkText", checkTextEx, "PerformApiAccept", 247);
            }


            this._debout.Write("PerformApiAccept AssignId after = {0}", args.AssignmentID);
            // The cache read above must come before this removal. Once removed, a repeated Accept
            // for the same check produces no check text.
            this._transactions.AddTransaction(args.CheckID, args);
            this._assignments.Remove((int)args.CheckID);
        }

        public TxAssignRequest BuildRequest(eFreqTransactionData args)
        {
            // args.CheckDetailInfo and its CheckItems must be non-null, because both are
            // dereferenced here and again in the Select below.
            _debout.Write("In BuildRequest, CheckDetailInfo.CheckItems Count = {0}", args.CheckDetailInfo.CheckItems.Length);
            _debout.Write(3,"{0}", args.CheckDetailInfo);

            // openTime comes from the local clock at the moment the request is built. The currency
            // code falls back to the default when the ini key is absent. An item discounted by
            // Both sets the comp flag and the promo flag to true.
            TxAssignRequest request = new TxAssignRequest
            {
                companyId = _companyId,
                storeId = _storeId,
                assignmentIndex = args.AssignmentID,
                cardNumber = args.CardNumber,
                checkID = (int)Utils.GetHumanReadableId((int)args.CheckID),
                dateOfBusiness = args.DateOfBusiness,
                magStripe = String.Format("{0}", args.MagCard),
                managerOverrideMagCardOnly = args.ManagerOverrideForManualCardEntry,
                managerOverrideMaxChecks = args.ManagerOverrideForMaxVisits,
                managerOverrideSeries = args.ManagerOverrideForSeriesCardUse,
                checkDetail = new CheckDetail
                {
                    currencyDesignator = AtgSettings.Instance.
                        AlohaIniSettings.GetIntValue("COUNTRYCURRENCYCODE", 840),
                    dayPartID = (int)args.CheckDetailInfo.DayPart,
                    employeeID = (int)args.CheckDetailInfo.EmpId,
                    employeeNickname = args.CheckDetailInfo.EmpName,
                    openTime = new TimeOfDay(DateTime.Now.Hour,
                        DateTime.Now.Minute, DateTime.Now.Second),
                    queueID = (int)Utils.GetHumanReadableId((int)args.CheckDetailInfo.QueueId),
                    tableID = (int)Utils.GetHumanReadableId((int)args.CheckDetailInfo.TableId),
                    revenueCenterID = (int)args.CheckDetailInfo.RevenueCenter,
                    tableDefID = (int)args.CheckDetailInfo.TableDefId,
                    total = Convert.ToDecimal(args.CheckDetailInfo.CheckTotal),
                    checkItems = args.CheckDetailInfo.CheckItems
                    .Select(entry => new CheckItem
                    {
                        checkItemID = (int)entry.CheckItemEntryID,
                        comp = entry.DiscountedByCompOrPromo == 
                            DiscountType.Comp || 
                            entry.DiscountedByCompOrPromo == DiscountType.Both,
                        discountPrice = Convert.ToDecimal(entry.DiscountedPrice),
                        itemID = (int)entry.ItemId,
                        orderModeID = (int)entry.OrderMode,
                        orderTime = new TimeOfDay(TimeHandler.ConvertToDateTime(entry.OrderTime).Hour,
                        TimeHandler.ConvertToDateTime(entry.OrderTime).Minute, TimeHandler.ConvertToDateTime(entry.OrderTime).Second),
                        parentCheckItemID = (int)entry.ParentCheckItemEntryId,
                        price = Convert.ToDecimal(entry.Price),
                        promo = entry.DiscountedByCompOrPromo ==
                            DiscountType.Promo ||
                            entry.DiscountedByCompOrPromo == DiscountType.Both,
                        splitFactor = entry.SplitFactor,
                        splitPrimary = entry.SplitPrimary,
                    })
                    .ToList()
                }
            };

            return request;

        }

        /// <summary>
        /// Ported from Insite
        /// </summary>
        public TxAssignResponse PerformApiAssignment(eFreqTransactionData args)
        {
            // get a unique identifier for this transaction
            var requestId = System.Guid.NewGuid();

            // get our open assignments and perform accepts on them
            if (!args.IsQS)
            {
                // Open assignments for this check are accepted before Assign. The highest index
                // found becomes the assignment id, and BuildRequest below reads it. For example,
                // with args.AssignmentID = 2, an Opened assignment at index 3 and an Accepted one
                // at 5, the request is sent with index 5. An exception from the Accept calls
                // aborts the whole Assign.
                int newAssignId = PerformAcceptOnOpenAssignments(args.AssignmentID,
                    GetOpenAssignments(args.CardNumber),
                    args);

                args.AssignmentID = newAssignId;
            }

            // maybe there is something from the open items.
            var request = BuildRequest(args);

            // log what we are going to send
            _debout.Write("Preparing to call Assign with id {0} and data {1}", requestId, request);

            // send the response
            TxAssignResponse response = new TxAssignResponse();

            // Only QuickService checks recover from an Assign failure here. Table-service checks
            // already had their open assignments accepted before the first Assign, so any failure
            // for them goes straight to the caller.
            try
            {
                // Send the Assign request.
                response = _api.TxAssign(requestId, request);
                // When the server returns no card number, the request's card is filled in so that
                // the stored response and the later check text carry one.
                if (string.IsNullOrEmpty(response.cardNumber))
                {
                    response.cardNumber = args.CardNumber;
                }
            }
            catch (Exception e)
            {
                if (args.IsQS)
                {
                    // This is an exact type comparison, so an exception of a type derived from
                    // EFreqApiResponseException is rethrown rather than handled.
                    if (e.GetType() == typeof(EFreqApiResponseException))
                    {
                        // handle here.
                        var ex = (EFreqApiResponseException)e;

                        // check if this is a "the card number has an open assignment.." response then call the accept on this transaction with the assignment
                        if (ex.ErrorCode == 256 ||
                           ex.ErrorCode == 4096 ||
                           ex.ErrorCode == 4176)
                        {
                            // build out the message 
                            int checkId = 0;
                            int assignId = -1;
                            DateTime dateOfBusiness = new DateTime();
                            string cardNumber = "";

                            // call the Utils to parse the error and check if we send on the Accept, if it doesn't have these keywords 
                            // send on the Messages that contain Open Assignment to get a list of the open assignments and call Accept on the 
                            // open counts
                            bool valid = Utils.ParseErrorLoyaltyMultipleAssignments(global::ObdaTra.LoyaltyLog.Writer, e.Message, ref checkId, ref dateOfBusiness, ref assignId, ref cardNumber);
                            // Whether the parse succeeds or not, the open assignments are accepted
                            // and Assign is retried. The original error is rethrown only when the
                            // message parses and names a different check or card.
                            if (valid)
                            {
                                // The parsed check id is compared with the raw args.CheckID and
                                // the parsed card with args.CardNumber. Both must match before the
                                // retry is sent.
                                if (checkId == args.CheckID && cardNumber == args.CardNumber)
                                {
                                    // The request was already built, so the new index is written
                                    // into it directly. args.AssignmentID keeps its old value on
                                    // this path.
                                    request.assignmentIndex = PerformAcceptOnOpenAssignments(args.AssignmentID,
                                        GetOpenAssignments(args.CardNumber),
                                        args);

                                    // send the request again
                                    response = _api.TxAssign(requestId, request);
                                    if (string.IsNullOrEmpty(response.cardNumber))
                                    {
                                        response.cardNumber = args.CardNumber;
                                    }
                                }
                                else
                                    throw;
                            }
                            else
                            {
                                // try to parse the error message for an assignment ID then send the accept 
                                request.assignmentIndex = PerformAcceptOnOpenAssignments(args.AssignmentID,
                                    GetOpenAssignments(args.CardNumber),
                                    args);

                                // The retry reuses the requestId of the failed attempt. An
                                // exception here replaces the original one, which is then lost.
                                response = _api.TxAssign(requestId, request);
                                if (string.IsNullOrEmpty(response.cardNumber))
                                {
                                    response.cardNumber = args.CardNumber;
                                }
                            }
                        }
                        else
                            throw;
                    }
                    else
                        throw;
                }
                else
                    throw;
            }

            // assign response
            // Store this transaction's Assign response for use in
            // the EnterpriseLoyalty Accept call at the
            // subsequent Finalize event.
            this._assignments.Add((int)args.CheckID, new AssignmentData.AssignedTransaction
            {
                Request = request,
                Response = response,
                CheckId = (int)args.CheckID,
                TransactionData = args
            });

            // Store this transaction to be posted to the SQLite database and the Aloha Backoffice
            _transactions.AddTransaction(args.CheckID, args);

            return response;
        }


        // get the open assignments from the service
        public List<OpenAssignment> GetOpenAssignments(string cardNumber)
        {
            // If the call fails, this empty list is returned, so callers act as if nothing were
            // open. In Finalize, that leads to a close on args.AssignmentID.
            var openAssignments = new List<OpenAssignment>(); // if we don't get any back we want to send an empty list 
            // to anything that may be expecting it so they don't error.
            // log the call as we're about to send it.
            Guid guid = System.Guid.NewGuid();
            var request = new TxGetOpenAssignmentsRequest
            {
                cardNumber = cardNumber
            };
            _debout.Write("Get Open Assignments for card number {0}", cardNumber);
            TxGetOpenAssignmentsResponse response;

            try
            {
                response = _api.TxGetOpenAssignments(guid, request);

                if (response != null)
                {
                    // This may be whatever the response holds, including null, which is why
                    // callers test the list for null before use.
                    openAssignments = response.openAssignments;
                }
            }
            catch (Exception e)
            {
                _debout.WriteException("GetOpenAssignments", e, "GetOpenAssignments", 429);
            }
            return openAssignments;

        }

        // This is Accept behavior used by Assign.
        int PerformAcceptOnOpenAssignments(int assignId, List<OpenAssignment> openAssignments, eFreqTransactionData transactionData)
        {
            // Perform an accept on an open assignment which
            // matches the id of our transaction...keeping track
            // of the highest open assignment id that isn't
            // complete...order of the cleanup may not be critical
            // but the "max" assignment id will almost certainly
            // be us.
            if (openAssignments != null)
            {
                _debout.Write("PerformAcceptOnOpenAssignments - Found {0} open assignments for Check={1}, Card={2}",
                        openAssignments.Count, transactionData.CheckID, transactionData.CardNumber);

                // Matching uses the human-readable check number that the server holds. Assignments
                // on the same card for other checks are only logged.
                foreach (OpenAssignment openAssignment in openAssignments)
                {
                    _debout.Write("Open Assignment: Check={0}({1}), AssignIndex={2}, DOB={3}, Status={4}, Store={5}, AssignTime ={6} ",
                            openAssignment.checkNumber, Utils.GetAlohaIdFromHumanReadableId(openAssignment.checkNumber),
                            openAssignment.assignmentIndex, openAssignment.dateOfBusiness, openAssignment.status, 
                            openAssignment.storeId, openAssignment.assignmentTime);

                    // see if the open assignment we have in our system 
                    // checkNumber != CheckId on the TransactionData object but checkId is on the Assign
                    if (openAssignment.checkNumber == (int)Utils.GetHumanReadableId((int)transactionData.CheckID))
                    {
                        // We have an open assignment for this transaction (or at least one which has
                        // not been cleared.)
                        if (openAssignment.status == LoyaltyStatus.Opened ||
                            openAssignment.status == LoyaltyStatus.Pending)
                        {
                            // The index is only ever raised to the largest matching index and
                            // never lowered. When the values are equal, the assignment keeps the
                            // same value.
                            if (assignId <= openAssignment.assignmentIndex)
                            {
                                assignId = openAssignment.assignmentIndex;
                            }

                            List<AcceptedReward> acceptedRewards = new List<AcceptedReward>();
                            // Check against REC whether any rewards are still waiting for approval on close, if so, reject it so that open assignment can be removed at next cleanup
                            List<RejectedReward> rejectedRewards = new List<RejectedReward>();
                            // Rewards left in the backup from an earlier attempt are resent as
                            // rejections, and the accepted list is sent empty. This lets the stale
                            // assignment be accepted and cleared; for example, two backed-up
                            // rewards become two RejectedReward entries.
                            RewardsBackup storedRewardsBackup = RewardsBackupHandler.GetRewardsBackup((int)transactionData.CheckID, transactionData.CardNumber);
                            if (storedRewardsBackup != null && storedRewardsBackup.AcceptedRewards != null)
                            {
                                foreach (AcceptedReward reward in storedRewardsBackup.AcceptedRewards)
                                {
                                    if (reward != null)
                                    {
                                        rejectedRewards.Add(new RejectedReward
                                        {
                                            hstRewardProgramID = (int)reward.hstRewardProgramID,
                                            iteration = (int)reward.iteration,
                                            rejectionReason = "Failed TxAccept on previous call",
                                            rewardProgramID = (int)reward.rewardProgramID,
                                            tierID = (int)reward.tierID
                                        });

                                    }
                                }
                            }

                            // One Accept is sent for each Opened or Pending assignment of this
                            // check, in list order. This overload sends no check text and does not
                            // queue the transaction.
                            PerformApiAccept(openAssignment.assignmentIndex, transactionData, acceptedRewards, rejectedRewards);
                        }
                        else if (openAssignment.status == LoyaltyStatus.Accepted)
                        {
                            // As the open assignment is already accepted, ensure
                            // that the new assignment id is above it.
                            if (assignId <= openAssignment.assignmentIndex)
                            {
                                // An assignment that is already Accepted is not accepted again. It
                                // only lifts the index that is returned.
                                assignId = openAssignment.assignmentIndex;
                            }
                        }
                    }
                }
            }
            return assignId;
        }

        // Accepts and Closes all transactions for the open assignment for the
        // same check...there can actually be multiple outstanding ones so we
        // may need to deal with that requirement later.
        void PerformAcceptAndCloseOnOpenAssignments(List<OpenAssignment> openAssignments, eFreqTransactionData transactionData)
        {
            if (openAssignments != null)
            {
                _debout.Write("Found {0} open assignments", openAssignments.Count);

                // A null list sends nothing at all. An empty list sends a single close or
                // accept-and-close on the transaction's own assignment id.
                if (openAssignments.Count > 0)
                {
                    foreach (OpenAssignment openAssignment in openAssignments)
                    {
                        _debout.Write("Open Assignment: Check={0}({1}), AssignIndex={2}, DOB={3}, Status={4}, Store={5}, AssignTime ={6} ",
                            openAssignment.checkNumber, Utils.GetAlohaIdFromHumanReadableId(openAssignment.checkNumber), 
                            openAssignment.assignmentIndex, openAssignment.dateOfBusiness, openAssignment.status,
                            openAssignment.storeId, openAssignment.assignmentTime);

                        // Only the assignments meant for this check are of interest...
                        // but we need to deal with a previous open one so check for a
                        // match on assignment id and not just "this" check.
                        if (openAssignment.checkNumber == (int)Utils.GetHumanReadableId((int)transactionData.CheckID))
                        {
                            // We have an open assignment for this transaction (or at least one which has
                            // not been cleared.)
                            if (openAssignment.status == LoyaltyStatus.Opened ||
                                openAssignment.status == LoyaltyStatus.Pending)
                            {
                                // An assignment from here (eFreq.cs from ThrowCheckEventInEFT) 
                                // is in the waiting status still and needs to be accepted/cleared
                                // on the server so that next update, it will show as Cleared and
                                // can be removed cleanly.
                                // 
                                // It is assumed that any rewards associated with the assignment are still 
                                // in memory and can be passed to the AcceptAndClose
                                //
                                // Known IB NRO issue may interfere, but have not observed in testing.
                                //
                                AcceptAndCloseImpl(openAssignment.assignmentIndex, transactionData);
                            }
                            else if (openAssignment.status == LoyaltyStatus.Accepted)
                            {
                                // An assignment from here (eFreq.cs from ......) is in an
                                // accepted state and needs to be closed to clear it up
                                // anything set to Accepted and less than current check
                                // will be closed properly.

                                // There can be multiple matches if we had checks which were Accepted but never closed, this was typically caused by the AcceptAndClose returning an error on finalize call 
                                if (!transactionData.IsQS)
                                {
                                    // Table-service checks only need a close here. QuickService
                                    // retries the full accept-and-close so that the pending
                                    // rewards are redeemed.
                                    CloseImpl(openAssignment.assignmentIndex, transactionData);
                                }
                                else
                                {
                                    // For context: this is an error flow, close on a QuickService transaction has errored
                                    // The best behavior is to try to Accept again, which will eventually close the check and redeem the rewards if the uncleared
                                    // accepted rewards are for the checkId that is getting finalized

                                    AcceptAndCloseImpl(openAssignment.assignmentIndex, transactionData);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Send a close if we have no open assignments.
                    // This means that we likely didn't have anything to assign...

                    // Alternatively we had no open assignments, this is a scenerio where we assigned without rewards, and when we attempted accept/close it would fail at the DB level
                    if (!transactionData.IsQS)
                    {
                        CloseImpl(transactionData.AssignmentID, transactionData);
                    }
                    else
                    {
                        // For context: this is an error flow, close on a QuickService transaction has errored
                        // The best behavior is to try to Accept again, which will eventually close the check and redeem the rewards if the uncleared
                        // accepted rewards are for the checkId that is getting finalized
                        AcceptAndCloseImpl(transactionData.AssignmentID, transactionData);
                    }
                }
            }

        }

        // Perform an accept and close on a particular assignment
        void AcceptAndCloseImpl(int assignmentId, eFreqTransactionData transactionData)
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnclosed("AcceptAndCloseImpl - " + transactionData.CheckID + ", " +
                                    transactionData.CardNumber);
            
            try
            {
                // Get accpeted rewards from ours...
                List<AcceptedReward> acceptedRewards = new List<AcceptedReward>();
                List<RejectedReward> rejectedRewards = new List<RejectedReward>();
                

                // When a backup exists, its lists replace the empty defaults and are sent as
                // stored. Without one, empty lists are sent.
                RewardsBackup storedRewardsBackup = RewardsBackupHandler.GetRewardsBackup((int)transactionData.CheckID, transactionData.CardNumber);
                if (storedRewardsBackup != null)
                {
                    acceptedRewards = storedRewardsBackup.AcceptedRewards;
                    rejectedRewards = storedRewardsBackup.RejectedRewards;
                }

                // revisedCheckTotal is the discounted total of the check detail as it stands now,
                // not the total sent at Assign time.
                var detail = new eFrequency.CheckDetailOps(transactionData.CheckDetailInfo);
                // The accept part and the close part each get their own request id.
                _api.TxAcceptClose(System.Guid.NewGuid(),
                    new TxAcceptRequest
                    {
                        companyId = this._companyId,
                        storeId = this._storeId,
                        assignmentIndex = assignmentId,
                        autoAssign = false,
                        cardNumber = transactionData.CardNumber,
                        checkID = (int)Utils.GetHumanReadableId((int)transactionData.CheckID),
                        dateOfBusiness = transactionData.DateOfBusiness,
                        rewardsAccepted = acceptedRewards,
                        rewardsRejected = rejectedRewards
                    },
                    System.Guid.NewGuid(),
                    new TxCloseRequest
                    {
                        assignmentIndex = assignmentId,
                        cardNumber = transactionData.CardNumber,
                        employeeID = transactionData.EmployeeID,
                        gcTenderAmount = Convert.ToDecimal(transactionData.GiftCardTenderAmount),
                        checkID = (int)Utils.GetHumanReadableId((int)transactionData.CheckID),
                        revisedCheckTotal = Convert.ToDecimal(detail.GetDiscountedTotal()),
                        tableID = (int)Utils.GetHumanReadableId((int)transactionData.TableID),
                        dateOfBusiness = transactionData.DateOfBusiness
                    });
                // The backup is removed only for QuickService, and only after the call succeeds. A
                // failed call keeps it for the next attempt.
                if (transactionData.IsQS)
                {
                    RewardsBackupHandler.Remove((int)transactionData.CheckID);
                }
                // send a message saying we are ok.
                _debout.Write("AcceptAndCloseImpl successful");

            }
            catch (Exception ex)
            {
                _debout.WriteException("AcceptAndCloseImpl", ex, "AcceptAndCloseImpl", 599);
                throw;
            }
            finally
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnclosed("AcceptAndCloseImpl", false);
            }
        }

        // Close an assignment id without an accept.
        void CloseImpl(int assignmentId, eFreqTransactionData transactionData)
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnclosed("CloseImpl - " + transactionData.CheckID + ", " +
                                 transactionData.CardNumber);
                
            try
            {
                var detail = new eFrequency.CheckDetailOps(transactionData.CheckDetailInfo);
                _api.TxClose(System.Guid.NewGuid(),
                new TxCloseRequest
                {
                    assignmentIndex = assignmentId,
                    cardNumber = transactionData.CardNumber,
                    employeeID = transactionData.EmployeeID,
                    gcTenderAmount = Convert.ToDecimal(transactionData.GiftCardTenderAmount),
                    checkID = (int)Utils.GetHumanReadableId((int)transactionData.CheckID),
                    revisedCheckTotal = Convert.ToDecimal(detail.GetDiscountedTotal()),
                    tableID = (int)Utils.GetHumanReadableId((int)transactionData.TableID),
                    dateOfBusiness = transactionData.DateOfBusiness
                });

                // send a message saying we are ok.
                _debout.Write("CloseImpl successful");

            }
            catch (Exception ex)
            {
                _debout.WriteException("CloseImpl", ex, "CloseImpl", 632);
                throw;
            }
            finally
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnclosed("CloseImpl", false);
            }
        }

        // deleting a transaction that has errored or is in a void
        void DeleteImpl(eFreqTransactionData transactionData)
        {
            // This check comes before logging because the log line dereferences transactionData.
            if (transactionData == null)
            {
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.debug, "DeleteImpl called with null transactionData!");
                throw new ArgumentNullException("transactionData");
            }

            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnclosed("DeleteImpl - " + transactionData.CheckID + ", " +
                                    transactionData.CardNumber);
            try
            {
                // Since we do not know the related assignment -- this the default
                // case in the void and failure situation -- we must clean all open
                // but unprocessed transactions away.

                List<OpenAssignment> openAssignments = GetOpenAssignments(transactionData.CardNumber);
                // Every assignment on this card that is not Deleted and has the same business date
                // is deleted, whatever its check number.
                foreach (OpenAssignment openAssignment in openAssignments ?? new List<OpenAssignment>())
                {
                    _debout.Write("DeleteImpl - open assignment with Index of {0}, CheckNumber: {1}, Status: {2}, DOB: {3}, for cardNumber: {4} at Store: {5} with Transaction DOB of {6}", 
                        openAssignment.assignmentIndex, openAssignment.checkNumber, openAssignment.status, openAssignment.dateOfBusiness, transactionData.CardNumber, openAssignment.storeId, transactionData.DateOfBusiness);

                    // Only the date parts are compared, so a business date stored with a time of
                    // day still matches the same calendar day. Assignments from other days are
                    // kept.
                    if (openAssignment.status != LoyaltyStatus.Deleted)
                    {
                        // see if there is an open assignment for the transaction & date of
                        // business...yesterday's unprocessed transaction should not be
                        // deleted.
                        // rewardtrak: Just removing Time from Date while comparing
                        if (openAssignment.dateOfBusiness.Date == transactionData.DateOfBusiness.Date)
                        {
                            _debout.Write("DeleteImpl - calling api to delete the open assignment");
                            // Check number and date come from the server's open assignment, and
                            // the card comes from the transaction. One failed delete stops the
                            // loop and skips the rest.
                            _api.TxDelete(System.Guid.NewGuid(),
                                new TxDeleteRequest
                                {
                                    assignmentIndex = openAssignment.assignmentIndex,
                                    cardNumber = transactionData.CardNumber,
                                    dateOfBusiness = openAssignment.dateOfBusiness,
                                    checkID = openAssignment.checkNumber
                                });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("DeleteImpl", ex, "DeleteImpl", 674);
                throw;
            }
            finally
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnclosed("DeleteImpl", false);
            }
        }
        public string GetReport(string cardNumber)
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnclosed("GetReport - " + cardNumber);

            try
            {
                // The business date comes from the settings, not from any transaction. The report
                // text is returned as received, which may be null.
                var response = _api.TxReport(
                    System.Guid.NewGuid(),
                    new TxReportRequest
                    {
                        cardNumber = cardNumber,
                        dateOfBusiness = _settings.DOB

                    });

                global::ObdaTra.LoyaltyLog.Writer.Write(3,"Report Text = {0}", response.reportText);
                return response.reportText;

            }
            catch (Exception ex)
            {
                _debout.WriteException("GetReport", ex, "GetReport", 699);
                throw;
            }
            finally
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteFunctionEnclosed("GetReport", false);
            }
        }
    }
}
