/*
 * Forwards delete-payment calls from a remoting proxy to DeletePayment subscribers. Its eight
 * integer arguments are in the same order that ApplyPaymentWrapper and AdjustPaymentWrapper use.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class DeletePaymentWrapper : MarshalByRefObject
    {
        private DeletePaymentDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        /// <summary>
        /// The custom accessors let outside code only add or remove handlers, and only
        /// DeletePaymentHandler can fire the chain.
        /// </summary>
        public event DeletePaymentDelegate DeletePayment
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        public void DeletePaymentHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, TenderId, PaymentId);
            }
        }

    }

}
