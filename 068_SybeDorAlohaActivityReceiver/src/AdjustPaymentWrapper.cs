/*
 * Carries adjust-payment calls from a remoting client to local listeners. AdjustPaymentHandler
 * invokes the AdjustPayment chain with its eight integers in the order received.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class AdjustPaymentWrapper : MarshalByRefObject
    {
        private AdjustPaymentDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event AdjustPaymentDelegate AdjustPayment
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        /// <summary>
        /// The null check makes a call with no listeners a silent no-op instead of a
        /// NullReferenceException.
        /// </summary>
        public void AdjustPaymentHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, TenderId, PaymentId);
            }
        }

    }

}
