/*
 * Loyalty coupon actions on a check context: applying and voiding a coupon, paying with one,
 * updating split checks by table, deleting promotions and items, and closing the check. It
 * inherits the coupon operation events, so callers follow progress and failures through them.
 */
using CheckContexts;

namespace Zallenix.Loyalty.Givex.Interfaces
{
    internal interface ILoyaltyActivity : OperationEvents.ICheckCouponOperations
    {
        void ApplyCoupon(CheckContext context, string couponCode);
        void VoidCoupon(CheckContext context);
        void ApplyPayment(CheckContext context, string couponCode);
        void UpdateItemsOnSplitCheck(CheckContext context, int tableId);
        void MarkCouponForPayment(CheckContext context, string couponCode);
        void DeletePromo(CheckContext context, int promoId);
        bool CheckContainsCoupon(CheckContext context, out string couponCode);
        void SetCouponAsTenderCardNumber(CheckContext context);
        void CloseCheck(CheckContext context);
        void DeleteItems(CheckContext operationContext);
    }
}
