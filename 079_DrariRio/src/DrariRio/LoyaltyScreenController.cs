using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TelteBex;
using CardNumberMasking;
using SybeDorEnterpriseLoyaltyClient;
using ManagerApprovals;
using ILogWriter = TelteBex.ILogWriter;

namespace DrariRio
{
    /// <summary>
    /// The base for all "screen controllers", i.e. UI controllers that support multiple cards per transaction
    /// </summary>
    public abstract partial class LoyaltyScreenController : Controller
    {
        /// <summary>
        /// Lookup controller used by all member lookup screens
        /// </summary>
        protected MemberEntryScreenController m_LookupController;

        /// <summary>Delay in milliseconds before pressing buttons in the UI are enabled to avoid sporadic clicks</summary>
        protected int m_ButtonEnableDelay;

        /// <summary>
        /// Masks card numbers for display
        /// </summary>
        internal CardNumberMasker CardMaskService;

        /// <summary>
        /// Whether to allow forgotten card assignment
        /// </summary>
        public virtual bool AllowForgottenCard { get; protected set; }

        /// <summary>
        /// Whether to allow memberless assignment
        /// </summary>
        public virtual bool AllowMemberlessAssignment { get; protected set; }

        /// <summary>
        /// Whether to allow multiple members per check
        /// </summary>
        public virtual bool AllowMultipleMembers { get; protected set; }

        /// <summary>
        /// Whether the use of magnetic stripe cards is required
        /// </summary>
        public virtual bool IsMagcardRequired { get; protected set; }

        /// <summary>
        /// The list of loyalty members
        /// This list contains both resolved and unresolved (i.e. pending/invalid/logic_error) members
        /// </summary>
        public virtual MemberList MemberList { get; protected set; }

        /// <summary>
        /// The check's loyalty context
        /// </summary>
        public virtual LoyaltyContext Context { get; protected set; }
        /// <summary>
        /// Fires when a loyalty adjustement is required
        /// </summary>
        public event AdjustmentRequiredDelegate AdjustmentRequired = delegate { };
        /// <summary>
        /// Defines a prefix, which will be used when assigning a memberless card.
        /// </summary>
        protected string PrefixForMemberlessAssign { get; set; }
        /// <summary>
        /// Whether to mask card numbers in the display
        /// </summary>
        protected bool MaskCardNumber
        {
            get { return CardMaskService.IsMaskingEnabled(); }
            set { CardMaskService.SetMaskingEnabled( value); }
        }
        /// <summary>
        /// Delay in milliseconds before pressing buttons in the UI are enabled to avoid sporadic clicks
        /// </summary>
        public virtual int ButtonEnableDelay
        {
            // Values below 100 ms, including zero and negatives, are raised to 100 ms, so buttons
            // are never enabled sooner than 100 ms after display. A configured 40 gives 100; a
            // configured 250 gives 250.
            get { return Math.Max(m_ButtonEnableDelay, 100); }
            private set { m_ButtonEnableDelay = value; }
        }

        /// <summary>
        /// The caption format shown when the maximum visits require manager approval
        /// ({0} is the masked card number, {1} the member name)
        /// </summary>
        protected abstract string MessageManagerRequiredMaxVisits { get; }

        /// <summary>
        /// The caption format shown when the card series requires manager approval
        /// ({0} is the masked card number, {1} the member name)
        /// </summary>
        protected abstract string MessageManagerRequiredCardSeries { get; }

        /// <summary>
        /// Starts with an empty member list; the forgotten-card, memberless and button-delay
        /// options come from the plugin settings, and lookups go through one lookup controller.
        /// </summary>
        protected LoyaltyScreenController(ILogWriter logWriter, IPresenter presenter, Settings settings)
            : base(logWriter, presenter, settings)
        {
            CardMaskService = new CardNumberMasker();
            MemberList = new MemberList(logWriter, CardMaskService, new LoyaltyMember[0]);
            AllowForgottenCard = settings.ForgottenCardEnabled;
            AllowMemberlessAssignment = settings.MemberlessAssignmentEnabled;
            PrefixForMemberlessAssign = settings.MemberlessAssignmentPrefix;
            ButtonEnableDelay = settings.ButtonEnableDelay;

            m_LookupController = new MemberEntryScreenController(logWriter, presenter, settings);
            m_LookupController.Finished += OnLookupFinished;
            m_LookupController.Canceled += OnLookupCanceled;
        }

        #region INTERFACE METHODS
        /// <summary>
        /// Called when a card number is entered manually.
        /// </summary>
        /// <param name="cardNumber">The card number</param>
        public abstract void OnManualEntry(string cardNumber);

        /// <summary>
        /// Called when a loyalty card is swiped.
        /// </summary>
        /// <param name="cardNumber">The card number</param>
        /// <param name="trackData">The MSR track data</param>
        public abstract void OnMagcardSwipe(string cardNumber, string trackData);

        /// <summary>
        /// Sets the new context for this UI, containing the new member list
        /// Any previously detected members are removed and new ones added
        /// </summary>
        /// <param name="context">The new context in which this UI lives</param>
        public virtual void SetContext(LoyaltyContext context)
        {
            //unregister from events on the old member list
            MemberList.ListChanged -= OnMemberListChanged;

            Context = context;
            // A new MemberList is built over the check's members. It is not reused, so members
            // left from an earlier check are dropped.
            MemberList = new MemberList(LogWriter, CardMaskService, context.CheckData.Members);

            //register with events on the new member list
            MemberList.ListChanged += OnMemberListChanged;
        }

        /// <summary>
        /// When a loyalty card is swiped, the detected member is added to the MemberList and sent to the server
        /// </summary>
        /// <param name="cardNumber">The card number</param>
        /// <param name="trackData">The MSR track data</param>
        /// <param name="context">The current transaction's context</param>
        public virtual void OnMagcardSwipe(string cardNumber, string trackData, LoyaltyContext context) { }

        /// <summary>'
        /// Called once, when the UI is created.
        /// </summary>
        public virtual void Initialize() { }

        /// <summary>
        /// Called when the UI is about to be closed. 
        /// </summary>
        public virtual void Closing() { }

        /// <summary>
        /// Called by the view when the <c>Continue</c> button is pressed, which
        /// should in return close the UI and resume the transaction operation.
        /// </summary>
        public virtual void OnContinue() { }

        /// <summary>
        /// Allows the controller to react to the Show call from the view, so that
        /// any initializations that need to happen after it was shown can be 
        /// performed.
        /// </summary>
        public virtual void OnShow() { OnMemberListChanged(this, null); }

        /// <summary>
        /// Called by the view when the <c>Cancel</c> button is pressed, which
        /// should revert all changes to values and close the view.
        /// </summary>
        public virtual void OnCancel() { CloseView(); }

        /// <summary>
        /// Removes the passed member from the <c>MemberList</c>.
        /// </summary>
        /// <param name="index">
        /// The index of the member in the <c>MemberList</c>.
        /// </param>
        public virtual void OnDelete(int index) { MemberList.Remove(MemberList[index]); }
        /// <summary>
        /// Returns whether the member given by the index can be selected in the UI
        /// If you want to allow the UI to display a single lookup field (with up to 6 members searches linked together), return <c>false</c> for the member with index 0.
        /// </summary>
        public virtual bool CanSelectMember(int index) { return true; }

        /// <summary>
        /// Called by the view when a member is selected and the change needs to be
        /// reflected in the controller.
        /// </summary>
        /// <param name="index">
        /// The index of the selected member in the <c>MemberList</c>.
        /// </param>
        public virtual void OnMemberSelected(int index) { }

        /// <summary>
        /// Advises the controller to take action in order to look for the given member.
        /// </summary>
        public virtual void OnLookup(MemberLookupType lookupType)
        {
            // The screen is hidden before the lookup or approval dialog opens. It is shown again
            // only through cancel paths such as ShowView in the approval handler or
            // OnLookupCanceled.
            HideView();
            LookupWithAccessLevelCheck(lookupType, Context.EmployeeId);
        }

        /// <summary>
        /// Called by the view when the <c>Forgot Card</c> button is pressed.
        /// </summary>
        public virtual void OnForgottenCard() { }

        /// <summary>
        /// Called by the view when the <c>Memberless</c> button is pressed.
        /// </summary>
        public virtual void OnMemberlessAssignment() { }

        /// <summary>Updates loyalty device settings, effective from next check creation</summary>
        /// <param name="storeSettings">The new loyalty settings</param>
        public override void UpdateConfiguration(AtgSetting storeSettings)
        {
            GenericSearchButtonText = storeSettings.GetStringValueWithoutQuotes("alternateEntryButtonText", string.Empty);
            NameSearchButtonText = storeSettings.GetStringValueWithoutQuotes("alternateEntryNameButtonText", string.Empty);
            PhoneSearchButtonText = storeSettings.GetStringValueWithoutQuotes("alternateEntryPhoneButtonText", string.Empty);
            EmailSearchButtonText = storeSettings.GetStringValueWithoutQuotes("alternateEntryEmailButtonText", string.Empty);
            MemberPromptText = storeSettings.GetStringValueWithoutQuotes("memberPrompt", string.Empty);
            // By default manual entry is allowed without manager approval. Only this flag makes
            // NeedsManagerApprovalForManualCardEntry require it.
            IsMagcardRequired = storeSettings.GetBoolValue("useMagCardOnlyOnPrimary", false);
            // Card numbers are masked by default when the setting is absent.
            MaskCardNumber = storeSettings.GetBoolValue("maskCardNumber", true);

            // The lookup controller gets the same settings, so its screens stay consistent with
            // this one. It must already exist when this runs. The same holds for the two
            // forwarding methods below.
            m_LookupController.UpdateConfiguration(storeSettings);
        }

        /// <summary>Sets the Loyalty Client and the Lookup Controller's client</summary>
        /// <param name="loyalty">The loyalty client</param>
        public override void SetLoyalty(ILoyaltyClientAsync loyalty)
        {
            base.SetLoyalty(loyalty);
            m_LookupController.SetLoyalty(loyalty);
        }

        /// <summary>
        /// Called when an employee has logged out.
        /// </summary>
        /// <param name="employeeId">Employee ID of the logged out employee.</param>
        public override void EmployeeLoggedOut(int employeeId)
        {
            base.EmployeeLoggedOut(employeeId);
            m_LookupController.EmployeeLoggedOut(employeeId);
        }
        #endregion

        #region SUPPORT METHODS
        /// <summary>
        /// The search button text for the lookup boxes with generic input
        /// </summary>
        public virtual string GenericSearchButtonText { get; protected set; }

        /// <summary>
        /// The search button text for the lookup boxes with name input
        /// </summary>
        public virtual string NameSearchButtonText { get; protected set; }

        /// <summary>
        /// The search button text for the lookup boxes with phone number input
        /// </summary>
        public virtual string PhoneSearchButtonText { get; protected set; }

        /// <summary>
        /// The search button text for the lookup boxes with email address input
        /// </summary>
        public virtual string EmailSearchButtonText { get; protected set; }

        /// <summary>
        /// The prompt shown for members added through the UI.
        /// </summary>
        public virtual string MemberPromptText { get; protected set; }

        /// <summary>
        /// The caption of the dialog
        /// </summary>
        public virtual string Caption { get; protected set; }

        /// <summary>
        /// Adds a member with the input number.
        /// </summary>
        /// <param name="cardNumber">The card number</param>
        /// <param name="flags">The add member flags</param>
        protected virtual MemberListItem AddMember(string cardNumber, AddMemberFlags flags)
        {
            LogWriter.WriteFunctionStart("AddMember", cardNumber);

            // Forgotten-card numbers are kept exactly as entered. All other numbers are normalized
            // before the duplicate check, so spelling variants of one card count as the same card.
            if (!flags.IsForgottenCard) {
                cardNumber = Loyalty.NormalizeCardId(cardNumber);
            }
            // A normal card that is already in the list is not added again, and null is returned.
            // Forgotten-card and memberless entries skip this check, so they may repeat.
            if (!flags.IsForgottenCard && !flags.IsMemberless && MemberList.FindMember(cardNumber) != null) {
                return LogWriter.WriteFunctionReturning<MemberListItem>("AddMember", null);
            }

            // The new member starts with Processing set, and it is added to the list before any
            // server call, so ListChanged subscribers see it at once.
            var member = new MemberListItem(CardMaskService)
            {
                CardNumber = cardNumber,
                AddedManually = flags.IsManuallyAdded,
                Processing = true,
                IsForgottenCard = flags.IsForgottenCard
            };
            MemberList.Add(member);

            return LogWriter.WriteFunctionReturning("AddMember", member);
        }

        /// <summary>
        /// Called when the MemberList updates.
        /// </summary>
        protected virtual void OnMemberListChanged(object sender, System.ComponentModel.ListChangedEventArgs e) { }

        /// <summary>
        /// Assigns the card to the selected user.
        /// </summary>
        protected void BeginAssignCard(MemberListItem member)
        {
            BeginAssignCard(member, AddMemberFlags.None);
        }

        /// <summary>
        /// Assigns the card to the selected user.
        /// </summary>
        protected void BeginAssignCard(MemberListItem member, AddMemberFlags flags)
        {
            // Without a check context or a member, nothing is assigned and no approval is asked
            // for.
            if (Context == null || member == null) {
                return;
            }

            var args = MakeAssignCardArgs(member);
            // Flags override the values that MakeAssignCardArgs copied from the member. With
            // AddMemberFlags.None, IsForgottenCard is always set to false.
            args.IsForgottenCard = flags.IsForgottenCard;
            args.IsMemberless = flags.IsMemberless;
            AssignCardWithAccessLevelCheck(args, member);
        }

        /// <summary>
        /// Displays the lookup wizard
        /// </summary>
        /// <param name="lookupType"></param>
        protected void ShowLookupDialog(MemberLookupType lookupType)
        {
            m_LookupController.LookupType = lookupType;
            Presenter.ShowMemberEntryDialog(m_LookupController);
        }

        #region ACCESS LEVEL and MANAGER APPROVAL

        /// <summary>
        /// Checks if the employee has the access level, if he doesn't check if his manager has and returns his manager's ID if he does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool HasAccess(ManagerFunctionTypes accessLevel, int employeeId, ref int managerId)
        {
            // managerId comes in holding any earlier override, such as the one stored in
            // ManagerOverrides.magCardOnly. If that ID already has the right, it is kept unchanged
            // and no new approval is needed.
            if (Loyalty.HasEmployeeAccessLevel(managerId, accessLevel))
            {
                return true;
            }

            // we found that the manager didn't have the appropriate access level
            if (Loyalty.HasEmployeeAccessLevel(employeeId, accessLevel))
            {
                managerId = employeeId;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Performs a member lookup, while checking if the ID of the employee, performing the lookup has enough access level.
        /// If yes, the lookup is performed, if not the approval flow is invoked.
        /// </summary>
        /// <param name="lookupType"></param>
        /// <param name="employeeId">Id of the employee, who performs the lookup.</param>
        protected void LookupWithAccessLevelCheck(MemberLookupType lookupType, int employeeId)
        {
            if (Loyalty.HasEmployeeAccessLevel(employeeId, ManagerFunctionTypes.EnterpriseLoyaltyLookupMembersOnInvalidCard))
            {
                ShowLookupDialog(lookupType);
                return;
            }
            AskForLookupManagerAccess( lookupType);
        }

        /// <summary>
        /// Asks for approval for member lookup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AskForLookupManagerAccess(MemberLookupType lookupType)
        {
            var notifier = new ManagerApprovalController<MemberLookupType>( Presenter, ManagerFunctionTypes.EnterpriseLoyaltyLookupMembersOnInvalidCard, lookupType, LogWriter);
            notifier.Finished += result =>
                {
                    // OK repeats the access check with the approving manager's ID, so the lookup
                    // opens only if that manager holds the right. Otherwise approval is asked for
                    // again. Cancel brings back the view hidden by OnLookup. Other results leave
                    // it hidden.
                    switch ( result.DialogResult){
                        case DialogResult.OK:
                            LookupWithAccessLevelCheck(lookupType, result.ManagerId);
                            break;
                        case DialogResult.Cancel:
                            ShowView();
                            break;
                        default:
                            break;
                    }
                };
            notifier.Caption = Settings.TextMemberLookupRequiresManagerApproval;
            Presenter.ShowManagerApprovalDialog( notifier);
        }

        /// <summary>
        /// Assigns card to member with access level check - check if the user has the appropriate access level
        /// </summary>
        protected void AssignCardWithAccessLevelCheck(AssignCardArgs args, MemberListItem member)
        {
            if (NeedsManagerApprovalForManualCardEntry(ref args))
            {
                AskForManualMemberAssignmentManagerAccess(args, member);
                return;
            }
            DoAssignCard(args, member);
        }

        /// <summary>
        /// Checks if the manager needs to approve manual card assignment 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool NeedsManagerApprovalForManualCardEntry(ref AssignCardArgs args)
        {
            // The existing magCardOnly override is the starting candidate, so an approval granted
            // earlier in the flow is reused rather than asked for again.
            var managerId = args.ManagerOverrides.magCardOnly;
            // Approval is skipped when the card was swiped, when mag cards are not required, or
            // when the stored override or the employee has the manual-entry right. Only manual
            // entry with mag cards required and no such right leads to the approval dialog.
            if (!args.AddedManually || !IsMagcardRequired || HasAccess(ManagerFunctionTypes.EnterpriseLoyaltyManuallyEnterMemberLookup, args.EmployeeId,  ref managerId))
            {
                // This write runs even when the check is skipped for a swipe. In that case
                // managerId still holds the original value, so the args are unchanged. Because
                // args is passed by ref and AssignCardArgs may be a struct, the updated override
                // reaches the caller only through the ref.
                args.ManagerOverrides.magCardOnly = managerId;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks for manager approval to manually enter the members id .
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AskForManualMemberAssignmentManagerAccess(AssignCardArgs args, MemberListItem member)
        {
            var notifier = new ManagerApprovalController<AssignCardArgs>( Presenter, ManagerFunctionTypes.EnterpriseLoyaltyManuallyEnterMemberLookup, args, LogWriter);
            notifier.Finished += ManagerApproved_ManualCardEntry;
            notifier.Caption = Settings.TextManualCardEntryRequiresManagerApproval;
            notifier.SetMemberItem( member);
            ManagerApprovalStarted( LoyaltyAccessLevels.ManualEntry);
            Presenter.ShowManagerApprovalDialog(notifier);
        }

        /// <summary>
        /// Asks for the manager approval that the server demanded for the card assignment.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void GetNeededManagerApprovals(AssignCardArgs args, MemberListItem member, ManagerRequiredException ex)
        {
            GetNeededManagerApprovals(args, member, ex.AccessLevel);
        }

        /// <summary>
        /// Asks for the manager approval needed for the given access level.
        /// If the employee already has the access level, the approval is granted right away.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void GetNeededManagerApprovals(AssignCardArgs args, MemberListItem member, LoyaltyAccessLevels accessLevel)
        {
            var functionType = ConvertAccessLevel(accessLevel);
            ManagerApprovalFinishedDelegate<AssignCardArgs> onFinished;
            string captionFormat;
            switch (accessLevel)
            {
                case LoyaltyAccessLevels.CardSeries:
                    onFinished = ManagerApproved_CardSeries;
                    captionFormat = MessageManagerRequiredCardSeries;
                    break;
                case LoyaltyAccessLevels.MaximumVisits:
                    onFinished = ManagerApproved_MaxVisits;
                    captionFormat = MessageManagerRequiredMaxVisits;
                    break;
                case LoyaltyAccessLevels.ManualEntry:
                    onFinished = ManagerApproved_ManualCardEntry;
                    captionFormat = Settings.TextManualCardEntryRequiresManagerApproval;
                    break;
                // Access levels without a handler end here without any approval, without
                // ManagerApprovalStarted, and without logging the function end.
                default:
                    return;
            }

            // If the employee holds the right, the same handler is called at once with OK and the
            // employee acting as manager, so the rest of the flow is identical whether or not a
            // dialog was shown.
            if (Loyalty.HasEmployeeAccessLevel(args.EmployeeId, functionType))
            {
                onFinished(new ManagerApprovalFinishedArgs<AssignCardArgs>
                {
                    DialogResult = DialogResult.OK,
                    ManagerId = args.EmployeeId,
                    AccessLevel = functionType,
                    Context = args,
                    MemberItem = member
                });
            }
            else
            {
                var notifier = new ManagerApprovalController<AssignCardArgs>( Presenter, functionType, args, LogWriter);
                notifier.Finished += onFinished;
                // captionFormat takes {0} as the masked card number and {1} as the member name.
                // When the name is null, the unknown-member text is shown instead.
                notifier.Caption = string.Format(captionFormat, CardMaskService.Mask(args.CardId), args.MemberName ?? Settings.TextUnknownMemberName);
                notifier.SetMemberItem( member);
                // Each ManagerApprovalStarted is paired with a ManagerApprovalEnded in the
                // Finished handler. The path that approves at once never calls Started, but its
                // handler still calls Ended.
                ManagerApprovalStarted( accessLevel);
                Presenter.ShowManagerApprovalDialog(notifier);
            }
            LogWriter.WriteFunctionEnd("GetNeededManagerApprovals");
        }

        /// <summary>
        /// Converts the loyalty access level to telteBex.ManagerFunctionType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ManagerFunctionTypes ConvertAccessLevel( LoyaltyAccessLevels accessLevel)
        {
            switch (accessLevel)
            {
                case LoyaltyAccessLevels.MaximumVisits:
                    return ManagerFunctionTypes.EnterpriseLoyaltyVisitsMaximum;
                case LoyaltyAccessLevels.CardSeries:
                    return ManagerFunctionTypes.EnterpriseLoyaltyUnsequentialCard;
                case LoyaltyAccessLevels.ManualEntry:
                    return ManagerFunctionTypes.EnterpriseLoyaltyManuallyEnterMemberLookup;
                default:
                    // -1 does not belong to any named function type. GetNeededManagerApprovals
                    // returns before it uses the value for unmapped levels.
                    return (ManagerFunctionTypes) (-1);
            }
        }

        /// <summary>
        /// When the manager approves manual card entry update the context arguments and then assign the card
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ManagerApproved_ManualCardEntry(ManagerApprovalFinishedArgs<AssignCardArgs> args)
        {
            if (args.DialogResult == DialogResult.OK)
            {
                // The approving manager is recorded first, so the next pass through
                // AssignCardWithAccessLevelCheck finds an ID that HasAccess accepts and goes
                // straight to DoAssignCard. Without this step the same approval dialog would open
                // again.
                args.Context.ManagerOverrides.magCardOnly = args.ManagerId;
                // Manual-entry approval goes back through the access check. The card-series and
                // max-visits handlers call DoAssignCard directly.
                AssignCardWithAccessLevelCheck( args.Context, args.MemberItem);
            }
            ManagerApprovalEnded( LoyaltyAccessLevels.ManualEntry, args.DialogResult);
        }

        /// <summary>
        /// When the manager approves card series update the context arguments and then assign the card
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ManagerApproved_CardSeries(ManagerApprovalFinishedArgs<AssignCardArgs> args)
        {
            if (args.DialogResult == DialogResult.OK)
            {
                // The override is written into the args before the assignment is sent, so the
                // assignment carries the approver's ID. Without it the same series approval would
                // be required again.
                args.Context.ManagerOverrides.series = args.ManagerId;
                DoAssignCard(args.Context, args.MemberItem);
            }
            ManagerApprovalEnded( LoyaltyAccessLevels.CardSeries, args.DialogResult);
        }

        /// <summary>
        /// When the manager approves maximum visits update the context arguments and then assign the card
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ManagerApproved_MaxVisits(ManagerApprovalFinishedArgs<AssignCardArgs> args)
        {
            if (args.DialogResult == DialogResult.OK)
            {
                // maxChecks holds the approver for the maximum-visits rule, in the same way as
                // series above.
                args.Context.ManagerOverrides.maxChecks = args.ManagerId;
                DoAssignCard(args.Context, args.MemberItem);
            }
            ManagerApprovalEnded( LoyaltyAccessLevels.MaximumVisits, args.DialogResult);
        }

        /// <summary>
        /// Invokes ManagerApprovalEnded and ManagerAbortedOperation for access levels that require manager approval
        /// so that we hide the overlay as we wait for manager approval 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ManagerApprovalEnded( LoyaltyAccessLevels accessLevel, DialogResult dialogResult)
        {
            // Any result other than OK, such as Cancel or Abort, is treated as an abort. Ended is
            // called in every case so that subclasses can hide their overlay.
            if ( dialogResult != DialogResult.OK)
            {
                ManagerAbortedOperation();
            }
            ManagerApprovalEnded( accessLevel);
        }

        /// <summary>
        /// Called when manager approval for needed access level started.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ManagerApprovalStarted(LoyaltyAccessLevels accessLevel)
        {}

        /// <summary>
        /// Called when manager approval for needed access level ended.
        /// </summary>
        /// <param name="accessLevel">access level needed to assign the card</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ManagerApprovalEnded(LoyaltyAccessLevels accessLevel)
        {}

        /// <summary>
        /// Called when employee or his manager aborted the operation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ManagerAbortedOperation()
        {}
        #endregion

        /// <summary>
        /// Called when a category lookup finishes
        /// </summary>
        protected abstract void OnLookupFinished (SelectedMember member);

        /// <summary>
        /// Assigns the card to the member; the controllers that assign cards override it, the
        /// others assign nothing.
        /// </summary>
        protected virtual void DoAssignCard(AssignCardArgs args, MemberListItem member)
        {}

        /// <summary>
        /// Called when member lookup is canceled
        /// </summary>
        protected virtual void OnLookupCanceled(CancelType cancelType)
        {
            // Only the return-to-previous-screen cancel brings back the view hidden by OnLookup.
            // Other cancel types leave it hidden.
            if ( cancelType == CancelType.ReturnToPreviousScreen)
            {
                ShowView();
            }
        }

        /// <summary>
        /// Raises event asking for adjustement
        /// </summary>
        /// <param name="args">Details of the member to be adjusted</param>
        protected void RaiseAdjustmentRequired(AdjustmentRequiredArgs args)
        {
            AdjustmentRequired(args);
        }

        /// <summary>
        /// Shows the UI
        /// </summary>
        protected void ShowView()
        {
            View.Show();
        }

        /// <summary>
        /// Hides the UI (temporarily)
        /// </summary>
        protected void HideView()
        {
            // Hiding uses the same View.Cancel as closing. The only difference is that CloseView
            // also returns focus to the parent window.
            View.Cancel();
        }

        /// <summary>
        /// Closes the UI. The UI can be opened again
        /// </summary>
        protected void CloseView()
        {
            View.Cancel();
            // Focus is handed back to the parent window so that input goes to the host screen
            // after this UI closes.
            AlohaWindowHelper.SetFocusToParentWindow(LogWriter);
        }

        /// <summary>
        /// Creates an AssignCardArgs instance from the specified member
        /// </summary>
        /// <param name="member">The member</param>
        /// <returns>A populated AssignCardArgs instance</returns>
        protected AssignCardArgs MakeAssignCardArgs(MemberListItem member)
        {
            return new AssignCardArgs
            {
                CardId = member.CardNumber,
                CheckId = Context.CheckId,
                EmployeeId = Context.EmployeeId,
                AddedManually = member.AddedManually,
                ManagerOverrides = member.ManagerApprovals ?? new LoyaltyManagerApproval(),
                IsForgottenCard = member.IsForgottenCard,
                MemberName = member.CardName,
                AssignmentId = member.AssignmentId
            };
        }

        /// <summary>
        /// The shortcut properties set at most one flag each. Combined flags have to be set field
        /// by field. The default value, None, has every flag false.
        /// </summary>
        protected struct AddMemberFlags
        {
            public bool IsManuallyAdded; 
            public bool IsForgottenCard;
            public bool IsMemberless;
            public static AddMemberFlags None { get { return new AddMemberFlags();}}
            public static AddMemberFlags Memberless { get { return new AddMemberFlags { IsMemberless = true}; }}
            public static AddMemberFlags ManuallyAdded { get { return new AddMemberFlags{ IsManuallyAdded = true};}}
            public static AddMemberFlags ForgottenCard { get { return new AddMemberFlags{ IsForgottenCard = true};}}
            
        }
        #endregion
    }
}
