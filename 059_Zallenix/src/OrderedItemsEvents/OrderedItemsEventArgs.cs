using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using System;

namespace OrderedItemsEvents
{
    /// <summary>
    /// Arguments for ordered items events.
    /// </summary>
    internal struct OrderedItemsEventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="OrderedItemsEventArgs"/>.
        /// </summary>
        /// 
        /// <param name="checkId">The POS check Id.</param>
        /// <param name="empId">The POS employee Id.</param>
        /// <param name="tableId">The POS table Id.</param>
        /// <param name="itemCount">The number of items.</param>
        public OrderedItemsEventArgs(int checkId, int empId, int tableId, int itemCount)
        {
            // As a value type, each handler gets its own copy of these four fields, so a handler
            // that changes CheckId or ItemCount does not change the sender's copy.
            CheckId = checkId;
            EmployeeId = empId;
            TableId = tableId;
            ItemCount = itemCount;
        }

        /// <summary>
        /// Writes the fields in declaration order for logs. The label leaves off the 2 at the end
        /// of the type name.
        /// </summary>
        public override string ToString()
        {
            return String.Format(
                "OrderedItemsEventArgs({0}, {1}, {2}, {3})",
                new object[] {
                    CheckId,
                    EmployeeId,
                    TableId,
                    ItemCount
                }
            );
        }

        // Fields
        /// <summary>The POS check Id.</summary>
        public int CheckId;

        /// <summary>The POS employee Id.</summary>
        public int EmployeeId;

        /// <summary>The POS table Id.</summary>
        public int TableId;

        /// <summary>The number of items.</summary>
        public int ItemCount;
    }
}
