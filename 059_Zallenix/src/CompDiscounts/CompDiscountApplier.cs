/*
 * Adapts the loyalty discount flow to comps. It tells the base class how to look up comp types,
 * how to list the comps already on a check and match them by instance id, and how to apply or
 * delete a comp through the check's operations.
 */
namespace CompDiscounts {
    using System.Collections.Generic;
    using App.Connection;
    using App.DiscountKinds;
    using App.PosConfiguration;
    using TelteBex;
    using AtgConnect;
    using CheckSnapshots;
    using EntryDiscounts;
    using LoyaltyDiscounts;

    internal class CompDiscountApplier : EntryDiscountApplier<CompType, CheckComp> {
        public CompDiscountApplier(IConnectionHost atgConnect, IPosConfiguration settings, ILogWriter logWriter) : base(atgConnect, settings, logWriter) {
        }

        protected override IList<int> GetEntryIdsFromDiscount(CheckComp posDiscount) {
            return posDiscount.EntryIds;
        }

        protected override int GetPosDiscountInstanceId(CheckComp posDiscount) {
            return posDiscount.Id;
        }

        protected override IList<CheckComp> GetDiscountsOnCheck(CheckSnapshot posCheck) {
            return posCheck.GetCompList();
        }

        /// <summary>
        /// Resolves the POS comp type from the id that the base class picked through its mappings.
        /// A null result makes the base class log the discount and skip it.
        /// </summary>
        protected override CompType FindDiscountTypeEntity(int compId) {
            return GetAtgConnect().GetEntities().FindComp(compId);
        }

        /// <summary>
        /// The comp reason is always empty. The amount stays 0 unless the comp type requires an
        /// entered amount; in that case the session total is sent, along with the session
        /// description and the resolved entries.
        /// </summary>
        protected override AtgResult ApplyDiscountToCheck(CheckSnapshot check, CompType compType, DiscountSession discount, Employee employee, IList<Entry> entryList, out int discountId) {
            string compReason = string.Empty;
            double compDiscount = 0;
            if (compType.MustEnterAmount) {
                compDiscount = discount.GetTotal();
            }
            return check.GetCheckOps().ApplyComp(compType, employee, compDiscount, compReason, discount.GetDescription(), entryList, out discountId);
        }

        protected override AtgResult RemoveDiscountFromCheck(CheckSnapshot check, CheckComp posDiscount, Employee employee) {
            return check.GetCheckOps().DeleteComp(posDiscount, employee);
        }

        public override string DiscountTypeName { get { return "Comp"; } }
        public override DiscountKind DiscountType { get { return DiscountKind.Comp; } }
    }
}
