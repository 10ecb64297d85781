using System;

namespace PaymentServices
{
    /// <summary>
    /// Client wrapper for the JALLAREL PaymentService.
    /// </summary>
    internal class LoyaltyPaymentService : LoyaltyServices.LoyaltyServiceBase, Zallenix.Loyalty.JALLAREL.WebService.IPaymentService
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="providerHub">The provider hub.</param>
        /// <param name="posConfiguration">The POS configuration.</param>
        /// <param name="logger">The log writer; typically set null in unit tests.</param>
        public LoyaltyPaymentService(App.Providers.IProviderHub providerHub,
            App.PosConfiguration.IPosConfiguration posConfiguration, TelteBex.ILogWriter logger) :
            base(providerHub, posConfiguration, logger)
        {
        }

        /// <summary>
        /// Request payment authorization
        /// </summary>
        /// <param name="paymentAmount">The payment amount</param>
        /// <param name="session">The member session</param>
        /// <param name="employeeId">The POS employee id</param>
        /// <returns>RequestPaymentAuthorizationResult</returns>
        public Zallenix.Loyalty.JALLAREL.WebService.RequestPaymentAuthorizationResult RequestPaymentAuthorization(int paymentAmount, Zallenix.Loyalty.JALLAREL.WebService.IMemberSession session, int employeeId)
        {
            // session.ShortCode is read before any request exists, so a null session throws here
            // and nothing is sent.
            var request = new Zallenix.Loyalty.JALLAREL.WebService.RequestPaymentAuthorizationRequest
            {
                ShortCode = session.ShortCode,
                PaymentAmount = paymentAmount
            };
            // Only the short code and amount go in the request; employeeId and session are handed
            // to SendRequest separately.
            return this.SendRequest<Zallenix.Loyalty.JALLAREL.WebService.RequestPaymentAuthorizationResult>(request, employeeId, session);
        }

        /// <summary>
        /// Void payment
        /// </summary>
        /// <param name="session">The member session.</param>
        /// <param name="employeeId">The POS employee id.</param>
        public void VoidPayment(Zallenix.Loyalty.JALLAREL.WebService.IMemberSession session, int employeeId)
        {
            var request = new Zallenix.Loyalty.JALLAREL.WebService.VoidPaymentRequest()
            {
                ShortCode = session.ShortCode,
            };
            // The VoidPaymentResult is discarded, so callers get no outcome back from this method.
            this.SendRequest<Zallenix.Loyalty.JALLAREL.WebService.VoidPaymentResult>(request, employeeId, session);
        }

        /// <summary>
        /// Gift cards balance inquiry
        /// </summary>
        /// <param name="session">The member session.</param>
        /// <param name="employeeId">The POS employee id.</param>
        /// <returns>The balance</returns>
        public int GiftCardBalanceInquiry(Zallenix.Loyalty.JALLAREL.WebService.IMemberSession session, int employeeId)
        {
            // As with the other calls, the request carries only the session's short code.
            var request = new Zallenix.Loyalty.JALLAREL.WebService.GiftCardBalanceInquiryRequest()
            {
                ShortCode = session.ShortCode,
            };
            var response = this.SendRequest<Zallenix.Loyalty.JALLAREL.WebService.GiftCardBalanceInquiryResult>(request, employeeId, session);
            // Only CurrentBalance is passed on; any other field of the result is dropped.
            return response.CurrentBalance;
        }
    }
}
