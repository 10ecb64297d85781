/*
 * Declares the events a checkout raises, which ILoyaltyCheckout inherits. Handler delegate types
 * come from App sub-namespaces, and some are shared: SubmitOrderCompleted and
 * BalanceInquiryCompleted both use OrderResultHandler.
 */
namespace Checkout.Events
{
    internal interface ICheckoutEvents
    {
        event App.ErrorReporting.ErrorReportHandler OperationFailed;

        event App.CardHandlers.CardNumberHandler LoyaltyCardNotRegistered;

        /// <summary>
        /// LengthyOperationBegan and LengthyOperationEnded share CallbackHandler.
        /// </summary>
        event App.Callbacks.CallbackHandler LengthyOperationBegan;

        event App.Callbacks.CallbackHandler LengthyOperationEnded;

        event App.MemberAssignHandlers.MemberAssignHandler MemberAssignCompleted;

        /// <summary>
        /// CompensationChanged and PromotionChanged share PromoChangeHandler.
        /// </summary>
        event App.PromoChanges.PromoChangeHandler CompensationChanged;

        event App.PromoChanges.PromoChangeHandler PromotionChanged;

        event App.ApplyOffersHandlers.ApplyOffersHandler ApplyOffersCompleted;

        event App.OrderHandlers.OrderResultHandler SubmitOrderCompleted;

        event App.OrderHandlers.OrderResultHandler BalanceInquiryCompleted;

        event App.ContextHandlers.ContextHandler RequestPaymentAuthorizationCompleted;

        event App.PaymentFailures.PaymentFailedHandler ApplyPaymentFailed;

        event App.MobileReopenHandlers.MobileReopenHandler MobileAssignmentReopenCompleted;

        event App.VoidOrderHandlers.VoidOrderHandler VoidOrderCompleted;
    }
}
