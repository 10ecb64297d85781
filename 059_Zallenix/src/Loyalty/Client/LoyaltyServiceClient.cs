using App.PaymentFailures;
using App.MobileReopenHandlers;
using App.CardHandlers;
using App.Callbacks;
using App.ContextHandlers;
using App.ApplyOffersHandlers;
using App.ErrorReporting;
using App.OrderHandlers;
using App.PromoChanges;
using App.MemberAssignHandlers;
using App.VoidOrderHandlers;
using Checkout.Events;
using Checkout.Payments;
using Checkout.Results;
using MemberCheck;

namespace Loyalty.Client
{
    /// <summary>
    /// LoyaltyServiceClient class
    /// </summary>
    internal class LoyaltyServiceClient : ICheckoutEvents
    {
        #region Events

        /// <summary>
        /// Called after the operation has failed.
        /// </summary>
        /// <remarks>Provides the quickest notification of an operation failure.</remarks>
        public event ErrorReportHandler OperationFailed;

        /// <summary>
        /// Called when a loyalty card is not registered.
        /// </summary>
        public event CardNumberHandler LoyaltyCardNotRegistered;

        /// <summary>Called when an operation has begun which may take time.</summary>
        public event CallbackHandler LengthyOperationBegan;

        /// <summary>Called when after an operation which may take time has ended.</summary>
        public event CallbackHandler LengthyOperationEnded;

        /// <summary>Called when an operation which changes the assignment membership and points by mobile number has ended.</summary>
        public event MemberAssignHandler MemberAssignCompleted;

        #region LPS related events

        /// <summary>
        /// called when a promotion value has changed
        /// </summary>
        public event PromoChangeHandler PromotionChanged;

        /// <summary>
        /// called when a compensation value has changed
        /// </summary>
        public event PromoChangeHandler CompensationChanged;

        /// <summary>
        /// Called when an operation which updates order details has ended.
        /// </summary>
        public event ApplyOffersHandler ApplyOffersCompleted;

        /// <summary>
        /// Called when an operation where order details and payment is sent to the loyalty host for authorization has ended.
        /// </summary>
        public event OrderResultHandler SubmitOrderCompleted;

        /// <summary>
        /// called when an operation where order is sent to the loyalty host for authorization has ended.
        /// </summary>
        public event ContextHandler RequestPaymentAuthorizationCompleted;

        /// <summary>
        /// called when applying a payment has failed.
        /// </summary>
        public event PaymentFailedHandler ApplyPaymentFailed;

        /// <summary>
        /// called when an operation which re-opens the pending transaction has been called
        /// </summary>
        public event MobileReopenHandler MobileAssignmentReopenCompleted;

        /// <summary>
        /// called when an order has been voided
        /// </summary>
        public event VoidOrderHandler VoidOrderCompleted;

        /// <summary>
        /// called when an operation which retrieves the loyalty card balance has ended
        /// </summary>
        public event OrderResultHandler BalanceInquiryCompleted;

        #endregion

        #region Event raisers

        /// <summary>Raises the <see cref="MemberAssignCompleted"/> event.</summary>
        /// <param name="result">The operation result.</param>
        protected void RaiseMemberAssignCompleted(MemberCheckInfo result) =>
            MemberAssignCompleted?.Invoke(result);

        /// <summary>Raises the <see cref="OperationFailed"/> event.</summary>
        /// <param name="operation">The name of the operation that failed.</param>
        /// <param name="resultMessage">The result message.</param>
        protected void RaiseOperationFailed(string operation, string resultMessage) =>
            OperationFailed?.Invoke(operation, resultMessage);

        /// <summary>Raises the <see cref="LoyaltyCardNotRegistered"/> event.</summary>
        /// <param name="result">The operation result.</param>
        /// <param name="memberNumber">The member number of the unregistered card.</param>
        protected void RaiseLoyaltyCardNotRegistered(MemberCheckInfo result, string memberNumber) =>
            LoyaltyCardNotRegistered?.Invoke(result, memberNumber);

        /// <summary>Raises the <see cref="LengthyOperationBegan"/> event.</summary>
        /// <param name="command">The name of the command that has begun.</param>
        protected void RaiseLengthyOperationBegan(string command) => LengthyOperationBegan?.Invoke(command);

        /// <summary>Raises the <see cref="LengthyOperationEnded"/> event.</summary>
        /// <param name="command">The name of the command that has ended.</param>
        protected void RaiseLengthyOperationEnded(string command) => LengthyOperationEnded?.Invoke(command);

        /// <summary>
        /// Raises the <see cref="ApplyPaymentFailed"/> event.
        /// </summary>
        /// <param name="result">The operation result.</param>
        /// <param name="state">The payment state.</param>
        protected void RaiseApplyPaymentFailed(MemberCheckInfo result, PaymentState state) =>
            ApplyPaymentFailed?.Invoke(result, state);

        /// <summary>
        /// Raises the <see cref="ApplyOffersCompleted"/> event.
        /// </summary>
        /// <param name="result">The operation result.</param>
        /// <param name="outcome">Whether the offers were applied, the returned order and the balance.</param>
        protected void RaiseApplyOffersCompleted(MemberCheckInfo result, ApplyOffersOutcome outcome) =>
            ApplyOffersCompleted?.Invoke(result, outcome);

        /// <summary>
        /// Raises the <see cref="SubmitOrderCompleted"/> event.
        /// </summary>
        /// <param name="result">The operation result.</param>
        /// <param name="message">The response message from SubmitOrder.</param>
        protected void RaiseSubmitOrderCompleted(MemberCheckInfo result, Zallenix.Loyalty.JALLAREL.WebService.SubmitOrderResult message) =>
            SubmitOrderCompleted?.Invoke(result, message);

        /// <summary>
        /// Raises the <see cref="RequestPaymentAuthorizationCompleted"/> event.
        /// </summary>
        /// <param name="result">The operation result.</param>
        protected void RaiseRequestPaymentAuthorizationCompleted(MemberCheckInfo result) =>
            RequestPaymentAuthorizationCompleted?.Invoke(result);

        /// <summary>
        /// Raises the <see cref="MobileAssignmentReopenCompleted"/> event.
        /// </summary>
        /// <param name="result">The operation result.</param>
        /// <param name="outcome">Whether the mobile assignment was reopened.</param>
        protected void RaiseMobileAssignmentReopenCompleted(MemberCheckInfo result, MobileReopenResult outcome) =>
            MobileAssignmentReopenCompleted?.Invoke(result, outcome);

        /// <summary>
        /// Raises the <see cref="VoidOrderCompleted"/> event.
        /// </summary>
        /// <param name="result">The operation result.</param>
        /// <param name="outcome">Whether the order was voided.</param>
        protected void RaiseVoidOrderCompleted(MemberCheckInfo result, VoidOrderOutcome outcome) =>
            VoidOrderCompleted?.Invoke(result, outcome);

        /// <summary>
        /// Raises the <see cref="BalanceInquiryCompleted"/> event.
        /// </summary>
        /// <param name="result">The operation result.</param>
        /// <param name="message">The response message from Balance Inquiry.</param>
        protected void RaiseBalanceInquiryCompleted(MemberCheckInfo result, Zallenix.Loyalty.JALLAREL.WebService.SubmitOrderResult message) =>
            BalanceInquiryCompleted?.Invoke(result, message);

        /// <summary>
        /// Raises the <see cref="PromotionChanged"/> event.
        /// </summary>
        /// <param name="code">The result code.</param>
        /// <param name="total">The total points.</param>
        /// <param name="available">The changed discount.</param>
        protected void RaisePromotionChanged(int code, int total, DiscountRules.DiscountChange available) =>
            PromotionChanged?.Invoke(code, total, available);

        /// <summary>
        /// Raises the <see cref="CompensationChanged"/> event.
        /// </summary>
        /// <param name="code">The result code.</param>
        /// <param name="total">The total points.</param>
        /// <param name="available">The changed discount.</param>
        protected void RaiseCompensationChanged(int code, int total, DiscountRules.DiscountChange available) =>
            CompensationChanged?.Invoke(code, total, available);


        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LoyaltyServiceClient"/> class.
        /// </summary>
        public LoyaltyServiceClient()
        {
        }

        #endregion
    }
}
