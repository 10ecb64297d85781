/*
 * Callback signature reporting the check, the coupon code and whether it was valid.
 */
using CheckContexts;

namespace CouponEvents
{
    internal delegate void CouponProcessedHandler(CheckContext context, string couponCode, bool couponValid);
}
