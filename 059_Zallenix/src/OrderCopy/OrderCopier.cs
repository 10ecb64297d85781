/*
 * Builds a new Order whose scalar fields, discounts, taxes, payments and nested line items are put
 * into new objects and new lists, so changing the copy's lists or items leaves the source's lists
 * and items as they were. CloneOrder fills the top-level fields and hands each list to CopyList
 * with a converter for one element. Line items go to CopyOrderItem, which calls CopyList again on
 * the item's children, so the whole item tree is walked depth-first. A null order, item or list
 * gives null in the same place, not an empty one.
 */
using System;
using System.Collections.Generic;
using Zallenix.Loyalty.JALLAREL.WebService;

namespace OrderCopy
{
    /// <summary>
    /// Creates copies of loyalty orders.
    /// </summary>
    internal class OrderCopier
    {
        /// <summary>
        /// Creates an exact copy of the specifed order.
        /// </summary>
        /// <param name="order">Order to copy.</param>
        /// <returns>An exact order copy.</returns>
        public static Order CloneOrder(Order order)
        {
            // A null order gives a null copy, which CopyOrder in the loyalty processor passes on
            // to its caller.
            if (order == null)
            {
                return null;
            }

            // Each copied list keeps its source's count and order. A null discount or payment
            // element is copied as null at the same index. Detail and Details values are assigned
            // as they are, not rebuilt.
            Order result = new Order {
                Destination = order.Destination,
                OrderSubTotal = order.OrderSubTotal,
                OrderTax = order.OrderTax,
                OrderTotal = order.OrderTotal,
                PosOrderId = order.PosOrderId,
                PosTransactionTime = order.PosTransactionTime,
                Reference = order.Reference,
                Discounts = CopyList(order.Discounts, discount => discount == null
                                                            ? null
                                                            : new DiscountOrderItem {
                                                                Description = discount.Description,
                                                                DiscountCode = discount.DiscountCode,
                                                                Id = discount.Id,
                                                                Price = discount.Price,
                                                                Reference = discount.Reference,
                                                                Type = discount.Type,
                                                                LoyaltyCost = discount.LoyaltyCost,
                                                                LoyaltyPoints = discount.LoyaltyPoints,
                                                                Detail = discount.Detail
                                                            }),
                Taxes = CopyList(order.Taxes, tax => new TaxItem { Id = tax.Id, Price = tax.Price }),
                Payments = CopyList(order.Payments, payment => payment == null
                                                                   ? null
                                                                   : new PaymentItem {
                                                                       Amount = payment.Amount,
                                                                       CardType = payment.CardType,
                                                                       Details = payment.Details,
                                                                       MaskedCardNumber = payment.MaskedCardNumber,
                                                                       PaymentType = payment.PaymentType
                                                                   }),
                LineItems = CopyList(order.LineItems, CopyOrderItem)
            };
            return result;
        }

        /// <summary>
        /// Creates a copy of the order item including all of its child items.
        /// </summary>
        /// <param name="item">Item to copy.</param>
        /// <returns>The item copy.</returns>
        private static OrderItem CopyOrderItem(OrderItem item)
        {
            if (item == null)
            {
                return null;
            }

            // Scalar fields are assigned one by one, and only the properties set here and just
            // below are carried onto the copy.
            OrderItem result = new OrderItem {
                Description = item.Description,
                DiscountCode = item.DiscountCode,
                Id = item.Id,
                LoyaltyCost = item.LoyaltyCost,
                Price = item.Price,
                Quantity = item.Quantity,
                Reference = item.Reference,
                Type = item.Type
            };
            // The linked record is moved with its getter and setter, not a property. The loyalty
            // processor uses the same pair when it carries links between orders.
            result.SetLinkedRecord(item.GetLinkedRecord());
            // The identity converter gives a new Categories list that holds the same element
            // objects. The list can change on its own, but its elements are shared with the
            // source.
            result.Categories = CopyList(item.Categories, cat => cat);
            // Recursing through CopyList copies the full child tree. An item with null ChildItems
            // keeps null on the copy.
            result.ChildItems = CopyList(item.ChildItems, CopyOrderItem);
            return result;
        }

        /// <summary>
        /// Copies elements from the old list to a new list using copyFunc.
        /// </summary>
        /// <param name="source">Source list.</param>
        /// <param name="copyFunc">A function that creates a copy of an object of element type.</param>
        /// <typeparam name="TElement">Generic list element type.</typeparam>
        /// <returns>New list.</returns>
        private static List<TElement> CopyList<TElement>(List<TElement> source, Converter<TElement, TElement> copyFunc)
        {
            // A null source returns null, not an empty list, so on the copy an absent list still
            // differs from an empty one.
            if (source == null)
            {
                return null;
            }
            // The list is presized to the source count. Each element, null included, goes through
            // copyFunc, so copyFunc decides how a null element is copied.
            var result = new List<TElement>(source.Count);
            foreach (var item in source)
            {
                result.Add(copyFunc(item));
            }
            return result;
        }
    }
}
