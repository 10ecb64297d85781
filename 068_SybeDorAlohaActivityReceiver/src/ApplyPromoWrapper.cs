/*
 * Forwards apply-promo calls that arrive through remoting to the ApplyPromo subscribers held in
 * one private delegate field, keeping the eight integer arguments in their given order.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class ApplyPromoWrapper : MarshalByRefObject
    {
        private ApplyPromoDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event ApplyPromoDelegate ApplyPromo
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        /// <summary>
        /// Handlers run synchronously on the calling thread, so the remote call returns only after
        /// every subscriber finishes.
        /// </summary>
        public void ApplyPromoHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, PromotionId, PromoId);
            }
        }

    }

}
