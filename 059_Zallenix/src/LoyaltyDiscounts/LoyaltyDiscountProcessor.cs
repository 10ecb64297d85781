using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;
using Zallenix.Loyalty.JALLAREL.Helpers;
using Zallenix.Loyalty.JALLAREL.WebService;
using OrderCopy;

namespace LoyaltyDiscounts
{
    /// <summary>
    /// A helper class that validates LTY responses on whether they still match the current state of the order.
    /// </summary>
    internal partial class LoyaltyDiscountProcessor
    {
        #region Constructor

        public LoyaltyDiscountProcessor(ILogWriter logWriter)
        {
            if (logWriter == null) { throw new ArgumentNullException("logWriter"); }
            _logWriter = logWriter;
        }

        #endregion

        #region Restore internal references

        /// <summary>
        /// Restores missing LTY internal discount references to match the newly calculated order state with the original state.
        /// </summary>
        /// <param name="updatedOrder">The loyalty response order.</param>
        /// <param name="baseOrder">The original order.</param>
        /// <returns>The updated order with restored references.</returns>
        public Order RestoreInternalReferences(Order updatedOrder, Order baseOrder)
        {
            // Changes both orders in place, and throws NotSupportedException if the two item trees
            // cannot be aligned.
            RestoreInternalReferencesInItems(updatedOrder.LineItems, baseOrder.LineItems);
            return updatedOrder;
        }

        /// <summary>
        /// Walks both lists in step, pairing items in order. A loyalty discount present on only one
        /// side is skipped, and any other mismatch throws NotSupportedException.
        /// </summary>
        private void RestoreInternalReferencesInItems(List<OrderItem> updatedItems, List<OrderItem> baseItems)
        {
            int baseCounter = 0;
            int updatedCounter = 0;
            int baseCount = baseItems != null ? baseItems.Count : 0;

            while (updatedItems != null && updatedCounter < updatedItems.Count)
            {
                OrderItem updatedItem = updatedItems[updatedCounter];
                OrderItem baseItem = baseCounter < baseCount ? baseItems[baseCounter] : null;

                // The match test comes before the discount tests, so a loyalty discount found on
                // both sides is paired rather than skipped.
                if (baseItem != null && OrderItemHelper.Matches(updatedItem, baseItem))
                {
                    // The link and pricing detail go from the base item to the updated item, while
                    // price, reference, id and description go back to the base item.
                    updatedItem.SetLinkedRecord(baseItem.GetLinkedRecord());
                    updatedItem.PricingDetail = baseItem.PricingDetail;
                    baseItem.Price = updatedItem.Price;
                    baseItem.Reference = updatedItem.Reference;
                    baseItem.Id = updatedItem.Id;
                    baseItem.Description = updatedItem.Description;
                    RestoreInternalReferencesInItems(updatedItem.ChildItems, baseItem.ChildItems);
                    baseCounter++;
                    updatedCounter++;
                }
                else if (OrderItemHelper.IsLoyaltyDiscount(updatedItem))
                {
                    updatedCounter++;
                }
                else if (baseItem != null && OrderItemHelper.IsLoyaltyDiscount(baseItem))
                {
                    baseCounter++;
                }
                else
                {
                    // Reached when a non-loyalty item has no counterpart, including when the base
                    // list is already used up.
                    throw new NotSupportedException(
                        "RestoreInternalReferencesInItems unexpected state - new items don't match to old ones.");
                }
            }

            // Leftover base items are allowed only if each one is a loyalty discount.
            while (baseItems != null && baseCounter < baseItems.Count)
            {
                if (!OrderItemHelper.IsLoyaltyDiscount(baseItems[baseCounter]))
                {
                    throw new NotSupportedException(
                        "FindDiscountChangesInItems didn't match all non-loyalty items from old order.");
                }
                baseCounter++;
            }
        }

        #endregion

        #region Get changes

        /// <summary>
        /// Finds all loyalty discounts of the base order that are no longer present in the updated order.
        /// </summary>
        /// <param name="updatedOrder">The new order.</param>
        /// <param name="baseOrder">The old order.</param>
        /// <returns>Loyalty discounts from the base order that are missing in the updated order.</returns>
        public List<OrderItem> FindRemovedLoyaltyDiscounts(Order updatedOrder, Order baseOrder)
        {
            // Base discounts are added and those still present in the updated order are removed,
            // leaving the ones that disappeared. A later base discount with the same key replaces
            // an earlier one.
            var previousDiscountChanges = new Dictionary<long, OrderItem>();

            FindAllLoyaltyDiscountsInItems(baseOrder.LineItems, null, previousDiscountChanges, CollectMode.Add);
            FindAllLoyaltyDiscountsInItems(updatedOrder.LineItems, null, previousDiscountChanges, CollectMode.Remove);

            return new List<OrderItem>(previousDiscountChanges.Values);
        }

        /// <summary>
        /// Finds loyalty discounts in the updated order that have no internal reference yet, grouped by their reference.
        /// </summary>
        /// <param name="updatedOrder">The new order.</param>
        /// <param name="baseOrder">The old order.</param>
        /// <returns>The found discount groups.</returns>
        public List<DiscountSession> FindDiscountGroups(Order updatedOrder, Order baseOrder)
        {
            var result = new List<DiscountSession>();
            // Shared across the whole tree, so discounts with the same non-empty Reference in
            // different branches end up in one session.
            var helperDict = new Dictionary<string, DiscountSession>();

            FindDiscountsWithoutReferenceInItems(updatedOrder.LineItems, null, result, helperDict);

            return result;
        }

        /// <summary>
        /// Returns an empty list for a null order. Line-item discounts come first, each parent
        /// before its children, then order-level loyalty discounts.
        /// </summary>
        public List<DiscountCodeItem> GetLoyaltyDiscountCodes(Order baseOrder)
        {
            List<DiscountCodeItem> accDiscounts = new List<DiscountCodeItem>();

            if (baseOrder != null)
            {
                CollectLoyaltyDiscounts(baseOrder.LineItems, accDiscounts);

                if (baseOrder.Discounts != null)
                {
                    foreach (DiscountOrderItem discountItem in baseOrder.Discounts)
                    {
                        if (OrderItemHelper.IsLoyaltyDiscount(discountItem))
                        {
                            accDiscounts.Add(
                                new DiscountCodeItem(discountItem.DiscountCode) {Name = discountItem.Description});
                        }
                    }
                }
            }

            return accDiscounts;
        }

        private void CollectLoyaltyDiscounts(IList<OrderItem> items, List<DiscountCodeItem> accDiscounts)
        {
            if (items == null)
            {
                return;
            }
            foreach (OrderItem item in items)
            {
                if (OrderItemHelper.IsLoyaltyDiscount(item))
                {
                    DiscountCodeItem discount = new DiscountCodeItem(item.DiscountCode);
                    discount.Name = item.Description;
                    accDiscounts.Add(discount);
                }
                CollectLoyaltyDiscounts(item.ChildItems, accDiscounts);
            }
        }

        public int RemoveLoyaltyDiscounts(Order updatedOrder)
        {
            return RemoveLoyaltyDiscountsInItems(updatedOrder.LineItems);
        }

        /// <summary>
        /// Every loyalty discount is taken out of its list, so the items passed in are changed;
        /// the number removed is returned.
        /// </summary>
        public int RemoveLoyaltyDiscountsInItems(List<OrderItem> items)
        {
            int count = 0;
            RemoveLoyaltyDiscountsRecursive(items, null, ref count);
            return count;
        }

        /// <summary>
        /// Removes all loyalty discounts from the items recursively and counts them.
        /// </summary>
        /// <param name="items">A list of items to process.</param>
        /// <param name="parent">The parent item of the list.</param>
        /// <param name="count">The number of removed loyalty discounts.</param>
        private void RemoveLoyaltyDiscountsRecursive(List<OrderItem> items, OrderItem parent, ref int count)
        {
            if (items == null)
            {
                return;
            }

            // Slots are nulled first and compacted once afterwards, so indexes stay valid while
            // scanning. Entries that were already null are dropped as well.
            for (int i = 0; i < items.Count; i++)
            {
                if (OrderItemHelper.IsLoyaltyDiscount(items[i]))
                {
                    items[i] = null;
                    count++;
                }
            }
            items.RemoveAll(item => item == null);

            // Only surviving items are descended into, so discounts nested under a removed
            // discount are neither counted nor removed.
            foreach (OrderItem item in items)
            {
                RemoveLoyaltyDiscountsRecursive(item.ChildItems, item, ref count);
            }
        }

        /// <summary>
        /// A recursive implementation of the <see cref="FindDiscountGroups"/> function.
        /// </summary>
        /// <param name="newItemList">A list of items from parent item (order or non-loyalty discount).</param>
        /// <param name="parent">A parent item (order or non-loyalty discount), just to pass to the discount session.</param>
        /// <param name="resultList">A list where the results are stored. Must be empty when this function is called.</param>
        /// <param name="helperDict">A dictionary of references to the discount session for aggregation of discount prices. Must be empty when called.</param>
        private void FindDiscountsWithoutReferenceInItems(List<OrderItem> newItemList, OrderItem parent, List<DiscountSession> resultList, Dictionary<string, DiscountSession> helperDict)
        {
            if (newItemList == null)
            {
                return;
            }

            DiscountSession helper;
            foreach (OrderItem newItem in newItemList)
            {
                // Only loyalty discounts whose linked record is still unassigned are grouped.
                if (newItem.GetLinkedRecord().IsEmpty() && OrderItemHelper.IsLoyaltyDiscount(newItem))
                {
                    // A discount at the top level has no parent to attach the entry to.
                    if (parent == null)
                    {
                        throw new NotSupportedException("FindDiscountsWithoutReference found discount but parent is null.");
                    }
                    // Without a Reference each discount gets its own session. With one, later
                    // discounts join the first session created for that Reference.
                    if (String.IsNullOrEmpty(newItem.Reference))
                    {
                        helper = CreateDiscountHelper(newItem);
                        resultList.Add(helper);
                    }
                    else if (!helperDict.TryGetValue(newItem.Reference, out helper))
                    {
                        helper = CreateDiscountHelper(newItem);
                        helperDict[newItem.Reference] = helper;
                        resultList.Add(helper);
                    }
                    if (helper != null)
                    {
                        helper.AddEntry(parent, newItem);
                    }
                }
                // Children of every item are visited, including the children of discounts.
                FindDiscountsWithoutReferenceInItems(newItem.ChildItems, newItem, resultList, helperDict);
            }
        }

        /// <summary>
        /// A recursive implementation of for fidning all loyalty disocunts in order.
        /// </summary>
        /// <param name="itemList">A list of items from parent item (order or loyalty discount).</param>
        /// <param name="parent">A parent item (order or loyalty discount).</param>
        /// <param name="result">A dictionary where the results are stored. Keys are built from the entry id of the discount and of its parent.</param>        
        /// <param name="mode">Add to store the found discounts, Remove to remove them from the result.</param>
        private void FindAllLoyaltyDiscountsInItems(IList<OrderItem> itemList, OrderItem parent, Dictionary<long, OrderItem> result, CollectMode mode)
        {
            if (itemList == null)
            {
                return;
            }

            // The parent is checked once per list, on the first qualifying discount.
            bool parentValid = false;
            foreach (OrderItem item in itemList)
            {
                // Discounts with entry id 0 are ignored.
                if (item.GetLinkedRecord().ActiveValue() != 0 && OrderItemHelper.IsLoyaltyDiscount(item))
                {
                    if (!parentValid)
                    {
                        if (parent == null)
                        {
                            throw new NotSupportedException("FindAllLoyaltyDiscounts found discount but parent is null.");
                        }

                        if (parent.GetLinkedRecord().ActiveValue() == 0)
                        {
                            throw new NotSupportedException("FindAllLoyaltyDiscounts found discount but parent has entryId = 0.");
                        }
                        parentValid = true;
                    }

                    // Including the parent id keeps the same discount under different parents
                    // apart.
                    long entryId = ConvertEntryIdsToLongOneDirection(item.GetLinkedRecord().ActiveValue(), parent.GetLinkedRecord().ActiveValue());

                    switch (mode)
                    {
                        case CollectMode.Add:
                            result[entryId] = item;
                            break;
                        case CollectMode.Remove:
                            result.Remove(entryId);
                            break;
                    }
                }
            }
            // Children are visited only after the whole level has been handled.
            foreach (OrderItem item in itemList)
            {
                FindAllLoyaltyDiscountsInItems(item.ChildItems, item, result, mode);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Converts two entry ids to one long number. The first id is stored in the higher 32 bits.
        /// </summary>
        private static long ConvertEntryIdsToLongOneDirection(int higherValue, int lowerValue)
        {
            // Example: 3 and 5 give 3 × 2^32 + 5 = 12884901893, and swapping them gives a
            // different key. With a non-negative lower id the two halves do not overlap.
            return (((long)higherValue) << 32) + lowerValue;
        }

        private static DiscountSession CreateDiscountHelper(OrderItem newItem)
        {
            var result = new DiscountSession();
            result.SetDiscountId(newItem.GetLinkedRecord().ActiveValue());
            result.SetDiscountCode(newItem.DiscountCode);
            result.SetDescription(newItem.Description);
            result.LoyaltyCost = newItem.LoyaltyCost;
            result.SetLoyaltyId(newItem.Id);
            return result;
        }

        #endregion

        #region Order Copy Helper

        /// <summary>
        /// Invokes the specified function for all items in the order recursively.
        /// </summary>
        /// <param name="order">Order to iterate.</param>
        /// <param name="func">Function to invoke.</param>
        public static void ForEachOrderItem(Order order, Action<OrderItem> func)
        {
            if (func == null)
            {
                return;
            }
            if (order == null)
            {
                return;
            }

            // Visits items depth first, each item before its children.
            IterateThroughItems(order.LineItems, func);
        }

        private static void IterateThroughItems(IList<OrderItem> items, Action<OrderItem> func)
        {
            if (items == null)
            {
                return;
            }
            foreach (OrderItem item in items)
            {
                // func is also called for null entries, so it must accept null. Only non-null
                // items are descended into.
                func(item);
                if (item != null)
                {
                    IterateThroughItems(item.ChildItems, func);
                }
            }
        }

        /// <summary>
        /// Creates an exact copy of the specifed order.
        /// </summary>
        /// <param name="order">Order to copy.</param>
        /// <returns>An exact order copy.</returns>
        public static Order CopyOrder(Order order)
        {
            if (order == null)
            {
                return null;
            }

            return OrderCopier.CloneOrder(order);
        }

        #endregion

        #region Variables

        private readonly ILogWriter _logWriter;
        private readonly Dictionary<int, AtgConnect.CheckComp> _checkComps = new Dictionary<int, AtgConnect.CheckComp>();
        private readonly Dictionary<int, AtgConnect.CheckPromotion> _checkPromotions = new Dictionary<int, AtgConnect.CheckPromotion>();

        #endregion

    }
}
