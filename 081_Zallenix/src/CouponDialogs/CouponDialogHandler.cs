/*
 * Connects a loyalty activity's events to on-screen dialogs, and turns the cashier's answers in
 * those dialogs back into calls on the same activity. The Show methods run their UI work on the
 * handler's synchronization context and store the check context or check copy in the dialog's Tag.
 * When a dialog closes, its DialogDone handler reads that Tag back and calls ApplyCoupon,
 * VoidCoupon or MarkCouponForPayment. Manager approvals are wrapped in small confirmation-handler
 * objects registered with the workstation, and they call back into the activity once a manager
 * approves. The two number pads are built on first use and then reused, so their event
 * subscriptions are guarded.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Aloha;
using Approvals;
using Zallenix.Loyalty.Givex.Interfaces;
using Zallenix.Loyalty.Givex.UI.Forms;
using TelteBex;
using RalreTia;
using RalreTia.POS.UI;
using CheckContextCopies;
using CheckContexts;
using CheckHandlers;
using DialogFactory;
using KeypadScreen;
using LogoutHost;
using ManagerDialogs;
using RequestModels;
using Zallenix.Loyalty.Givex.Views;

namespace CouponDialogs
{
    internal partial class CouponDialogHandler : ScreenControllerBase<IDialogFactory>, ICheckHandler, ILogoutHost
    {
        /// <summary>
        /// Supplies the keypad and confirmation texts used when the dialogs are built.
        /// </summary>
        private IKeypadScreen settings;
        /// <summary>
        /// Target of every coupon action taken here, and the source of the events subscribed in the
        /// constructor.
        /// </summary>
        private ILoyaltyActivity activity;
        private IWorkstation workstation;

        /// <summary>
        /// Backing field for the lazily built redeem pad; it stays null until the MobileIdNumberPad
        /// property is first read.
        /// </summary>
        private MobileIdNumberPad mobileIdNumberPad;
        private MobileIdNumberPad voidMobileIdNumberPad;

        /// <summary>
        /// Shows the activity's failures, wait screens, payment confirmations and manager approvals
        /// on the UI provider.
        /// </summary>
        public CouponDialogHandler(ILoyaltyActivity activity, IDialogFactory uiProvider, IWorkstation workstation, IKeypadScreen settings, ILogWriter logWriter)
            : base(uiProvider, logWriter)
        {
            this.activity = activity;
            this.workstation = workstation;
            this.settings = settings;
            // The handler does no coupon work itself; each of these events is only turned into a
            // message, a wait screen, a payment mark or a manager approval request.
            activity.OperationFailed += ShowOperationFailure;
            activity.LengthyOperationStarted += WaitScreenStart;
            activity.LengthyOperationEnded += WaitScreenEnd;
            activity.ApplyCouponEnded += OnApplyCouponEnded;
            activity.ManagerApprovalRequired += ShowManagerApproval;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WaitScreenEnd(string message)
        {
            // Adapts the event's one-string signature to the base class's parameterless call; the
            // message text is dropped.
            WaitScreenEnd();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WaitScreenStart(string message)
        {
            // The message is dropped here as well, so the wait screen does not show the activity's
            // text.
            WaitScreenStart();
        }

        private MobileIdNumberPad MobileIdNumberPad
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Built once and then reused for every later redeem, so the same form object, and
                // any handler attached to it, carries over between checks.
                return mobileIdNumberPad ??
                       (mobileIdNumberPad = GetUiProvider().CreateMobileIdNumberPad(settings.KeypadText,
                                                                                    "Enter: ",
                                                                                    " Redeem\nMobile ID",
                                                                                    true));
            }
        }

        private MobileIdNumberPad VoidMobileIdNumberPad
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Same lazy build as the redeem pad, but with the void prompt and label and false
                // as the last argument.
                return voidMobileIdNumberPad ??
                       (voidMobileIdNumberPad = GetUiProvider().CreateMobileIdNumberPad(settings.KeypadText,
                                                                                        "Void: ",
                                                                                        "    Void\nMobile ID",
                                                                                        false));
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ForceLogout()
        {
            GetLogWriter().Write(LogSeverityLevel.Info,"ForceLogout");
   
            // Uses the backing fields rather than the lazy properties, so a logout does not create
            // a pad that was never shown.
            ForceFormTimeOut(mobileIdNumberPad);
            ForceFormTimeOut(voidMobileIdNumberPad);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowMobileIdPad(CheckContext context)
        {
            string mobileId;
            // The out value is used as the pad's default in both branches. For example, if the
            // check already holds a coupon, the void pad opens with that mobile id filled in.
            bool couponContained = activity.CheckContainsCoupon(context, out mobileId);
            if (couponContained)
            {
                ShowVoidMobileIdPad(context, mobileId);
            }
            else
            {
                ShowRedeemMobileIdPad(context, mobileId);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowRedeemMobileIdPad(CheckContext context, string mobileId)
        {
            // The delegate receives the check context as its tag argument through Send, rather
            // than capturing it from the enclosing method.
            SendOrPostCallback dialogProvider = delegate(object tag)
                                                      {
                                                          // The pad is reused, so without this guard each show
                                                          // would add another RedeemMobileIdDialogDone
                                                          // handler, and one OK would then apply the coupon
                                                          // more than once.
                                                          if (!MobileIdNumberPad.IsDialogDoneSet)
                                                          {
                                                              MobileIdNumberPad.DialogDone +=
                                                                  RedeemMobileIdDialogDone;
                                                          }
                                                          GetUiProvider().ShowForm(MobileIdNumberPad);
                                                          // The Tag is set before Show, and the done handler
                                                          // reads it back with GetDialogContext to learn which
                                                          // check the entry belongs to.
                                                          MobileIdNumberPad.Tag = tag;
                                                          MobileIdNumberPad.SetDefaultValue(mobileId);
                                                          MobileIdNumberPad.Show();
                                                      };
            // Send waits until the delegate has run on the context, so the pad is already up when
            // this method returns.
            SynchronizationContext.Send(dialogProvider,context);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowVoidMobileIdPad(CheckContext context, string mobileId)
        {
            SendOrPostCallback dialogProvider = delegate(object tag)
                                                      {
                                                          // Same single-subscription guard as on the redeem
                                                          // pad, here for VoidDialogDone.
                                                          if (!VoidMobileIdNumberPad.IsDialogDoneSet)
                                                          {
                                                              VoidMobileIdNumberPad.DialogDone +=
                                                                  VoidDialogDone;
                                                          }
                                                          GetUiProvider().ShowForm(VoidMobileIdNumberPad);
                                                          VoidMobileIdNumberPad.Tag = tag;
                                                          VoidMobileIdNumberPad.SetDefaultValue(mobileId);
                                                          VoidMobileIdNumberPad.Show();
                                                      };
            SynchronizationContext.Send(dialogProvider, context);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowPaymentConfirmation(CheckContextCopy paymentRequest)
        {
            SendOrPostCallback dialogProvider = delegate(object tag)
                                                      {
                                                          // A new dialog is created on each call, so the
                                                          // DialogDone subscription below needs no guard.
                                                          var confirmationDialog =
                                                              GetUiProvider().CreateConfirmDialog(
                                                                  settings.ConfirmationText, null);

                                                          confirmationDialog.DialogDone += PaymentConfirmationDialogDone;
                                                          GetUiProvider().ShowForm(confirmationDialog);

                                                          // Holds the check copy that
                                                          // SafePaymentConfirmationDialogDone casts back with
                                                          // CastDialogTag.
                                                          confirmationDialog.Tag = tag;
                                                          confirmationDialog.Show();
                                                      };
            SynchronizationContext.Send(dialogProvider, paymentRequest);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RedeemMobileIdDialogDone(AtgDialogDoneArgs args)
        {
            // Logs every exception from the redeem path instead of letting it escape into the
            // dialog's event call; this includes the ArgumentException raised for a Tag of the
            // wrong type.
            try
            {
                SafeRedeemMobileIdDialogDone(args);
            }
            catch (Exception e)
            {
                GetLogWriter().WriteException("RedeemMobileIdDialogDone", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SafeRedeemMobileIdDialogDone(AtgDialogDoneArgs args)
        {
            if (args.DialogResult == DialogResult.OK)
            {
                CheckContext context = GetDialogContext(args.Tag);
                // Value1 is what the cashier entered or accepted on the pad, and it is passed as
                // the coupon code.
                activity.ApplyCoupon(context, MobileIdNumberPad.Value1);
            }
            else
            {
                // Any result other than OK, such as Cancel, only writes a log line and the check
                // is left unchanged.
                ProcessDialogResult("RedeemMobileId", args);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void VoidDialogDone(AtgDialogDoneArgs args)
        {
            try
            {
                SafeVoidDialogDone(args);
            }
            catch (Exception e)
            {
                GetLogWriter().WriteException("VoidDialogDone", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SafeVoidDialogDone(AtgDialogDoneArgs args)
        {
            if (args.DialogResult == DialogResult.OK)
            {
                CheckContext context = GetDialogContext(args.Tag);

                // The void uses only the check context; the value shown on the void pad is not
                // read.
                activity.VoidCoupon(context);
            }
            else
            {
                ProcessDialogResult("Void", args);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PaymentConfirmationDialogDone(AtgDialogDoneArgs args)
        {
            try
            {
                // Same log-and-swallow wrapper as the other done handlers.
                SafePaymentConfirmationDialogDone(args);
            }
            catch (Exception e)
            {
                GetLogWriter().WriteException("PaymentConfirmationDialogDone", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SafePaymentConfirmationDialogDone(AtgDialogDoneArgs args)
        {
            if (args.DialogResult == DialogResult.OK)
            {
                CheckContextCopy paymentRequest = CastDialogTag<CheckContextCopy>(args.Tag);
                // The note carried by the copy is passed as the coupon code.
                activity.MarkCouponForPayment(paymentRequest, paymentRequest.GetNote());
            }
            else
            {
                ProcessDialogResult("PaymentConfirmation", args);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowOperationFailure(string methodName, string message)
        {
            // methodName is ignored; only the activity's message reaches the screen.
            ShowMessage(message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowManagerApproval(RequestInfo loyaltyRequestInfo)
        {
            IManagerConfirmationHandler confirmationHandler = null;
            // Only REDEEM and VOID produce a handler; for any other kind, confirmationHandler
            // stays null and falls through to the error log.
            switch (loyaltyRequestInfo.Kind)
            {
                case ApprovalKind.REDEEM:
                    confirmationHandler = new ManagerApprovedRedeem(this, loyaltyRequestInfo);
                    break;

                case ApprovalKind.VOID:
                    confirmationHandler = new ManagerApprovedVoid(this, loyaltyRequestInfo);
                    break;
            }
            if (confirmationHandler != null)
            {
                // The workstation keeps the handler under its kind and calls OnConfirmationClosed
                // when the manager dialog closes.
                workstation.RegisterHandler(confirmationHandler, loyaltyRequestInfo.Kind);
                return;
            }

            GetLogWriter().Write(LogSeverityLevel.Error,
                                 "Cannot show JIT because DialogController is null");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnApplyCouponEnded(CheckContext context, string couponCode, bool couponValid)
        {
            // Marks the coupon for payment only when it was accepted.
            if (couponValid)
            {
                activity.MarkCouponForPayment(context, couponCode);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessDialogResult(string dialogTitle, AtgDialogDoneArgs args)
        {
            // Writes, for example, "Void: Cancel" when the void pad is dismissed.
            GetLogWriter().Write(LogSeverityLevel.Info, "{0}: {1}", dialogTitle, args.DialogResult);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Reviewed")]
        protected static CheckContext GetDialogContext(object sender)
        {
            // Throws ArgumentException when the tag is null or is not a CheckContext.
            return CastDialogTag<CheckContext>(sender);
        }
 
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static TContext CastDialogTag<TContext>(object sender) where TContext : class
        {
            // The as cast gives null both for a null tag and for a tag of another type, so both
            // cases end in the exception below. For example, a CheckContextCopy tag read as
            // CheckContext gives the message "Dialog.Tag is not object of type CheckContext".
            TContext tag = sender as TContext;
            if (tag == null)
            {
                throw new ArgumentException("Dialog.Tag is not object of type " + typeof (TContext).Name);
            }

            return tag;
        }

        /// <summary>
        /// Retries a redeem after a manager's approval, using the context and coupon code captured
        /// when the approval was requested.
        /// </summary>
        private class ManagerApprovedRedeem : IManagerConfirmationHandler
        {
            private CouponDialogHandler owner;
            private CheckContext context;
            private string couponCode;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ManagerApprovedRedeem(CouponDialogHandler owner, RequestInfo requestInfo)
            {
                this.owner = owner;
                context = requestInfo.Context;
                couponCode = requestInfo.CouponCode;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void OnConfirmationClosed(object sender, ManagerConfirmationDialogClosedEventArgs e)
            {
                if (e.DialogResult == DialogResult.OK)
                {
                    // The approving manager's id is stored on the context before the retry, so the
                    // second ApplyCoupon call carries it.
                    context.SetManagerId(e.ManagerId);
                    // ApplyCoupon runs again through the activity, so its usual events, including
                    // ApplyCouponEnded, fire for this retry as well.
                    owner.activity.ApplyCoupon(context, couponCode);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void OnAcknowledged(object sender)
            {
            }
        }

        /// <summary>
        /// Retries a void after a manager's approval, using the context captured when the approval
        /// was requested.
        /// </summary>
        private class ManagerApprovedVoid : IManagerConfirmationHandler
        {
            private CouponDialogHandler owner;
            private CheckContext context;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ManagerApprovedVoid(CouponDialogHandler owner, RequestInfo requestInfo)
            {
                this.owner = owner;
                context = requestInfo.Context;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void OnConfirmationClosed(object sender, ManagerConfirmationDialogClosedEventArgs e)
            {
                if (e.DialogResult == DialogResult.OK)
                {
                    // If the manager dialog is not closed with OK, the context is left without a
                    // manager id and the void is not retried.
                    context.SetManagerId(e.ManagerId);
                    owner.activity.VoidCoupon(context);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void OnAcknowledged(object sender)
            {
            }
        }

    }
}
