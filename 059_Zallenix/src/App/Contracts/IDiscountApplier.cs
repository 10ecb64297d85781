/*
 * Puts loyalty discounts of one type on a check snapshot, or takes them off, for an employee. It
 * raises added and removed events with the check id, discount id and discount. DiscountTypeName
 * gives a display name for the type.
 */
using System.Collections.Generic;
using App.DiscountAddedEvents;
using App.DiscountRemovedEvents;
using CheckSnapshots;

namespace App.DiscountAppliers
{
    internal interface IDiscountApplier<TLoyaltyDiscount>
    {
        IList<TLoyaltyDiscount> ApplyDiscountsToCheck(CheckSnapshot check, IList<TLoyaltyDiscount> discountList, int empId);
        event DiscountAddedHandler<TLoyaltyDiscount> DiscountAddedToCheck;
        event DiscountRemovedHandler<TLoyaltyDiscount> DiscountRemovedFromCheck;
        string DiscountTypeName { get; }
        void RemoveDiscountsFromCheck(CheckSnapshot check, IList<TLoyaltyDiscount> loyaltyDiscounts, int empId);
    }
}
