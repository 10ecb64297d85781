using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using System;

namespace DeletePaymentEvents
{
    /// <summary>
    /// Arguments for delete payment events.
    /// </summary>
    internal struct DeletePaymentEventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DeletePaymentEventArgs"/>.
        /// </summary>
        /// 
        /// <param name="tableId">The POS table Id.</param>
        /// <param name="checkId">The POS check Id.</param>
        /// <param name="paymentId">The POS payment Id.</param>
        public DeletePaymentEventArgs(int tableId, int checkId, int managerId, int empId, int paymentId, int tenderId)
        {
            // All six fields are taken as given with no range check. A zero or negative
            // PaymentId or an unknown TenderId is stored unchanged.
            TableId = tableId;
            CheckId = checkId;
            ManagerId = managerId;
            EmployeeId = empId;
            PaymentId = paymentId;
            TenderId = tenderId;
        }

        public override string ToString()
        {
            return String.Format(
                "DeletePaymentEventArgs({0}, {1}, {2}, {3}, {4}, {5})",
                new object[] {
                    TableId,
                    CheckId,
                    EmployeeId,
                    ManagerId,
                    PaymentId,
                    TenderId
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

        /// <summary>The POS payment Id.</summary>
        public int PaymentId;

        /// <summary>The POS tender Id.</summary>
        public int TenderId;
    }
}
