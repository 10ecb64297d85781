/*
 * Relays close-table calls that arrive over remoting to CloseTable subscribers, forwarding the
 * terminal, employee, queue and table ids in order.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class CloseTableWrapper : MarshalByRefObject
    {
        private CloseTableDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event CloseTableDelegate CloseTable
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        /// <summary>
        /// Does nothing when no handler is attached, so remote calls made before any subscription
        /// are lost.
        /// </summary>
        public void CloseTableHandler(int termId, int EmployeeId, int QueueId, int TableId)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, EmployeeId, QueueId, TableId);
            }
        }

    }

}
