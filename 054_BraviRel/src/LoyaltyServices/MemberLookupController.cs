/*
 * Runs a loyalty member search at the POS. DisplayMemberEntryDialog shows an entry screen. When
 * that screen finishes, its DialogDone handler builds a query from the entered values and sends it
 * through the remote eFreq transaction object. It then blocks in a 100 ms pump-and-sleep loop
 * until the lookup complete or abort handler sets _timerFlag, or until the configured timeout
 * passes. A completed result opens a selection screen, and picking a member either prints reward
 * information or queues linking the card to the check on a thread pool. The handlers accept only
 * events whose check id matches the current check for the stored terminal, and they pass results
 * back through static fields, so pending results are cleared before each entry screen and the
 * flags are reset after each search.
 */
#region Using directives

using System;
using System.Windows.Forms;

using TelteBex;
using RalreTia;
using SyveTix;
using AlohaFOHLib;

using DaltaDex;
using System.Threading;

using BraviRel;
using AlohaFOHObject = BraviRel.AlohaFOHObject;

#endregion

namespace LoyaltyServices
{
    /// <summary>
    /// Per-search state (check id, terminal, open screens, print or link choice) lives in instance
    /// fields, but the result arguments are static, so every instance reads and writes the same
    /// pending results.
    /// </summary>
    class MemberLookupController
    {
        private ILogWriter logWriter;

        private AlohaFOHObject alohaFOHObj;
        private CashierActivity posActivityObj;
        private AlohaActivityHandler alohaActivityHandler;

        /// <summary>
        /// Both wrappers are created once in the constructor with this instance's handlers
        /// attached. SubscribeLookupEvents and RemoveLookupHandlers attach and detach them on the
        /// transaction object taken from remoteInterfaces for each search.
        /// </summary>
        private LookupCompleteWrapper _eFreqTransaction_LookupComplete_Wrapper;
        private LookupAbortWrapper _eFreqTransaction_LookupAbort_Wrapper;
        private RemoteInterfaces remoteInterfaces;

        /// <summary>
        /// Only the complete handler sets this, after its check id test passes.
        /// MemberEntry_DialogDone needs it together with a non-null _lookupCompleteArgs before it
        /// shows results.
        /// </summary>
        private Boolean _lookupCompleted = false;
        /// <summary>
        /// Set by the complete handler or by a matching abort. The wait loop in
        /// SearchMemberOnFrequencyServer polls it to stop early, and MemberEntry_DialogDone clears
        /// both flags in its finally block.
        /// </summary>
        private Boolean _timerFlag = false;
        /// <summary>
        /// Set per entry dialog: true prints reward information for the chosen member, false links
        /// the member's card to the check.
        /// </summary>
        private Boolean displayRewardInfo;
        private int lookupCheckId;
        private int lookupTermId;
        private MemberEntryScreen memberEntry;
        private MemberLookupSelection memSelect;
        /// <summary>
        /// Static, so the handlers of any instance and the static accessors below share one pending
        /// complete result and one pending abort result.
        /// </summary>
        private static LookupCompleteArgs _lookupCompleteArgs;
        private static LookupAbortArgs _lookupAbortArgs;

        /// <summary>
        /// Only wires the wrappers to this instance's handlers. Nothing is attached to a
        /// transaction object until SubscribeLookupEvents runs during a search.
        /// </summary>
        public MemberLookupController(AlohaActivityHandler aahO, CashierActivity paO, AlohaFOHObject afohO, RemoteInterfaces ri, ILogWriter lwO)
        {
            memSelect = null;
            
            logWriter = lwO;

            alohaFOHObj = afohO;
            posActivityObj = paO;
            alohaActivityHandler = aahO;
            
            this.remoteInterfaces = ri;
            
            //Subscribe to the Loyalty Lookup Complete Event
            _eFreqTransaction_LookupComplete_Wrapper = new LookupCompleteWrapper();
            _eFreqTransaction_LookupComplete_Wrapper.LookupCompleteEvent += new LookupCompleteDelegate(_eFreqTransaction_LookupCompleteEvent);
            
            //Subscribe to the Loyalty Lookup Abort Event
            _eFreqTransaction_LookupAbort_Wrapper = new LookupAbortWrapper();
            _eFreqTransaction_LookupAbort_Wrapper.LookupAbortEvent += new LookupAbortDelegate(_eFreqTransaction_LookupAbortEvent);
        }

        /// <summary>
        /// Builds a new entry screen and replaces memberEntry. If construction or wiring throws,
        /// the error is logged and memberEntry is returned as it stands. It is null when the
        /// constructor failed, so the Show call in DisplayMemberEntryDialog then throws and is
        /// caught there.
        /// </summary>
        private MemberEntryScreen GetMemberEntryScreen(
            string promptString_i,
            AtgDialogOptions atgDialogOptions_i,
            ILogWriter logFile_i,
            memberLookupType memLookupType_i)
        {
            try
            {
                memberEntry = null;

                memberEntry = new MemberEntryScreen(promptString_i, atgDialogOptions_i, logWriter, memLookupType_i);
                memberEntry.DialogDone += new AtgDialogDoneDel(MemberEntry_DialogDone);
                memberEntry.HideDontClose = true;
                memberEntry.ResetTimeoutEvent += new ResetLogOutTimerDelegate(this.alohaActivityHandler.ResetLogoutTimer);
                // Removed again in MemberEntry_DialogDone. Removing with a newly built delegate
                // works because delegates compare equal by target and method.
                this.alohaActivityHandler.ExitOnPosForcedLogOut += new PosForcedLogOut(this.memberEntry.PosForcedTimeOut);
            }
            catch (Exception ex)
            {
                logWriter.WriteException("GetMemberRewardsScreen",
                    ex,
                    "GetMemberEntryScreen",
                    57);
            }

            return memberEntry;
        }

        /// <summary>
        /// Returns nothing. The outcome is left in _lookupCompleted, _lookupCompleteArgs and
        /// _lookupAbortArgs for MemberEntry_DialogDone to read once the wait ends.
        /// </summary>
        public void SearchMemberOnFrequencyServer(MemberEntryScreen memberEntry, memberLookupType memberLookupType_i, int termId)
        {
            // With this flag off nothing is sent, so the caller finds _lookupCompleted false and
            // reports an unsuccessful request.
            if (!FeatureFlags.FeatureFlags.IsEnabled(628))
                return;
            if (AlohaActivityHandler.IsBOHLoyaltyServerOnline())
            {
                //Subscribe to the Loyalty Lookup Complete Event
                SubscribeLookupEvents();

                // Value1 holds the card number, phone, email or first name. Value2 is read for
                // every type but used only by the name search.
                string first = memberEntry.Value1;
                string last = memberEntry.Value2;

                string data = string.Empty;

                // A card number is sent bare, while name, phone and email are wrapped in small XML
                // fragments. For example, first Ann and last Lee give
                // <name><first>Ann</first><last>Lee</last></name>. Any other lookup type leaves
                // data empty.
                switch (memberLookupType_i)
                {
                    case memberLookupType.memberLookupCardNumber:
                        data = first;
                        break;
                    case memberLookupType.memberLookupName:
                        data = string.Format("<name><first>{0}</first><last>{1}</last></name>", first, last);
                        break;
                    case memberLookupType.memberLookupPhone:
                        data = string.Format("<phone>{0}</phone>", first);
                        break;
                    case memberLookupType.memberLookupEmail:
                        data = string.Format("<email>{0}</email>", first);
                        break;
                }

                // The event handlers later compare incoming events against this same value, since
                // both read the current check for the terminal passed in as lookupTermId.
                int tranID = alohaFOHObj.GetCurrentCheckIdFromLocalState(termId);

                ZallenixLoyaltyResult at_i = remoteInterfaces.GetNewEFreqTransactionObject().LookUpMember(tranID, data);
                
                //LookUpMember is asynchronous, wait until the complete event or the timeout to get the result
                int timeoutVal = AtgSettings.Instance.GetClientServiceProviderSetting("Efreq").GetIntValue("WaitScreenTimeout", 30);
                // The setting defaults to 30 seconds and is raised to at least 10. For example, a
                // setting of 5 gives Math.Max(5, 10) * 1000 = 10000 ms.
                int timeout = Math.Max(timeoutVal, 10) * 1000;
                // Because the counter starts at 100, the loop sleeps timeout/100 - 1 times: 10000
                // ms gives 99 sleeps, about 9.9 seconds, and the default 30 gives 299.
                int totalTime = 100; //0.1 s time interval
                while (totalTime < timeout)
                {
                    // Pumping window messages keeps screens painting and input handled while this
                    // thread is held in the loop.
                    Application.DoEvents();

                    Thread.Sleep(100);
                    totalTime += 100;

                    if (_timerFlag)
                        break;
                }

                // Runs after an early exit or a timeout alike, so the handlers stay attached for
                // one search only.
                UnsubscribeLookupEvents();
                
                logWriter.Write("Member Lookup Search");
                
            }
            else
            {
                // Stops the wait screen that MemberEntry_DialogDone started. The caller then also
                // takes its not-completed branch and shows its own message.
                WaitScreenEx.Stop();
                logWriter.Write(TelteBex.LogSeverityLevel.Debug, "SearchMemberOnFrequencyServer: Loyalty is offline");
                this.alohaActivityHandler.ShowAlohaMessage("Loyalty is offline, cannot complete the search");
            }
        }

        public void SubscribeLookupEvents()
        {
            DaltaDex.IeFreqTransaction _efTrans = this.remoteInterfaces.GetNewEFreqTransactionObject();

            try
            {
                // If either attach throws, both wrappers are detached so neither stays
                // half-subscribed, and the error is only logged.
                _eFreqTransaction_LookupComplete_Wrapper.AppendHandlerTo(_efTrans);
                _eFreqTransaction_LookupAbort_Wrapper.AppendHandlerTo(_efTrans);
            }
            catch (Exception eSubscribe)
            {
                RemoveLookupHandlers(_efTrans);

                this.logWriter.Write(TelteBex.LogSeverityLevel.Error, "CashierActivity SubscribeMemberLookupEvent exception -> " + eSubscribe.Message);
            }
        }

        /// <summary>
        /// Detaches both wrappers from the given transaction object. Used on a failed subscribe and
        /// at the end of each search.
        /// </summary>
        public void RemoveLookupHandlers(DaltaDex.IeFreqTransaction efTrans)
        {
            _eFreqTransaction_LookupComplete_Wrapper.RemoveHandlerFrom(efTrans);
            _eFreqTransaction_LookupAbort_Wrapper.RemoveHandlerFrom(efTrans);
        }

        /// <summary>
        /// Detaches through a transaction object fetched again from remoteInterfaces rather than
        /// one kept from subscribing.
        /// </summary>
        public void UnsubscribeLookupEvents()
        {
            DaltaDex.IeFreqTransaction efTrans = remoteInterfaces.GetNewEFreqTransactionObject();
            RemoveLookupHandlers(efTrans);
        }


        /// <summary>
        /// Displays the Member Entry Dialog window.
        /// </summary>
        public void DisplayMemberEntryDialog(int checkId, memberLookupType memLookupType_i, bool displayRI_i, int termId)
        {
            // When this flag is off, the call returns without showing anything or storing the
            // check and terminal.
            if (!FeatureFlags.FeatureFlags.IsEnabled(632))
                return;
            try
            {
                logWriter.Write(TelteBex.LogSeverityLevel.Debug, "....................................................");
                logWriter.Write(TelteBex.LogSeverityLevel.Debug, "MemberLookup DisplayMemberEntryDialog");

                // lookupCheckId is later passed as the transaction code for printing or attaching;
                // zero there means the current time is used. lookupTermId is the argument handed
                // to GetCurrentCheckIdFromLocalState when checking event check ids.
                lookupCheckId = checkId;
                lookupTermId = termId;

                // When offline, this only logs. No screen is shown, but the check and terminal
                // just stored stay set.
                if (!AlohaActivityHandler.IsBOHLoyaltyServerOnline())
                {
                    logWriter.Write(TelteBex.LogSeverityLevel.Error, "BraviRel.AlohaActivityHandler remoting didn't initialize");
                }
                else
                {
                    displayRewardInfo = displayRI_i;
                    string sPrompt = string.Empty;
                    AtgDialogOptions dlgOpts = new AtgDialogOptions();

                    memberEntry = this.GetMemberEntryScreen(sPrompt, dlgOpts, logWriter, memLookupType_i);

                    // Clears the static results so MemberEntry_DialogDone cannot act on arguments
                    // left over from an earlier search.
                    SetPendingLookupComplete(null);
                    SetPendingLookupAbort(null);

                    memberEntry.Show();
                }
            }
            catch (Exception mde)
            {
                logWriter.Write(TelteBex.LogSeverityLevel.Error, "Exception thrown in AlohaActivity Custom->" + mde.Message);
            }
        }

        // Method gets called after complete of the Calling
        // "DisplayMemberEntryDialog" method in this Class.
        private void MemberEntry_DialogDone(AtgDialogDoneArgs dialogDoneArg)
        {
            // Unlike the other entry points, this handler returns early when its flag is on,
            // before the forced-logout subscription is removed.
            if (FeatureFlags.FeatureFlags.IsEnabled(636)) return;
            logWriter.Write("DisplayMemberEntryDialog_Done DialogResult={0}", new object[] { dialogDoneArg.DialogResult });
            // Unsubscribes the PosForcedLogOff
            this.alohaActivityHandler.ExitOnPosForcedLogOut -= new PosForcedLogOut(this.memberEntry.PosForcedTimeOut);

            // Without a cashier activity, the search is skipped and only the wait screen is
            // stopped.
            if (posActivityObj == null)
            {
                WaitScreenEx.Stop();
                return;
            }

            try
            {
                MemberEntryScreen memberEntryForm = (MemberEntryScreen)dialogDoneArg.Sender;

                // Any result other than OK ends the flow. If the screen asked to go back, control
                // is handed to the handler's Custom entry for the current check with the plugin
                // name.
                if (dialogDoneArg.DialogResult != DialogResult.OK)
                {
                    if (memberEntryForm != null && memberEntryForm.ReturnToPreviousScreen == true)
                    {
                        this.alohaActivityHandler.Custom(this.alohaActivityHandler.GetCheckId(), "EFREQ_LOYALTY_PLUGIN");
                    }
                    WaitScreenEx.Stop();
                    return;
                }

                // The wait screen covers the blocking search and is stopped by the event handlers
                // or by the offline branch.
                WaitScreenEx.Start(true);
                SearchMemberOnFrequencyServer(memberEntryForm, memberEntryForm.MemberLookupValue, lookupTermId);
                // Both must hold, and only a complete event that passed its check id test sets
                // both. Otherwise, after an abort or a timeout alike, a stored abort message is
                // shown if there is one, else a generic one.
                if (_lookupCompleted && (_lookupCompleteArgs != null))
                {
                    logWriter.Write("Member Lookup Search");
                    DisplayMemberSelectDialog(_lookupCompleteArgs);
                
                    // Cleared once the select screen holds its own reference to the result, so the
                    // next search starts empty.
                    _lookupCompleteArgs = null;
                    _lookupAbortArgs = null;
                }
                else
                {
                    logWriter.Write("MemberLookup Timed out");
                    if (_lookupAbortArgs != null && !string.IsNullOrEmpty(_lookupAbortArgs.ErrorMessage))
                    {
                        this.alohaActivityHandler.ShowAlohaMessage(_lookupAbortArgs.ErrorMessage);
                    }
                    else
                    {
                        this.alohaActivityHandler.ShowAlohaMessage("Loyalty Request was NOT successful");
                    }
                }
            }
            catch (Exception mdeda)
            {
                logWriter.WriteException(
                    "AlohaActivityHandler.memberEntry_DialogDone",
                    mdeda,
                    "DisplayMemberEntryDialog_Done",
                    237);
            }
            finally
            {
                // Reset on every exit path, including the early returns above, so the next
                // search's wait loop does not end at once.
                _lookupCompleted = false;
                _timerFlag = false;
            }
        }

        /// <summary>
        /// Static accessors over the shared pending results, usable without an instance.
        /// </summary>
        public static LookupCompleteArgs GetPendingLookupComplete()
        {
            return _lookupCompleteArgs;
        }

        public static void SetPendingLookupComplete(LookupCompleteArgs lookupCompleteArgs)
        {
            _lookupCompleteArgs = lookupCompleteArgs;
        }

        /// <summary>
        /// This Event is fired when the Eligibility is completed 
        /// successfully in the eFreqServer.asmx
        /// </summary>
        private bool _eFreqTransaction_LookupCompleteEvent(LookupCompleteArgs lookupCompleteEventArgs)
        {
            DaltaDex.IeFreqTransaction _efTrans = null;

            // With this flag off, the event is tested against the current check for the stored
            // terminal before it is accepted.
            if (!FeatureFlags.FeatureFlags.IsEnabled(640))
            {
                logWriter.Write("_eFreqTransaction_LookupCompleteEvent called");

                int tranId = alohaFOHObj.GetCurrentCheckIdFromLocalState(lookupTermId);

                // A result for another check is refused with false. _timerFlag stays clear, so the
                // wait loop keeps polling until a matching event or the timeout, even though the
                // wait screen is already stopped.
                if (lookupCompleteEventArgs.CheckId != tranId)
                {
                    logWriter.Write("Args.CheckId == {0}, AlohaFohObj.GetCurrentCheckIdFromLocalState() == {1}, event not handled", lookupCompleteEventArgs.CheckId, tranId);

                    //To remove the lookup screen when timer expires
                    WaitScreenEx.Stop();
                    return false;
                }

                _lookupCompleteArgs = lookupCompleteEventArgs;

                _efTrans = this.remoteInterfaces.GetNewEFreqTransactionObject();
            }

            // Detaches only the complete handler. The abort handler stays attached until
            // UnsubscribeLookupEvents runs after the loop.
            _eFreqTransaction_LookupComplete_Wrapper.RemoveHandlerFrom(_efTrans);

            _lookupCompleted = true;

            _timerFlag = true;

            //To remove the lookup screen when timer expires
            WaitScreenEx.Stop();
            return true;
        }

        public static LookupAbortArgs GetPendingLookupAbort()
        {
            return _lookupAbortArgs;
        }

        public static void SetPendingLookupAbort(LookupAbortArgs lookupAbortArgs)
        {
            _lookupAbortArgs = lookupAbortArgs;
        }

        /// <summary>
        /// This Event is fired when the Eligibility is NOT completed 
        /// successfully in the eFreqServer.asmx
        /// </summary>
        private void _eFreqTransaction_LookupAbortEvent(LookupAbortArgs lookupAbortEventArgs)
        {
            // When this flag is on, the handler returns at once and leaves _timerFlag clear, so
            // the wait runs to its timeout.
            if (FeatureFlags.FeatureFlags.IsEnabled(644)) return;
            logWriter.Write("***_eFreqTransaction_LookupAbortEvent called***");

            logWriter.Write("Lookup Abort Message: " + lookupAbortEventArgs.ErrorMessage);

            // Stored before the check id test, so an abort for another check can still supply the
            // message MemberEntry_DialogDone shows after a timeout.
            _lookupAbortArgs = lookupAbortEventArgs;

            int tranId = alohaFOHObj.GetCurrentCheckIdFromLocalState(lookupTermId);

            // Only a matching abort detaches the abort handler and ends the wait. _lookupCompleted
            // stays false, so the caller reports the failure.
            if (lookupAbortEventArgs.CheckId != tranId)
            {
                logWriter.Write("Args.CheckId == {0}, AlohaFohObj.GetCurrentCheckIdFromLocalState() == {1}, event not handled", lookupAbortEventArgs.CheckId, tranId);
            }
            else
            {
                DaltaDex.IeFreqTransaction _efTrans = this.remoteInterfaces.GetNewEFreqTransactionObject();

                _eFreqTransaction_LookupAbort_Wrapper.RemoveHandlerFrom(_efTrans);
                
                _timerFlag = true;
            }

            //To remove the lookup screen when timer expires
            WaitScreenEx.Stop();
        }
        
        /// <summary>
        /// Diplays the Member Search Select screen.
        /// </summary>
        /// <param name="memLookupArgs">Member Search result</param>
        /// <returns>If member select dialog screen displayed successfully true, else false.</returns>
        public bool DisplayMemberSelectDialog(LookupCompleteArgs memLookupArgs)
        {
            // Returns false when the loyalty server is offline or when building or showing the
            // screen throws. The lookup handlers are detached first in every case.
            try
            {
                logWriter.Write(TelteBex.LogSeverityLevel.Debug, "/------------ AAH DisplayMemberSelectDialog -------------\\");
                UnsubscribeLookupEvents();
                if (!AlohaActivityHandler.IsBOHLoyaltyServerOnline())
                {
                    logWriter.Write(TelteBex.LogSeverityLevel.Error, "BraviRel.AlohaActivityHandler remoting didn't initialize");
                    return false;
                }
                string sPrompt = "Member Lookup";
                AtgDialogOptions dlgOpts = new AtgDialogOptions();
                memSelect = this.GetMemberLookupSelectionScreen(sPrompt, dlgOpts, logWriter, memLookupArgs);
                memSelect.Show();
                return true;
            }
            catch (Exception ex)
            {
                logWriter.WriteException("DisplayMemberSelectDialog", ex, "DisplayMemberSelectDialog", 347);
                return false;
            }
        }
        
        /// <summary>
        /// Wired like the entry screen. On an exception, memSelect is returned as it stands, and a
        /// null screen makes Show throw, which DisplayMemberSelectDialog logs before returning
        /// false.
        /// </summary>
        private MemberLookupSelection GetMemberLookupSelectionScreen(
            string promptString_i,
            AtgDialogOptions atgDialogOptions_i,
            ILogWriter logFile_i,
            LookupCompleteArgs ece_i)
        {
            try
            {
                this.memSelect = null;

                memSelect = new MemberLookupSelection(promptString_i, atgDialogOptions_i, logWriter, ece_i);
                memSelect.DialogDone += new AtgDialogDoneDel(_displayMemberSelectDialog_Done);
                memSelect.HideDontClose = true;
                memSelect.ResetTimeoutEvent += new ResetLogOutTimerDelegate(this.alohaActivityHandler.ResetLogoutTimer);
                // Removed again in _displayMemberSelectDialog_Done with an equal delegate.
                this.alohaActivityHandler.ExitOnPosForcedLogOut += new PosForcedLogOut(this.memSelect.PosForcedTimeOut);
            }
            catch (Exception ex)
            {
                logWriter.WriteException("GetMemberLookupSelectionScreen", ex, "GetMemberLookupSelectionScreen",317);
            }

            return memSelect;
        }

        // Method gets called after complete of the Calling
        private void _displayMemberSelectDialog_Done(AtgDialogDoneArgs dialogDoneArgs)
        {
            // Returns early when its flag is on, before the forced-logout subscription is removed.
            if (FeatureFlags.FeatureFlags.IsEnabled(648)) return;
            logWriter.Write(TelteBex.LogSeverityLevel.Debug, "/-------------- AAH _displayMemberSelectDialog_Done ");

            // Unbscribed the PosForceLogOff
            this.alohaActivityHandler.ExitOnPosForcedLogOut -= new PosForcedLogOut(this.memSelect.PosForcedTimeOut);

            try
            {
                MemberLookupSelection ms = (MemberLookupSelection)dialogDoneArgs.Sender;

                // Casting a null sender yields null. A missing sender or member ends the flow with
                // the wait screen stopped, while a sender of another type throws and is caught
                // below.
                if (ms == null || null == ms.memberInfo)
                {
                    logWriter.Write("null == ms.memberInfo");
                    WaitScreenEx.Stop();
                    return;
                }

                if (ms.DialogResult != DialogResult.OK)
                {
                    logWriter.Write(TelteBex.LogSeverityLevel.Debug, "\\-------------- AAH _displayMemberSelectDialog_Done not OK ------------");
                    WaitScreenEx.Stop();
                    return;
                }

                System.Threading.Thread.Sleep(100);

                WaitScreenEx.Start(true);

                // Reward printing runs on this thread and is awaited here, while card linking is
                // queued and this method returns without waiting for it.
                if (this.displayRewardInfo)
                {
                    int _curTranCd = this.lookupCheckId != 0 ? this.lookupCheckId : TimeHandler.GetCurrentTimeT();
                    this.alohaActivityHandler.PrintMemberRewardInformation(_curTranCd, ms.memberInfo.CardNumber);
                }
                else
                {
                    Amib.Threading.SmartThreadPool smtThreadPool = AlohaActivityHandler.SmtThreadPool;
                    // The queued work runs later on a pool thread, so this method's catch does not
                    // see its exceptions. GetCurrentLocalStateId and CurrentRedeemFlag are read
                    // when the item runs, not when it is queued.
                    smtThreadPool.QueueWorkItem(new Amib.Threading.Action(delegate
                    {
                        this.alohaActivityHandler.AssociateCardNumberWithCheck(this.lookupCheckId, ms.memberInfo.CardNumber, string.Empty,
                                              ms.memberInfo.FirstName, ms.memberInfo.LastName, true,
                                              this.alohaActivityHandler.CurrentRedeemFlag(null),
                                              false, this.alohaFOHObj.GetCurrentLocalStateId());
                    }));
                }

            }
            catch (Exception ex)
            {
                // On failure, the wait screen started above is stopped. On success, this method
                // leaves it running.
                logWriter.WriteException("DisplayMemberSelectDialog_Done", ex, "_displayMemberSelectDialog_Done",393);
                WaitScreenEx.Stop();
            }

            logWriter.Write(TelteBex.LogSeverityLevel.Debug, "\\-------------- AAH _displayMemberSelectDialog_Done OK ------------");
        }
    }
}
