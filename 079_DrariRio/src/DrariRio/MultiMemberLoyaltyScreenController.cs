/*
 * Collects several loyalty member cards for one check and assigns each one to the loyalty service
 * in the background. Cards arrive by manual entry, magcard swipe, a generated forgotten-card id or
 * a finished member lookup, and each added item goes through StartProcessing, an asynchronous
 * AssignCardToLoyalty call and FinishProcessing, which refreshes the list. A manager-required
 * result is either approved at once for the logged-in employee or left on the item until the user
 * selects it. SetContext must run first, because it binds MemberStorage to the context and
 * restores members saved there. Continue sends the finished assignments to the check and clears
 * storage, while Cancel removes assignments not yet on the check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelteBex;
using SybeDorEnterpriseLoyaltyClient;
using ForgottenCardNumbering;

namespace DrariRio
{
    public class MultiMemberLoyaltyScreenController : LoyaltyScreenController
    {
        private MemberStorage _memberStorage;
        private ForgottenCardIdGenerator _secretHandler;

        /// <summary>
        /// These two overrides give the base class the multi-member texts for its manager-approval
        /// prompts.
        /// </summary>
        protected override string MessageManagerRequiredCardSeries { get { return Settings.TextManagerApprovalIsRequiredForThisCardMultimember; } }
        protected override string MessageManagerRequiredMaxVisits { get { return Settings.TextMemberReachedMaxVisitThreasholdMultimember; } }

        public MultiMemberLoyaltyScreenController(ILogWriter logWriter, IPresenter presenter, MemberStorage storage, Settings settings)
            : base(logWriter, presenter, settings)
        {
            // These settings are applied before any member is added, so the base class allows
            // several members and refuses an assignment without a member.
            this.AllowMultipleMembers = true;
            this.AllowMemberlessAssignment = false;
            this.Caption = Settings.TextAssignMultipleMembersCaption;
            this.MemberPromptText = Settings.TextAssignMultipleMembersPromptFirst;

            _secretHandler = new ForgottenCardIdGenerator(logWriter);
            _memberStorage = storage;
        }

        public override void SetContext(LoyaltyContext context)
        {
            // The base context is set first, because later steps in this class read Context; the
            // stored members are restored last, after storage has its context, and each goes
            // through RestoreMember.
            base.SetContext(context);
            _secretHandler.ScanCheckMembers(context);
            _memberStorage.SetContext(context);
            foreach (MemberListItem item in _memberStorage.Restore(CardMaskService))
            {
                RestoreMember(item);
            }
        }


        public override void OnManualEntry(string cardNumber)
        {
            AddMember(cardNumber, AddMemberFlags.ManuallyAdded);
        }

        public override void OnMagcardSwipe(string cardNumber, string trackData)
        {
			AddMember(cardNumber, AddMemberFlags.None);
        }

        /// <summary>
        /// When the screen is hidden, the context is set and the dialog shown before the card is
        /// added. The swipe then goes through the two-argument overload, which ignores trackData
        /// and adds the card with no flags.
        /// </summary>
        public override void OnMagcardSwipe(string cardNumber, string trackData, LoyaltyContext context)
        {
            if (!View.Visible)
            {
                SetContext(context);
                Presenter.ShowLoyaltyDialog(this);
            }

            OnMagcardSwipe(cardNumber, trackData);
        }

        public override void OnContinue()
        {
            // The view closes even when CanContinue fails, and then nothing is sent and storage is
            // kept.
            CloseView();

            if (CanContinue())
            {
                var finalAssignments = new List<LoyaltyAssignmentInfo>();
                foreach (MemberListItem item in MemberList)
                {
                    // Members already on the check and members with no assignment result are
                    // skipped. For example, with three members where one is already on the check,
                    // only two infos are sent.
                    if (item.IsAssignedToLoyalty && !item.IsOnCheck && item.AssignmentInfo != null)
                    {
                        // The forgotten-card flag is copied into the assignment info, because only
                        // the info objects go to AssignCardsToCheck.
                        item.AssignmentInfo.IsForgottenCard = item.IsForgottenCard;
                        finalAssignments.Add(item.AssignmentInfo);
                    }
                }

                // A failure of this asynchronous call is only logged, and storage is cleared right
                // away without waiting for its result.
                Loyalty.AssignCardsToCheck(new AssignToCheckArgs()
                {
                    CheckId = Context.CheckId,
                    EmployeeId = Context.EmployeeId,
                    CardInfos = finalAssignments.ToArray()
                }, result => { try { result.GetResult(); } catch (Exception e) { LogWriter.WriteException("AssignCardsToCheck", e, "OnContinue", 99); } });
                _memberStorage.Clear();
            }
        }

        protected override MemberListItem AddMember(string cardNumber, AddMemberFlags flags)
        {
            // The base method can return null, and then no assignment is started.
            MemberListItem item = base.AddMember(cardNumber, flags);

            if (item != null)
            {
                BeginAssignCard(item, flags);
            }

            return item;
        }

        /// <summary>
        /// The member goes back into the list whatever its status. Only OK members are assigned
        /// again, ManagerRequired members wait until OnMemberSelected, and any other status is only
        /// logged.
        /// </summary>
        protected void RestoreMember(MemberListItem member)
        {
            LogWriter.WriteFunctionStartCustom("DebugEnterpriseLoyaltyUI", "RestoreMember", member);
            MemberList.Add(member);
            switch (member.Status)
            {
                case MemberStatus.OK:
                    BeginAssignCard(member);
                    break;
                case MemberStatus.ManagerRequired:
                    break;
                default:
					LogWriter.Write(LogSeverityLevel.Warn, "Member {0} was not restored: Status = {1}", member, member.Status);
                    break;
            }
            LogWriter.WriteFunctionEndCustom("DebugEnterpriseLoyaltyUI", "RestoreMember");
        }

        public override void OnForgottenCard()
        {
            if (AllowForgottenCard)
            {
                // The id comes from the generator set up in SetContext, and the card is marked
                // ForgottenCard so OnContinue can flag it. When forgotten cards aren't allowed,
                // nothing happens.
                var forgottenCardString = _secretHandler.NextForgottenCardId(Loyalty);
                AddMember(forgottenCardString, AddMemberFlags.ForgottenCard);
            }
        }

        public override void OnDelete(int index)
        {
            // The item is read before base.OnDelete, so the delete arguments and the storage
            // removal still refer to it. The delete result is only logged.
            MemberListItem item = MemberList[index];
            Loyalty.DeleteCard(MakeDeleteCardArgs(item), item, result => { try { result.GetResult(); } catch (Exception e) { LogWriter.WriteException("DeleteCard", e, "OnDelete", 158); } });
            _memberStorage.Remove(item);
            base.OnDelete(index);
        }

        public override void OnCancel()
        {
            foreach (MemberListItem item in MemberList)
            {
                // Members already on the check are kept. For the others, a callback is handed to
                // WhenFinishedAction that removes the loyalty assignment if one was made; its
                // result is ignored.
                if (!item.IsOnCheck)
                {
                    item.WhenFinishedAction(m =>
                    {
                        if (m.IsAssignedToLoyalty)
						Loyalty.DeleteCardFromLoyalty(MakeDeleteCardArgs(m), result => { });
                    });
                }
            }

            _memberStorage.Clear();
            base.OnCancel();
        }

        protected DeleteCardArgs MakeDeleteCardArgs(MemberListItem member)
        {
            return new DeleteCardArgs()
            {
                AssignmentId = member.AssignmentId,
                CardId = member.CardNumber,
                CheckId = Context.CheckId,
                EmployeeId = Context.EmployeeId
            };
        }

        public override bool CanSelectMember(int index)
        {
            // An index outside the list, such as -1 or Count, gives false, and members already on
            // the check can't be selected.
            if (index >= 0 && index < MemberList.Count)
            {
                MemberListItem item = MemberList[index];
                return (!item.IsOnCheck);
            }

            return false;
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private void HandleSecondOpenAssignment(MultipleAssignmentsException e, string cardId)
        {
            if (e.CheckId != 0)
            {
                var args = new DeleteCardArgs()
                {
                    CheckId = e.CheckId,
                    AssignmentId = e.AssignmentId,
                    CardId = cardId
                };

                Loyalty.DeleteCardFromLoyalty(args, result =>
                {
                    try
                    {
                        result.GetResult();
                        LogWriter.Write("HandleSecondOpenAssignment deleted the card");
                    }
                    catch (Exception x)
                    {
                        LogWriter.WriteException("DeleteCardFromLoyalty", x, "HandleSecondOpenAssignment", 442);
                    }
                }
                );
            }
        }

        public override void OnMemberSelected(int index)
        {
            if (index >= 0 && index < MemberList.Count)
            {
                MemberListItem item = MemberList[index];
                // Only Error and ManagerRequired react: an error shows its text, and any other
                // status is ignored.
                switch (item.Status)
                {
                    case MemberStatus.Error:
                        Presenter.ShowMessage(item.AssignmentError);
                        break;

                    case MemberStatus.ManagerRequired:
                        // The flag is set before the approval request, so the wait screen is used
                        // and a new ManagerRequired result prompts again at once, as in
                        // SendAssignCard.
                        item.WaitForProcessingResult = true;
                        GetNeededManagerApprovals(MakeAssignCardArgs(item), item, item.ManagerRequired);
                        break;
                }
            }
        }

        public override void UpdateConfiguration(AtgSetting storeSettings)
        {
            base.UpdateConfiguration(storeSettings);

            this.MemberPromptText = Settings.TextAssignMultipleMembersPromptFirst;
        }

        protected override void OnLookupFinished(SelectedMember member)
        {
            ShowView();
            AddMember(member.CardNumber, AddMemberFlags.None);
        }

        protected override void OnMemberListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
        {
            LogWriter.WriteFunctionStart("OnMemberListListChanged", sender, e);
            var adjustmentArgs = new AdjustmentRequiredArgs();

            // An empty list shows the first prompt with no Continue button. Otherwise Continue
            // shows only when CanContinue holds; for example, one of two members still not OK
            // hides it.
            if (MemberList.Count == 0)
            {
                adjustmentArgs.LabelText = Settings.TextAssignMultipleMembersPromptFirst;
                adjustmentArgs.ShowContinueButton = false;
            }
            else
            {
                adjustmentArgs.LabelText = Settings.TextAssignMultipleMembersPromptNext;
                adjustmentArgs.ShowContinueButton = CanContinue();
            }

            RaiseAdjustmentRequired(adjustmentArgs);
            LogWriter.WriteFunctionEnd("OnMemberListListChanged");
        }

        /// <summary>
        /// Returns false at the first member that isn't OK. An empty list gives true, so OnContinue
        /// would send an empty CardInfos array.
        /// </summary>
        protected bool CanContinue()
        {
            foreach(MemberListItem item in MemberList)
            {
                if (!item.IsOk)
                {
                    return false;
                }
            }
            return true;
        }

        protected override void DoAssignCard(AssignCardArgs args, MemberListItem member)
        {
            LogWriter.WriteFunctionStartCustom("DebugEnterpriseLoyaltyUI", "DoAssignCard", args);
            // StartProcessing must come before the request, so the member is marked processing and
            // its storage callback is in place before the result arrives.
            StartProcessing(member);
            SendAssignCard(args, member);
            LogWriter.WriteFunctionEndCustom("DebugEnterpriseLoyaltyUI", "DoAssignCard");
        }

        private void SendAssignCard(AssignCardArgs args, MemberListItem member)
        {
            Loyalty.AssignCardToLoyalty(args, assignResult =>
            {
                try
                {
                    // The overrides are recorded and ManagerRequired is reset before GetResult, so
                    // a failure below sets fresh values instead of keeping old ones.
                    member.ManagerApprovals = args.ManagerOverrides;
                    member.ManagerRequired = LoyaltyAccessLevels.None;
                    LoyaltyAssignmentInfo result = assignResult.GetResult();
                    // A non-empty MemberId from the service replaces the entered card number.
                    if (!string.IsNullOrEmpty(result.MemberId)) member.CardNumber = result.MemberId;
                    member.AssignmentInfo = result;
                    member.IsAssignedToLoyalty = true;
                    member.CardName = result.MemberName;
                    member.AssignmentId = result.AssignmentId;
                }
                catch (ManagerRequiredException e)
                {
                    LogWriter.Write(LogSeverityLevel.Info, "Member needs manager approval: " + e.Message);
					// When the logged-in employee has the needed right, the overrides are filled
					// with that employee's id and the assignment is retried at once. The retry
					// continues this processing: it skips StartProcessing, so the wait screen is
					// not started again and an action set by OnCancel stays; the return skips
					// FinishProcessing, which the retry reaches on its own.
					if (TryAutoApprove(ref args, e))
					{
						LogWriter.Write(LogSeverityLevel.Info, "Operation was auto-approved by currently logged in employee [{0}]. Retrying AssignCard.", args.EmployeeId);
						SendAssignCard(args, member);
						return;
					}
                    // The user is prompted at once only when they are waiting on this member;
                    // otherwise it stays ManagerRequired until selected.
                    member.ManagerRequired = e.AccessLevel;
                    member.CardName = e.MemberName;
                    if(member.WaitForProcessingResult)
                        GetNeededManagerApprovals(MakeAssignCardArgs(member), member, e.AccessLevel);
                }
                catch (MultipleAssignmentsException e)
                {
                    LogWriter.Write(LogSeverityLevel.Warn, e.Message);
                    // The text gets the printable card number, the printable check id and the
                    // member name, with the unknown-name text used when the name is null.
                    member.AssignmentError = string.Format(
                        Settings.TextMultipleAssignmentsErrorMultimember,
                        member.PrintableCardNumber,
                        e.PrintableCheckId,
                        e.MemberName ?? Settings.TextUnknownMemberName);
                }
                catch (InvalidCardException e)
                {
                    LogWriter.WriteException("AddMember Action", e, "DoAssignCard", 328);
                    member.AssignmentError = string.Format(Settings.TextInvalidCardNumber, member.CardNumber);
                }
                catch (Exception e)
                {
                    LogWriter.WriteException("AddMember Action", e, "DoAssignCard", 333);
                    member.AssignmentError = e.Message;
                }
                // Every path but the auto-approved retry ends here, so each StartProcessing gets
                // one FinishProcessing.
                FinishProcessing(member);
            });
        }

        protected override void ManagerApproved_ManualCardEntry(ManagerApprovalFinishedArgs<AssignCardArgs> args)
        {
            base.ManagerApproved_ManualCardEntry(args);
            // When the approval dialog isn't confirmed, the member is marked as needing
            // manual-entry approval, and processing is finished so the wait screen ends and the
            // list refreshes.
            if (args.DialogResult != DialogResult.OK)
            {
                args.MemberItem.ManagerRequired = LoyaltyAccessLevels.ManualEntry;
                FinishProcessing(args.MemberItem);
            }
        }

        protected void StartProcessing(MemberListItem member)
        {
            member.Processing = true;
            // The callback given to WhenFinishedAction stores the member, so the item can be
            // restored by SetContext later.
            member.WhenFinishedAction(m =>
            {
                _memberStorage.Store(m);
            });
            MemberList.Refresh();
            // The wait screen starts only for a member the user chose to wait on, and
            // FinishProcessing ends it.
            if(member.WaitForProcessingResult)
                Presenter.WaitScreenStart();
        }

        protected void FinishProcessing(MemberListItem member)
        {
            // The flag is cleared together with WaitScreenEnd, so a second FinishProcessing for
            // this member doesn't end the wait screen again.
            if (member.WaitForProcessingResult)
            {
                member.WaitForProcessingResult = false;
                Presenter.WaitScreenEnd();
            }
            member.Processing = false;
           MemberList.Refresh();
        }

        /// <summary>
        /// The member screen is hidden while the approval runs and shown again afterwards.
        /// </summary>
        protected override void ManagerApprovalStarted(LoyaltyAccessLevels accessLevel)
        {
            HideView();
        }

        protected override void ManagerApprovalEnded(LoyaltyAccessLevels accessLevel)
        {
			ShowView();
        }

        private bool TryAutoApprove(ref AssignCardArgs arguments, ManagerRequiredException managerException)
	    {
            int managerId = 0;
            ManagerFunctionTypes accessFunction = ConvertAccessLevel(managerException.AccessLevel);

            // It fails when HasAccess denies the employee on the arguments; otherwise managerId
            // holds the id that HasAccess wrote.
            if (!HasAccess(accessFunction, arguments.EmployeeId, ref managerId))
                return false;

            // The id goes into the override field that matches the access level. For example,
            // MaximumVisits with a managerId of 17 sets maxChecks to 17 before the retry. An
            // unknown level gives false, so the normal approval path is used.
            switch (managerException.AccessLevel)
            {
                case LoyaltyAccessLevels.CardSeries:
                    arguments.ManagerOverrides.series = managerId;
                    break;
                case LoyaltyAccessLevels.ManualEntry:
                    arguments.ManagerOverrides.magCardOnly = managerId;
                    break;
                case LoyaltyAccessLevels.MaximumVisits:
                    arguments.ManagerOverrides.maxChecks = managerId;
                    break;
                default:
                    LogWriter.Write(LogSeverityLevel.Warn, "Unknown LoyaltyAccessLevel value in TryAutoApprove: " + managerException.AccessLevel);
                    return false;
            }

            arguments.MemberName = managerException.MemberName;

			return true;
        }

        public override void Initialize()
        {
        }

        public override void Closing()
        {
        }

    }
}
