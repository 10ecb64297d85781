/*
 * Coupon data for one check and card, passed to the internal ApplyCoupon and ResetCoupon calls.
 */
using System;
using System.Collections.Generic;

namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyCouponInfo
    {
        public string CardNumber;
        public int CheckId;
        public DateTime DateOfBusiness;
        public int EmployeeId;
        public List<LoyaltyCouponItem> ItemIds;
        public DateTime TimeOfDay;
    }
}
