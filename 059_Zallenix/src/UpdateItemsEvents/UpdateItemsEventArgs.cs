using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using System;

namespace UpdateItemsEvents
{
    /// <summary>
    /// Arguments for update items events.
    /// </summary>
    internal struct UpdateItemsEventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="UpdateItemsEventArgs"/>.
        /// </summary>
        /// 
        /// <param name="tableId">The POS table Id.</param>
        /// <param name="checkId">The POS check Id.</param>
        /// <param name="empId">The POS employee Id.</param>
        /// <param name="queueId">The POS queue Id.</param>
        public UpdateItemsEventArgs(int tableId, int checkId, int empId, int queueId)
        {
            // Same layout as OrderedItemsEventArgs. Every field is assigned because a struct
            // constructor cannot return with a field unset.
            TableId = tableId;
            CheckId = checkId;
            EmployeeId = empId;
            QueueId = queueId;
        }

        /// <summary>
        /// Writes the fields in declaration order. The label drops the 2 suffix.
        /// </summary>
        public override string ToString()
        {
            return String.Format(
                "UpdateItemsEventArgs({0}, {1}, {2}, {3})",
                new object[] {
                    TableId,
                    CheckId,
                    EmployeeId,
                    QueueId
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

        /// <summary>The POS queue Id.</summary>
        public int QueueId;
    }
}
