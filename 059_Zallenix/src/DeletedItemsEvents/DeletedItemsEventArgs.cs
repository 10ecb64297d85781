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
        /// <param name="tableId">The POS table Id.</param>
        /// <param name="checkId">The POS check Id.</param>
        /// <param name="managerId">The POS manager Id.</param>
        /// <param name="empId">The POS employee Id.</param>
        /// <param name="reasonId">The void reason Id.</param>
        public DeletedItemsEventArgs(int tableId, int checkId, int managerId, int empId, int reasonId)
        {
            // The Ids are kept as the FOH's DeleteItems passes them, with no check.
            TableId = tableId;
            CheckId = checkId;
            ManagerId = managerId;
            EmployeeId = empId;
            ReasonId = reasonId;
        }

        public override string ToString()
        {
            return String.Format(
                "DeletedItemsEventArgs({0}, {1}, {2}, {3}, {4})",
                new object[] {
                    TableId,
                    CheckId,
                    EmployeeId,
                    ManagerId,
                    ReasonId
                }
            );
        }

        // Fields
        /// <summary>The POS table Id.</summary>
        public int TableId;

        /// <summary>The POS check Id.</summary>
        public int CheckId;

        /// <summary>The POS manager Id.</summary>
        public int ManagerId;

        /// <summary>The POS employee Id.</summary>
        public int EmployeeId;

        /// <summary>The void reason Id.</summary>
        public int ReasonId;
    }
}
