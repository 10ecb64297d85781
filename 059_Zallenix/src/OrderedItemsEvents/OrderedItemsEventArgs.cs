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
        /// <param name="tableId">The POS table Id.</param>
        /// <param name="checkId">The POS check Id.</param>
        /// <param name="empId">The POS employee Id.</param>
        /// <param name="modeId">The order mode Id.</param>
        public OrderedItemsEventArgs(int tableId, int checkId, int empId, int modeId)
        {
            // As a value type, each handler gets its own copy of these four fields, so a handler
            // that changes TableId or ModeId does not change the sender's copy.
            TableId = tableId;
            CheckId = checkId;
            EmployeeId = empId;
            ModeId = modeId;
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
                    TableId,
                    CheckId,
                    EmployeeId,
                    ModeId
                }
            );
        }

        // Fields
        /// <summary>The POS table Id.</summary>
        public int TableId;

        /// <summary>The POS check Id.</summary>
        public int CheckId;

        /// <summary>The POS employee Id.</summary>
        public int EmployeeId;

        /// <summary>The order mode Id.</summary>
        public int ModeId;
    }
}
