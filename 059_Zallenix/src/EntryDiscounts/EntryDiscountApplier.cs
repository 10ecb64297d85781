/*
 * Specializes the loyalty flow for discount sessions by working out which check entries a session
 * targets. Each priced item in the session is mapped to check entries. Normally that is one entry
 * found by id. When the item's line key carries a percentage, it is every entry of the promotion
 * with that id.
 */
namespace EntryDiscounts {
    using System.Collections.Generic;
    using App.Connection;
    using App.PosConfiguration;
    using TelteBex;
    using AtgConnect;
    using CheckSnapshots;
    using DiscountAppliers;
    using LineKeys;
    using LoyaltyDiscounts;

    /// <summary>
    /// Generic handling class for Comps and Promotions.
    /// </summary>
    /// <typeparam name="TDiscountType">The POSLink discount type</typeparam>
    /// <typeparam name="TCheckDiscount">The POSLink check discount</typeparam>
    internal abstract class EntryDiscountApplier<TDiscountType, TCheckDiscount> : LoyaltyDiscountApplier<TDiscountType, TCheckDiscount, DiscountSession> {
        public EntryDiscountApplier(IConnectionHost atgConnect, IPosConfiguration settings, ILogWriter logWriter) : base(atgConnect, settings, logWriter) {
        }

        protected override IList<Entry> FindEntriesOnCheck(CheckSnapshot check, DiscountSession discount)
        {
            // Without order items, a session that has a discount item gets an empty entry list, so
            // the apply still runs with no targets. A session with neither gets null, which makes
            // the apply fail.
            if (discount.OrderItems == null) {
                if (discount.DiscountItem != null) {
                    return new Entry[0];
                }
                return null;
            }
            List<Entry> results = CollectEntries(discount, check);
            // An empty collection is turned into null, so a session whose items match nothing on
            // the check is not applied.
            if (results != null && results.Count > 0) {
                return results;
            }

            return null;
        }

        private List<Entry> CollectEntries(DiscountSession discount, CheckSnapshot check) {
            return discount.Aggregate<List<Entry>>((list, item) => {
                // Items priced at zero or less add nothing. Ids that resolve to no entry or
                // promotion group are skipped without logging.
                if (item.Item.Price > 0) {
                    int entryId = item.ParentRef.ActiveValue();
                    if (HasPercentValue(item.ParentRef)) {
                        IList<Entry> group = FindEntryGroup(check, entryId);
                        if (group != null) {
                            list.AddRange(group);
                        }
                    } else {
                        Entry checkEntry = check.FindEntry(entryId);
                        if (checkEntry != null) {
                            list.Add(checkEntry);
                        }
                    }
                }
                return list;
            }, new List<Entry>());
        }

        private static bool HasPercentValue(LineKey discountApplied) {
            return discountApplied.PercentValue > 0;
        }

        private IList<Entry> FindEntryGroup(CheckSnapshot check, int entryGroupId) {
            CheckPromotion checkPromotion = check.FindPromotion(entryGroupId);

            // Returns null when the promotion is missing, has no entry ids, or none of its ids
            // resolve to an entry, so the caller adds nothing.
            if (checkPromotion == null || checkPromotion.EntryIds == null || checkPromotion.EntryIds.Count == 0) {
                return null;
            }

            List<Entry> entries = new List<Entry>();

            foreach (int id in checkPromotion.EntryIds) {
                Entry entry = check.FindEntry(id);
                if (entry != null) {
                    entries.Add(entry);
                }
            }

            if (entries.Count == 0) {
                return null;
            }

            return entries;
        }
    }
}
