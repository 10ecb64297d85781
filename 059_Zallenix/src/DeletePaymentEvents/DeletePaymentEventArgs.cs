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
        /// <param name="checkId">The POS check Id.</param>
        /// <param name="empId">The POS employee Id.</param>
        /// <param name="paymentAmount">The payment amount.</param>
        public DeletePaymentEventArgs(int checkId, int empId, int tableId, int paymentId, int paymentAmount, int tenderId)
        {
            // All six fields are taken as given with no range check. A zero or negative
            // PaymentAmount or an unknown TenderId is stored unchanged.
            CheckId = checkId;
            EmployeeId = empId;
            TableId = tableId;
            PaymentId = paymentId;
            PaymentAmount = paymentAmount;
            TenderId = tenderId;
        }

        public override string ToString()
        {
            return String.Format(
                "DeletePaymentEventArgs({0}, {1}, {2}, {3}, {4}, {5})",
                new object[] {
                    CheckId,
                    EmployeeId,
                    PaymentId,
                    TableId,
                    PaymentAmount,
                    TenderId
                }
            );
        }

        // Fields
        /// <summary>The POS check Id.</summary>
        public int CheckId;

        /// <summary>The POS employee Id.</summary>
        public int EmployeeId;

        public int TableId;

        public int PaymentId;

        /// <summary>The payment amount.</summary>
        public int PaymentAmount;

        public int TenderId;
    }
}
