/*
 * Assigns loyalty cards to checks and reacts to comp, promo and order events coming from the POS
 * host. A card read enters through VerifyAndAssignLoyaltyCard and is verified with
 * OnLoyaltyVerificationDone as the callback. On success it flows through ApplyLoyaltyToCheck into
 * AssociateCardNumberWithCheck and AssignCheckToLoyaltyMemberAccount, and it switches to offline
 * processing when the loyalty server is down or the assignment returns the offline code.
 * Forgotten-card handling uses the same assignment path, with a generated claim id in place of a
 * card number. Comp, promo and order events find the card stored on a check and hand that check to
 * ProcessCheckThread, on the thread pool or inline. The methods share the currentCheckId,
 * CurrentEmployee and pending queue, table and check fields, so an order event must record a
 * pending check before a later non-positive check id can resume it.
 */
using INTERCEPTACTIVITYLib;
using System;
using System.Linq;
using TelteBex;
using System.Windows.Forms;
using DaltaDex;
using AlohaFOHLib;
using InterceptPrinting;

using RalreTia;
using Amib.Threading;
using LoyaltyVerification;
using LoyaltyResults;
using ClaimCodes;
using Locking;

namespace BraviRel
{
    public partial class AlohaActivityHandler : IInterceptAlohaActivityVer2_18, IInterceptAlohaActivityVer2_17, IInterceptAlohaActivityVer2_16, IInterceptAlohaActivityVer2_15, IInterceptAlohaActivityVer2_14, IInterceptAlohaActivityVer2_13, IInterceptAlohaActivityVer2_12, IInterceptAlohaActivityVer2_11, IInterceptAlohaActivityVer2_10, IInterceptAlohaActivityVer2_9, IInterceptAlohaActivityVer2_8, IInterceptAlohaActivityVer2_7, IInterceptAlohaActivityVer2_6, IInterceptAlohaActivityVer2_5, IInterceptAlohaActivityVer2_4, IInterceptAlohaActivityVer2_3, IInterceptAlohaActivityVer2_2, IInterceptAlohaActivityVer2, IActivityLicense, IInterceptAlohaPrinting2, IInterceptAlohaPrinting, IInterceptPrintLicense
    {
        /// <summary>
        /// Result code from the card assignment call that means the assignment could not reach the
        /// server. Callers compare against it to take the offline path instead of treating the code
        /// as a failure. AssignCheckToLoyaltyMemberAccount also excludes it from the abort check.
        /// </summary>
        private const int AssignResultOffline = -101;

    	/// <summary>
    	/// Entry point for a scanned, swiped or typed loyalty card. It packs the arguments into a
    	/// LoyaltyVerificationState and starts verification, whose callback does the actual check
    	/// assignment. Card number and track data are masked before logging.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void VerifyAndAssignLoyaltyCard(bool isManualCardEntry, string loyaltyCardNumber, string trackData, int checkId, bool redeem, bool isSVGC)
        {

            logWriter.WriteFunctionStart("VerifyAndAssignLoyaltyCard", isManualCardEntry, 
                TelteBex.Utils.MaskCreditCardNumber(loyaltyCardNumber), TelteBex.Utils.MaskCardTrack(trackData), checkId, redeem, isSVGC);

            LoyaltyVerificationState state = new LoyaltyVerificationState(connection, CurrentEmployee) 
            { 
                CheckId = checkId, 
                IsManualCardEntry = isManualCardEntry, 
                LoyaltyCardNumber = loyaltyCardNumber, 
                LoyaltyCardTrackData = trackData, 
                Redeem = redeem, 
                IsStoredValueGC = isSVGC 
            };

            // This can return early without verifying when the connection is not ready or the
            // check id is below 1. The barcode flag below is still cleared in both cases.
            VerifyAndAssignMember(state);

            // when this method is called for manaul mode, global barcode is off
            // when this method is called for opos mode, we need to turn off the
            // blocking global barcode verification because otherwise we would 
            // move faster than barcode verification and would get the check number wrong
            if (barcodeInterceptor != null)
            {
                // Cleared on every path once verification has been started or skipped. If it
                // stayed set, later global barcode verification would stay blocked.
                barcodeInterceptor.BarcodeInProcess = false;
            }
            logWriter.WriteFunctionEnd("VerifyAndAssignLoyaltyCard");
        }

    	/// <summary>
    	/// Requests a member reward printout for a card and shows the server's reply on the POS.
    	/// The return value reports only whether an exception occurred. A non-zero result code or
    	/// an empty card number still returns true, and only a thrown exception returns false.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool PrintMemberRewardInformation(int referenceNum, string cardNumber)
        {
            bool success = false;
            try
            {
                if (!string.IsNullOrEmpty(cardNumber))
                {
                    logWriter.Write("PrintMemberRewardInformation.CardNumber == {0}, check or empId = {1}", cardNumber, referenceNum);

                    // referenceNum is passed through unchanged; the log line treats it as either a
                    // check id or an employee id.
                    ZallenixLoyaltyResult aResult = cashierActivity.MemberRewardPrint(referenceNum, cardNumber);

                    // Any non-zero code counts as a failure, and the server's own message is shown
                    // to the user rather than a fixed text.
                    if (aResult.Code != 0)
                    {
                        logWriter.Write("PrintMemberRewardInformation MemeberRewardPrint. Unable to print member report for cardnumber {0}., error={1}",
                                                cardNumber, aResult.Message);
                        ShowAlohaMessage(aResult.Message);                                               
                    }
                    else
                    {
                        ShowAlohaMessage("Member report received");
                    }
                }
                else
                {
                    logWriter.Write("PrintMemberRewardInformation CardNumber is empty.");
                }
                success = true;
            }
            catch (Exception ex)
            {
                logWriter.WriteException("PrintMemberRewardInformation", ex, "PrintMemberRewardInformation", 1565);
                // Stops the wait screen only on the exception path; the normal path leaves it to
                // whatever started it.
                WaitScreenEx.Stop();
            }
            return success;
        }
        
    	/// <summary>
    	/// Guards, then starts verification. Work stops without any message when the server
    	/// connection is not ready or the check id is not positive, for example 0 from an unopened
    	/// check. Otherwise a new ManualCardEntryApproval is built each call and given
    	/// OnLoyaltyVerificationDone to report back.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void VerifyAndAssignMember(LoyaltyVerificationState state)
        {
            // check Atgconnect server is up
            if(!connection.IsReady)
            {
                logWriter.Write(LogSeverityLevel.Warning, "VerifyManualCard: ZallenixConnect is not ready");
                return;
            }
            if (state.CheckId < 1)
            {
                logWriter.Write(LogSeverityLevel.Error, "VerifyAssignMember state.CheckId Invalid!");
                return;
            }
            logWriter.Write("VerifyAssignMember");

            ManualCardEntryApproval verifier = new ManualCardEntryApproval(connection, logWriter, settings, AtgSettings.Instance.AlohaIniSettings);

            verifier.Verify(state, OnLoyaltyVerificationDone);
        }
        
    	/// <summary>
    	/// Verification callback. Success applies the card to the check named in the state, using
    	/// the current local terminal id. Failure only stops the wait screen, and any other result
    	/// value is logged and ignored.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnLoyaltyVerificationDone(VerificationResult result, LoyaltyVerificationState state)
        {
            logWriter.Write("OnManualCardEntryVerificationDone result={0} redeem={1}", result, state.Redeem);
            switch (result)
            {
                case VerificationResult.VerificationSucceeded:
                    // The terminal id is read at callback time, not when verification started.
                    ApplyLoyaltyToCheck(state.CheckId,
                        state.LoyaltyCardNumber, state.LoyaltyCardTrackData,
                        state.Redeem, state.IsStoredValueGC, AlohaFohObj.GetCurrentLocalStateId());
                    break;
                case VerificationResult.VerificationFailed:
                    WaitScreenEx.Stop();
                    break;
            };
        }

    	/// <summary>
    	/// Tells the user that the card already belongs to another check, shown with its
    	/// human-readable id. The catch repeats the same text built by concatenation, so a message
    	/// is still shown if the formatted version throws.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowCardAlreadyAssigned(int checkNum, string cardNumer)
        {
            try
            {
                string str = "This card : {0}, is already assigned to check {1}, please close that check to reassign this card.";
                str = string.Format(str, cardNumer, TelteBex.Utils.GetHumanReadableId(checkNum));
                cashierActivity.StopWaitAndShowMessage(str);
            }
            catch (Exception)
            {
                cashierActivity.StopWaitAndShowMessage("This card : " + cardNumer +
                    ", is already assigned to check " + TelteBex.Utils.GetHumanReadableId(checkNum) +
                    ", please close that check to reassign this card.");
            }
            
        }


    	/// <summary>
    	/// Puts a verified card on a check. It rejects calls with neither card number nor track
    	/// data, and stops when the card is assigned to a different check in this store. Otherwise
    	/// it starts the wait screen and takes the online path (name lookup, assignment, screen
    	/// notification) or the offline path (offline transaction placed on the check).
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ApplyLoyaltyToCheck(int checkId,
            string loyaltyCardNumber, string loyaltyCardTrackData, bool redeem, bool isSvgc,
            int termId)
        {
            logWriter.WriteFunctionStart("ApplyLoyaltyToCheck", loyaltyCardNumber);

            // Both values must be empty to reject. A call with only track data passes, and the
            // following steps then run with an empty card number.
            if (string.IsNullOrEmpty(loyaltyCardNumber) && string.IsNullOrEmpty(loyaltyCardTrackData))
            {
                logWriter.Write(LogSeverityLevel.Error,
                "ApplyLoyaltyToCheck called with empty Loyalty Card Number and Magcard Track Record.");
                logWriter.WriteFunctionEnd("ApplyLoyaltyToCheck");
                ShowAlohaMessage(LoyaltyConstants.FailedScanBarcodeMagCardMessage);
                return;
            }
            int assignedCheckId;

            // Re-applying a card to the check it already belongs to is allowed. Only a match on
            // another check id stops the call, and it does so before the wait screen is started.
            if (cashierActivity.IsCardAssignedInThisStore(loyaltyCardNumber, checkId, termId, out assignedCheckId)
                && checkId != assignedCheckId)
            {
                ShowCardAlreadyAssigned(assignedCheckId, loyaltyCardNumber);
                return;
            }

            try
            {
                // The wait screen is started without its usual flag for stored-value gift cards.
                WaitScreenEx.Start(!isSvgc);
                // Online state is checked once here. An assignment that later returns the offline
                // code is handled inside AssociateCardNumberWithCheck instead.
                bool actualOnline = IsBOHLoyaltyServerOnline();
                bool exception = false;

                if (actualOnline)
                {
                    try
                    {
                        // Defaults are preset in case the lookup leaves them unset.
                        // AssociateCardNumberWithCheck also replaces empty names with the same
                        // defaults.
                        string firstName = LoyaltyConstants.DefaultFirstName;
                        string lastName = LoyaltyConstants.DefaultLastName;

                        // Make server call
                        cashierActivity.GetFirstNameLastName(loyaltyCardNumber, out firstName,
                            out lastName);

                        // Passing true queues a handler that puts the card on the POS check once
                        // assignment completes.
                        AssociateCardNumberWithCheck(checkId, 
                            loyaltyCardNumber, loyaltyCardTrackData, 
                            firstName, 
                            lastName,
                            true, // adds card on check without an inquiry with aloha
                            redeem,
                            isSvgc,
                            termId);

                        // Request the employee's home screen.
                        cashierActivity.SendScreenStateNotification(
                            GetMinTerminalId(), 
                            loyaltyCardNumber, 
                            FOHScreenState.Detail);

                    }
                    catch (Exception ex)
                    {
                        exception = true;
                        logWriter.WriteException("ApplyLoyaltyToCheck threw",
                            ex,
                            "ApplyLoyaltyToCheck",
                            1685);
                        // On the online path only this failure path stops the wait screen inside this method.
                        WaitScreenEx.Stop();
                    }
                }
                else
                {
                    // Offline the card goes on the check as an offline transaction, as in
                    // MoveLoyaltyCard; either message also stops the wait screen.
                    logWriter.Write("Processing Card Information Offline", loyaltyCardNumber);
                    // A null transaction skips the placement call thanks to short-circuit
                    // evaluation and shows the configurable failure message.
                    eFreqTransactionData offlineTran = cashierActivity.OfflineProcess.CreateOfflineTransaction(checkId, loyaltyCardNumber, loyaltyCardTrackData, null, termId);
                    if (offlineTran != null && cashierActivity.OfflineProcess.PutOfflineCardInfoOnCheck(checkId, (int)offlineTran.CheckDetailInfo.QueueId,
                        (int)offlineTran.CheckDetailInfo.TableId, loyaltyCardNumber, loyaltyCardTrackData, offlineTran, null, termId))
                    {
                        ShowAlohaMessage(GetOfflineProcessingMessage());
                    }
                    else
                    {
                        ShowAlohaMessage(settings.GetStringValue("OfflineMessageOnScreen", LoyaltyConstants.FailedToProcessCardTryAgain));
                    }
                }

            }
            catch (Exception ex)
            {
                // Catches failures outside the inner online try, such as starting the wait screen,
                // the online-state check or any offline step, so they are only logged.
                logWriter.WriteException("ApplyLoyaltyToCheck", ex, "ApplyLoyaltyToCheck", 1692);
            }
            logWriter.WriteFunctionEnd("ApplyLoyaltyToCheck");

        }


        /// <summary>
        /// called when the member card has been read and/or verified
        /// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void AssociateCardNumberWithCheck(int checkId, string cardNumber,
            string magCard, string firstName, string lastName, 
            bool addCardOnPOSCheck, bool redeem, bool isSVGC, int termId)
        {
            //requiredData from Aloha
            RequiredData requiredData = RequiredData.GetRequiredData(
                AlohaFohObj,
                AlohaFohObj.GetCurrentLocalStateId(),
                checkId);

            // These shared fields are overwritten on every call, so later code reading them sees
            // the most recently associated check.
            currentCheckId = requiredData.CheckId;
            CurrentEmployee = requiredData.EmpId;

            //eFreqData
            eFreqTransactionData eFreqData = cashierActivity.EFreqTransactionMapHandler.GetTransaction((uint)checkId);
            // A transaction already mapped to this check is reused, so redeem and stored-value
            // flags set here overwrite earlier values on it.
            if (eFreqData == null)
            {
                logWriter.Write("AssociateCardNumberWithCheck: TransactionData found to be null, will PopulateNewEFreqTransactionData");
                eFreqData = cashierActivity.PopulateNewEFreqTransactionData(redeem, cardNumber, magCard, requiredData, false, false);
            }
            cashierActivity.UpdateAssignmentIdForCard(
                requiredData.CheckId,
                cardNumber,
                ref eFreqData,
                termId);
            eFreqData.Redeem = redeem;
            eFreqData.IsStoredValueGC = isSVGC;
            // Saved back to the map before the server call, so AssignCardToCheck and later lookups
            // see the updated flags.
            cashierActivity.EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(eFreqData);

            LoyaltyMemberInfo[] loyaltyInfoArray = new LoyaltyMemberInfo[1];
            loyaltyInfoArray[0].CardNumber = cardNumber;

            if (string.IsNullOrEmpty(firstName))
            {
                firstName = LoyaltyConstants.DefaultFirstName;
            }
            if (string.IsNullOrEmpty(lastName))
            {
                lastName = LoyaltyConstants.DefaultLastName;
            }

            // For example, an empty first name and "Smith" become the default first name, a space,
            // then "Smith".
            loyaltyInfoArray[0].Name = firstName + " " + lastName;

            if (addCardOnPOSCheck)
            {
                // The handler is queued before the assignment call, so it is registered whatever
                // the assignment result is.
                cashierActivity.LoyaltyAssignHandlers.Add(new CardAssignHandlerPutsCardOnCheck(requiredData.CheckId, loyaltyInfoArray));
            }

            int ret = AssignCheckToLoyaltyMemberAccount(requiredData.CheckId, cardNumber, magCard, redeem, eFreqData);

            if (ret == AssignResultOffline)
            {
                logWriter.Write("Processing Card Information is Offline", cardNumber);

                // Looked up again after the update above, and passed to the offline placement and
                // print text.
                eFreqTransactionData aData = cashierActivity.GetEFreqTransactionMapHandler().GetTransaction((uint)checkId);

                // May cause a blank card to be assigned, which fail to verify when online again.
                if (!cashierActivity.OfflineProcess.PutOfflineCardInfoOnCheck(currentCheckId, (int)eFreqData.CheckDetailInfo.QueueId, 
                    (int)eFreqData.CheckDetailInfo.TableId, cardNumber, magCard, 
                    aData, requiredData, AlohaFohObj.GetCurrentLocalStateId()))
                {
                    string sMsg = settings.GetStringValue
                                    ("OfflineMessageOnScreen",
                                                    LoyaltyConstants.FailedToProcessCardTryAgain);
                    ShowAlohaMessage(sMsg);
                }
                else
                {
                    ShowAlohaMessage(GetOfflineProcessingMessage());
                }

                // Runs whether or not offline placement succeeded.
                cachedAlohaFohObject.SetLoyaltyPrintText(aData);
            }
        }

        /// <summary>
        /// Attaches a card number to a check
        /// </summary>
        /// <param name="checkId">The check id to which we are assigning the card</param>
        /// <param name="cardNumber">The card number</param>
        /// <returns>Returns the result code of the assignment.</returns>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int AssignCheckToLoyaltyMemberAccount(int checkId,
            string cardNumber, string magCard, bool redeem,
            eFreqTransactionData transactionData)
        {
            logWriter.Write("AssignCheckToLoyaltyMemberAccount {0}", cardNumber);
            ZallenixLoyaltyResult aResult = cashierActivity.AssignCardToCheck(
                    checkId,
                    cardNumber, magCard,
                    redeem,
                    transactionData, AlohaFohObj.GetCurrentLocalStateId()
                    );

            #region If aResult.message is "Server has already sent the card result message.  Do not send the VIP Verification message to aloha"

            // then the processing needs to be aborted
            if (aResult.Code != 0 && aResult.Code != AssignResultOffline)
            {
                logWriter.Write(LogSeverityLevel.Error,
                "AssignCheckToLoyaltyMemberAccount _cashierActivity.AssignCardToCheck returned {0}",
                aResult);

                RaiseAssignAbortIfFailed(aResult, checkId, cardNumber);
            }
            else
            {
                logWriter.Write(LogSeverityLevel.Verbose,
                "AssignCheckToLoyaltyMemberAccount The check: {0} is being Assigned to card: {1}",
                checkId, cardNumber);
            }

            #endregion If aResult.message is "Server has already sent the card result message.  Do not send the VIP Verification message to aloha"

            return Convert.ToInt32(aResult.Code);
        }


    	/// <summary>
    	/// Raises an assign-abort event only when the failure code has bits set in its second byte.
    	/// For example, code 0x0105 masks to 0x0100 and aborts, while code 5 masks to 0 and is only
    	/// logged by the caller.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RaiseAssignAbortIfFailed(ZallenixLoyaltyResult aResult, int checkId, string cardNumber)
        {
            long result = (aResult.Code & 0xff00);

            if (result != 0)
            {
                // Recorded on cashierActivity before the event is raised, so anything handling the
                // abort can read which check it concerns.
                cashierActivity.sendAssignCheckId = checkId;

                cashierActivity._assignAbortWrapper_AssignAbortEvent(
                   new AssignAbortArgs(checkId, (int)aResult.Code, aResult.Message));
            }


        }

    	/// <summary>
    	/// Assigns a generated claim id to a check whose guest has no card. It goes online or
    	/// offline depending on server state, and skips with a warning when no claim id could be
    	/// produced. The wait screen is stopped on every path.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void HandleForgottenCardAssignment(int checkId, int termId)
        {
            DeboutAlohaActivityMethod("HandleAssignForgottenCard - " + checkId, true);
            // An empty string here means claim code generation threw, since GetClaimId swallows
            // the exception.
            string claimId = GetClaimId(checkId);
            if (!string.IsNullOrEmpty(claimId))
            {
                if (IsBOHLoyaltyServerOnline())
                {
                    logWriter.Write(3, "HandleAssignForgottenCard Online");
                    AssignForgottenCardOnline(checkId, claimId, termId);
                }
                else
                {
                    logWriter.Write(3, "HandleAssignForgottenCard Offline");
                    cashierActivity.OfflineProcess.AssignForgottenCardOffline(checkId, claimId, AlohaFohObj.GetCurrentLocalStateId());
                }

            }
            else
            {
                logWriter.Write(LogSeverityLevel.Warning, "GetClaimId returned empty string");
            }

            WaitScreenEx.Stop();

            DeboutAlohaActivityMethod("HandleAssignForgottenCard", false);
        }

    	/// <summary>
    	/// Builds a claim id from the check's human-readable id and the current local time, so two
    	/// calls for the same check at different times can return different ids. Any exception is
    	/// logged as a warning and yields an empty string.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string GetClaimId(int checkId)
        {
            logWriter.Write(LogSeverityLevel.Verbose, "AAH GetClaimId called with check id {0}", checkId);
            string sClaimId = string.Empty;

            try
            {
                ClaimCodeBuilder claimCodeBuilder = new ClaimCodeBuilder(logWriter);
                sClaimId = claimCodeBuilder.GetClaimId((int)TelteBex.Utils.GetHumanReadableId(checkId), DateTime.Now);
            }
            catch (Exception ex)
            {
                logWriter.Write(LogSeverityLevel.Warning, "CashierActivity GetClaimId exception -> " + ex.Message);
            }
            logWriter.Write("GetClaimID returning :" + sClaimId);
            return sClaimId;
        }

    	/// <summary>
    	/// Online forgotten-card assignment. The claim id arrives as cardNumber and is used as both
    	/// the card number and the display name, because no member lookup is done. The transaction
    	/// is marked as a non-offline, non-redeem claim id before assignment, and the offline code
    	/// leads to offline forgotten-card placement.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void AssignForgottenCardOnline(int checkId, string cardNumber, int termId)
        {
			try
			{
				logWriter.Write(3, "LoyaltyX AssignForgottenCard {0}", cardNumber);

				// Uses the passed terminal id, whereas AssociateCardNumberWithCheck uses the
				// current local state id.
				RequiredData requiredData = RequiredData.GetRequiredData(
					AlohaFohObj,
					termId,
					checkId);

				this.currentCheckId = requiredData.CheckId;

				//eFreqData
				eFreqTransactionData eFreqData = cashierActivity.EFreqTransactionMapHandler.GetTransaction((uint)checkId);
				if (eFreqData == null)
				{
					eFreqData = cashierActivity.PopulateNewEFreqTransactionData(false, cardNumber, string.Empty, requiredData, true, false);
				}
				// Check details are always repopulated, even when an existing transaction was
				// found above.
				cashierActivity.PopulateEFreqCheckDetails(ref eFreqData, false, cardNumber, string.Empty, requiredData, termId);
				eFreqData.IsOfflineTransaction = false;
				eFreqData.Redeem = false;
				eFreqData.IsClaimID = true;

				LoyaltyMemberInfo[] loyaltyInfoArray = new LoyaltyMemberInfo[1];
				loyaltyInfoArray[0].CardNumber = cardNumber;
				loyaltyInfoArray[0].Name = cardNumber;

				// Always queued here, unlike AssociateCardNumberWithCheck where it depends on a
				// flag.
				cashierActivity.LoyaltyAssignHandlers.Add(new CardAssignHandlerPutsCardOnCheck(requiredData.CheckId, loyaltyInfoArray));

				int ret = AssignCheckToLoyaltyMemberAccount(requiredData.CheckId, cardNumber, string.Empty, false, eFreqData);

				if (ret == AssignResultOffline)
				{
					logWriter.Write("Processing Card Information is Offline", cardNumber);
					eFreqTransactionData aData = cashierActivity.GetEFreqTransactionMapHandler().GetTransaction((uint)checkId);
					cashierActivity.OfflineProcess.PutOfflineForgottenCardOnCheck(requiredData, cardNumber, aData);

					ShowAlohaMessage(GetOfflineProcessingMessage());

				}
			}
			catch (Exception ex)
			{
				// Any failure, including in offline placement, is only logged; the caller still
				// stops the wait screen.
				logWriter.WriteException("Exception in AssignForgottenCard - ", ex, "AssignForgottenCard", 1900);
			}
        }


    	/// <summary>
    	/// Overload that fills in this terminal's number from settings as the source terminal.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ApplyComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
			ApplyComp(AtgSettings.Instance.TermNum, ManagerId, EmployeeId, QueueId, TableId, CheckId, CompTypeId, CompId);
        }
	
    	/// <summary>
    	/// Handles a comp applied on a check. Events are ignored while cashierActivity.WeInitiated
    	/// is set. Otherwise the comp is recorded as pending, and the check is processed unless the
    	/// comp type is one of the loyalty program's own discount types.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ApplyComp(int sourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
			// Implements the Application Programming Interface (API) for ApplyComp
			if (cashierActivity.WeInitiated) {
				// Returns before any logging, so these calls leave no trace in the log.
				return;
			}
			try {

				DeboutAlohaActivityMethod(string.Format("AlohaActivity ApplyComp checkId={0}, CompTypeId={1}, CompId={2}", CheckId, CompTypeId, CompId), true);

				// handles failed delete comp
				cashierActivity.StorePendingApprovedComp(CheckId, CompTypeId, CompId);

				// Storing the pending comp comes first, so comps of the program's own type are
				// still recorded even though no processing follows.
				if (cashierActivity.IsDiscountEFreqType(DiscountType.Comp, CompTypeId)) {
					DeboutAlohaActivityMethod("ApplyComp returning since IsEFreq", false);

					return;
				}

				// UI is allowed only when the event came from this terminal.
				ProcessCheckInBackground(sourceTermId, EmployeeId, QueueId, TableId, CheckId, IsLocalTerminal(sourceTermId));

			}
			catch (Exception ex) {
				logWriter.Write(LogSeverityLevel.Warning, "Exception thrown in ApplyComp ->" + ex.Message);
			}
			finally {
				DeboutAlohaActivityMethod("ApplyComp", false);
			}
        }

    	/// <summary>
    	/// Finds the loyalty card stored on a check and runs ProcessCheckThread for it. It stops
    	/// silently for a check id below 1, a closed check, or a check with no card. It retains the
    	/// check in LoyaltyCheckTracker first, so a later VerifyId call may process it even once
    	/// closed.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ProcessCheckInBackground(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, bool showUI)
        {
            DeboutAlohaActivityMethod("StartProcessCheckThread", true);

            try
            {
                Amib.Threading.Func<ZallenixLoyaltyResult> processCheckFunc = null;

                if (CheckId < 1)
                {
                    return;
                }

                if (AlohaFohObj.IsCheckClosed(sourceTermId, CheckId))
                {
                    logWriter.Write("StartProcessCheckThread Check is closed");
                    return;
                }
                
                // get card stored on check
                // This accountNumber is the Card Number for Person + Card
                string accountNumber = AlohaFohObj.GetLoyaltyCardNumberFromCheck(sourceTermId, EmployeeId, CheckId);

                if (string.IsNullOrEmpty(accountNumber))
                {
                    DeboutAlohaActivityMethod("StartProcessCheckThread accountNumber = empty ", false);

                    return;
                }

                // store this check id so if POS calls VerifyId -> ProcessCheckThread we know this closed check id is ok to process
                LoyaltyCheckTracker.RetainLoyaltyCheck(CheckId);

                RequiredData requiredData = RequiredData.GetRequiredData(
                    AlohaFohObj,
                    sourceTermId,
                    CheckId,
                    TableId);

                // Placeholder result. Neither this value nor the inline result is used after the
                // branch.
                ZallenixLoyaltyResult aResult = new ZallenixLoyaltyResult(0, string.Empty, false, default(TransactionType));

                // With the pool enabled, the work is queued and this method returns straight away.
                // The finally block can then log the end before ProcessCheckThread has run, and
                // exceptions inside it are not caught by this try.
                if (useThreadPool)
                {
                    // The lambda captures requiredData and accountNumber as read here, not as they
                    // may be when the pool runs it.
                    processCheckFunc = () => ProcessCheckThread(sourceTermId, EmployeeId, QueueId, TableId, CheckId, requiredData, accountNumber, showUI);
                    SmtThreadPool.QueueWorkItem<ZallenixLoyaltyResult>(processCheckFunc);
                }
                else
                {
                    aResult = ProcessCheckThread(sourceTermId, EmployeeId, QueueId, TableId, CheckId, requiredData, accountNumber, showUI);
                }
            }
            catch (Exception ex)
            {
                logWriter.WriteException("StartProcessCheckThread", ex, "StartProcessCheckThread", 1981);
            }
            finally
            {
                DeboutAlohaActivityMethod("StartProcessCheckThread", false);
            }// finally
        }



    	/// <summary>
    	/// Overload that fills in this terminal's number from settings as the source terminal.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ApplyPromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
			ApplyPromo(AtgSettings.Instance.TermNum, ManagerId, EmployeeId, QueueId, TableId, CheckId, PromotionId, PromoId);
        }

    	/// <summary>
    	/// Same flow as ApplyComp for promotions, but with no pending-discount record. Promotions
    	/// of the program's own discount type end here, and others trigger check processing.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ApplyPromo(int sourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
			if (cashierActivity.WeInitiated) {
				return;
			}

			try {
				DeboutAlohaActivityMethod(string.Format("AlohaActivity ApplyPromo checkId={0}, PromotionId={1}, PromoId={2}", CheckId, PromotionId, PromoId), true);

				// Handle IsDiscountEFreqType requirement.                
				if (cashierActivity.IsDiscountEFreqType(DiscountType.Promo, PromotionId)) {
					logWriter.Write("ApplyPromo IsDiscountEFreqType true");
					return;
				}

				ProcessCheckInBackground(sourceTermId, EmployeeId, QueueId, TableId, CheckId, IsLocalTerminal(sourceTermId));

			}
			catch (Exception ex) {
				logWriter.Write(LogSeverityLevel.Warning, "Exception thrown in ApplyPromo ->" + ex.Message);
			}
			finally {
				DeboutAlohaActivityMethod("ApplyPromo", false);
			}
        }

    	/// <summary>
    	/// Overload that fills in this terminal's number from settings as the source terminal.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void DeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
			DeleteComp(AtgSettings.Instance.TermNum, ManagerId, EmployeeId, QueueId, TableId, CheckId, CompTypeId, CompId);
        }

    	/// <summary>
    	/// Only writes a log line; a removed comp triggers no check processing.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void DeleteComp(int sourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
			logWriter.Write("-----------------AlohaActivity DeleteComp checkId={0}, CompTypeId={1}, CompId={2}", CheckId, CompTypeId, CompId);
        }

    	/// <summary>
    	/// Overload that fills in this terminal's number from settings as the source terminal.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void DeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
			DeletePromo(AtgSettings.Instance.TermNum, ManagerId, EmployeeId, QueueId, TableId, CheckId, PromotionId, PromoId);
        }

    	/// <summary>
    	/// Only writes a log line; a removed promotion triggers no check processing.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void DeletePromo(int sourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
			logWriter.Write("-----------------AlohaActivity DeletePromo checkId={0}, PromotionId={1}, PromoId={2}", CheckId, PromotionId, PromoId);
        }

    	/// <summary>
    	/// Overload that fills in this terminal's number from settings as the source terminal.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void OrderItems(int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId)
        {
			OrderItems(AtgSettings.Instance.TermNum, EmployeeId, QueueId, TableId, CheckId, ModeId);
        }

    	/// <summary>
    	/// Records each order event on a check that carries a loyalty card. It remembers the check
    	/// as pending so that a later call with a non-positive check id can process it. For
    	/// example, an order on check 1234, queue 2, table 7 with a card stores those three ids,
    	/// and a following call with check id 0 processes check 1234.
    	/// </summary>
    	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void OrderItems(int sourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId)
        {
			try {
				DeboutAlohaActivityMethod("OrderItems - " + CheckId, true);
				if (CheckId <= 0) {
					// When returning from the offline loyalty table service screen, the check number must be less than 0 so we can continue on with the processing.
					if (pendingCheckId > 0) {
						ProcessCheckInBackground(sourceTermId, EmployeeId, pendingQueueId, pendingTableId, pendingCheckId, IsLocalTerminal(sourceTermId));
					}
					return;
				}
				// Set before the card lookup, so checks without a loyalty card are flagged too.
				AlohaFohObj.SetDataOnCheck(CheckId, "ItmsOrdered", "1");

				// This is the Card Number for Person + Card  Do not use accountNumber for card swipe id
				string accountNumber = AlohaFohObj.GetLoyaltyCardNumberFromCheck(sourceTermId, EmployeeId, CheckId);

				if (string.IsNullOrEmpty(accountNumber)) {
					// An order on a check without a card drops any earlier pending check.
					pendingCheckId = 0;
					pendingTableId = 0;
					pendingQueueId = 0;
					logWriter.Write("OrderItems accountNumber = empty ");
					return;
				}

				pendingCheckId = CheckId;
				pendingQueueId = QueueId;
				pendingTableId = TableId;

				// Also updates the shared current check, table and queue, which other code uses
				// outside card assignment.
				currentCheckId = CheckId;
				// on the order event things are saved in case there is a mix of tables not on loyalty card but must send lookup infor for tendering.
				lastTableId = TableId;
				lastQueueId = QueueId;
			}
			catch (Exception ex) {
				logWriter.Write(LogSeverityLevel.Warning, "Exception thrown in OrderItems ->" + ex.Message);
				// Any exception in this handler is treated as a lost remoting connection, whatever
				// its cause.
				remotingConnStatus.ProcessRemotingServerConnDown();
			}
			finally {
				DeboutAlohaActivityMethod("OrderItems", false);
			}
        }

    }
}
