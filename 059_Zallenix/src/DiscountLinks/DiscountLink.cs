/*
 * Pairs a discount order item with the line key of its parent; the debugger display shows both.
 */
using Zallenix.Loyalty.JALLAREL.WebService;

namespace DiscountLinks
{
    [System.Diagnostics.DebuggerDisplay("Parent={ParentRef}, Discount={Item}")]
    class DiscountLink
    {
        public LineKeys.LineKey ParentRef;
        public OrderItem Item;

        public DiscountLink(LineKeys.LineKey parentRef, OrderItem item)
        {
            ParentRef = parentRef;
            Item = item;
        }
    }
}
