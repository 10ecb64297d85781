/*
 * Drives the point-of-sale loyalty workflow for a check. Public entry points run guard checks,
 * then use the host's synchronization context to show an input dialog, and each dialog's done
 * handler reads the entered value and passes it to the loyalty checkout service. Checkout events
 * flow back the other way: a completed member assignment may open the rewards form or apply
 * offers, applied offers may lead to a mobile payment confirmation, and failures become notices.
 * Input dialogs are created once and reused, and the check travels from show to done through the
 * dialog's Tag. The done handlers catch and log exceptions instead of letting them propagate into
 * the dialog's event.
 */
namespace LoyaltyMemberAssignment {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Text;
	using System.Windows.Forms;
	using Zallenix.Loyalty.JALLAREL;
	using Zallenix.Loyalty.JALLAREL.UI.Forms;
	using TelteBex;
	using RalreTia;
	using WebService = Zallenix.Loyalty.JALLAREL.WebService;
	partial class MemberAssignmentPresenter : App.UiActions.IUiActions {
		/// <summary>
		/// The host supplies every dialog, message box and wait screen, and the synchronization
		/// context that dialogs are shown on.
		/// </summary>
		protected App.UserInterface.IUserInterface posHost;
		protected App.PosConfiguration.IPosConfiguration configuration;
		protected TelteBex.ILogWriter logWriter;
		protected Checkout.Contracts.ILoyaltyCheckout loyaltyService;
		/// <summary>
		/// The dialog fields start null and are filled by GetInputDialog on first use.
		/// TimeOutAllDialogs skips any that are still null.
		/// </summary>
		private SybeDorInputDialog shortCodeDialog;
		private SybeDorInputDialog loyaltyCardDialog;
		private SybeDorInputDialog phoneNumberDialog;
		private SybeDorInputDialog couponDialog;
		private SybeDorInputDialog balanceInquiryDialog;
		private RedeemRewards redeemRewardsForm;
		/// <summary>
		/// Guards waitScreenCount, so show and hide calls from different threads update the count
		/// together with the host call.
		/// </summary>
		private object syncRoot;
		/// <summary>
		/// Number of ShowWaitScreen calls not yet matched by a HideWaitScreen.
		/// </summary>
		private int waitScreenCount;
		/// <summary>
		/// Every dialog is shown through this context with Send, which runs the callback on the
		/// host's context and waits for it to return.
		/// </summary>
		public System.Threading.SynchronizationContext GetSyncContext() { return posHost.GetSyncContext();
		}
		/// <summary>
		/// Listens to the checkout's outcomes: failures and unregistered cards become notices, the
		/// lengthy-operation pair opens and closes the wait screens.
		/// </summary>
		public MemberAssignmentPresenter(Checkout.Contracts.ILoyaltyCheckout checkout, App.UserInterface.IUserInterface userInterface, App.PosConfiguration.IPosConfiguration configuration, TelteBex.ILogWriter logWriter) {
			loyaltyService = checkout;
			posHost = userInterface;
			this.configuration = configuration;
			this.logWriter = logWriter;
			syncRoot = new object();
			checkout.OperationFailed += ShowWarning;
			checkout.LoyaltyCardNotRegistered += OnLoyaltyCardNotRegistered;
			checkout.LengthyOperationBegan += OnLengthyOperationBegan;
			checkout.LengthyOperationEnded += OnLengthyOperationEnded;
			// The remaining subscriptions drive the follow-up chain: assignment completion,
			// applied offers, payment failure and order submission.
			checkout.MemberAssignCompleted += OnMemberAssignCompleted;
			checkout.ApplyOffersCompleted += OnOffersApplied;
			checkout.ApplyPaymentFailed += OnMobilePaymentFailed;
			checkout.SubmitOrderCompleted += OnOrderSubmitted;
		}
		/// <summary>
		/// Creates the dialog on first use and stores it through the ref field, so later calls
		/// return the same instance. Text and AlphaNumeric (the full keyboard of the screen input
		/// type settings) build the keyboard, Numeric the number pad.
		/// </summary>
		private SybeDorInputDialog GetInputDialog(ref SybeDorInputDialog dialog, DialogMode mode, string header, string text, InputSource source) {
			// The switch has no default case, so any other DialogMode leaves the field null and
			// the caller receives null.
			if (dialog == null) switch (mode) {
			case DialogMode.Text:
			case DialogMode.AlphaNumeric:
				dialog = posHost.CreateKeyboard(header, text, source);
				break;
			case DialogMode.Numeric:
				dialog = posHost.CreateNumberPad(header, text, source);
				break;
			}
			return dialog;
		}
		/// <summary>
		/// Recovers the check that the Show methods stored in a dialog's Tag. Any other Tag,
		/// including null, throws ArgumentException, and the done handlers' catch blocks log it.
		/// </summary>
		protected static MemberCheck.MemberCheckInfo GetContext(object tag) {
			MemberCheck.MemberCheckInfo context = tag as MemberCheck.MemberCheckInfo;
			if (context == null) { throw new ArgumentException("Dialog.Tag is not object of type OperationContext"); }
			return context;
		}
		/// <summary>
		/// After OK, null or empty input is logged and treated as no input, so callers skip the
		/// service call.
		/// </summary>
		private bool HasInput(string input) {
			if (System.String.IsNullOrEmpty(input)) {
				logWriter.Write("DialogResult is OK, but no input was entered");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Builds the %d part of the member summary. An empty list gives the fixed text; otherwise
		/// the names are joined by a comma and a space, so items named A and B give "A, B". A null
		/// list throws.
		/// </summary>
		private string FormatDiscounts(System.Collections.Generic.IList<WebService.DiscountCodeItem> discounts) {
			if (discounts == null) { throw new ArgumentNullException("discounts"); }
			if (discounts.Count == 0) return "Earned points only";
			var names = new List<string>(discounts.Count);
			foreach (var item in discounts) { names.Add(item.Name); }
			return System.String.Join(", ", names.ToArray());
		}
		/// <summary>
		/// The short-code dialog always uses the keyboard, the two card dialogs below accept a card
		/// swipe, and the phone and coupon dialogs take their mode from configuration.
		/// </summary>
		private SybeDorInputDialog ShortCodeDialog() { return GetInputDialog(ref shortCodeDialog, DialogMode.Text, configuration.GetTexts().EnterShortCodeHeader, configuration.GetTexts().EnterShortCode,
InputSource.Keyboard);
		}
		private SybeDorInputDialog LoyaltyCardDialog() {
			return GetInputDialog(ref loyaltyCardDialog, DialogMode.Text, configuration.GetTexts().EnterLoyaltyCardNumberHeader, configuration.GetTexts().EnterLoyaltyCardNumber,
InputSource.CardSwipe);
		}
		/// <summary>
		/// Kept in its own field even though it shares texts with the loyalty card dialog, so each
		/// dialog keeps its own Tag and done handler.
		/// </summary>
		private SybeDorInputDialog BalanceInquiryDialog() {
			return GetInputDialog(ref balanceInquiryDialog, DialogMode.Text, configuration.GetTexts().EnterLoyaltyCardNumberHeader, configuration.GetTexts().EnterLoyaltyCardNumber,
InputSource.CardSwipe);
		}
		private SybeDorInputDialog PhoneNumberDialog() {
			return GetInputDialog(ref phoneNumberDialog, configuration.GetPhoneNumberInputType(), configuration.GetTexts().EnterPhoneNumberTextHeader, configuration.GetTexts().EnterPhoneNumberText,
InputSource.Keyboard);
		}
		private SybeDorInputDialog CouponDialog() {
			return GetInputDialog(ref couponDialog, configuration.GetCouponInputType(), configuration.GetTexts().EnterCouponCodeTextHeader, configuration.GetTexts().EnterCouponCodeText,
InputSource.Keyboard);
		}
		/// <summary>
		/// Created by the host on first use and reused for every later rewards redemption.
		/// </summary>
		private Zallenix.Loyalty.JALLAREL.UI.Forms.RedeemRewards RedeemRewardsForm() {
			if (redeemRewardsForm == null) { redeemRewardsForm = posHost.CreateRewardsDlg(); }
			return redeemRewardsForm;
		}
		/// <summary>
		/// Returns true when the request is already settled and no dialog should open. With a
		/// status present, an unlocked status ends with a notice, and a status of the requested
		/// kind records that kind on the check and runs the completion handler directly. Otherwise,
		/// a member already assigned ends with a notice. False means the caller should show the
		/// input dialog.
		/// </summary>
		protected virtual bool TryAssignMember(MemberCheck.MemberCheckInfo check, Zallenix.Loyalty.JALLAREL.MemberNumberKind kind) {
			var status = loyaltyService.GetLoyaltyStatus(check);
			if (status != null) {
				if (!status.IsLocked()) {
					logWriter.Write(TelteBex.LogSeverityLevel.Error, "You cannot assign member to check {0}.\nThe check contained member assigned by Mobile App when it was reopened.", check.GetCheckId());
					ShowNotice("You cannot assign member to this check.\nThe check contained member assigned by Mobile App when it was reopened.");
					return true;
				}
				if (status.GetKind() == kind) {
					check.SetNumberKind(kind);
					OnMemberAssignCompleted(check);
					return true;
				}
			}
			if (loyaltyService.IsMemberAssigned(check)) {
				logWriter.Write(TelteBex.LogSeverityLevel.Error, "Member is already assigned to this check.");
				ShowNotice("Member is already assigned to this check.");
				return true;
			}
			return false;
		}
		/// <summary>
		/// Shows the configured refund text and returns true for refund checks, so callers stop
		/// before any lookup or dialog.
		/// </summary>
		private bool IsRefundMode(MemberCheck.MemberCheckInfo check) {
			if (loyaltyService.IsRefund(check)) {
				ShowNotice(configuration.GetTexts().RefundModeIsNotSupported);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Returns true when a member is assigned. Otherwise it logs, tells the operator to assign
		/// a member first and returns false.
		/// </summary>
		private bool EnsureMemberAssigned(MemberCheck.MemberCheckInfo check) {
			if (loyaltyService.IsMemberAssigned(check)) return true;
			logWriter.Write(TelteBex.LogSeverityLevel.Error, "No Loyalty member is assigned to this check.");
			ShowNotice("No Loyalty member is assigned to this check.\nPlease assign member first.");
			return false;
		}
		/// <summary>
		/// Passes only payment info that is present and reports itself valid. Missing info shows
		/// the configured no-order-mode text, and invalid info shows its own message.
		/// </summary>
		private bool CheckOrderMode(MemberCheck.MemberCheckInfo check) {
			var paymentInfo = loyaltyService.GetMobilePaymentInfo(check);
			if (paymentInfo != null && paymentInfo.IsValid()) return true;
			if (paymentInfo == null) {
				logWriter.Write(TelteBex.LogSeverityLevel.Error, "No order mode has been applied.");
				ShowNotice(configuration.GetTexts().NoOrderModeHasBeenApplied);
				return false;
			} else {
				logWriter.Write(TelteBex.LogSeverityLevel.Error, paymentInfo.GetMessage());
				ShowNotice(paymentInfo.GetMessage());
				return false;
			}
		}
		/// <summary>
		/// The refund guard runs first, so a refund check never reaches the status lookup or the
		/// dialog.
		/// </summary>
		public void AssignByPhoneNumber(MemberCheck.MemberCheckInfo check) {
			if (IsRefundMode(check)) return;
			if (TryAssignMember(check, Zallenix.Loyalty.JALLAREL.MemberNumberKind.PhoneNumber)) return;
			GetSyncContext().Send(ShowPhoneNumberDialog, check);
		}
		public void AssignByLoyaltyCard(MemberCheck.MemberCheckInfo check) {
			if (IsRefundMode(check)) return;
			if (TryAssignMember(check, Zallenix.Loyalty.JALLAREL.MemberNumberKind.LoyaltyCard)) return;
			GetSyncContext().Send(ShowLoyaltyCardDialog, check);
		}
		public void AssignByShortCode(MemberCheck.MemberCheckInfo check) {
			if (IsRefundMode(check)) return;
			if (TryAssignMember(check, Zallenix.Loyalty.JALLAREL.MemberNumberKind.ShortCode)) return;
			GetSyncContext().Send(ShowShortCodeDialog, check);
		}
		/// <summary>
		/// Unlike the other entry points, this one has no refund-mode or member check.
		/// </summary>
		/// <summary>
		/// Called once a check is reopened; a plain presenter has nothing to restore.
		/// </summary>
		public virtual void ReopenCheck(MemberCheck.MemberCheckInfo check) {
		}
		public void ShowBalanceInquiry(MemberCheck.MemberCheckInfo check) {
			GetSyncContext().Send(ShowBalanceInquiryDialog, check);
		}
		/// <summary>
		/// Cancel or empty input returns early. Otherwise the number read from the balance inquiry
		/// dialog goes to the service's RemoveMemberNumber with the LoyaltyCard kind.
		/// </summary>
		public void BalanceInquiryDialogDone(RalreTia.AtgDialogDoneArgs args) {
			try {
				var result = ReadInput(args, BalanceInquiryDialog(), Zallenix.Loyalty.JALLAREL.MemberNumberKind.LoyaltyCard);
				if (result == null) return;
				loyaltyService.RemoveMemberNumber(result.DialogContext(), MemberNumberKind.LoyaltyCard, result.InputValue());
			} catch (System.Exception exception) {
				logWriter.WriteException("BalanceInquiryDialogDone", exception, "BalanceInquiryDialogDone");
			}
		}
		/// <summary>
		/// Copies the check into a new context that carries the unregistered number, so the
		/// confirmation dialog's Tag holds both and its done handler registers that exact number.
		/// </summary>
		public void OfferCardRegistration(MemberCheck.MemberCheckInfo check, string memberNumber) {
			var context = new MemberCheck.MemberCheckInfo(check);
			context.SetMemberNumber(memberNumber);
			GetSyncContext().Send(ShowRegisterCardDialog, context);
		}
		/// <summary>
		/// After both guards, the service is given OnRewardsMemberInfo as the callback that
		/// receives the member profile.
		/// </summary>
		public void PresentRedeemRewardsDialog(MemberCheck.MemberCheckInfo check) {
			if (IsRefundMode(check)) return;
			if (!EnsureMemberAssigned(check)) return;
			loyaltyService.ApplyPaymentMethod(check, OnRewardsMemberInfo);
		}
		/// <summary>
		/// Decides whether the rewards form may open. No profile, a short-code member, or a
		/// phone-number member while phone rewards are disabled each ends with a notice. Otherwise
		/// the handler fills and shows the form on the host's context.
		/// </summary>
		private void OnRewardsMemberInfo(MemberCheck.MemberCheckInfo check, MemberProfiles.MemberProfile profile) {
			var handler = new RewardsDialogHandler();
			handler.info = profile;
			handler.presenter = this;
			if (profile == null) {
				ShowWarning("PresentRedeemRewardsDialog", "Loyalty member is not assigned to this check.\nCan't redeem rewards.");
				return;
			}
			if (profile.GetNumberKind() == Zallenix.Loyalty.JALLAREL.MemberNumberKind.ShortCode) {
				ShowWarning("PresentRedeemRewardsDialog", "Instruct the customer to pick rewards on their mobile device.\nThen reassign.");
				return;
			}
			if (profile.GetNumberKind() == MemberNumberKind.PhoneNumber && !configuration.RewardsOnPhoneNumberEnabled) {
				ShowWarning("PresentRedeemRewardsDialog", "When assigned by phone number,\nthe customer will only earn points.");
				return;
			}
			GetSyncContext().Send(new System.Threading.SendOrPostCallback(handler.ShowRewards), check);
		}
		public void ShowCoupons(MemberCheck.MemberCheckInfo check) {
			if (IsRefundMode(check)) return;
			if (!EnsureMemberAssigned(check)) return;
			GetSyncContext().Send(ShowCouponDialog, check);
		}
		/// <summary>
		/// Has no refund or member guard. The profile callback builds the payment confirmation.
		/// </summary>
		public void RequestMobilePayment(MemberCheck.MemberCheckInfo check) {
			loyaltyService.ApplyPaymentMethod(check, OnMobilePaymentMemberInfo);
		}
		/// <summary>
		/// Forces a timeout on each dialog created so far. The register-card and payment
		/// confirmation dialogs are created per use and not kept in fields, so they are not reached
		/// here.
		/// </summary>
		public void TimeOutAllDialogs() {
			ForceTimeOut(redeemRewardsForm);
			ForceTimeOut(shortCodeDialog as AtgFormBase);
			ForceTimeOut(loyaltyCardDialog as AtgFormBase);
			ForceTimeOut(phoneNumberDialog as AtgFormBase);
			ForceTimeOut(couponDialog as AtgFormBase);
			ForceTimeOut(balanceInquiryDialog as AtgFormBase);
		}
		private void ForceTimeOut(AtgFormBase form) {
			if (form != null) { form.PosForcedTimeOut(); }
		}
		/// <summary>
		/// Virtual so a derived presenter can change how input is routed. Cancel or empty input
		/// returns before any service call.
		/// </summary>
		protected virtual void HandleInputDialogDone(RalreTia.AtgDialogDoneArgs args, RalreTia.SybeDorInputDialog dialog, Zallenix.Loyalty.JALLAREL.MemberNumberKind kind) {
			var result = ReadInput(args, dialog, kind);
			if (result == null) return;
			// The member number is applied immediately only in training mode when the check is
			// empty. Every other case goes through AddMemberNumber.
			var assignImmediately = (configuration.IsTrainingMode() && loyaltyService.IsCheckEmpty(result.DialogContext()));
			if (assignImmediately) {
				AssignMemberImmediate(result.DialogContext(), kind, result.InputValue());
			} else {
				AssignMemberDeferred(result.DialogContext(), kind, result.InputValue());
			}
		}
		/// <summary>
		/// Used in training mode when the check is empty. It passes the number to the service's
		/// RemoveMemberNumber.
		/// </summary>
		protected virtual void AssignMemberImmediate(MemberCheck.MemberCheckInfo check, Zallenix.Loyalty.JALLAREL.MemberNumberKind kind, string memberNumber) {
			loyaltyService.RemoveMemberNumber(check, kind, memberNumber);
		}
		protected virtual void AssignMemberDeferred(MemberCheck.MemberCheckInfo check, Zallenix.Loyalty.JALLAREL.MemberNumberKind kind, string memberNumber) {
			loyaltyService.AddMemberNumber(check, kind, memberNumber);
		}
		/// <summary>
		/// The source names the caller in the exception log, so failures in the three member-number
		/// dialogs can be told apart.
		/// </summary>
		private void TryInputDialogDone(RalreTia.AtgDialogDoneArgs args, RalreTia.SybeDorInputDialog dialog, Zallenix.Loyalty.JALLAREL.MemberNumberKind kind, string source) {
			try {
				HandleInputDialogDone(args, dialog, kind);
			} catch (System.Exception exception) {
				logWriter.WriteException(source, exception, "TryInputDialogDone");
			}
		}
		/// <summary>
		/// Only OK triggers registration. The number comes from the context built in
		/// OfferCardRegistration, not from anything typed into this dialog.
		/// </summary>
		private void RegisterLoyaltyCardDialogDoneImpl(RalreTia.AtgDialogDoneArgs args) {
			object tag = args.Tag;
			MemberCheck.MemberCheckInfo context = tag as MemberCheck.MemberCheckInfo;
			if (args.DialogResult == DialogResult.OK) {
				if (context == null) {
					logWriter.Write("RegisterLoyaltyCardDialogDoneImpl: DialogResult is OK but context is null");
					return;
				}
				loyaltyService.RegisterMember(context, context.GetMemberNumber());
			}
		}
		/// <summary>
		/// GetContext runs before the reward is read, so a bad Tag throws first. No selection, a
		/// reward whose item is not a WebService.DiscountItem, or an empty code is logged as no
		/// input and ends without a service call.
		/// </summary>
		private void RewardsDialogDoneImpl(RalreTia.AtgDialogDoneArgs args) {
			if (args.DialogResult == DialogResult.OK) {
				string discCode = null;
				var oInfo = GetContext(args.Tag);
				var reward = RedeemRewardsForm().SelectedReward;
				var di = reward == null ? null : reward.DiscountItem as WebService.DiscountItem;
				if (di != null) discCode = di.DiscountCode;
				if (!HasInput(discCode)) return;
				loyaltyService.AssignCardNumber(oInfo, discCode);
			}
		}
		/// <summary>
		/// Unlike the member number, the coupon value has no training-mode branch and goes straight
		/// to AssignCardNumber.
		/// </summary>
		private void CouponInputDialogDoneImpl(RalreTia.AtgDialogDoneArgs args) {
			var result = ReadDialogResult(args, CouponDialog());
			if (result != null) {
				loyaltyService.AssignCardNumber(result.DialogContext(), result.InputValue());
			}
		}
		private void PaymentDialogDoneImpl(RalreTia.AtgDialogDoneArgs args) {
			if (args.DialogResult != DialogResult.OK) return;
			// A Tag that is not a check throws here, and PaymentDialogDone logs it.
			MemberCheck.MemberCheckInfo info = GetContext(args.Tag);
			// Authorization is requested only when the check's order mode was applied. Otherwise
			// the operator gets the order-mode failure notice.
			if (loyaltyService.ApplyOrderMode(info)) {
				loyaltyService.RequestPaymentAuthorization(info);
				return;
			}
			logWriter.Write(TelteBex.LogSeverityLevel.FunctionError, "Could not apply OrderMode for check {0}.Payment won't be processed. For more information check AtgConnect debout.", info.GetCheckId());
			ShowNotice(configuration.GetTexts().CouldNotApplyOrderMode);
		}
		/// <summary>
		/// The three member-number dialogs share one path and differ only in dialog, kind and log
		/// source.
		/// </summary>
		private void PhoneNumberInputDialogDone(RalreTia.AtgDialogDoneArgs args) {
			TryInputDialogDone(args, PhoneNumberDialog(), Zallenix.Loyalty.JALLAREL.MemberNumberKind.PhoneNumber, "PhoneNumberInputDialogDone");
		}
		private void LoyaltyCardInputDialogDone(RalreTia.AtgDialogDoneArgs args) {
			TryInputDialogDone(args, LoyaltyCardDialog(), Zallenix.Loyalty.JALLAREL.MemberNumberKind.LoyaltyCard, "LoyaltyCardInputDialogDone");
		}
		private void ShortCodeInputDialogDone(RalreTia.AtgDialogDoneArgs args) {
			TryInputDialogDone(args, ShortCodeDialog(), Zallenix.Loyalty.JALLAREL.MemberNumberKind.ShortCode, "ShortCodeInputDialogDone");
		}
		private void RegisterLoyaltyCardDialogDone(RalreTia.AtgDialogDoneArgs args) {
			try {
				RegisterLoyaltyCardDialogDoneImpl(args);
			} catch (System.Exception exception) {
				logWriter.WriteException("RegisterLoyaltyCardDialogDone", exception, "RegisterLoyaltyCardDialogDone");
			}
		}
		private void RewardsDialogDone(RalreTia.AtgDialogDoneArgs args) {
			try {
				RewardsDialogDoneImpl(args);
			} catch (System.Exception exception) {
				logWriter.WriteException("RewardsDialogDialogDone", exception, "RewardsDialogDone");
			}
		}
		private void CouponInputDialogDone(RalreTia.AtgDialogDoneArgs args) {
			try {
				CouponInputDialogDoneImpl(args);
			} catch (System.Exception exception) {
				logWriter.WriteException("CouponInputDialogDone", exception, "CouponInputDialogDone");
			}
		}
		private void PaymentDialogDone(RalreTia.AtgDialogDoneArgs args) {
			try {
				PaymentDialogDoneImpl(args);
			} catch (System.Exception exception) {
				logWriter.WriteException("PaymentDialogDone", exception, "PaymentDialogDone");
			}
		}
		/// <summary>
		/// The source is not shown. The message goes through ShowNotice, so short-code wording is
		/// replaced there as well.
		/// </summary>
		private void ShowWarning(string source, string message) { ShowNotice(message); }
		private void OnLoyaltyCardNotRegistered(MemberCheck.MemberCheckInfo check, string memberNumber) {
			logWriter.WriteFunctionStart("OnLoyaltyCardNotRegistered", check, memberNumber);
			OfferCardRegistration(check, memberNumber);
		}
		/// <summary>
		/// The kind recorded on the check picks the next step. A short code asks the service to
		/// apply offers, a loyalty card opens rewards, and a phone number opens rewards only when
		/// configuration enables it. Any other kind does nothing.
		/// </summary>
		private void OnMemberAssignCompleted(MemberCheck.MemberCheckInfo check) {
			logWriter.WriteFunctionStart("OnMemberAssignCompleted", check);
			var kind = check.GetNumberKind();
			switch (kind) {
			case MemberNumberKind.ShortCode: {
				loyaltyService.ApplyOffers(check);
				break;
			}
			case MemberNumberKind.LoyaltyCard: {
				PresentRedeemRewardsDialog(check);
				break;
			}
			case MemberNumberKind.PhoneNumber: {
				if (configuration.RewardsOnPhoneNumberEnabled) { PresentRedeemRewardsDialog(check); }
				break;
			}
			}
		}
		private void OnOffersApplied(MemberCheck.MemberCheckInfo check, Checkout.Results.ApplyOffersOutcome outcome) {
			// Mobile payment is started only for short-code members, and only when the offers
			// were applied.
			if (check.GetNumberKind() != MemberNumberKind.ShortCode || outcome.OffersApplied == false) return;
			// CheckOrderMode has already shown the operator the reason when it fails.
			if (!CheckOrderMode(check)) return;
			RequestMobilePayment(check);
		}
		private void OnLengthyOperationEnded(string value) { HideWaitScreen(); }
		private void OnLengthyOperationBegan(string value) { ShowWaitScreen(); }
		/// <summary>
		/// Shows a fixed notice and then voids the check's payment through the service.
		/// </summary>
		private void OnMobilePaymentFailed(MemberCheck.MemberCheckInfo check, Checkout.Payments.PaymentState state) {
			ShowNotice("The Mobile pay is not running or configured incorrectly.\nContact your manager or support department for assistance.");
			loyaltyService.VoidPayment(check);
		}
		/// <summary>
		/// The notice appears only when both the result and configuration ask for it. The
		/// configured error text is used as a format string, with CurrentAccrualLimit as its first
		/// argument.
		/// </summary>
		private void OnOrderSubmitted(MemberCheck.MemberCheckInfo check, WebService.SubmitOrderResult result) {
			if (result.AccrualLimitReached && configuration.ShowMessageWhenAccrualLimitReached) { ShowNotice(System.String.Format(configuration.GetTexts().GetErrorText(), result.CurrentAccrualLimit)); }
		}
		/// <summary>
		/// When a replacement text is configured, both spellings are replaced case-insensitively
		/// before display. For example, with replacement "PIN", "Enter Short Code" becomes "Enter
		/// PIN".
		/// </summary>
		public void ShowNotice(string message) {
			var replacement = configuration.GetTexts().ReplaceShortCodeByText;
			if (!System.String.IsNullOrEmpty(replacement)) {
				message = ReplaceText(message, "short code", replacement, StringComparison.InvariantCultureIgnoreCase);
				message = ReplaceText(message, "shortcode", replacement, StringComparison.InvariantCultureIgnoreCase);
			}
			posHost.ShowMessage(message);
		}
		/// <summary>
		/// Copies the text between matches, appends newValue for each match, and resumes the search
		/// after the match, so inserted text is never searched again. For "a shortcode b" with
		/// newValue "X", the match is at 2, so it appends "a " and "X" and resumes at 11. No
		/// further match is found, so it appends " b", giving "a X b".
		/// </summary>
		private static string ReplaceText(string text, string oldValue, string newValue, System.StringComparison comparison) {
			var start = 0;
			var index = text.IndexOf(oldValue, comparison);
			if (index < 0) return text;
			var sb = new StringBuilder(text.Length);
			while (index >= 0) {
				sb.Append(text, start, index - start);
				sb.Append(newValue);
				index += oldValue.Length;
				start = index;
				index = text.IndexOf(oldValue, index, comparison);
			}
			sb.Append(text, start, text.Length - start);
			return sb.ToString();
		}
		/// <summary>
		/// Each ShowWaitScreen raises the count, and each HideWaitScreen lowers it. The host hides
		/// the screen only when the count drops to zero.
		/// </summary>
		public void ShowWaitScreen() {
			// The host call and the increment share one lock, so a concurrent hide sees the count
			// only after the screen is shown.
			lock (syncRoot) {
				posHost.ShowWaitScreen();
				waitScreenCount += 1;
			}
		}
		/// <summary>
		/// After two ShowWaitScreen calls, the first HideWaitScreen leaves 1 and keeps the screen
		/// shown. The second reaches 0 and hides it.
		/// </summary>
		public void HideWaitScreen() {
			lock (syncRoot) {
				waitScreenCount -= 1;
				if (waitScreenCount == 0) { posHost.HideWaitScreen(); }
			}
		}
		private MemberAssignmentPresenter.InputDialogResult ReadInput(RalreTia.AtgDialogDoneArgs args, RalreTia.SybeDorInputDialog dialog, Zallenix.Loyalty.JALLAREL.MemberNumberKind kind) {
			return ReadDialogResult(args, dialog);
		}
		/// <summary>
		/// Returns null for any result other than OK or for empty input, and every caller treats
		/// null as a reason to stop. Otherwise it captures the dialog's Value1 and the check from
		/// its Tag.
		/// </summary>
		private MemberAssignmentPresenter.InputDialogResult ReadDialogResult(RalreTia.AtgDialogDoneArgs args, RalreTia.SybeDorInputDialog dialog) {
			if (args.DialogResult == DialogResult.OK) {
				var result = new InputDialogResult(dialog);
				if (HasInput(result.InputValue())) {
					return result;
				}
			}
			return null;
		}
		/// <summary>
		/// The dialog instance is reused, so the handler is attached only when none is set. The Tag
		/// is refreshed on each show so the done handler sees the current check.
		/// </summary>
		private void ShowPhoneNumberDialog(System.Object state) {
			if (PhoneNumberDialog().IsDialogDoneSet == false) { PhoneNumberDialog().DialogDone += PhoneNumberInputDialogDone; }
			PhoneNumberDialog().Tag = state;
			PhoneNumberDialog().Show();
		}
		private void ShowLoyaltyCardDialog(System.Object state) {
			if (LoyaltyCardDialog().IsDialogDoneSet == false) { LoyaltyCardDialog().DialogDone += LoyaltyCardInputDialogDone; }
			LoyaltyCardDialog().Tag = state;
			LoyaltyCardDialog().Show();
		}
		private void ShowShortCodeDialog(System.Object state) {
			if (ShortCodeDialog().IsDialogDoneSet == false) { ShortCodeDialog().DialogDone += ShortCodeInputDialogDone; }
			ShortCodeDialog().Tag = state;
			ShortCodeDialog().Show();
		}
		private void ShowBalanceInquiryDialog(System.Object state) {
			if (BalanceInquiryDialog().IsDialogDoneSet == false) { BalanceInquiryDialog().DialogDone += BalanceInquiryDialogDone; }
			BalanceInquiryDialog().Tag = state;
			BalanceInquiryDialog().Show();
		}
		/// <summary>
		/// A new confirmation dialog is built each time, so its handler is attached without any
		/// check. The Tag carries the copied check together with the member number.
		/// </summary>
		private void ShowRegisterCardDialog(System.Object state) {
			var message = configuration.GetTexts().CardIsNotRegisteredToLoyalty;
			var question = configuration.GetTexts().WouldYouLikeToRegisterLoyaltyCardQuestion;
			var dialog = posHost.CreateConfirmDlg(message + "\n\n" + question, null);
			dialog.DialogDone += RegisterLoyaltyCardDialogDone;
			dialog.Tag = state;
			dialog.Show();
		}
		private void ShowCouponDialog(System.Object state) {
			if (CouponDialog().IsDialogDoneSet == false) { CouponDialog().DialogDone += CouponInputDialogDone; }
			CouponDialog().Tag = state;
			CouponDialog().Show();
		}
		/// <summary>
		/// Runs with the profile supplied by the service and builds the confirmation on the host's
		/// context.
		/// </summary>
		private void OnMobilePaymentMemberInfo(MemberCheck.MemberCheckInfo check, MemberProfiles.MemberProfile profile) {
			var handler = new MobilePaymentHandler();
			handler.info = profile;
			handler.presenter = this;
			GetSyncContext().Send(new System.Threading.SendOrPostCallback(handler.ShowPaymentConfirmation), check);
		}
		/// <summary>
		/// Snapshot of one dialog confirmed with OK: the entered text and the check from the Tag,
		/// both read in the constructor.
		/// </summary>
		private class InputDialogResult {
			private string inputValue;
			private MemberCheck.MemberCheckInfo dialogContext;
			public string InputValue() {
				return inputValue;
			}
			public void SetInputValue(string value) { inputValue = value;
			}
			public MemberCheck.MemberCheckInfo DialogContext() {
				return dialogContext;
			}
			public void SetDialogContext(MemberCheck.MemberCheckInfo context) { dialogContext = context;
			}
			public InputDialogResult(RalreTia.SybeDorInputDialog dialog) {
				SetInputValue(dialog.Value1);
				SetDialogContext(MemberAssignmentPresenter.GetContext(dialog.Tag));
			}
		}
		/// <summary>
		/// Carries the profile into the callback, because the SendOrPostCallback state holds only
		/// the check.
		/// </summary>
		private sealed class RewardsDialogHandler {
			public MemberAssignmentPresenter presenter;
			public MemberProfiles.MemberProfile info;
			public void ShowRewards(object state) {
				if (!presenter.RedeemRewardsForm().IsDialogDoneSet) { presenter.RedeemRewardsForm().DialogDone += presenter.RewardsDialogDone; }
				presenter.RedeemRewardsForm().MemberName = info.Name;
				presenter.RedeemRewardsForm().LoyaltyBalance = info.GetLoyaltyPoints().ToString();
				presenter.RedeemRewardsForm().AvailableRewards = LoyaltyRewardItems.DiscountRewardItem.CreateRewards(info);
				presenter.RedeemRewardsForm().Tag = state;
				presenter.RedeemRewardsForm().Show();
			}
		}
		/// <summary>
		/// Holds the profile and presenter for the callback, because the state passed to Send is
		/// only the check.
		/// </summary>
		private sealed class MobilePaymentHandler {
			public MemberProfiles.MemberProfile info;
			public MemberAssignmentPresenter presenter;
			public void ShowPaymentConfirmation(object state) {
				// Fills %c with the member name, %b with the points balance and %d with the discount
				// list. For example, a template "%c, balance %b: %d" with name "Ann", balance 4 and
				// no discounts becomes "Ann, balance 4: Earned points only".
				var message = presenter.configuration.GetTexts().GetMemberSummaryText().Replace("%c", info.Name).Replace("%b", "" + info.GetPointsBalance()).Replace("%d", presenter.FormatDiscounts(info.GetDiscountCodes()));
				// With mobile payments allowed, the operator confirms in a dialog whose OK leads
				// to PaymentDialogDoneImpl. Otherwise the summary and the continue text are shown
				// only as a message.
				if (presenter.configuration.AllowMobilePayments) {
					var caption = presenter.configuration.GetTexts().GetDefaultText();
					var dialog = presenter.posHost.CreateConfirmDlg(message, caption);
					dialog.DialogDone += presenter.PaymentDialogDone;
					dialog.Tag = state;
					dialog.Show();
				} else { var continueText = presenter.configuration.GetTexts().ContinueToPayment; presenter.posHost.ShowMessage(message + continueText); }
			}
		}
	}
}
