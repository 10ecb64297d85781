/*
 * A single item id within a coupon's ItemIds list.
 */
namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyCouponItem
    {
        public int ItemId;
    }
}
