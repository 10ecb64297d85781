/*
 * Coupon calls tied to a check id: validate a code, redeem an amount against it, or void that
 * amount.
 */
using Zallenix.Loyalty.Givex.Messaging;

namespace CouponService
{
    internal interface ICouponService
    {
        CouponValidateResponse ValidateCoupon(string couponCode, int checkId);
        RedemptionResponse RedeemCoupon(string couponCode, decimal amount, int checkId);
        void VoidCoupon(string couponCode, decimal amount, int checkId);
    }
}
