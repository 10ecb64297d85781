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
        /// <param name="tableId">The POS table Id.</param>
        /// <param name="checkId">The POS check Id.</param>
        /// <param name="employeeNumber">The POS employee number.</param>
        /// <param name="numberOfSplits">The number of splits.</param>
        /// <param name="splitType">The split type.</param>
        public SplitCheckEventArgs(int tableId, int checkId, int employeeNumber, int numberOfSplits, int splitType)
        {
            // All five fields are set here because a struct constructor must assign every field
            // before it returns.
            TableId = tableId;
            CheckId = checkId;
            EmployeeNumber = employeeNumber;
            NumberOfSplits = numberOfSplits;
            SplitType = splitType;
        }

        /// <summary>
        /// Writes the fields in declaration order. The label leaves off the 2 at the end of the
        /// type name.
        /// </summary>
        public override string ToString()
        {
            return String.Format(
                "SplitCheckEventArgs({0}, {1}, {2}, {3}, {4})",
                new object[] {
                    TableId,
                    CheckId,
                    EmployeeNumber,
                    NumberOfSplits,
                    SplitType
                }
            );
        }

        // Fields
        /// <summary>The POS table Id.</summary>
        public int TableId;

        /// <summary>The POS check Id.</summary>
        public int CheckId;

        /// <summary>The POS employee number.</summary>
        public int EmployeeNumber;

        /// <summary>The number of splits.</summary>
        public int NumberOfSplits;

        /// <summary>The split type.</summary>
        public int SplitType;
    }
}
