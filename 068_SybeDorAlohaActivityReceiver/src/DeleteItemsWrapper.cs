/*
 * Relays delete-items calls through remoting to DeleteItems subscribers. The call names the check
 * by its queue, table and check ids and adds a manager id and a reason id.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class DeleteItemsWrapper : MarshalByRefObject
    {
        private DeleteItemsDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event DeleteItemsDelegate DeleteItems
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        /// <summary>
        /// No item ids are passed, only the check and the reason.
        /// </summary>
        public void DeleteItemsHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, ReasonId);
            }
        }

    }

}
