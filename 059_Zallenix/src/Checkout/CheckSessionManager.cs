/*
 * Keeps the loyalty discounts applied to a POS check in step with three sources: the check
 * snapshot, the loyalty order sent to and returned by the loyalty service, and the persisted check
 * session storage. UpdateCheck must run first, because it stores the snapshot that BuildOrder and
 * UpdateOrder require (they throw without it). UpdateCheck also reloads session values and drops
 * discounts whose comp, promotion or entries have left the check. BuildOrder builds an order from
 * the snapshot and copies session values to and from its items. UpdateOrder diffs the sent and
 * returned orders, removes and applies discounts on the check, and writes the result back to
 * storage. All of these passes share appliedDiscounts: they null out removed slots while iterating
 * and then compact the list with RemoveAll.
 */
using System;
using System.Collections.Generic;
using App.DiscountAppliers;
using App.DiscountKinds;
using Zallenix.Loyalty.JALLAREL.Client;
using Zallenix.Loyalty.JALLAREL.Helpers;
using Zallenix.Loyalty.JALLAREL.WebService;
using TelteBex;
using AtgConnect;
using CheckSession;
using CheckSnapshots;
using EntryPredicates;
using LoyaltyDiscounts;
using LoyaltyIntegration.Logging;
using RegionalCaching;
using Storage;

namespace Checkout
{
    internal partial class CheckSessionManager
    {
        #region Fields and properties

        /// <summary>
        /// Promotion kinds that IsApplicablePromotion rejects, so spend rules of either kind never
        /// become order discount items.
        /// </summary>
        private const int LoyaltyProgramAwardKind = 2;
        private const int CouponAwardKind = 6;

        /// <summary>
        /// Both tracked values are passed by ref to RefreshValue in LoadCheckSession and to
        /// TryFlush in RemoveDiscountsFromOrderSessionValue.
        /// </summary>
        private TrackedValue<long> posPaymentId;
        private TrackedValue<string> orderReference;
        /// <summary>
        /// Reconciliation passes set a removed discount's slot to null rather than deleting it, so
        /// indexes stay valid during the loop; a later RemoveAll compacts the list.
        /// </summary>
        private List<DiscountSession> appliedDiscounts;
        private RegionalCache regionalCache;
        private CheckSessionStorage checkSessionStorage;
        /// <summary>
        /// Set at the end of UpdateCheck to the promotions and comps on the check whose ids were
        /// not claimed by any applied discount.
        /// </summary>
        private IEnumerable<CheckPromotion> promotions;
        private IEnumerable<CheckComp> comps;
        private CheckSnapshot checkSnapshot;
        /// <summary>
        /// Storage stamp of the session; LoadCheckSession compares it with storage, and any change
        /// that clears or syncs discounts replaces it.
        /// </summary>
        private string checkReference;
        private int? cardBalance;
        /// <summary>
        /// Key passed to every checkSessionStorage call in this class.
        /// </summary>
        private int checkId;

        private LoyaltyDiscountProcessor DiscountProcessor { get; set; }

        private LoyaltyOrderMapping.OrderBuilder OrderBuilder { get; set; }

        private ILogWriter Logger { get; set; }

        private IDiscountApplier<DiscountSession> DiscountApplier { get; set; }

        public IMemberSession Member { get; private set; }

        public string CheckReference()
        {
            return this.checkReference;
        }

        public void SetCheckReference(string value)
        {
            this.checkReference = value;
        }

        public int? CardBalance()
        {
            return this.cardBalance;
        }

        public void SetCardBalance(int? value)
        {
            this.cardBalance = value;
        }

        public long PosPaymentId()
        {
            return (long)this.posPaymentId;
        }

        public void SetPosPaymentId(long value)
        {
            this.posPaymentId.SetValue(value);
        }

        public string OrderReference()
        {
            return (string)this.orderReference;
        }

        private void SetOrderReference(string value)
        {
            this.orderReference.SetValue(value);
        }

        public int CheckId()
        {
            return this.checkId;
        }

        private void SetCheckId(int value)
        {
            this.checkId = value;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Entries with a special modifier or type code 134 are left out, so a discount linked to
        /// one of them counts as having a missing entry in UpdateCheck. A duplicate id is logged as
        /// an error and the later entry replaces the earlier one.
        /// </summary>
        private Dictionary<int, Entry> CreateDictionaryOfEntries(IList<Entry> entries)
        {
            // Entries cuold be updated when the check server returns a new version of check (updated entries).
            var entryDic = new Dictionary<int, Entry>(entries.Count);
            foreach (var entry in entries)
            {
                if (EntryChecks.HasSpecialModifier(entry) || EntryChecks.IsTypeCode134(entry))
                    continue;

                if (entryDic.ContainsKey(entry.Id))
                {
                    // ReSharper disable LocalizableElement
                    var message = "CreateDictionaryOfEntries: An entry with the same Id already exists in the dictionary: " + entry;
                    // ReSharper restore LocalizableElement
                    this.Logger.Write(LogSeverityLevel.Error, message);
                }
                entryDic[entry.Id] = entry;
            }
            return entryDic;
        }

        /// <summary>
        /// A null list gives an empty dictionary; on duplicate ids the last item wins.
        /// </summary>
        private static Dictionary<int, T> CreateDictionaryFromList<T>(IList<T> discountList, Converter<T, int> getId)
        {
            var dic = new Dictionary<int, T>();
            if (discountList == null) return dic;
            foreach (var discount in discountList)
            {
                dic[getId(discount)] = discount;
            }
            return dic;
        }

        /// <summary>
        /// Removing the discount's id from dict claims that check item, so no two discounts can
        /// claim the same id. Returns true only when the id was absent; the discount then moves to
        /// removedList and its slot is nulled. Example: dict ids {3, 7}, discount id 7 gives false
        /// and leaves {3}; a second discount with id 7 then gives true.
        /// </summary>
        private static bool FindAndRemoveDiscountFromDictionary<T>(List<DiscountSession> discounts, int index, List<DiscountSession> removedList, Dictionary<int, T> dict)
        {
            if (!dict.Remove(discounts[index].GetDiscountId()))
            {
                removedList.Add(discounts[index]);
                discounts[index] = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the item tree depth first, keyed by each item's linked record active value.
        /// Discount items, and everything beneath them, are skipped; a repeated key overwrites the
        /// earlier item.
        /// </summary>
        private static void IndexNonDiscountItems(IList<OrderItem> itemList, Dictionary<int, OrderItem> itemsByLineId)
        {
            if (itemList == null || itemList.Count == 0)
                return;
            foreach (var item in itemList)
            {
                if (!OrderItemHelper.IsDiscount(item))
                {
                    itemsByLineId[item.GetLinkedRecord().ActiveValue()] = item;
                    IndexNonDiscountItems(item.ChildItems, itemsByLineId);
                }
            }
        }

        private OrderItem CreateOrderFromCompPromotion(CheckComp compPromotion)
        {
            // The discount item id is looked up in the comp promotions cache region by the comp
            // id.
            return OrderBuilder.CreatePosDiscount(compPromotion, GetDiscountItemId(CacheRegion.CompPromotions, compPromotion.Id));
        }

        private DiscountOrderItem CreateDiscountOrderItemFromCompPromotion(CheckComp compPromotion)
        {
            return this.OrderBuilder.ToDiscountItem(CreateOrderFromCompPromotion(compPromotion));
        }

        private static bool IsApplicablePromotion(CheckPromotion discount)
        {
            // A null promotion or promotion type is treated as not applicable.
            return discount != null && discount.PromoType != null && discount.PromoType.Kind != LoyaltyProgramAwardKind && !(discount.PromoType.Kind == CouponAwardKind);
        }

        private OrderItem CreateOrderFromSpendRule(CheckPromotion spendRule)
        {
            // Returns null for non-applicable rules; AddDiscountsToOrderItems skips null results.
            if (!IsApplicablePromotion(spendRule)) return null;

            return OrderBuilder.CreatePromotionDiscount(spendRule, GetDiscountItemId(CacheRegion.SpendRuleRecalculations, (int)spendRule.Id));
        }

        private DiscountOrderItem CreateDiscountOrderItemFromSpendRule(CheckPromotion spendRule)
        {
            return this.OrderBuilder.ToDiscountItem(CreateOrderFromSpendRule(spendRule));
        }

        /// <summary>
        /// Each discount with entry ids gets a freshly built item under every matching order item.
        /// Example: a discount linked to entries 4 and 9, with both indexed, yields two separate
        /// child items. Entry ids not present in orderItems are ignored, and discounts with no
        /// entry ids are left to AddDiscountsNotConnectedToOrderItems.
        /// </summary>
        private static void AddDiscountsToOrderItems<T>(Dictionary<int, OrderItem> orderItems, IEnumerable<T> discounts, Converter<T, IList<int>> getEntryIds, Converter<T, OrderItem> toOrderItem)
        {
            if (discounts == null) return;
            foreach (var discount in discounts)
            {
                var ids = getEntryIds(discount);
                if (ids == null || ids.Count == 0) continue;

                foreach (var entryId in ids)
                {
                    OrderItem item;
                    if (!orderItems.TryGetValue(entryId, out item)) continue;
                    var discountItem = toOrderItem(discount);
                    if (discountItem == null) continue;
                    if (item.ChildItems == null) item.ChildItems = new List<OrderItem>();
                    item.ChildItems.Add(discountItem);
                }
            }
        }

        /// <summary>
        /// Handles the opposite case, taking only discounts whose entry ids are null or empty. The
        /// list is created lazily, so a null input list stays null when no such discount exists.
        /// </summary>
        private static List<DiscountOrderItem> AddDiscountsNotConnectedToOrderItems<T>(List<DiscountOrderItem> list, IEnumerable<T> discounts, Converter<T, IList<int>> getEntryIds, Converter<T, DiscountOrderItem> toDiscountOrderItem)
        {
            if (discounts == null) return list;
            foreach (var discount in discounts)
            {
                var ids = getEntryIds(discount);
                if (ids != null && ids.Count != 0) continue;
                if (list == null) list = new List<DiscountOrderItem>();
                list.Add(toDiscountOrderItem(discount));
            }
            return list;
        }

        #endregion

        #region Protected methods and fields

        /// <summary>
        /// Returns 0 for an empty list; the result is subtracted from the member balance in
        /// GetAvailablePoints.
        /// </summary>
        private int GetLoyaltyPointCostFromAllDiscounts()
        {
            var cost = 0;
            foreach (var appliedDiscount in this.appliedDiscounts)
            {
                cost += appliedDiscount.LoyaltyCost;
            }

            return cost;
        }

        /// <summary>
        /// One code item per applied discount, in list order, named by the discount's description.
        /// </summary>
        public List<DiscountCodeItem> GetDiscountCodeItems()
        {
            var list = new List<DiscountCodeItem>(this.appliedDiscounts.Count);
            foreach (var discount in this.appliedDiscounts)
            {
                list.Add(new DiscountCodeItem(discount.GetDiscountCode()) { Name = discount.GetDescription() });
            }
            return list;
        }

        #endregion
        
        #region Public methods and properties

        #region Public

        public void UpdateCheck(CheckSnapshot checkSnapshot, int employeeId)
        {
            this.checkSnapshot = checkSnapshot;

            // Loading first lets a storage merge update appliedDiscounts before they are checked
            // against the new snapshot.
            LoadCheckSession(checkSnapshot);

            var droppedDiscounts = new List<DiscountSession>();
            var accEntries = CreateDictionaryOfEntries(checkSnapshot.GetEntryList());
            var promosDict = CreateDictionaryFromList(checkSnapshot.GetPromotionList(), a => (int)a.Id);
            var compDict = CreateDictionaryFromList(checkSnapshot.GetCompList(), a => a.Id);

            // A discount is dropped when its comp or promotion id is no longer on the check, or
            // when any of its entries is missing from accEntries. droppedDiscounts collects these
            // drops.
            for (var i = 0; i < this.appliedDiscounts.Count; i++)
            {
                var discount = this.appliedDiscounts[i];
                // Comp discounts are matched against comp ids and every other kind against
                // promotion ids. A match removes the id from its dictionary, which the leftover
                // calculation at the end depends on.
                var removed = discount.DiscountType == DiscountKind.Comp ? FindAndRemoveDiscountFromDictionary(this.appliedDiscounts, i, droppedDiscounts, compDict) : FindAndRemoveDiscountFromDictionary(this.appliedDiscounts, i, droppedDiscounts, promosDict);
                if (removed)
                {
                    continue;
                }

                // The entry check runs only for discounts whose id was still on the check; one
                // missing entry drops the whole discount.
                foreach (var entryId in discount.GetEntryIds())
                {
                    if (accEntries.ContainsKey(entryId))
                    {
                        continue;
                    }

                    droppedDiscounts.Add(discount);
                    this.appliedDiscounts[i] = null;
                    break;
                }

            }

            if (droppedDiscounts.Count > 0)
            {
                // Writes the drops to storage with an empty current list and refreshes the check
                // reference if storage reports a change.
                RemoveDiscountsFromSessionValue(droppedDiscounts, new DiscountSession[0]);

                this.DiscountApplier.RemoveDiscountsFromCheck(this.checkSnapshot, droppedDiscounts, employeeId);

                LoyaltyLogger.LogDiscountChanges(this.Logger, "* Deleting promos on deleted items *", droppedDiscounts);
            }

            // Compaction has to wait until after the loop, because removing items during the loop
            // would shift the indexes it relies on.
            this.appliedDiscounts.RemoveAll(a => a == null);

            // What remains in the dictionaries are check comps and promotions not matched by any
            // applied discount.
            this.comps = compDict.Values;
            this.promotions = promosDict.Values;
        }

        public Order GetOrder()
        {
            return BuildOrder(false);
        }

        public Order BuildOrder(bool includePaymentForTakenEfts)
        {
            if (null == this.checkSnapshot)
            {
                throw new InvalidOperationException("You need to call UpdateCheck to set check snapshot before calling GetOrder");
            }

            // The order reference is taken from session state, not from the snapshot.
            var order = this.OrderBuilder.BuildOrder(this.checkSnapshot);

            order.Reference = this.OrderReference();

            if (includePaymentForTakenEfts)
            {
                order.Payments = this.OrderBuilder.BuildPayments(order.Payments, checkSnapshot);
            }

            // Order matters: SetOrderItemValuesFromCheckSession runs on every item before
            // SetOrderItemValuesToCheckSession does.
            SetAllValuesToOrderCheckSession(order);
            SetAllValuesFromOrderToCheckSession(order);

            return order;
        }

        private void SetAllValuesFromOrderToCheckSession(Order order)
        {
            LoyaltyDiscountProcessor.ForEachOrderItem(order, SetOrderItemValuesToCheckSession);
        }

        private void SetAllValuesToOrderCheckSession(Order order)
        {
            SetOrderReference(order.Reference);
            LoyaltyDiscountProcessor.ForEachOrderItem(order, SetOrderItemValuesFromCheckSession);
        }

        public void UpdateOrder(Order sentOrder, Order responseOrder, int employeeId)
        {
            if (null == this.checkSnapshot)
            {
                throw new InvalidOperationException("You need to call UpdateCheck to set check snapshot before calling UpdateOrder");
            }

            // Runs before the two Find calls so that they compare the response against the sent
            // order with internal references restored.
            this.DiscountProcessor.RestoreInternalReferences(responseOrder, sentOrder);

            // GetRemovedDiscounts nulls the matched slots in appliedDiscounts, and
            // SyncDiscountOrderItemList then skips those null slots.
            var removedDiscounts = GetRemovedDiscounts(this.DiscountProcessor.FindRemovedLoyaltyDiscounts(responseOrder, sentOrder));
            var addedDiscounts = this.DiscountProcessor.FindDiscountGroups(responseOrder, sentOrder);

            SyncDiscountOrderItemList(responseOrder.Discounts, removedDiscounts, addedDiscounts);

            LoyaltyLogger.LogAddedAndRemovedDiscounts(this.Logger, removedDiscounts, addedDiscounts);

            // Compaction must come before the Recalculate loop, since calling Recalculate on a
            // nulled slot would throw NullReferenceException.
            this.appliedDiscounts.RemoveAll(a => a == null);

            foreach (var a in this.appliedDiscounts)
            {
                a.Recalculate();
            }

            // Removed discounts come off the check before the added ones are applied, and only the
            // discounts ApplyDiscountsToCheck returns are tracked.
            this.DiscountApplier.RemoveDiscountsFromCheck(this.checkSnapshot, removedDiscounts, employeeId);

            var appliedDiscounts = this.DiscountApplier.ApplyDiscountsToCheck(this.checkSnapshot, addedDiscounts, employeeId);
            this.appliedDiscounts.AddRange(appliedDiscounts);

            SetAllValuesToOrderCheckSession(responseOrder);

            // Flushes the order reference and payment id, then syncs the removals and the current
            // list to storage.
            RemoveDiscountsFromOrderSessionValue(removedDiscounts);

            LoyaltyLogger.LogDiscountsFromSnapshot(Logger, "CheckSession updated: ", this.appliedDiscounts, this.regionalCache);
        }

        /// <summary>
        /// Matches each applied discount's id against the removed items' linked record values;
        /// break ensures each discount is taken at most once. Every slot is dereferenced, so this
        /// must run while the list has no null slots.
        /// </summary>
        private List<DiscountSession> GetRemovedDiscounts(List<OrderItem> removedDiscounts)
        {
            var removed = new List<DiscountSession>();
            for (var i = 0; i < appliedDiscounts.Count; i++)
            {
                foreach (var item in removedDiscounts)
                {
                    if (appliedDiscounts[i].GetDiscountId() == item.GetLinkedRecord().ActiveValue())
                    {
                        removed.Add(this.appliedDiscounts[i]);
                        this.appliedDiscounts[i] = null;
                        break;
                    }
                }
            }

            return removed;
        }

        /// <summary>
        /// Applied discount items are indexed by position under DiscountItemComparer. Each loyalty
        /// discount in the response that matches an indexed item is struck from the index; a
        /// response item with no match becomes a new session in added. Items still indexed at the
        /// end are missing from the response and go to removed. Example: applied items A and B,
        /// response A and C, gives added C and removed B.
        /// </summary>
        private void SyncDiscountOrderItemList(IList<DiscountOrderItem> discountItems, List<DiscountSession> removed, List<DiscountSession> added)
        {
            var discountDic = new Dictionary<DiscountOrderItem, int>(DiscountComparers.DiscountItemComparer.Instance());
            for (var i = 0; i < this.appliedDiscounts.Count; i++)
            {
                if (this.appliedDiscounts[i] != null && this.appliedDiscounts[i].DiscountItem != null)
                {
                    discountDic[this.appliedDiscounts[i].DiscountItem] = i;
                }
            }

            if (discountItems != null)
            {
                foreach (var discountItem in discountItems)
                {
                    // If two response items compare equal, the second one fails Remove and is
                    // added as a new session.
                    if (OrderItemHelper.IsLoyaltyDiscount(discountItem) && !discountDic.Remove(discountItem))
                    {
                        var disc = new DiscountSession();
                        disc.SetDescription(discountItem.Description);
                        disc.SetDiscountCode(discountItem.DiscountCode);
                        disc.SetLoyaltyId(discountItem.Id);
                        disc.LoyaltyCost = discountItem.LoyaltyCost;
                        disc.DiscountItem = discountItem;
                        disc.Recalculate();
                        added.Add(disc);
                    }
                }
            }

            foreach (var valuePair in discountDic)
            {
                removed.Add(this.appliedDiscounts[valuePair.Value]);
                this.appliedDiscounts[valuePair.Value] = null;
            }
        }

        public void ResetCheck(CheckSnapshot checkSnapshot, int employeeId)
        {
            this.checkSessionStorage.ClearDiscounts(this.CheckId());
            // Clearing the stored discounts invalidates the old stamp, so a new one is created
            // right away.
            this.SetCheckReference(this.checkSessionStorage.CreateStorageStamp(this.CheckId()));

            // Uses the snapshot passed in, not the stored one.
            this.DiscountApplier.RemoveDiscountsFromCheck(checkSnapshot, this.appliedDiscounts, employeeId);
            
            LoyaltyLogger.LogDiscountChanges(this.Logger ,"* Deleting promos on deleted loyalty card *", this.appliedDiscounts);
            
            // Clear only happens after logging, because LogDiscountChanges receives this same
            // list.
            this.appliedDiscounts.Clear();
        }

        public void ClearOrderReference()
        {
            // Only the stored value is cleared; the in-memory orderReference keeps its value until
            // LoadCheckSession refreshes it.
            this.checkSessionStorage.StoreValue<string>(this.CheckId(), string.Empty, CheckSessionValue.OrderReference);
        }

        public int GetAvailablePoints()
        {
            // Can go negative when the costs of the applied discounts exceed the member's balance.
            return this.Member.LoyaltyPointsBalance - this.GetLoyaltyPointCostFromAllDiscounts();
        }

        #endregion

        #region Internal methods

        private void RemoveDiscountsFromOrderSessionValue(IList<DiscountSession> removed)
        {
            this.checkSessionStorage.TryFlush<string>(this.CheckId(), ref this.orderReference, CheckSessionValue.OrderReference);
            this.checkSessionStorage.TryFlush<long>(this.CheckId(), ref this.posPaymentId, CheckSessionValue.PosPaymentId);

            RemoveDiscountsFromSessionValue(removed, this.appliedDiscounts);
        }

        private void RemoveDiscountsFromSessionValue(IList<DiscountSession> removed, IList<DiscountSession> discounts)
        {
            var retVal = this.checkSessionStorage.SyncDiscounts(this.CheckId(), removed, discounts);
            if (retVal)
            {
                // A new stamp is created only when SyncDiscounts reports a change.
                this.SetCheckReference(this.checkSessionStorage.CreateStorageStamp(this.CheckId()));
            }
        }

        public void LoadCheckSession(CheckSnapshot checkSnapshot)
        {
            // Both session values are refreshed on every call, whether or not the stamp has
            // changed.
            this.checkSessionStorage.RefreshValue<string>(this.CheckId(), ref this.orderReference, CheckSessionValue.OrderReference);
            this.checkSessionStorage.RefreshValue<long>(this.CheckId(), ref this.posPaymentId, CheckSessionValue.PosPaymentId);

            var sessionValue = this.CheckReference();

            // UpdateStorageStamp can replace sessionValue by ref; discounts are merged from
            // storage only when it returns true.
            if (this.checkSessionStorage.UpdateStorageStamp(this.CheckId(), ref sessionValue))
            {
                this.SetCheckReference(sessionValue);
                this.checkSessionStorage.MergeDiscounts(this.CheckId(), checkSnapshot, this.appliedDiscounts);
            }
        }

        #endregion

        #endregion
    }
}
