using System;

using Zallenix.Loyalty.JALLAREL.WebService;


namespace Zallenix.Loyalty.JALLAREL.Helpers

{

    /// <summary>

    /// A helper for <see cref="DiscountItem"/> to centralise convenience methods

    /// </summary>

    public static class DiscountItemHelper

    {

        /// <summary>

        /// Gets whether the discount is a loyalty type

        /// </summary>

        /// <param name="item">The discount item</param>

        /// <returns><c>true</c> if the discount item is a loyalty type, otherwise <c>false</c></returns>

        public static bool IsLoyaltyType(DiscountItem item)

        {

            // The whole string must match, ignoring case, so an offer of type "LOYALTY_DISCOUNT"
            // gives false here.
            return item != null && "LOYALTY".Equals(item.Type, StringComparison.InvariantCultureIgnoreCase);

        }

    }

}
