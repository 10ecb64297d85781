using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using System;

namespace CloseCheckEvents
{
    /// <summary>
    /// Arguments for close check events.
    /// </summary>
    internal struct CloseCheckEventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="CloseCheckEventArgs"/>.
        /// </summary>
        /// 
        /// <param name="tableId">The POS table Id.</param>
        /// <param name="checkId">The POS check Id.</param>
        /// <param name="empId">The POS employee Id.</param>
        public CloseCheckEventArgs(int tableId, int checkId, int empId)
        {
            // Only the table, check and employee Ids are carried, with no item count. All three
            // must be set before a struct constructor returns.
            TableId = tableId;
            CheckId = checkId;
            EmployeeId = empId;
        }

        public override string ToString()
        {
            // With only three values, the arguments go straight to String.Format instead of an
            // object array.
            return String.Format(
                "CloseCheckEventArgs({0}, {1}, {2})",
                TableId,
                CheckId,
                EmployeeId
            );
        }

        // Fields
        /// <summary>The POS table Id.</summary>
        public int TableId;

        /// <summary>The POS check Id.</summary>
        public int CheckId;

        /// <summary>The POS employee Id.</summary>
        public int EmployeeId;
    }
}
