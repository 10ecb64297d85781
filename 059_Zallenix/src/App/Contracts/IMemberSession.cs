/*
 * A signed-in member. It holds names, member id and how it was entered, account status, points
 * balance, available discounts and online state. It can switch to offline or to short-code login.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Zallenix.Loyalty.JALLAREL.WebService
{
    internal interface IMemberSession
    {
        AccountStatus AccountStatus { get; }
        IList<DiscountItem> AvailableDiscounts { get; }
        string FirstName { get; }
        string FullName { get; }
        bool IsOnline { get; }
        string LastName { get; }
        int LoyaltyPointsBalance { get; }
        string MemberId { get; }
        Zallenix.Loyalty.JALLAREL.MemberNumberKind MemberIdType { get; }
        string ShortCode { get; }
        void SwitchToOffline();
        void SwitchToShortCodeLogin();
        /// <summary>
        /// The points are updated from a submitted order's result for the given check.
        /// </summary>
        void UpdatePoints(SubmitOrderResult orderResult, int checkId);
    }
}
