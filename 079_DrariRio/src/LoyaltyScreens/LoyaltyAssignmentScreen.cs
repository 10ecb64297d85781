using System;
using DrariRio;
using Aloha.Loyalty;
using System.Runtime.CompilerServices;

namespace LoyaltyScreens
{
    /// <summary>
    /// Handles one detected loyalty card at a time; a new BeginCardProcessing call replaces the
    /// stored card and callback.
    /// </summary>
    internal class LoyaltyAssignmentScreen : DrariRio.LoyaltyScreenController
    {
        protected SybeDorAlohaActivityReceiver.LoyaltyCardProcessedDelegate CardProcessedCallback;
        protected Aloha.Loyalty.CardDetectedArgs DetectedCard;

        protected override string MessageManagerRequiredMaxVisits
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.Settings.TextMemberReachedMaxVisitThreashold;
            }
        }

        protected override string MessageManagerRequiredCardSeries
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.Settings.TextManagerApprovalIsRequiredForThisCard;
            }
        }

        /// <summary>
        /// Set when the user cancels the screen, so an assignment result that arrives later is
        /// dropped.
        /// </summary>
        protected bool ObjectWasDisposed { get; private set; }

        public override void OnCancel()
        {
            ObjectWasDisposed = true;
            base.OnCancel();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoyaltyAssignmentScreen(TelteBex.ILogWriter logWriter, DrariRio.IPresenter presenter, 
            DrariRio.Settings settings) : base(logWriter, presenter, settings)
        { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BeginCardProcessing(DrariRio.LoyaltyContext context, Aloha.Loyalty.CardDetectedArgs cardinfo,
            SybeDorAlohaActivityReceiver.LoyaltyCardProcessedDelegate callback)
        {
            // Stored before AddMember because the assignment result arrives in a later callback
            // that reads these fields.
            this.CardProcessedCallback = callback;
            this.DetectedCard = cardinfo;

            this.SetContext(context);

            // add the member associated with this swipe by using AddMember
            var member = this.AddMember(cardinfo.CardNumber, AddMemberFlags.None);
            // A null member means nothing is assigned and the processed callback is not raised
            // from this method.
            if (member != null)
            {
                this.BeginAssignCard(member, AddMemberFlags.None);
            }
        }

        /// <summary>
        /// This screen shows no pad of its own; entries that do reach it take the same path as a
        /// detected card: add the member, then assign it.
        /// </summary>
        public override void OnManualEntry(string cardNumber)
        {
            var member = this.AddMember(cardNumber, AddMemberFlags.ManuallyAdded);
            if (member != null)
            {
                this.BeginAssignCard(member, AddMemberFlags.ManuallyAdded);
            }
        }

        public override void OnMagcardSwipe(string cardNumber, string trackData)
        {
            var member = this.AddMember(cardNumber, AddMemberFlags.None);
            if (member != null)
            {
                this.BeginAssignCard(member, AddMemberFlags.None);
            }
        }

        protected override void OnLookupFinished(SelectedMember member)
        {
            this.OnMagcardSwipe(member.CardNumber, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void DoAssignCard(DrariRio.AssignCardArgs args, MemberListItem member)
        {
            this.LogWriter.WriteFunctionStartCustom("DebugEnterpriseLoyaltyUI", "DoAssignCard", new Object[0]);

            // tell the manager function whether or not to assign the rewards
            args.RedeemRewards = this.DetectedCard.CanRedeemRewards;

            // The callback can run after this call returns, so DetectedCard and
            // CardProcessedCallback must still hold this swipe's values when it fires.
            this.Loyalty.AssignCard(args, delegate (DrariRio.OperationResult<SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo> result)
            {
                // although in this case the user is not blocked, we still need to do this because this is an async context, and the user could 
                // possible abort the transaction in the meantime
                if (this.ObjectWasDisposed)
                {
                    return;
                }

                try
                {
                    SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo getResult = result.GetResult();

                    this.LogWriter.Write(TelteBex.LogSeverityLevel.Important, "Card assigned! " + getResult.MemberId);
                    // show card result
                    this.CardProcessedCallback(this.DetectedCard);                    
                }
                catch (ManagerRequiredException ex)
                {
                    this.LogWriter.Write(TelteBex.LogSeverityLevel.Important, "Manager approval required");
                    // No processed signal here; it is sent once approval finishes or, through
                    // ManagerAbortedOperation, when the manager aborts.
                    this.GetNeededManagerApprovals(args, member, ex);
                }
                catch (MultipleAssignmentsException ex)
                {
                    LogWriter.Write(TelteBex.LogSeverityLevel.Warning, ex.Message);
                    base.Presenter.ShowMessage(string.Format(Settings.TextMultipleAssignmentsError, member.PrintableCardNumber, ex.PrintableCheckId));
                    // A duplicate assignment still ends card processing, so the caller is
                    // signalled after the message is shown.
                    this.CardProcessedCallback(this.DetectedCard);
                }
                catch (Exception ex)
                {
                    LogWriter.WriteException("LoyaltyScreen.AssignCard", ex, "DoAssignCard", 0x4c);
                    base.Presenter.ShowMessage(ex.Message);
                    // Any other failure is shown to the user and still signals the card as
                    // processed, so the caller is never left waiting.
                    this.CardProcessedCallback(this.DetectedCard);
                }
            });

            this.LogWriter.WriteFunctionEndCustom("DebugEnterpriseLoyaltyUI", "DoAssignCard");

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ManagerAbortedOperation()
        {
            // Aborting approval completes the swipe without an assignment; the caller gets the
            // same card back as on success.
            this.CardProcessedCallback(this.DetectedCard);
        }
    }
}
