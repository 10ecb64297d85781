/*
 * Carries a redemption request as six settable properties at PropertyIndex 0 to 5, sharing
 * positions and types with CancelRequest. CouponRedeem sits at index 10, has no setter and always
 * reads 1. Indices 6 to 9 are skipped.
 */
using Zallenix.Loyalty.Givex.Messaging.Serialization;

namespace Zallenix.Loyalty.Givex.Messaging
{
    [RequestOrResponse(RequestType.Redemption)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class RedemptionRequest
    {

        [PropertyIndex(0)]
        public string LanguagCode { get; set; }

        [PropertyIndex(1)]
        public ulong CheckNumber { get; set; }

        [PropertyIndex(2)]
        public string UserID { get; set; }

        [PropertyIndex(3)]
        public string Password { get; set; }

        [PropertyIndex(4)]
        public string GivexNumber { get; set; }

        [PropertyIndex(5)]
        public decimal Amount { get; set; }

        [PropertyIndex(10)]
        public int CouponRedeem => 1;
    }
}
