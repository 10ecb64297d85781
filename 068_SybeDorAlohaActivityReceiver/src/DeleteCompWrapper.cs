/*
 * Forwards delete-comp calls from remoting clients to DeleteComp subscribers. Each call carries
 * the manager, employee, queue, table and check ids, plus the comp type and comp ids.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class DeleteCompWrapper : MarshalByRefObject
    {
        private DeleteCompDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event DeleteCompDelegate DeleteComp
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        /// <summary>
        /// Arguments are in the same order as in the ApplyCompWrapper handler, so the two events
        /// line up field for field.
        /// </summary>
        public void DeleteCompHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, CompTypeId, CompId);
            }
        }

    }

}
