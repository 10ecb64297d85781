/*
 * Forwards cancel-add-item calls made over remoting to local CancelAddItem subscribers. Its six
 * arguments have the same names and order as those of AddItemWrapper.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class CancelAddItemWrapper : MarshalByRefObject
    {
        private CancelAddItemDelegate _Delegate;
        /// <summary>
        /// Keeping the lease infinite stops the remoting runtime from disconnecting this object
        /// after idle time.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event CancelAddItemDelegate CancelAddItem
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        public void CancelAddItemHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
            }
        }

    }

}
