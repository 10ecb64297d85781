/*
 * Forwards add-item calls made through a remoting proxy to local AddItem subscribers, passing the
 * six integers on unchanged and in the same order.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    /// <summary>
    /// Each instance holds its own subscriber list, unlike the static event on
    /// TalroNexService.
    /// </summary>
    public class AddItemWrapper : MarshalByRefObject
    {
        private AddItemDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event AddItemDelegate AddItem
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        /// <summary>
        /// With no subscribers the call does nothing. Otherwise each handler runs in subscription
        /// order, and an exception from one stops the rest and propagates to the caller of
        /// AddItemHandler.
        /// </summary>
        public void AddItemHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
            }
        }
    }

}
