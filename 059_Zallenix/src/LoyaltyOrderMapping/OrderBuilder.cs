/*
 * Converts a point-of-sale check snapshot into a loyalty Order. Top-level product entries become
 * line items with their modifiers nested as child items. Items covered by combo promotions are
 * then pulled out and regrouped under COMBO items. Taxes are rebuilt per tax id from the raw
 * entries, and the order mode is mapped to a destination. BuildOrder must build line items before
 * ApplyCombos, because combo matching looks items up by the exact linked-record value that
 * CreateOrderItem stamps from each entry id. The configuration fields are set once in the
 * constructor and only read afterwards; payment and discount helpers are public and used
 * separately from BuildOrder.
 */
using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.Helpers;
using Zallenix.Loyalty.JALLAREL.WebService;
using TelteBex;
using AtgConnect;
using CheckSnapshots;
using EntryPredicates;
using LineKeys;
using Loyalty.CategoryMapping;
using LoyaltyLookups;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LoyaltyOrderMapping
{
    class OrderBuilder
    {
        private TelteBex.ILogWriter logWriter;

        private InverseCategories categories;

        /// <summary>
        /// Column passed to the loyalty id lookup for items; its name also appears in the
        /// missing-id warning.
        /// </summary>
        private ItemIdColumn itemIdColumn;

        /// <summary>
        /// Column passed to the promo code lookup for combos, and likewise named in the combo
        /// warning.
        /// </summary>
        private ComboIdColumn comboIdColumn;

        /// <summary>
        /// A payment whose tender id equals this is classed as Mobile before any of the tender's
        /// cash, credit, debit or gift flags are checked.
        /// </summary>
        private int mobileTenderId;

        /// <summary>
        /// An entry whose item data id equals this is dropped by CreateLineItem, and so are all of
        /// its modifiers, because it returns before recursing.
        /// </summary>
        private int skippedItemId;

        /// <summary>
        /// Maps raw entry type codes to EntryType. Code 0 splits into Modifier or Product depending
        /// on EntryChecks.IsLeveled. Unlisted codes give Unknown. Codes 134 and 193 throw, and the
        /// exception escapes BuildOrder, for example when a modifier entry carries one of these
        /// codes.
        /// </summary>
        private EntryType GetEntryType(Entry entry)
        {
            switch (entry.Type)
            {
                case 0u:
                    return EntryChecks.IsLeveled(entry) ? EntryType.Modifier : EntryType.Product;
                case 2u:
                case 3u:
                case 4u:
                case 6u:
                    return EntryType.Gift;
                case 102u:
                    return EntryType.Combo;
                case 103u:
                    return EntryType.PosDiscount;
                case 134u:
                case 193u:
                    throw new NotImplementedException("ET_GROUPCOMBO_ITEM and ET_QCOMBO_ITEM are not implemented.");
                default:
                    return EntryType.Unknown;
            }
        }

        /// <summary>
        /// Returns null for a null entry or missing item data. Otherwise it fills an item whose
        /// Type is the EntryType name in upper case, for example Product gives "PRODUCT". Missing
        /// ids or categories only log warnings; the item is still returned.
        /// </summary>
        private OrderItem CreateOrderItem(Entry entry)
        {
            if (entry == null || entry.Itemdata == null)
            {
                return null;
            }
            OrderItem item = new OrderItem();
            EntryType entryType = GetEntryType(entry);
            item.Quantity = (int)entry.Quantity;
            item.Type = entryType.ToString().ToUpperInvariant();
            long itemId = entry.Itemdata.Id;
            item.Id = LoyaltyHelpers.ItemLoyalty.GetLoyaltyId(entry.Itemdata, itemIdColumn, logWriter);
            // Categories are keyed by the raw item data id, not by the loyalty id resolved just
            // above.
            item.Categories = categories.GetItemCategories(itemId);
            item.Description = entry.DispLongname;
            item.Price = RoundMoney(entry.OAmt);
            item.LoyaltyCost = 0;
            item.Reference = null;
            // ApplyCombos keys its index on this exact value, and promotion entry ids are matched
            // against it.
            item.SetLinkedRecord(LineKey.ForExact(entry.Id));
            item.PricingDetail = CacheRegion.Entry;
            WarnIfMissingId(item, itemId, "Item", itemIdColumn.ToString());
            WarnIfMissingCategories(item, itemId, "Item");
            return item;
        }

        /// <summary>
        /// Logs only when the resolved id is null or empty. The kind and column arguments are used
        /// solely as text in the message.
        /// </summary>
        private void WarnIfMissingId(OrderItem item, long id, string kind, string column)
        {
            if (string.IsNullOrEmpty(item.Id))
            {
                logWriter.Write(LogSeverityLevel.Warning, "{0} \"{1}\" (Id:{2}) does not have set value in DBF Column {3}. Therefore this item may not be recognized and discounted by Loyalty.", kind, item.Description, id, column);
            }
        }

        private void WarnIfMissingCategories(OrderItem item, long id, string kind)
        {
            if (TelteBex.Utils.IsNullOrEmpty(item.Categories))
            {
                logWriter.Write(LogSeverityLevel.Warning, "{0} \"{1}\" (Id:{2}) does not have set categories. Therefore this item may not be recognized and discounted by Loyalty.", kind, item.Description, id);
            }
        }

        /// <summary>
        /// Returns null for entries without item data, for the skipped item id, or for entries with
        /// a special modifier. Kept modifiers are built recursively, so a modifier's own modifiers
        /// become its children. Each kept child has its Type overwritten to "MODIFIER", whatever
        /// GetEntryType returned for it.
        /// </summary>
        private OrderItem CreateLineItem(Entry entry)
        {
            if (entry.Itemdata == null || entry.Itemdata.Id == skippedItemId || EntryChecks.HasSpecialModifier(entry))
            {
                return null;
            }
            // Item data was checked above, so CreateOrderItem returns a non-null item here.
            OrderItem item = CreateOrderItem(entry);
            if (entry.Modifiers != null && entry.Modifiers.Count > 0)
            {
                item.ChildItems = new List<OrderItem>(entry.Modifiers.Count);
                foreach (Entry modifier in entry.Modifiers)
                {
                    OrderItem child = CreateLineItem(modifier);
                    if (child != null)
                    {
                        child.Type = "MODIFIER";
                        item.ChildItems.Add(child);
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Consumes exactly one entry, so nextIndex is always index + 1. Modifiers are reached
        /// through entry.Modifiers, not through the entries that follow in the list.
        /// </summary>
        private OrderItem ReadLineItem(IList<Entry> entries, int index, out int nextIndex)
        {
            Entry entry = entries[index];
            int next = index + 1;
            OrderItem result = CreateLineItem(entry);
            nextIndex = next;
            return result;
        }

        /// <summary>
        /// Only top-level entries of type 0 become line items; all other types are stepped over.
        /// Null results are not added, so the list starts with no null slots, and ApplyCombos
        /// relies on that to use null as a "taken" marker.
        /// </summary>
        private List<OrderItem> BuildLineItems(IList<Entry> checkEntries)
        {
            List<OrderItem> list = new List<OrderItem>(checkEntries.Count);
            int index = 0;
            while (index < checkEntries.Count)
            {
                switch (checkEntries[index].Type)
                {
                    case 0u:
                        OrderItem orderItem = ReadLineItem(checkEntries, index, out index);
                        if (orderItem != null)
                        {
                            list.Add(orderItem);
                        }
                        break;
                    default:
                        index++;
                        break;
                }
            }
            return list;
        }

        /// <summary>
        /// Only categories and logWriter are null-checked; both are dereferenced unconditionally
        /// later.
        /// </summary>
        public OrderBuilder(ItemIdColumn itemIdColumn, ComboIdColumn comboIdColumn, int skippedItemId, int mobileTenderId, InverseCategories categories, TelteBex.ILogWriter logWriter)
        {
            if (categories == null)
            {
                throw new ArgumentNullException("categories");
            }
            if (logWriter == null)
            {
                throw new ArgumentNullException("logWriter");
            }
            this.itemIdColumn = itemIdColumn;
            this.comboIdColumn = comboIdColumn;
            this.categories = categories;
            this.skippedItemId = skippedItemId;
            this.mobileTenderId = mobileTenderId;
            this.logWriter = logWriter;
        }

        private static bool IsComboPromoType(PromoType promoType)
        {
            return LoyaltyHelpers.PromoComboIds.IsComboKind(promoType);
        }

        /// <summary>
        /// A promotion counts as a combo only if its type is a combo kind and it names at least one
        /// entry.
        /// </summary>
        private static bool IsComboPromotion(CheckPromotion promotion)
        {
            return IsComboPromoType(promotion.PromoType) && promotion.EntryIds != null && promotion.EntryIds.Count != 0;
        }

        /// <summary>
        /// For each combo promotion, its items are taken out of the list by nulling their slots,
        /// and one COMBO item is inserted in their place. Slots are nulled rather than removed
        /// while looping, so the positions stored in the dictionary stay valid. The nulls are
        /// compacted only at the end. Example: items priced 3.00 and 1.50 under a promotion amount
        /// of 0.50 give a combo priced 4.00.
        /// </summary>
        private List<OrderItem> ApplyCombos(List<OrderItem> lineItems, CheckSnapshot check)
        {
            IList<CheckPromotion> promotions = check.GetPromotionList();
            if (lineItems == null || check == null || promotions == null)
            {
                return lineItems;
            }
            // With no combo promotion at all, the list is returned as built, with no index work.
            CheckPromotion checkPromotion = TelteBex.Utils.FindFirst(promotions, IsComboPromotion);
            if (checkPromotion == null)
            {
                return lineItems;
            }
            Dictionary<int, int> dictionary = new Dictionary<int, int>();
            int index;
            for (index = 0; index < lineItems.Count; index++)
            {
                // Maps each item's exact linked value to its position; if two items share a value,
                // the later position wins.
                dictionary[lineItems[index].GetLinkedRecord().ExactValue] = index;
            }
            foreach (CheckPromotion item in promotions)
            {
                if (IsComboPromotion(item))
                {
                    List<OrderItem> comboItems = TakeComboItems(lineItems, check, dictionary, item);
                    if (comboItems != null)
                    {
                        // The combo price is the undiscounted sum of the taken items and their
                        // children, minus the promotion amount.
                        double comboPrice = SumPrices(comboItems) - item.Amount;
                        AddComboItem(lineItems, item, comboPrice, comboItems);
                    }
                }
            }
            // Drops the slots that were vacated by taken items and not reused for a combo.
            lineItems.RemoveAll(IsNull);
            return lineItems;
        }

        /// <summary>
        /// Recursively sums prices of non-null, non-discount items, including their child items;
        /// children of a discount item are skipped with it. A null list sums to 0. Example: a
        /// product at 2.00 with a modifier at 0.50 sums to 2.50.
        /// </summary>
        private double SumPrices(List<OrderItem> items)
        {
            if (items == null)
            {
                return 0.0;
            }
            double total = 0.0;
            foreach (OrderItem item in items)
            {
                if (item != null && !OrderItemHelper.IsDiscount(item))
                {
                    total += item.Price;
                    total += SumPrices(item.ChildItems);
                }
            }
            return total;
        }

        /// <summary>
        /// The combo takes the first null slot in the list, which may have been freed by this combo
        /// or by an earlier one. It is appended only when no slot is free. Missing promo codes or
        /// combo categories only produce warnings.
        /// </summary>
        private void AddComboItem(List<OrderItem> lineItems, CheckPromotion promotion, double price, List<OrderItem> items)
        {
            OrderItem orderItem = new OrderItem
            {
                Id = LoyaltyHelpers.PromoComboIds.GetPromoCode(promotion.PromoType, comboIdColumn),
                Description = promotion.PromoType.Name,
                Type = "COMBO",
                Quantity = 1,
                ChildItems = items,
                Price = RoundMoney(price),
                PricingDetail = CacheRegion.Promotion
            };
            orderItem.SetLinkedRecord(LineKey.Create(-(int)promotion.Id, (int)promotion.Id));
            // Combo categories are keyed by the promotion type id, which is also the id reported
            // in the warnings below.
            orderItem.Categories = categories.GetComboCategories(promotion.PromoType.Id);
            int freeSlot = lineItems.FindIndex(IsNull);
            if (freeSlot < 0)
            {
                lineItems.Add(orderItem);
            }
            else
            {
                lineItems[freeSlot] = orderItem;
            }
            WarnIfMissingId(orderItem, promotion.PromoType.Id, "Combo", comboIdColumn.ToString());
            WarnIfMissingCategories(orderItem, promotion.PromoType.Id, "Combo");
        }

        /// <summary>
        /// All or nothing: every entry id must resolve to an in-range, non-null slot. At the first
        /// miss, the items already taken are appended to the end of the list, the dictionary is
        /// updated to their new positions, and null is returned so that no combo is made. Example:
        /// ids 11 and 12 found but 13 missing moves items 11 and 12 to the end, and their old slots
        /// are compacted away later.
        /// </summary>
        private static List<OrderItem> TakeComboItems(List<OrderItem> lineItems, CheckSnapshot check, Dictionary<int, int> dict, CheckPromotion promotion)
        {
            List<OrderItem> list = new List<OrderItem>();
            for (int index = 0; index < promotion.EntryIds.Count; index++)
            {
                int value;
                if (dict.TryGetValue(promotion.EntryIds[index], out value) && value >= 0 && value < lineItems.Count && lineItems[value] != null)
                {
                    check.FindEntry(promotion.EntryIds[index]);
                    list.Add(lineItems[value]);
                    lineItems[value] = null;
                    continue;
                }
                foreach (OrderItem item in list)
                {
                    dict[item.GetLinkedRecord().ExactValue] = lineItems.Count;
                    lineItems.Add(item);
                }
                return null;
            }
            return list;
        }

        private static bool IsNull(OrderItem item)
        {
            return item == null;
        }

        /// <summary>
        /// Math.Round with two digits uses round-half-to-even by default, so 0.125 becomes 0.12.
        /// </summary>
        public static double RoundMoney(double value)
        {
            return Math.Round(value, 2);
        }

        /// <summary>
        /// Totals come straight from the check and are only rounded here. Taxes are rebuilt from
        /// the raw entries rather than from the line items, so combo grouping does not affect them.
        /// </summary>
        public Order BuildOrder(CheckSnapshot check)
        {
            List<OrderItem> list = BuildLineItems(check.GetEntryList());
            list = ApplyCombos(list, check);
            double subTotal = check.GetSubtotal();
            double taxTotal = check.GetTaxTotal();
            double grandTotal = check.GetGrandTotal();
            Order orderData = new Order
            {
                LineItems = list,
                OrderSubTotal = RoundMoney(subTotal),
                OrderTax = RoundMoney(taxTotal),
                OrderTotal = RoundMoney(grandTotal),
                PosOrderId = check.GetCheckId(),
                PosTransactionTime = 0L,
                Destination = GetDestination(check),
                Reference = string.Empty
            };
            orderData.Taxes = BuildTaxes(orderData.Taxes, check);
            return orderData;
        }

        /// <summary>
        /// Substring tests run in a fixed order, so a name such as "drive thru to go" matches "go"
        /// and yields TO_GO before the drive test is reached. A found mode with a non-empty name
        /// that matches none of the tests defaults to DINE_IN. A missing list, no match or an empty
        /// name gives null.
        /// </summary>
        private string GetDestination(CheckSnapshot check)
        {
            int orderModeId = check.GetOrderModeId();
            // Order modes 80 to 82 never get a destination.
            if (orderModeId >= 80 && orderModeId <= 82)
            {
                return null;
            }
            if (check.GetOrderModeList() != null)
            {
                OrderMode orderMode = null;
                // The check's order mode id is looked up in the list. When several modes match, the
                // last one wins.
                foreach (OrderMode item in check.GetOrderModeList())
                {
                    if (item.Id == orderModeId)
                    {
                        orderMode = item;
                    }
                }
                if (orderMode != null && !string.IsNullOrEmpty(orderMode.Name))
                {
                    string modeName = orderMode.Name.ToLowerInvariant();
                    if (modeName.Contains("here") || modeName.Contains("dine"))
                    {
                        return "DINE_IN";
                    }
                    if (modeName.Contains("go") || modeName.Contains("take"))
                    {
                        return "TO_GO";
                    }
                    if (modeName.Contains("drive") || modeName.Contains("thru"))
                    {
                        return "DRIVE_THRU";
                    }
                    return "DINE_IN";
                }
            }
            return null;
        }

        /// <summary>
        /// For each type-0 entry without a special modifier, the entry's TaxableAmt times the tax
        /// rate is rounded per entry and then added. Example: taxable amounts of 3.00 and 2.00 at a
        /// rate of 0.08 add 0.24 + 0.16 = 0.40. When the entry's tax id is unknown, neither the
        /// entry nor its modifiers add anything.
        /// </summary>
        private void AccumulateTaxes(IList<Entry> entries, List<TaxAccumulator> taxes, CheckSnapshot check)
        {
            if (entries == null || entries.Count == 0)
            {
                return;
            }
            foreach (Entry entry in entries)
            {
                if (entry.Type == 0u && !EntryChecks.HasSpecialModifier(entry))
                {
                    TaxAccumulator accumulator = FindOrAddTax(taxes, check, (int)entry.TaxId);
                    if (accumulator != null)
                    {
                        accumulator.Amount = accumulator.Amount + RoundMoney((double)entry.TaxableAmt * accumulator.Rate);
                        AccumulateTaxes(entry.Modifiers, taxes, check);
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by tax id. A new accumulator starting at 0 is appended only when the check
        /// knows the tax, so the result list holds one accumulator per distinct tax id, in
        /// first-seen order. Returns null for an unknown id.
        /// </summary>
        private static TaxAccumulator FindOrAddTax(List<TaxAccumulator> list, CheckSnapshot check, int taxId)
        {
            foreach (TaxAccumulator item in list)
            {
                if (item.TaxId == taxId)
                {
                    return item;
                }
            }
            Tax tax = check.FindTax(taxId);
            if (tax != null)
            {
                list.Add(new TaxAccumulator(tax));
                return list[list.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// Returns the given list unchanged when the check has no entry list. Otherwise it creates
        /// the list if needed and appends one TaxItem per accumulated tax id, with its total
        /// rounded once more.
        /// </summary>
        private List<TaxItem> BuildTaxes(List<TaxItem> taxes, CheckSnapshot check)
        {
            IList<Entry> entries = check.GetEntryList();
            if (entries == null)
            {
                return taxes;
            }
            List<TaxAccumulator> list = new List<TaxAccumulator>();
            AccumulateTaxes(entries, list, check);
            if (taxes == null)
            {
                taxes = new List<TaxItem>();
            }
            foreach (TaxAccumulator item in list)
            {
                item.Tax.Price = RoundMoney(item.Amount);
                taxes.Add(item.Tax);
            }
            return taxes;
        }

        /// <summary>
        /// Appends to the given list, or to a new one if it is null, one item per check payment.
        /// The payment type string is the enum name in upper case, for example IsDebit gives
        /// "ISDEBIT". Gift payments have their card type replaced by a fixed value, and an empty
        /// auth becomes null Details.
        /// </summary>
        public List<PaymentItem> BuildPayments(List<PaymentItem> payments, CheckSnapshot check)
        {
            if (payments == null)
            {
                payments = new List<PaymentItem>();
            }
            IList<Payment> checkPayments = check.GetPaymentList();
            if (checkPayments != null)
            {
                foreach (Payment item in checkPayments)
                {
                    PaymentItem paymentItem = new PaymentItem();
                    PaymentType paymentType = GetPaymentType(item);
                    paymentItem.Amount = RoundMoney(item.Amount);
                    paymentItem.PaymentType = paymentType.ToString().ToUpperInvariant();
                    paymentItem.CardType = GetCardType(item);
                    if (paymentType == OrderBuilder.PaymentType.Gift)
                    {
                        paymentItem.CardType = "BK_CROWN_CARD";
                    }
                    paymentItem.Details = (string.IsNullOrEmpty(item.Auth) ? null : item.Auth);
                    payments.Add(paymentItem);
                }
            }
            return payments;
        }

        /// <summary>
        /// Id falls back to an empty string when the comp has no type; the linked record uses the
        /// uniform form of the comp id.
        /// </summary>
        public OrderItem CreatePosDiscount(CheckComp comp, string reference)
        {
            OrderItem orderItem = new OrderItem();
            orderItem.Type = "POS_DISCOUNT";
            orderItem.Description = comp.Name;
            orderItem.Price = RoundMoney(comp.Amount);
            orderItem.Reference = reference;
            orderItem.Quantity = comp.NumItems;
            orderItem.Id = ((comp.CompType != null) ? comp.CompType.Id.ToString() : string.Empty);
            orderItem.PricingDetail = CacheRegion.Comp;
            orderItem.SetLinkedRecord(LineKey.ForUniform(comp.Id));
            return orderItem;
        }

        /// <summary>
        /// Description and Id fall back to empty strings when the promotion has no type.
        /// </summary>
        public OrderItem CreatePromotionDiscount(CheckPromotion promotion, string reference)
        {
            OrderItem orderItem = new OrderItem();
            orderItem.Type = "POS_DISCOUNT";
            orderItem.Description = ((promotion.PromoType != null) ? promotion.PromoType.Name : string.Empty);
            orderItem.Price = RoundMoney(promotion.Amount);
            orderItem.Reference = reference;
            orderItem.Quantity = promotion.NumItems;
            orderItem.Id = ((promotion.PromoType != null) ? promotion.PromoType.Id.ToString() : string.Empty);
            orderItem.PricingDetail = CacheRegion.Promotion;
            orderItem.SetLinkedRecord(LineKey.ForUniform((int)promotion.Id));
            return orderItem;
        }

        /// <summary>
        /// Copies the shared fields one to one, with Detail taken from PricingDetail and
        /// LoyaltyPoints read from the linked record's PercentValue. A null item gives null.
        /// </summary>
        public DiscountOrderItem ToDiscountItem(OrderItem item)
        {
            if (item == null)
            {
                return null;
            }
            return new DiscountOrderItem
            {
                Type = item.Type,
                Description = item.Description,
                Price = item.Price,
                Reference = item.Reference,
                Id = item.Id,
                Detail = item.PricingDetail,
                LoyaltyPoints = item.GetLinkedRecord().PercentValue
            };
        }

        /// <summary>
        /// Maps the tender's card type code to a card name; unlisted codes give null.
        /// </summary>
        private string GetCardType(Payment payment)
        {
            switch ((uint)payment.Tender.Cardtype)
            {
                case 2u:
                    return "VISA";
                case 1u:
                    return "MASTERCARD";
                case 3u:
                    return "AMEX";
                case 4u:
                    return "DINERS";
                case 5u:
                    return "DISCOVER";
                case 6u:
                    return "ENROUTE";
                case 7u:
                    return "JCB";
                case 8u:
                    return "PRIVATE";
                default:
                    return null;
            }
        }

        /// <summary>
        /// The checks run in priority order, so a tender flagged both as credit and as gift is
        /// classed as Credit; with no flag set, the result is Other.
        /// </summary>
        private PaymentType GetPaymentType(Payment payment)
        {
            if (payment.Tender.Id == mobileTenderId)
            {
                return PaymentType.Mobile;
            }
            if (payment.Tender.Cash)
            {
                return PaymentType.Cash;
            }
            if (payment.Tender.CreditCard)
            {
                return PaymentType.Credit;
            }
            if (payment.Tender.IsDebit)
            {
                return PaymentType.IsDebit;
            }
            if (payment.Tender.GiftCard)
            {
                return PaymentType.Gift;
            }
            return PaymentType.Other;
        }

        /// <summary>
        /// Names are upper-cased into OrderItem.Type strings by CreateOrderItem.
        /// </summary>
        enum EntryType
        {
            Unknown,
            Combo,
            Product,
            Modifier,
            Weight,
            PosDiscount,
            LoyaltyDiscount,
            Gift
        }

        /// <summary>
        /// Names are upper-cased into PaymentItem.PaymentType strings by BuildPayments.
        /// </summary>
        enum PaymentType
        {
            Other,
            Cash,
            Credit,
            IsDebit,
            Gift,
            Mobile
        }

        /// <summary>
        /// Accumulates one tax's total directly in the TaxItem that BuildTaxes later emits: Amount
        /// reads and writes Tax.Price, so no copy step is needed. The TaxItem id is the tax id as a
        /// string, and Price starts at 0.
        /// </summary>
        class TaxAccumulator
        {
            private TaxItem tax;

            private int taxId;

            private double rate;

            public TaxItem Tax
            {
                get { return tax; }
                set { tax = value; }
            }

            public double Amount
            {
                get { return Tax.Price; }
                set { Tax.Price = value; }
            }

            public int TaxId
            {
                get { return taxId; }
                set { taxId = value; }
            }

            public double Rate
            {
                get { return rate; }
                set { rate = value; }
            }

            public TaxAccumulator(AtgConnect.Tax source)
            {
                Rate = source.Rate;
                TaxId = source.Id;
                Tax = new TaxItem
                {
                    Id = source.Id.ToString(),
                    Price = 0.0
                };
            }
        }
    }
}
