/*
 * Relays combine-order calls over remoting. CombineOrderHandler passes the employee id, plus a
 * source and a destination queue, table and check triple, to every CombineOrder subscriber.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class CombineOrderWrapper : MarshalByRefObject
    {
        private CombineOrderDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event CombineOrderDelegate CombineOrder
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        /// <summary>
        /// Source ids come first and destination ids second, in the same order the delegate is
        /// invoked with.
        /// </summary>
        public void CombineOrderHandler(int termId, int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, EmployeeId, SrcQueueId, SrcTableId, SrcCheckId, DstQueueId, DstTableId, DstCheckId);
            }
        }

    }

}
