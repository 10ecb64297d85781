using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using System;

namespace ReopenCheckEvents
{
    /// <summary>
    /// Arguments for reopen check events.
    /// </summary>
    internal struct ReopenCheckEventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ReopenCheckEventArgs"/>.
        /// </summary>
        /// 
        /// <param name="checkId">The POS check Id.</param>
        /// <param name="unused">Not used.</param>
        /// <param name="empId">The POS employee Id.</param>
        /// <param name="tableId">The POS table Id.</param>
        public ReopenCheckEventArgs(int checkId, int unused, int empId, int tableId)
        {
            // Every field is assigned, as a struct constructor requires. The Ids are taken as
            // given with no check.
            CheckId = checkId;
            EmployeeId = empId;
            TableId = tableId;
        }

        public override string ToString()
        {
            return String.Format(
                "ReopenCheckEventArgs({0}, {1}, {2})",
                EmployeeId,
                TableId,
                CheckId
            );
        }

        // Fields
        /// <summary>The POS check Id.</summary>
        public int CheckId;

        /// <summary>The POS employee Id.</summary>
        public int EmployeeId;

        /// <summary>The POS table Id.</summary>
        public int TableId;
    }
}
