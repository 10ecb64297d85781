/*
 * Relays accept-table calls across remoting. A remote caller invokes AcceptTableHandler on this
 * object, and it forwards the four integers to every local AcceptTableEvent subscriber.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class AcceptTableWrapper : MarshalByRefObject
        {
            private AcceptTableDelegate _Delegate;
            /// <summary>
            /// Returning null gives this remoted object an infinite lease, so the proxy keeps
            /// working without renewal.
            /// </summary>
            public override object InitializeLifetimeService()
            {
                return null;
            }
            public event AcceptTableDelegate AcceptTableEvent
            {
                add { this._Delegate += value; }
                remove { this._Delegate -= value; }
            }
            public void AcceptTableHandler(int termId, int EmployeeId, int FromTableId, int ToTableId)
            {
                if (this._Delegate != null)
                {
                    this._Delegate(termId, EmployeeId, FromTableId, ToTableId);
                }
            }

        }
}
