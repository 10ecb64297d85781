/*
 * Carries five coupon validation request properties, PropertyIndex 0 to 4 with no gaps, tagged
 * RequestType.CouponValidate; the same five positions and types open the cancel and redemption
 * requests.
 */
using Zallenix.Loyalty.Givex.Messaging.Serialization;

namespace Zallenix.Loyalty.Givex.Messaging
{
    [RequestOrResponse(RequestType.CouponValidate)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CouponValidateRequest
    {
        [PropertyIndex(0)]
        public string LanguageCode { get; set; }

        [PropertyIndex(1)]
        public ulong CheckNumber { get; set; }

        [PropertyIndex(2)]
        public string UserId { get; set; }

        [PropertyIndex(3)]
        public string Password { get; set; }

        [PropertyIndex(4)]
        public string GivexNumber { get; set; }
    }
}
