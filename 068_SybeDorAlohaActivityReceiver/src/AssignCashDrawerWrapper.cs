/*
 * Relays assign-cash-drawer calls from a remoting client to local AssignCashDrawer subscribers.
 * IsPublic is an int and is passed on as received, with no conversion to bool.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class AssignCashDrawerWrapper : MarshalByRefObject
    {
        private AssignCashDrawerDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        /// <summary>
        /// Subscribing the same handler twice makes it run twice per call.
        /// </summary>
        public event AssignCashDrawerDelegate AssignCashDrawer
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        public void AssignCashDrawerHandler(int termId, int EmployeeId, int DrawerId, int IsPublic)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, EmployeeId, DrawerId, IsPublic);
            }
        }

    }

}
