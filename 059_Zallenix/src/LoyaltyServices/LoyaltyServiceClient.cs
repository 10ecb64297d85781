using System;
using System.Collections.Generic;
using System.Linq;
using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using TelteBex;
using App.PosConfiguration;
using App.Providers;
using MemberServices;
using PaymentServices;

namespace LoyaltyServices
{
    /// <summary>
    /// Implements <see cref="ILoyaltyService"/> by dispatching commands to parts specialized for specific tasks.
    /// </summary>
    internal class LoyaltyServiceClient : LoyaltyServiceBase, ILoyaltyService
    {
        private readonly IMemberService _memberService;
        private readonly IPaymentService _paymentService;

        private ILoyaltyOfflineProcessor _offlineProcessor;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoyaltyServiceClient"/> class
        /// together with its member and payment services.
        /// </summary>
        /// <param name="aProviderHub">The provider hub used by the services.</param>
        /// <param name="aConfiguration">The POS configuration used by the services.</param>
        /// <param name="aLog">A logger object to which communication with the web service is written.</param>
        public LoyaltyServiceClient(IProviderHub aProviderHub, IPosConfiguration aConfiguration, ILogWriter aLog)
            : base(aProviderHub, aConfiguration, aLog)
        {
            // The member and payment services are built from the same hub, configuration and log
            // as this client.
            _memberService = new MemberServiceClient(aProviderHub, aConfiguration, aLog);
            _paymentService = new LoyaltyPaymentService(aProviderHub, aConfiguration, aLog);
        }

        public ILoyaltyOfflineProcessor GetOfflineProcessor()
        {
            return _offlineProcessor;
        }

        #region ILoyaltyService Members


        /// <summary>
        /// Requests service info 
        /// </summary>
        /// <returns><see cref="ServiceInfo"/> Containins system info returned from Middleware web service configuration</returns>
        public ServiceInfo GetServiceInfo()
        {
            PosLoyaltyGetInfoRequest request = new PosLoyaltyGetInfoRequest();

            // Sent with employee id 0 and no member session.
            PosLoyaltyGetInfoResult result = SendRequest<PosLoyaltyGetInfoResult>(request, 0, null);

            var info = new ServiceInfo()
                {
                    ApiVersion = new Version(result.ApiVersion ?? "0.0"),
                };

            return info;
        }


        /// <summary>
        /// Submits an order to the POS/LIS persisting the order (acquiring a loyalty order id), and 
        /// determining and returning the earnings and redemption effect of the order as well as the
        /// updated loyalty accounts balance.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="memberSession">The signed-in member session.</param>
        /// <param name="employeeId">The identifier of the performing employee.</param>
        /// <returns>A <see cref="SubmitOrderResult"/> object reporting earnings and loyalty account balance affecting the submitted order.</returns>
        public SubmitOrderResult SubmitOrder(Order order, IMemberSession memberSession, int employeeId)
        {
            // memberSession must not be null, because it supplies the short code and the member
            // details of the result.
            LogWriter().WriteFunctionStart("LoyaltyService.SubmitOrder", order, memberSession, employeeId);

            PosLoyaltySubmitOrderRequest request = new PosLoyaltySubmitOrderRequest()
                {
                    ShortCode = memberSession.ShortCode, 
                    Order = order
                };

            // Make the request
            PosLoyaltySubmitOrderResult result = SendRequest<PosLoyaltySubmitOrderResult>(request, employeeId, memberSession);

            var submitResult = new SubmitOrderResult()
                {
                    LoyaltyOrderID = result.LoyaltyOrderID,
                    LoyaltyPointsBalance = result.LoyaltyPointsBalance,
                    LoyaltyPointsEarned = result.LoyaltyPointsEarned,
                    LoyaltyPointsRedeemed = result.LoyaltyPointsRedeemed,
                    MemberFirstName = memberSession.FirstName,
                    MemberLastName = memberSession.LastName,
                    MemberStatus = (memberSession.IsOnline) ? memberSession.AccountStatus : AccountStatus.NotSignedIn,
                    LoginType = memberSession.MemberIdType,
                    CurrentAccrualLimit = result.CurrentAccrualLimit,
                    AccrualLimitReached  = result.AccrualLimitReached
                };

            return LogWriter().WriteFunctionReturning("LoyaltyService.SubmitOrder", submitResult);
        }

        /// <summary>
        /// Fetch discounts and offers based on an order (services: applyOffers.do)
        /// </summary>
        /// <param name="order"></param>
        /// <param name="memberSession"></param>
        /// <param name="employeeId"></param>
        /// <returns></returns>
        public Order ApplyOffers(Order order, IMemberSession memberSession, int employeeId)
        {
            // Requires a non-null member session, whose short code identifies the member to the
            // service.
            PosLoyaltyApplyOffersRequest request = new PosLoyaltyApplyOffersRequest()
                {
                    ShortCode = memberSession.ShortCode,
                    Order = order
                };

            // Make the request
            PosLoyaltyApplyOffersResult result = SendRequest<PosLoyaltyApplyOffersResult>(request, employeeId, memberSession);

            return result.Order;
        }

        /// <summary>
        /// Fetch discounts and offers based on an order and discount codes entered at the POS.
        /// </summary>
        /// <param name="order"></param>
        /// <param name="discountCodes"></param>
        /// <param name="memberSession"></param>
        /// <param name="employeeId"></param>
        /// <returns></returns>
        public Order ApplyOffers(Order order, List<DiscountCodeItem> discountCodes, IMemberSession memberSession, int employeeId)
        {
            // Members signed in by short code take the plain offer request, so the discount codes
            // entered at the POS are not sent for them.
            if (memberSession.MemberIdType == MemberNumberKind.ShortCode)
            {
                return ApplyOffers(order, memberSession, employeeId);
            }

            PosLoyaltyApplyOffersFromPOSRequest request = new PosLoyaltyApplyOffersFromPOSRequest()
            {
                ShortCode = memberSession.ShortCode,
                Order = order,
                DiscountItems = discountCodes
            };

            // Make the request
            PosLoyaltyApplyOffersFromPOSResult result = SendRequest<PosLoyaltyApplyOffersFromPOSResult>(request, employeeId, memberSession);

            return result.Order;
        }

        /// <summary>
        /// Void a previously submitted order (services: VoidOrder.do)
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="memberSession"></param>
        /// <param name="employeeId"></param>
        public void VoidOrder(string orderId, IMemberSession memberSession, int employeeId)
        {
            VoidOrderRequest request = new VoidOrderRequest()
                {
                    ShortCode = (memberSession != null) ? memberSession.ShortCode : "0000",
                    LoyaltyOrderID = orderId,
                };

            // The member session is not passed on even when one is given. Only its short code
            // reaches the request.
            VoidOrderResult result = SendRequest<VoidOrderResult>(request, employeeId, null);
        }

        /// <summary>
        /// Gets the <see cref="IMemberService"/> server object allowing the client to search for loyalty accounts,
        /// and sign in a member using any of the supported credentials.
        /// </summary>
        /// <value>A <see cref="IMemberService"/> object.</value>
        public IMemberService Members { get { return _memberService; } }

        /// <summary>
        /// Gets the <see cref="IPaymentService"/> server object allowing the client to start and manage loyalty wallet costumer payments.
        /// </summary>
        /// <value>A <see cref="IPaymentService"/> object.</value>
        public IPaymentService Payments { get { return _paymentService; } }

        #endregion

    }
}
