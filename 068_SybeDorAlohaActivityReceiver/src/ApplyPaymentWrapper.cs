/*
 * Remote callers reach ApplyPaymentHandler through the proxy. It forwards the manager, employee,
 * queue, table, check, tender and payment ids to ApplyPayment subscribers.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class ApplyPaymentWrapper : MarshalByRefObject
    {
        private ApplyPaymentDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event ApplyPaymentDelegate ApplyPayment
        {
            // Removing a handler that was never added leaves the chain unchanged.
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        public void ApplyPaymentHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, TenderId, PaymentId);
            }
        }

    }

}
