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
        /// <param name="empId">The POS employee Id.</param>
        /// <param name="queueId">The POS queue Id; not kept.</param>
        /// <param name="tableId">The POS table Id.</param>
        /// <param name="checkId">The POS check Id.</param>
        public ReopenCheckEventArgs(int empId, int queueId, int tableId, int checkId)
        {
            // Every field is assigned, as a struct constructor requires. The Ids are taken as
            // given with no check.
            EmployeeId = empId;
            TableId = tableId;
            CheckId = checkId;
        }

        public override string ToString()
        {
            return String.Format(
                "ReopenCheckEventArgs({0}, {1}, {2})",
                TableId,
                CheckId,
                EmployeeId
            );
        }

        // Fields
        /// <summary>The POS employee Id.</summary>
        public int EmployeeId;

        /// <summary>The POS table Id.</summary>
        public int TableId;

        /// <summary>The POS check Id.</summary>
        public int CheckId;
    }
}
