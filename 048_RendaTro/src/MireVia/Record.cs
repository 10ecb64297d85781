/*
 * Builds framed text records for a stream of order messages; each method returns one string and
 * keeps no other state. Each order record is StartOfRecord, a two-letter code, fields formatted by
 * the Field helpers, then EndOfRecord. Item and discount methods append, in order, the ids, the
 * quantity and price where the record carries them, the order tax and total, and the descriptor
 * where they take one. The two framing characters are static and settable, so a change applies to
 * every record built afterwards. ATCommand alone uses its own fixed framing.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using AlohaFOHLib;

namespace RendaTro.MireVia
{
    /// <summary>
    /// Stateless helper whose only shared data is the two framing properties, so every method can
    /// be called on its own in any order.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Record
    {
        /// <summary>
        /// Starting character of any record
        /// </summary>
        public static char StartOfRecord { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Ending character of record
        /// </summary>
        public static char EndOfRecord { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Sets the default framing before any member is used; assigning the properties later
        /// overrides these values for all subsequent calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Record()
        {
            StartOfRecord = (char)0x01;
            EndOfRecord = (char)0x04;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ATCommand(
            string command)
        {
            // The wrapping characters are hard-coded, so assigning StartOfRecord or EndOfRecord
            // has no effect here; command is a format argument, so braces inside it are copied as
            // they are.
            return string.Format((char)0x02 + "{0}" + (char)0x03, command);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string StartOrder(
            int displayId)
        {
            // 72 is only the initial capacity; longer records make the builder grow rather than
            // fail.
            StringBuilder buf = new StringBuilder(72);
            buf.Append(Record.StartOfRecord);
            buf.Append("SO");
            buf.Append(Field.Id(displayId));
            buf.Append(EndOfRecord);
            return buf.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AddItem(
            int parentId,
            int childId,
            int quantity,
            double price,
            double orderTax,
            double orderTotal,
            string descriptor)
        {
            StringBuilder buf = new StringBuilder(72);

            buf.Append(Record.StartOfRecord);
            // A childId of zero or below means there is no child, so the record carries one id.
            // For example, childId 0 gives "AI" plus Id(parentId), while childId 5 gives "AM" plus
            // Id(parentId) plus Id(5).
            if (childId < 1)
            {
                buf.Append("AI");
                buf.Append(Field.Id(parentId));
            }
            else
            {
                buf.Append("AM");
                buf.Append(Field.Id(parentId));
                buf.Append(Field.Id(childId));
            }
            // These fields follow the id part in both branches, so the two codes differ only in
            // the ids they carry.
            buf.Append(Field.Quantity(quantity));
            buf.Append(Field.Price(price));
            buf.Append(Field.OrderTax(orderTax));
            buf.Append(Field.OrderTotal(orderTotal));
            buf.Append(Field.Descriptor(descriptor));
            buf.Append(EndOfRecord);
            return buf.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DeleteItem(
            int parentId,
            int childId,
            double orderTax,
            double orderTotal)
        {
            StringBuilder buf = new StringBuilder(72);

            buf.Append(Record.StartOfRecord);
            // Same childId rule as AddItem: below 1 gives "DI" with one id, otherwise "DM" with
            // the parent and child ids.
            if (childId < 1)
            {
                buf.Append("DI");
                buf.Append(Field.Id(parentId));     // menu item id
            }
            else
            {
                buf.Append("DM");
                buf.Append(Field.Id(parentId));
                buf.Append(Field.Id(childId));
            }
            // A delete carries no quantity, price or descriptor, only the updated order tax and
            // total.
            buf.Append(Field.OrderTax(orderTax));
            buf.Append(Field.OrderTotal(orderTotal));
            buf.Append(EndOfRecord);
            return buf.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string UpdateItem(
            int parentId,
            int childId,
            int quantity,
            double price,
            double orderTax,
            double orderTotal,
            string descriptor)
        {
            StringBuilder buf = new StringBuilder(72);

            buf.Append(Record.StartOfRecord);
            // Same layout and childId rule as AddItem; only the codes differ ("UI" or "UM").
            if (childId < 1)
            {
                buf.Append("UI");
                buf.Append(Field.Id(parentId));
            }
            else
            {
                buf.Append("UM");
                buf.Append(Field.Id(parentId));
                buf.Append(Field.Id(childId));
            }
            buf.Append(Field.Quantity(quantity));
            buf.Append(Field.Price(price));
            buf.Append(Field.OrderTax(orderTax));
            buf.Append(Field.OrderTotal(orderTotal));
            buf.Append(Field.Descriptor(descriptor));
            buf.Append(EndOfRecord);
            return buf.ToString();
        }

        /// <summary>
        /// A discount always has a single id; there is no child branch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AddDiscount(
            int itemId,
            int quantity,
            double price,
            double orderTax,
            double orderTotal,
            string descriptor)
        {
            StringBuilder buf = new StringBuilder(72);
            buf.Append(Record.StartOfRecord);
            buf.Append("AD");
            buf.Append(Field.Id(itemId));
            buf.Append(Field.Quantity(quantity));
            buf.Append(Field.Price(price));
            buf.Append(Field.OrderTax(orderTax));
            buf.Append(Field.OrderTotal(orderTotal));
            buf.Append(Field.Descriptor(descriptor));
            buf.Append(EndOfRecord);
            return buf.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DeleteDiscount(
            int itemId,
            double orderTax,
            double orderTotal)
        {
            StringBuilder buf = new StringBuilder(72);
            buf.Append(Record.StartOfRecord);
            buf.Append("DD");
            buf.Append(Field.Id(itemId));
            buf.Append(Field.OrderTax(orderTax));
            buf.Append(Field.OrderTotal(orderTotal));
            buf.Append(EndOfRecord);
            return buf.ToString();
        }

        /// <summary>
        /// Unlike AddDiscount, the update record has no descriptor field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string UpdateDiscount(
            int itemId,
            int quantity,
            double price,
            double orderTax,
            double orderTotal)
        {
            StringBuilder buf = new StringBuilder(72);
            buf.Append(Record.StartOfRecord);
            buf.Append("UD");
            buf.Append(Field.Id(itemId));
            buf.Append(Field.Quantity(quantity));
            buf.Append(Field.Price(price));
            buf.Append(Field.OrderTax(orderTax));
            buf.Append(Field.OrderTotal(orderTotal));
            buf.Append(EndOfRecord);
            return buf.ToString();
        }

        /// <summary>
        /// Carries only the order tax and total, with no id, so it refers to the order as a whole.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string UpdateOrderTaxTotal(
            double orderTax,
            double orderTotal)
        {
            StringBuilder buf = new StringBuilder(72);
            buf.Append(Record.StartOfRecord);
            buf.Append("TT");
            buf.Append(Field.OrderTax(orderTax));
            buf.Append(Field.OrderTotal(orderTotal));
            buf.Append(EndOfRecord);
            return buf.ToString();
        }

        /// <summary>
        /// Same field layout as UpdateOrderTaxTotal; only the code differs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EndOrder(
            double orderTax,
            double orderTotal)
        {
            StringBuilder buf = new StringBuilder(72);
            buf.Append(Record.StartOfRecord);
            buf.Append("EO");
            buf.Append(Field.OrderTax(orderTax));
            buf.Append(Field.OrderTotal(orderTotal));
            buf.Append(EndOfRecord);
            return buf.ToString();
        }

        /// <summary>
        /// No fields, so with the default framing the result is always four characters:
        /// StartOfRecord, "CO" and EndOfRecord.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CancelOrder()
        {
            StringBuilder buf = new StringBuilder(72);
            buf.Append(Record.StartOfRecord);
            buf.Append("CO");
            buf.Append(EndOfRecord);
            return buf.ToString();
        }
    }
}
