/*
 * Adds two nullable fields, PropertyIndex 2 and 3, to its base response type and shares the
 * RequestType.CouponValidate tag with its request.
 */
using Zallenix.Loyalty.Givex.Messaging.Serialization;

namespace Zallenix.Loyalty.Givex.Messaging
{
    [RequestOrResponse(RequestType.CouponValidate)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CouponValidateResponse : GivexResponse
    {
        [PropertyIndex(2)]
        public uint? PluCode { get; set; }

        [PropertyIndex(3)]
        public decimal? MaxValue { get; set; }
    }
}
