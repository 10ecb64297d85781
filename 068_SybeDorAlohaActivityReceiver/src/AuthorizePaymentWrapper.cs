/*
 * AuthorizePaymentHandler is called through a remoting proxy. It hands the table, check and
 * payment ids, plus the transaction type and result codes, to every AuthorizePayment subscriber.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class AuthorizePaymentWrapper : MarshalByRefObject
    {
        private AuthorizePaymentDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event AuthorizePaymentDelegate AuthorizePayment
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        /// <summary>
        /// Unlike the other payment wrappers, this signature carries no employee, manager or queue
        /// id.
        /// </summary>
        public void AuthorizePaymentHandler(int termId, int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, TableId, CheckId, PaymentId, TransactionType, TransactionResult);
            }
        }

    }

}
