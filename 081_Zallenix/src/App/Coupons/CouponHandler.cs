/*
 * Applies, voids and tracks mobile coupons on POS checks, keeping per-check coupon state (mobile
 * ID, promotion item ID, amount, paid flag) in a storage object keyed by check ID. Applying
 * validates the code with the coupon service, probes the coupon's value by adding and then
 * deleting a test promotion item on the workstation, redeems that amount, then adds the real item
 * and records its state; any failure from validation onward removes coupon items and clears
 * storage before the error becomes a message. Voiding reads the stored state, removes the item,
 * clears storage and then calls the service; DeletePromo and DeleteItems start a void when the
 * stored promotion goes away. Results reach callers through the notifier's events rather than
 * return values, and access-level failures become manager approval requests.
 */
namespace App.Coupons {
    using System;

    /// <summary>
    /// Implements the loyalty activity directly on the calling thread with no locking of its own;
    /// QueuedLoyaltyActivity can wrap any ILoyaltyActivity to run such calls one at a time.
    /// </summary>
    internal class CouponHandler : Eventing.LoyaltyEventNotifier, Zallenix.Loyalty.Givex.Interfaces.ILoyaltyActivity, OperationEvents.ICheckCouponOperations {
        private readonly CouponService.ICouponService couponService;

        private readonly Aloha.IWorkstation workstation;

        /// <summary>
        /// Keyed by check ID; a stored promo ID above zero is how every method here decides a
        /// coupon item is on the check.
        /// </summary>
        private readonly Storage.GivexStorage storage;

        /// <summary>
        /// Receives the same storage instance, so split-check updates read and change the same
        /// per-check state as this handler.
        /// </summary>
        private readonly global::Coupons.SplitCheckCouponService splitCheckCoupons;

    private TelteBex.ILogWriter logWriter;

    protected TelteBex.ILogWriter GetLogWriter() {
        { return logWriter; } }

    private void SetLogWriter(TelteBex.ILogWriter value) {
        { logWriter = value; } }

    /// <summary>
    /// All three arguments are null-checked before any field is set; storage and the split-check
    /// service are built here from the workstation and log writer rather than passed in.
    /// </summary>
    public CouponHandler(CouponService.ICouponService loyaltyService, Aloha.IWorkstation workstation, TelteBex.ILogWriter logWriter) {
            if ((loyaltyService == null)) { {
                    throw new System.ArgumentNullException("loyaltyService");
                }
            }
            if ((workstation == null)) { {
                    throw new System.ArgumentNullException("workstation");
                }
            }
            if ((logWriter == null)) { {
                    throw new System.ArgumentNullException("logWriter");
                }
            }
            this.SetLogWriter(logWriter);
            this.couponService = loyaltyService;
            this.workstation = workstation;
            this.storage = new Storage.GivexStorage(workstation, logWriter);
            // Must follow the storage assignment, because the split-check service is handed that
            // storage.
            this.splitCheckCoupons = new global::Coupons.SplitCheckCouponService(workstation, this.storage, logWriter);
        }

        /// <summary>
        /// Outcomes go out as events: OperationFailed with a message on failure, ApplyCouponEnded
        /// with the success flag, and a LengthyOperationStarted/Ended pair around the work.
        /// </summary>
        public void ApplyCoupon(CheckContexts.CheckContext check, string couponCode) {
            this.GetLogWriter().WriteFunctionStart("ApplyCoupon", new object[] {
                        check,
                        couponCode});
            // Stays null on success, which makes ReportApplyCouponError do nothing; succeeded is
            // cleared only in the catch blocks.
            string errorMessage = null;
            bool succeeded = true;
            try {
                {
                    // Raised inside the try so the finally block's ended event always pairs with
                    // it, even if a later step throws.
                    this.RaiseLengthyOperationStarted("ApplyCoupon");
                    // An empty check throws before any service call and is reported as "Item not
                    // located"; nothing has been added yet, so no rollback runs.
                    this.EnsureCheckHasItems(check);
                    this.ValidateAndRedeemCoupon(check, couponCode);
                }
            }
            catch (Zallenix.Loyalty.Givex.Connect.InsufficientAccessLevelException _) {
                {
                    this.GetLogWriter().Write(TelteBex.LogSeverityLevel.TRACE, "InsufficientAccessLevelException");
                    // The coupon code travels with the approval request.
                    this.RequestManagerApproval(check, Approvals.ApprovalKind.REDEEM, couponCode);
                    // This early return skips ApplyCouponEnded and the error report, so only the
                    // approval request and the finally block's ended event go out.
                    return;
                }
            }
            catch (Zallenix.Loyalty.Givex.Messaging.LoyaltyResponseException responseException) {
                {
                    // Two specific codes get their own messages; any other code falls to the
                    // mobile-ID message.
                    switch (responseException.ErrorCode) {
                        case 9:
                        {
                            {
                                errorMessage = "Cannot apply coupon because maximum balance was reached.";
                                break;
                            }
                        }
                        case 2130706433: {
                            {
                                errorMessage = "Severe error occurred in Givex Mobile Couponing service. Try again.\nIf this error doesn't go away, please contact support.";
                                break;
                            }
                        }
                        default: {
                            {
                                errorMessage = "MOBILE ID not found. Please try again.";
                                break;
                            }
                        }
                    }
                    succeeded = false;
                }
            }
            catch (Zallenix.Loyalty.Givex.Messaging.LoyaltyOfflineException _) {
                {
                    errorMessage = "Loyalty offline";
                    succeeded = false;
                }
            }
            catch (Zallenix.Loyalty.Givex.Connect.MissingItemsForPromoException missingItems) {
                {
                    // This failure and the ones below clear succeeded, so the ended event
                    // reports failure along with the raised error message.
                    errorMessage = string.Format("At least {0} more items\nfrom {1} group are required.", missingItems.RequiredCount, missingItems.RequiredCategory);
                    // For RequiredCount 2 and RequiredCategory "Drinks" the message reads "At
                    // least 2 more items\nfrom Drinks group are required."
                    succeeded = false;
                    this.GetLogWriter().Write(TelteBex.LogSeverityLevel.INFO, "Could not apply promo: {0}", new object[] {
                                missingItems.PromoType});
                }
            }
            catch (ConnectErrors.CodedConnectException connectException) {
                {
                    // This is where the empty-check failure from EnsureCheckHasItems lands; the
                    // log records the code it was built with.
                    errorMessage = "Item not located on the check\nplease enter item and try again.";
                    succeeded = false;
                    this.GetLogWriter().Write(TelteBex.LogSeverityLevel.INFO, "Could not apply promo to empty check {0}", new object[] {
                                connectException.ReturnCode()});
                }
            }
            catch (Exception ex) {
                {
                    // Any exception not matched above, including a missing PLU from AddCouponItem,
                    // gets this generic retry message.
                    errorMessage = "No reward applied. Please try again.";
                    succeeded = false;
                    this.GetLogWriter().WriteException("ApplyCoupon", ex, "ApplyCoupon", 102);
                }
            }
            finally {
                {
                    // Runs on every path, including the approval branch's early return.
                    this.RaiseLengthyOperationEnded("ApplyCoupon");
                }
            }
            // Comes after the lengthy-operation ended event, on success and on every failure
            // except the approval path.
            this.RaiseApplyCouponEnded(check, couponCode, succeeded);
            this.ReportApplyCouponError(errorMessage);
        }

        /// <summary>
        /// Null or empty means success; otherwise the message is logged as a warning and raised as
        /// an ApplyCoupon failure.
        /// </summary>
        private void ReportApplyCouponError(string message) {
            if (string.IsNullOrEmpty(message)) { {
                    return;
                }
            }
            this.GetLogWriter().Write(TelteBex.LogSeverityLevel.WARNING, message);
            this.RaiseOperationFailed("ApplyCoupon", message);
        }

        /// <summary>
        /// Mobile ID and amount are read before RemoveCouponItems clears storage, so they are still
        /// available for the service call; the local item and stored state are gone before the
        /// service is asked to void.
        /// </summary>
        public void VoidCoupon(CheckContexts.CheckContext check) {
            this.GetLogWriter().WriteFunctionStart("VoidCoupon", new object[] {
                        check});
            try {
                {
                    int checkId = check.GetCheckId();
                    string mobileId = this.storage.GetMobileId(checkId);
                    decimal amount = this.storage.GetAmount(checkId);
                    // With no stored mobile ID this throws before anything is removed, and the
                    // generic catch below reports it.
                    this.EnsureCouponCode(mobileId, checkId);
                    this.RemoveCouponItems(checkId, check.GetManagerId());
                    this.couponService.VoidCoupon(mobileId, amount, checkId);
                }
            }
            catch (Zallenix.Loyalty.Givex.Connect.InsufficientAccessLevelException _) {
                {
                    this.GetLogWriter().Write(TelteBex.LogSeverityLevel.TRACE, "InsufficientAccessLevelException");
                    // Void approvals carry no coupon code, and unlike ApplyCoupon no failure event
                    // is raised here.
                    this.RequestManagerApproval(check, Approvals.ApprovalKind.VOID, null);
                }
            }
            catch (Exception ex) {
                {
                    // The exception's own message is appended, so the cashier sees the underlying
                    // cause.
                    this.RaiseOperationFailed("VoidCoupon", "Failed to void coupon:\n" + ex.Message);
                    this.GetLogWriter().WriteException("VoidCoupon", ex, "VoidCoupon", 145);
                }
            }
        }

        /// <summary>
        /// Acts only when promoId equals the stored one: with 57 stored, DeletePromo(check, 57)
        /// clears it and voids, while DeletePromo(check, 12) does nothing.
        /// </summary>
        public void DeletePromo(CheckContexts.CheckContext check, int promoId) {
            this.GetLogWriter().WriteFunctionStart("DeletePromo", new object[] {
                        check});
            int checkId = check.GetCheckId();
            if ((this.storage.GetPromoId(checkId) == promoId)) { {
                    // Cleared before VoidCoupon, whose RemoveCouponItems deletes a promotion only
                    // when the stored ID is above zero.
                    this.storage.ClearPromoId(checkId);
                    this.VoidCoupon(check);
                }
            }
        }

        /// <summary>
        /// A stored promo ID of zero or less means no coupon. The coupon is voided only when the
        /// workstation reports the promo item is no longer on the check.
        /// </summary>
        public void DeleteItems(CheckContexts.CheckContext check) {
            this.GetLogWriter().WriteFunctionStart("DeleteItems", new object[] {
                        check});
            int checkId = check.GetCheckId();
            int promoId = this.storage.GetPromoId(checkId);
            if ((((promoId > 0)
                        && (this.workstation.HasPromotion(checkId, promoId) == false)))) { {
                    this.storage.ClearPromoId(checkId);
                    this.VoidCoupon(check);
                }
            }
        }

        public void UpdateItemsOnSplitCheck(CheckContexts.CheckContext check, int tableId) {
            // Runs on the shared storage, so coupon state moved or changed for split checks is
            // what later voids and payments read.
            this.splitCheckCoupons.OnCoupons(check, tableId);
        }

        public void ApplyPayment(CheckContexts.CheckContext check, string cardNumber) {
        }

        /// <summary>
        /// The workstation waits for navigation to finish before reading the current check. If the
        /// current check differs from the requested one, the current check wins and the requested ID
        /// is only logged.
        /// </summary>
        public void SetCouponAsTenderCardNumber(CheckContexts.CheckContext check) {
            int checkId = check.GetCheckId();
            this.workstation.WaitForNavigationToFinish();
            int currentCheckId = this.workstation.GetCurrentCheck();
            if ((currentCheckId != checkId)) { {
                    this.GetLogWriter().Write(TelteBex.LogSeverityLevel.NOTICE, "SetCouponAsTenderCardNumber: current check changed. Assuming the new one is correct: {0}. Old check ID: {1}", new object[] {
                                currentCheckId,
                                checkId});
                    checkId = currentCheckId;
                }
            }
            // Only checks flagged through MarkCouponForPayment get the mobile ID written into the
            // tender dialog.
            if (this.storage.IsPaid(checkId)) { {
                    string mobileId = this.storage.GetMobileId(checkId);
                    if (string.IsNullOrEmpty(mobileId) == false) { {
                            this.GetLogWriter().Write(TelteBex.LogSeverityLevel.NOTICE, "Setting card number on tender screen to Mobile ID: " + mobileId);
                            this.workstation.SetTenderDialogIdentField(mobileId);
                        }
                    }
                    else { {
                            this.GetLogWriter().Write(TelteBex.LogSeverityLevel.NOTICE, "Check {0} is marked for payment by Mobile ID, but CouponCode was empty", new object[] {
                                        checkId});
                        }
                    }
                }
            }
            else { {
                    // Logged through the overload without a severity level.
                    this.GetLogWriter().Write("Check id {0} not marked for payment by coupon", new object[] {
                                checkId});
                }
            }
        }

        /// <summary>
        /// The mobile ID is written only when it differs from the stored one, but the paid flag is
        /// always set: with "A" stored, passing "B" stores "B" and then marks the check paid.
        /// </summary>
        public void MarkCouponForPayment(CheckContexts.CheckContext check, string mobileId) {
            if ((this.storage.GetMobileId(check.GetCheckId()) != mobileId)) { {
                    this.storage.SetMobileId(check.GetCheckId(), mobileId);
                }
            }
            this.storage.SetPaid(check.GetCheckId());
        }

        /// <summary>
        /// The out value is filled from storage regardless of the result, so a check marked for
        /// payment without an applied item returns false yet still yields a mobile ID.
        /// </summary>
        public bool CheckContainsCoupon(CheckContexts.CheckContext check, out string mobileId) {
            mobileId = this.storage.GetMobileId(check.GetCheckId());
            return (this.storage.GetPromoId(check.GetCheckId()) > 0);
        }

        /// <summary>
        /// Steps run in a fixed order: validate, build the redemption, probe its value, redeem, add
        /// the real item, log; the bare throw keeps the original exception so ApplyCoupon's catch
        /// blocks still choose the message.
        /// </summary>
        private void ValidateAndRedeemCoupon(CheckContexts.CheckContext check, string couponCode) {
            try {
                {
                    int checkId = check.GetCheckId();
                    Zallenix.Loyalty.Givex.Messaging.CouponValidateResponse validation = this.couponService.ValidateCoupon(couponCode, checkId);
                    // Carries the PLU from validation, a limit amount from MaxValue (0 when
                    // absent) and the coupon code.
                    Redemption.CouponRedemption redemption = new Redemption.CouponRedemption(check, validation, couponCode);
                    // The probe comes before redeeming, so the amount sent to the service is the
                    // one the workstation itself computes for the coupon item.
                    decimal amount = this.ProbeCouponValue(redemption);
                    Zallenix.Loyalty.Givex.Messaging.RedemptionResponse response = this.couponService.RedeemCoupon(couponCode, amount, checkId);
                    this.ApplyRedemption(redemption, response.IsoSerial, amount);
                    this.GetLogWriter().Write(TelteBex.LogSeverityLevel.NOTICE, "Redeemed coupon: SUN={0}, ISO={1}, Auth={2}, PLU={3}", new object[] {
                                redemption.GetCouponCode(),
                                response.IsoSerial,
                                response.TransactionReference,
                                redemption.GetPluCode()});
                }
            }
            catch {
                {
                    // RollBackFailedCoupon catches and logs its own errors, so the original
                    // failure, not a cleanup error, reaches ApplyCoupon.
                    this.RollBackFailedCoupon(check);
                    throw;
                }
            }
        }

        /// <summary>
        /// Adds a temporary "TEST_COUPON:" item, reads the amount the workstation assigned it, then
        /// deletes it with the check's manager ID, leaving the check as it was.
        /// </summary>
        private decimal ProbeCouponValue(Redemption.CouponRedemption redemption) {
            int itemId = this.AddCouponItem(redemption, "TEST_COUPON:" + redemption.GetCouponCode());
            decimal amount = this.workstation.GetPromotionAmount(redemption.GetCheckId(), itemId);
            this.workstation.DeletePromotion(redemption.GetCheckId(), itemId, redemption.GetManagerId());
            return amount;
        }

        private void ApplyRedemption(Redemption.CouponRedemption redemption, string isoSerial, decimal amount) {
            // The real item's text carries the ISO serial from the redemption response, and the ID
            // ApplyPromotion returns is what later deletes use.
            int promoId = this.AddCouponItem(redemption, "ISO:" + isoSerial);
            int checkId = redemption.GetCheckId();
            this.workstation.RefreshCheckDisplay(checkId);
            // Storage is written only after the item is added and the display refreshed, so a
            // failure earlier leaves no stored coupon.
            this.storage.SetMobileId(checkId, redemption.GetCouponCode());
            this.storage.SetPromoId(checkId, promoId);
            this.storage.SetAmount(checkId, amount);
        }

        private int AddCouponItem(Redemption.CouponRedemption redemption, string itemText) {
            // A missing PLU throws before any workstation call; during the probe this happens
            // before redeeming, so the service is never charged.
            if ((redemption.GetPluCode().HasValue == false)) { {
                    throw new Zallenix.Loyalty.Givex.Messaging.LoyaltyServiceException("No reward applied. Please try again");
                }
            }
            return this.workstation.ApplyPromotion(redemption, itemText);
        }

        private void RollBackFailedCoupon(CheckContexts.CheckContext check) {
            try {
                {
                    this.RemoveCouponItems(check.GetCheckId(), check.GetManagerId());
                }
            }
            catch (Exception ex) {
                {
                    this.GetLogWriter().WriteException("ApplyCouponFailed", ex, "ApplyCouponFailed", 299);
                }
            }
        }

        private void RemoveCouponItems(int checkId, int managerId) {
            // Deletes the promotion and refreshes the display only for a stored ID above zero, but
            // ClearAllParameters runs either way.
            int promoId = this.storage.GetPromoId(checkId);
            if (promoId > 0) { {
                    this.workstation.DeletePromotion(checkId, promoId, managerId);
                    this.workstation.RefreshCheckDisplay(checkId);
                }
            }
            this.storage.ClearAllParameters(checkId);
        }

        private void EnsureCouponCode(string mobileId, int checkId) {
            if (string.IsNullOrEmpty(mobileId)) { {
                    // A plain Exception, so in VoidCoupon it reaches the generic catch and becomes
                    // an OperationFailed event.
                    throw new System.Exception(string.Format("Check {0} does not contain coupon code.", checkId));
                }
            }
        }

        /// <summary>
        /// Clears stored state only; no workstation items or service calls are touched.
        /// </summary>
        public void CloseCheck(CheckContexts.CheckContext check) {
            this.ClearCheck(check.GetCheckId());
        }

        private void ClearCheck(int checkId) {
            this.storage.ClearAllParameters(checkId);
        }

        private void EnsureCheckHasItems(CheckContexts.CheckContext check) {
            if (this.workstation.IsCheckEmpty(check.GetCheckId())) { {
                    // Built from the check ID, which ApplyCoupon logs as the return code.
                    throw new ConnectErrors.CodedConnectException(check.GetCheckId());
                }
            }
        }
    }
}
