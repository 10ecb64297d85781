/*
 * Passes close-check calls from a remoting client to local CloseCheck subscribers, with the check
 * identified by its queue, table and check ids.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class CloseCheckWrapper : MarshalByRefObject
    {
        private CloseCheckDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event CloseCheckDelegate CloseCheck
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        /// <summary>
        /// If a subscriber throws, later subscribers are skipped and the exception reaches the
        /// caller of CloseCheckHandler.
        /// </summary>
        public void CloseCheckHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, EmployeeId, QueueId, TableId, CheckId);
            }
        }

    }

}
