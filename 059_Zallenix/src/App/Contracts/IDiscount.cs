/*
 * A loyalty discount on a check. It exposes its scope, loyalty id, discount code, discount id and
 * POS discount id. Setters change the id, the kind (Comp or Promo) and its entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using AtgConnect;
using Zallenix.Loyalty.JALLAREL.WebService;
using TelteBex;
using App.DiscountStorage;
using App.Identity;
using App.DiscountKinds;
using LineKeys;
using ItemIdentityComparers;
using DiscountLinks;
using Zallenix.Loyalty.JALLAREL;
using CodedValues;
using CheckSnapshots;
using RecordStorage;

namespace App.Discounts
{
    internal interface IDiscount
    {
        /// <summary>
        /// DiscountScope names share values: Item, ItemDiscount and No equal ItemLevel, and Order,
        /// OrderDiscount and Yes equal OrderLevel. Compare by value, not by name.
        /// </summary>
        DiscountScope GetCategory();
        string GetLoyaltyId();
        int GetDiscountId();
        string GetDiscountCode();
        int GetPosDiscountId();
        void SetDiscountId( int value );
        void SetDiscountType( DiscountKind value );
        void SetEntries( IList<Entry> entries );
    }
}
