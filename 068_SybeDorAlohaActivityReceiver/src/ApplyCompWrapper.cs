/*
 * Remotable relay for apply-comp calls. Subscribers attach through ApplyComp, and each call to
 * ApplyCompHandler fans the eight integer arguments out to all of them.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class ApplyCompWrapper : MarshalByRefObject
    {
        private ApplyCompDelegate _Delegate;
        /// <summary>
        /// A null lease means the remoting runtime never expires this object while the process
        /// runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event ApplyCompDelegate ApplyComp
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        public void ApplyCompHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, CompTypeId, CompId);
            }
        }

    }

}
