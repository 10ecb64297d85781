/*
 * A loyalty screen controller that lets only one member be assigned at a time. Each entry path
 * (manual entry, card swipe, lookup, memberless assignment) adds one member and then calls
 * OnContinue. OnContinue closes the view and starts card assignment for the last member in the
 * list. DoAssignCard and OnForgottenCard call the Loyalty service with a callback; the callback
 * turns failures into messages and always ends the wait screen started before the call.
 */
using System;
using TelteBex;
using DrariRio;

namespace DrariRio {
    /// <inheritdoc />
    public class SingleMemberLoyaltyScreenController : LoyaltyScreenController {
        #region approvals

        /// <inheritdoc />
        protected override string MessageManagerRequiredCardSeries {
            get { return Settings.TextManagerApprovalIsRequiredForThisCard; }
        }

        /// <inheritdoc />
        protected override string MessageManagerRequiredMaxVisits {
            get { return Settings.TextMemberReachedMaxVisitThreashold; }
        }
        
        #endregion

        /// <inheritdoc />
        public SingleMemberLoyaltyScreenController(ILogWriter logWriter, IPresenter presenter,
            Settings settings)
            : base(logWriter, presenter, settings) {
            // The caption and prompt come from Settings text; UpdateConfiguration sets the prompt
            // again if it ends up empty.
            AllowMultipleMembers = false;
            Caption = Settings.TextAssignMemberCaption;
            MemberPromptText = Settings.TextAssignMemberPrompt;
        }

        /// <inheritdoc />
        public override void OnManualEntry(string cardNumber) {
            AddMember(cardNumber, AddMemberFlags.ManuallyAdded);
            OnContinue();
        }

        /// <inheritdoc />
        public override void OnMagcardSwipe(string cardNumber, string trackData) {
            AddMember(cardNumber, AddMemberFlags.None);
            OnContinue();
        }

        /// <inheritdoc />
        public override void OnMagcardSwipe(string cardNumber, string trackData, LoyaltyContext context) {
            // The context is applied only while the screen is hidden, so swiping while the view is
            // open keeps the current context. In both cases the swipe is then handled by the
            // two-argument overload.
            if (!View.Visible) {
                SetContext(context);
            }
            OnMagcardSwipe(cardNumber, trackData);
        }

        /// <inheritdoc />
        public override void OnMemberlessAssignment() {
            if (AllowMemberlessAssignment) {
                // The card number is the configured prefix followed by nine zeros, so a prefix of
                // "99" gives "99000000000". When memberless assignment is not allowed, this call
                // does nothing.
                string generatedCardNumber = PrefixForMemberlessAssign + "000000000";
                AddMember(generatedCardNumber, AddMemberFlags.Memberless);
                OnContinue();
            }
        }

        /// <inheritdoc />
        public override void UpdateConfiguration(AtgSetting storeSettings) {
            base.UpdateConfiguration(storeSettings);
            // If the base configuration update leaves the prompt null or empty, the default
            // assign-member prompt is restored.
            if (String.IsNullOrEmpty(MemberPromptText))
                MemberPromptText = Settings.TextAssignMemberPrompt;
        }

        /// <inheritdoc />
        protected override void OnLookupFinished(SelectedMember member) {
            AddMember(member.CardNumber, AddMemberFlags.None);
            OnContinue();
        }

        /// <inheritdoc />
        public override void OnContinue() {
            if (View.Visible) {
                CloseView();
            }

            // An empty list does nothing. Only the most recently added member is considered, and a
            // member already on the check is not assigned again.
            if (MemberList.Count > 0) {
                MemberListItem member = MemberList.Last;
                if (!member.IsOnCheck) {
                    BeginAssignCard(member);
                }
            }
        }

        /// <inheritdoc />
        protected override void DoAssignCard(AssignCardArgs args, MemberListItem member) {
            LogWriter.WriteFunctionStartCustom("DebugEnterpriseLoyaltyUI", "DoAssignCard");
            // The wait screen is closed only in the callback's finally block, so it stays up until
            // the result is handled. The function-end log below can be written before that
            // happens.
            Presenter.WaitScreenStart();
            Loyalty.AssignCard(args, result => {
                try {
                    // Get result after async operation is complete
                    SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo assignInfo = result.GetResult();
                    LogWriter.Write(LogSeverityLevel.Info, "Card assigned! " + assignInfo.MemberId);
                } catch (ManagerRequiredException e) {
                    LogWriter.Write(LogSeverityLevel.Info, "Manager approval required");
                    // The original arguments and member are passed on so the approval step can
                    // retry the same assignment.
                    GetNeededManagerApprovals(args, member, e);
                } catch (MultipleAssignmentsException e) {
                    LogWriter.Write(LogSeverityLevel.Error, e.Message);
                    Presenter.ShowMessage(
                        string.Format(Settings.TextMultipleAssignmentsError, member.PrintableCardNumber,
                            e.PrintableCheckId));
                } catch (InvalidCardException e) {
                    LogWriter.WriteException("LoyaltyScreen.AssignCard", e, "DoAssignCard", 111);
                    Presenter.ShowMessage(
                        string.Format(Settings.TextInvalidCardNumber, member.CardNumber));
                } catch (Exception e) {
                    // Any other failure shows its raw exception message to the user.
                    Presenter.ShowMessage(e.Message);
                    LogWriter.WriteException("LoyaltyScreen.AssignCard", e, "DoAssignCard", 117);
                } finally {
                    Presenter.WaitScreenEnd();
                }
            });
            LogWriter.WriteFunctionEndCustom("DebugEnterpriseLoyaltyUI", "DoAssignCard");
        }

        /// <inheritdoc />
        public override void OnForgottenCard() {
            LogWriter.WriteFunctionStartCustom("DebugEnterpriseLoyaltyUI", "OnForgottenCard");
            // The view is closed before the wait screen starts, so the forgotten-card request does
            // not depend on the screen staying open.
            CloseView();
            Presenter.WaitScreenStart();
            // "???" is used as the card number with the ForgottenCard flag, and the returned list
            // item supplies the arguments for the request.
            MemberListItem member = AddMember("???", AddMemberFlags.ForgottenCard);
            Loyalty.AssignForgottenCard(MakeAssignCardArgs(member), result =>
            {
                try
                {
                    // Get result after async operation is complete
                    SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo assignInfo = result.GetResult();
                    LogWriter.Write(LogSeverityLevel.Info, "Forgotten card assigned! " + assignInfo.MemberId);
                } catch (Exception e) {
                    Presenter.ShowMessage(e.Message);
                    LogWriter.WriteException("LoyaltyScreen.AssignForgottenCard", e, "OnForgottenCard", 145);
                } finally {
                    Presenter.WaitScreenEnd();
                }
            });
            LogWriter.WriteFunctionEndCustom("DebugEnterpriseLoyaltyUI", "OnForgottenCard");
        }
    }
}
