using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using System;

namespace SplitCheckEvents
{
    /// <summary>
    /// Arguments for split check events.
    /// </summary>
    internal struct SplitCheckEventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SplitCheckEventArgs"/>.
        /// </summary>
        /// 
        /// <param name="checkId">The first check Id.</param>
        /// <param name="empId">The POS employee Id.</param>
        /// <param name="tableId">The POS table Id.</param>
        /// <param name="newCheckId">The second check Id.</param>
        /// <param name="itemCount">The number of items.</param>
        public SplitCheckEventArgs(int checkId, int empId, int tableId, int newCheckId, int itemCount)
        {
            // CheckId is the first check and NewCheckId the second. All five fields are set here
            // because a struct constructor must assign every field before it returns.
            CheckId = checkId;
            EmployeeId = empId;
            TableId = tableId;
            NewCheckId = newCheckId;
            ItemCount = itemCount;
        }

        /// <summary>
        /// Writes the fields in declaration order, with NewCheckId fourth. The label leaves off the
        /// 2 at the end of the type name.
        /// </summary>
        public override string ToString()
        {
            return String.Format(
                "SplitCheckEventArgs({0}, {1}, {2}, {3}, {4})",
                new object[] {
                    CheckId,
                    EmployeeId,
                    TableId,
                    NewCheckId,
                    ItemCount
                }
            );
        }

        // Fields
        /// <summary>The first check Id.</summary>
        public int CheckId;

        /// <summary>The POS employee Id.</summary>
        public int EmployeeId;

        /// <summary>The POS table Id.</summary>
        public int TableId;

        /// <summary>The second check Id.</summary>
        public int NewCheckId;

        /// <summary>The number of items.</summary>
        public int ItemCount;
    }
}
