using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using System;

namespace DeletedItemsEvents
{
    /// <summary>
    /// Arguments for deleted items events.
    /// </summary>
    internal struct DeletedItemsEventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DeletedItemsEventArgs"/>.
        /// </summary>
        /// 
        /// <param name="checkId">The POS check Id.</param>
        /// <param name="empId">The POS employee Id.</param>
        /// <param name="tableId">The POS table Id.</param>
        /// <param name="itemCount">The number of items.</param>
        /// <param name="itemIndex">The item index.</param>
        public DeletedItemsEventArgs(int checkId, int empId, int tableId, int itemCount, int itemIndex)
        {
            // ItemIndex names one item while ItemCount counts items. Neither is checked against
            // the other, so an index at or past the count is kept as given.
            CheckId = checkId;
            EmployeeId = empId;
            TableId = tableId;
            ItemCount = itemCount;
            ItemIndex = itemIndex;
        }

        public override string ToString()
        {
            return String.Format(
                "DeletedItemsEventArgs({0}, {1}, {2}, {3}, {4})",
                new object[] {
                    CheckId,
                    EmployeeId,
                    ItemCount,
                    TableId,
                    ItemIndex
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

        /// <summary>The item index.</summary>
        public int ItemIndex;
    }
}
