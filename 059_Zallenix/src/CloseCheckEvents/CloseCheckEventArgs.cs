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
        /// <param name="checkId">The POS check Id.</param>
        public CloseCheckEventArgs(int checkId, int empId, int tableId)
        {
            // Only the check, employee and table Ids are carried, with no item count. All three
            // must be set before a struct constructor returns.
            CheckId = checkId;
            EmployeeId = empId;
            TableId = tableId;
        }

        public override string ToString()
        {
            // With only three values, the arguments go straight to String.Format instead of an
            // object array.
            return String.Format(
                "CloseCheckEventArgs({0}, {1}, {2})",
                CheckId,
                EmployeeId,
                TableId
            );
        }

        // Fields
        /// <summary>The POS check Id.</summary>
        public int CheckId;

        public int EmployeeId;

        public int TableId;
    }
}
