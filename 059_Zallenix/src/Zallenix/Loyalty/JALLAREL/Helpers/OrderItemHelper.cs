using System;

using Zallenix.Loyalty.JALLAREL.WebService;


namespace Zallenix.Loyalty.JALLAREL.Helpers

{

    /// <summary>

    /// A helper for <see cref="OrderItem"/> to centralise convenience methods

    /// </summary>

    public static class OrderItemHelper

    {

        /// <summary>

        /// Gets whether the specified type is the loyalty discount type

        /// </summary>

        /// <param name="type">The item type</param>

        /// <returns><c>true</c> if the type is the loyalty discount type; otherwise, <c>false</c></returns>

        private static bool IsLoyaltyDiscountType(string type)

        {

            // The literal is the receiver, so a null type returns false instead of throwing. Case
            // is ignored, so "loyalty_discount" also matches.
            return "LOYALTY_DISCOUNT".Equals(type, StringComparison.InvariantCultureIgnoreCase);

        }



        /// <summary>

        /// Gets whether the specified type is the POS discount type

        /// </summary>

        /// <param name="type">The item type</param>

        /// <returns><c>true</c> if the type is the POS discount type; otherwise, <c>false</c></returns>

        private static bool IsPosDiscountType(string type)

        {

            return "POS_DISCOUNT".Equals(type, StringComparison.InvariantCultureIgnoreCase);

        }



        /// <summary>

        /// Gets whether the specified item is a loyalty discount

        /// </summary>

        /// <param name="item">The item</param>

        /// <returns><c>true</c> if the item is a loyalty discount; otherwise, <c>false</c></returns>

        public static bool IsLoyaltyDiscount(OrderItem item)

        {

            return item != null && IsLoyaltyDiscountType(item.Type);

        }



        /// <summary>

        /// Gets whether the specified item is a loyalty discount

        /// </summary>

        /// <param name="item">The item</param>

        /// <returns><c>true</c> if the item is a loyalty discount; otherwise, <c>false</c></returns>

        public static bool IsLoyaltyDiscount(DiscountOrderItem item)

        {

            return item != null && IsLoyaltyDiscountType(item.Type);

        }



        /// <summary>

        /// Gets whether the specified item is a discount

        /// </summary>

        /// <param name="item">The item</param>

        /// <returns><c>true</c> if the item is a discount; otherwise, <c>false</c></returns>

        public static bool IsDiscount(OrderItem item)

        {

            // Both loyalty and POS discount lines count, so this is true wherever
            // IsLoyaltyDiscount is true.
            return item != null && (IsLoyaltyDiscountType(item.Type) || IsPosDiscountType(item.Type));

        }



        /// <summary>

        /// Gets whether the specified item is a combo item

        /// </summary>

        /// <param name="item">The item</param>

        /// <returns><c>true</c> if the item is a combo item; otherwise, <c>false</c></returns>

        public static bool IsCombo(OrderItem item)

        {

            // A null item or a null Type gives false.
            return item != null && "COMBO".Equals(item.Type, StringComparison.InvariantCultureIgnoreCase);

        }        



        /// <summary>

        /// Gets whether the specified items are equivalents

        /// </summary>

        /// <param name="newItem">The new item</param>

        /// <param name="oldItem">The original item</param>

        /// <returns><c>true</c> if the new and original item are equivalent; otherwise, <c>false</c></returns>

        public static bool Matches(OrderItem newItem, OrderItem oldItem)

        {

            // Both items must be non-null. An old item with a null or empty Id matches any new Id,
            // so a line not yet given an Id still pairs with its replacement. DiscountCode uses
            // ordinal, case-sensitive equality, and two null codes count as equal.
            return (newItem.Id == oldItem.Id || string.IsNullOrEmpty(oldItem.Id)) && newItem.DiscountCode == oldItem.DiscountCode;

        }

    }

}
