/*
 * Reopens loyalty checks on top of the base member-assignment presenter. ReopenCheck marks the
 * check Reopened and looks up its stored member payment record: a short-code member only has the
 * account released, and other kinds go to PerformReopen, which voids the order and then reapplies
 * discounts. The constructor subscribes to two checkout events so their results feed back in: a
 * successful mobile reopen continues into PerformReopen, a failed one returns to ReopenCheck, and
 * a failed void requests a mobile reopen. While a check is open, several base overrides change
 * course: assignment is refused, cancelled input dialogs restart the reopen, and deferred
 * assignments update the member number in place.
 */
using System;
using System.Windows.Forms;
using TelteBex;
using RalreTia;
using Zallenix.Loyalty.JALLAREL;
using App.PosConfiguration;
using App.UserInterface;
using Checkout.Contracts;
using Checkout.Results;
using Loyalty.MemberPicker;
using LoyaltyMemberAssignment;
using StoredMemberPayments;
using MemberCheck;

namespace LoyaltyReopenDialogs
{
    internal class MemberNumberReopenHandler : MemberAssignmentPresenter
    {
        /// <summary>
        /// Both handlers receive every completion the checkout reports from then on, for whichever
        /// check it passes.
        /// </summary>
        public MemberNumberReopenHandler(ILoyaltyCheckout aCheckout, IUserInterface aUserInterface, IPosConfiguration aConfiguration, ILogWriter aLogWriter)
            : base(aCheckout, aUserInterface, aConfiguration, aLogWriter)
        {
            aCheckout.MobileAssignmentReopenCompleted += OnMobileReopenCompleted;
            aCheckout.VoidOrderCompleted += OnVoidOrderCompleted;
        }

        public override void ReopenCheck(MemberCheckInfo aCheck)
        {
            // The state is set before the record lookup, so it is Reopened even when no member is
            // stored and nothing else happens.
            aCheck.SetState(MemberCheckInfo.CheckState.Reopened);
            MemberPaymentRecord wPaymentRecord = loyaltyService.GetMemberPaymentRecord(aCheck);
            if (wPaymentRecord != null)
            {
                // A short-code member is released here and is never voided or re-discounted.
                if (wPaymentRecord.GetNumberKind() == MemberNumberKind.ShortCode)
                {
                    loyaltyService.ReleaseAccount(aCheck);
                    return;
                }
                PerformReopen(aCheck);
            }
        }

        protected override bool TryAssignMember(MemberCheckInfo aCheck, MemberNumberKind aMemberNumberKind)
        {
            // Returning false for an open check stops the base assignment flow from running on it.
            if (aCheck.IsOpen())
            {
                return false;
            }
            return base.TryAssignMember(aCheck, aMemberNumberKind);
        }

        protected override void HandleInputDialogDone(AtgDialogDoneArgs aArgs, SybeDorInputDialog aInputDialog, MemberNumberKind aMemberInputCaptureKind)
        {
            MemberCheckInfo wLoyaltyCheck = aArgs.Tag as MemberCheckInfo;
            // Only a cancelled dialog on an open check is intercepted. OK results, checks that are
            // not open, and tags that are not a MemberCheckInfo fall through to the base handler.
            if (wLoyaltyCheck != null && wLoyaltyCheck.IsOpen())
            {
                if (aArgs.DialogResult != DialogResult.OK)
                {
                    ReopenCheck(wLoyaltyCheck);
                    return;
                }
            }
            base.HandleInputDialogDone(aArgs, aInputDialog, aMemberInputCaptureKind);
        } 

        protected override void AssignMemberDeferred(MemberCheckInfo aCheck, MemberNumberKind aKind, string aMemberNumber)
        {
            // For an open check the member number is changed on the existing assignment instead of
            // going through the base deferred assignment.
            if (aCheck.IsOpen())
            {
                loyaltyService.UpdateMemberNumber(aCheck, aKind, aMemberNumber);
            }
            else
            {
                base.AssignMemberDeferred(aCheck, aKind, aMemberNumber);
            }
        }

        protected void ProcessDialogResult(AtgDialogDoneArgs aArgs)
        {
            MemberCheckInfo wCheck = MemberAssignmentPresenter.GetContext(aArgs.Tag);
            // On cancel the mobile assignment is reopened, and the method returns before the
            // dispose step below.
            if (aArgs.DialogResult != DialogResult.OK)
            {
                loyaltyService.ReopenMobileAssignment(wCheck);
                return;
            }

            // If the sender is not that form, the cast yields null and the call throws, which
            // TryProcessDialogResult logs. A kind missing from the switch assigns nothing.
            switch ((aArgs.Sender as AssignmentMethodPickerForm).GetSelectedKind())
            {
                case MemberNumberKind.PhoneNumber:
                    AssignByPhoneNumber(wCheck);
                    break;
                case MemberNumberKind.LoyaltyCard:
                    AssignByLoyaltyCard(wCheck);
                    break;
                case MemberNumberKind.ShortCode:
                    AssignByShortCode(wCheck);
                    break;
            }

            // The sender is disposed only after the assignment call returns without throwing.
            IDisposable wDisposable = aArgs.Sender as IDisposable;
            if (wDisposable != null)
            {
                wDisposable.Dispose();
            }
        }

        protected void TryProcessDialogResult(AtgDialogDoneArgs aArgs)
        {
            // Wraps ProcessDialogResult so that any exception is logged instead of reaching the
            // caller.
            try
            {
                ProcessDialogResult(aArgs);
            }
            catch (Exception wException)
            {
                logWriter.WriteException("AssignemntMethodPickerDialogDone", wException, "AssignemntMethodPickerDialogDone", 120);
            }
        }

        protected void OnMobileReopenCompleted(MemberCheckInfo aCheck, MobileReopenResult aResult)
        {
            // When the reopen failed, the check goes back through ReopenCheck instead of the void
            // and reapply.
            if (!aResult.Succeeded)
            {
                ReopenCheck(aCheck);
                return;
            }

            PerformReopen(aCheck);
        }

        protected void OnVoidOrderCompleted(MemberCheckInfo aCheck, VoidOrderOutcome aResult)
        {
            // A successful void needs nothing more here, so only a failure leads to a mobile
            // reopen request.
            if (!aResult.Succeeded)
            {
                loyaltyService.ReopenMobileAssignment(aCheck);
            }
        }

        protected void PerformReopen(MemberCheckInfo aCheck)
        {
            // If VoidOrder throws, UpdateDiscounts is skipped and the exception is only logged, so
            // the caller sees no failure.
            try
            {
                loyaltyService.VoidOrder( aCheck);
                loyaltyService.UpdateDiscounts(aCheck);
            }
            catch (Exception wException)
            {
                logWriter.WriteException("ReopenCheck", wException, "ReopenCheck", 152);
            }
        }
    }
}
