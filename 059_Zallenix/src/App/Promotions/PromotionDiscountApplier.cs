/*
 * Adapts the shared entry-discount applier to promotions by mapping a check promotion to its entry
 * ids, instance id and promotion type. Applying and deleting are forwarded to the check's
 * operations. This class adds no fields, so everything it needs comes from the base class or from
 * the arguments passed in.
 */
using System.Collections.Generic;
using AtgConnect;
using TelteBex;
using App.Connection;
using App.DiscountKinds;
using CheckSnapshots;
using LoyaltyDiscounts;


namespace App.Promotions
{
    //* Handles applying and removing promotions
    internal class PromotionDiscountApplier : EntryDiscounts.EntryDiscountApplier<PromoType, CheckPromotion>
    {
        /// <summary>
        /// All three dependencies are passed straight to the base class.
        /// </summary>
        public PromotionDiscountApplier(IConnectionHost atgConnect, App.PosConfiguration.IPosConfiguration settings, ILogWriter logWriter) 
            : base(atgConnect, settings, logWriter)
        {
        }

        protected override IList<int> GetEntryIdsFromDiscount(CheckPromotion discount)
        {
            return discount.EntryIds;
        }

        protected override int GetPosDiscountInstanceId(CheckPromotion discount)
        {
            // The promotion's Id is cast to int to fit the base class's int instance id.
            return (int)discount.Id;
        }

        protected override IList<CheckPromotion> GetDiscountsOnCheck(CheckSnapshot check)
        {
            return check.GetPromotionList();
        }

        protected override PromoType FindDiscountTypeEntity(int discountTypeId)
        {
            // Promotion types are looked up by id among the connection's entities.
            return GetAtgConnect().GetEntities().FindPromo(discountTypeId);
        }

        protected override AtgResult ApplyDiscountToCheck(CheckSnapshot check, PromoType discountTypeEntity, DiscountSession discount, Employee employee, IList<Entry> entryList, out int discountId)
        {
            // The POS applies the promotion only to the given entries and returns the new
            // promotion's id through discountId.
            return check.GetCheckOps().ApplyPromotion(discountTypeEntity, employee, 0, string.Empty, entryList, out discountId);
        }

        protected override AtgResult RemoveDiscountFromCheck(CheckSnapshot check, CheckPromotion discountOnCheckEntity, Employee employee)
        {
            return check.GetCheckOps().DeletePromotion(discountOnCheckEntity, employee);
        }

        /// <summary>
        /// These two values label this applier as the one for promotions, by name and by
        /// DiscountKind.Promo.
        /// </summary>
        public override string DiscountTypeName => "Promotion";

        public override DiscountKind DiscountType => DiscountKind.Promo;
    }
}
