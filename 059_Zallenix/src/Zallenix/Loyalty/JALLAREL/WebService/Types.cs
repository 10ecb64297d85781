/*
 * Defines the request and result types for a point-of-sale loyalty web service. Each request class
 * carries a RestMethod attribute that pairs a "posLoyalty/..." route with the result type expected
 * back. Every result type derives from EMN8Result. Most requests derive from EMN8SessionRequest,
 * while member registration and sign-in derive from EMN8Request. Requests with no properties of
 * their own send only what their base class holds.
 */
using System.Collections.Generic;
using Zallenix.Loyalty.JALLAREL.WebService;

namespace Zallenix.Loyalty.JALLAREL.WebService
{
    public class PosLoyaltySubmitOrderResult : EMN8Result
    {
        /// <summary>
        /// This ID is a long here, but VoidOrderRequest takes it as a string, so a value passed on
        /// to voidOrder has to be converted to text.
        /// </summary>
        public long LoyaltyOrderID { get; set; }
        public int LoyaltyPointsBalance { get; set; }
        public int LoyaltyPointsEarned { get; set; }
        public int LoyaltyPointsRedeemed { get; set; }
        public string PromoMessage { get; set; }
        public string PromoImage { get; set; }
        public bool AccrualLimitReached { get; set; }
        public int CurrentAccrualLimit { get; set; }
    }


    [RestMethod("posLoyalty/voidOrder", typeof(VoidOrderResult))]
    public class VoidOrderRequest : EMN8SessionRequest
    {
        /// <summary>
        /// This is a string, unlike the long LoyaltyOrderID returned in
        /// PosLoyaltySubmitOrderResult.
        /// </summary>
        public string LoyaltyOrderID { get; set; }
    }

    public class VoidOrderResult : EMN8Result
    {
    }

    [RestMethod("posLoyalty/requestPaymentAuthorization", typeof(RequestPaymentAuthorizationResult))]
    public class RequestPaymentAuthorizationRequest : EMN8SessionRequest
    {
        public int PaymentAmount { get; set; }
    }

    public class RequestPaymentAuthorizationResult : EMN8Result
    {
        public string PaymentId { get; set; }
        public int CurrentCardBalance { get; set; }
        public int PaymentAmountCharged { get; set; }
    }

    /// <summary>
    /// This request has no payment ID property, unlike RequestPaymentAuthorizationResult.PaymentId,
    /// so it sends only the base request's data.
    /// </summary>
    [RestMethod("posLoyalty/voidPayment", typeof(VoidPaymentResult))]
    public class VoidPaymentRequest : EMN8SessionRequest
    {
    }

    public class VoidPaymentResult : EMN8Result
    {
    }

    [RestMethod("posLoyalty/giftCardBalanceInquiry", typeof(GiftCardBalanceInquiryResult))]
    public class GiftCardBalanceInquiryRequest : EMN8SessionRequest
    {
    }

    public class GiftCardBalanceInquiryResult : EMN8Result
    {
        public int CurrentBalance { get; set; }
    }


    /// <summary>
    /// Registration and sign-in derive from EMN8Request rather than the EMN8SessionRequest used by
    /// the other requests in this file.
    /// </summary>
    [RestMethod("posLoyalty/registerLoyaltyMember", typeof(RegisterLoyaltyMemberResult))]
    public class RegisterLoyaltyMemberRequest : EMN8Request
    {
        public string CardNumber { get; set; }
        public string PhoneNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// These are nullable, so null leaves the preference unset, which is distinct from an
        /// explicit false.
        /// </summary>
        public bool? SendEmails { get; set; }
        public bool? SendSMS { get; set; }
    }

    public class RegisterLoyaltyMemberResult : EMN8Result
    {
    }


    [RestMethod("posLoyalty/signInLoyaltyMember", typeof(SignInLoyaltyMemberResult))]
    public class SignInLoyaltyMemberRequest : EMN8Request
    {
        public string PhoneNumber { get; set; }
        public string LoyaltyCardNumber { get; set; }
        public string ShortCode { get; set; }
    }

    public class SignInLoyaltyMemberResult : EMN8Result
    {
        public string ShortCode { get; set; }
        public int LoyaltyPointsBalance { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string AccountStatus { get; set; }
        public List<DiscountItem> DiscountItems { get; set; }
    }

    [RestMethod("posLoyalty/addCardToAccount", typeof(AddCardToAccountResult))]
    public class AddCardToAccountRequest : EMN8SessionRequest
    {
        public string CardType { get; set; }
        public string CardNumber { get; set; }
    }

    public class AddCardToAccountResult : EMN8Result
    {
    }

    [RestMethod("posLoyalty/removeCardFromAccount", typeof(RemoveCardFromAccountResult))]
    public class RemoveCardFromAccountRequest : EMN8SessionRequest
    {
        public string CardNumber { get; set; }
    }

    public class RemoveCardFromAccountResult : EMN8Result
    {
    }

    [RestMethod("posLoyalty/addPointsToLoyaltyMember", typeof(AddPointsToLoyaltyMemberResult))]
    public class AddPointsToLoyaltyMemberRequest : EMN8SessionRequest
    {
        /// <summary>
        /// Amount is a string while the returned CurrentBalance is an int, so callers pass the
        /// number as text.
        /// </summary>
        public string Amount { get; set; }
    }

    public class AddPointsToLoyaltyMemberResult : EMN8Result
    {
        public int CurrentBalance { get; set; }
    }
}
